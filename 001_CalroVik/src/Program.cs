using Newtonsoft.Json;
using System;
using System.Text;

namespace CalroVik
{
    /// <summary>
    /// Runs one command, given as JSON or as a fennovan-sign:// link, and prints its result as JSON.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            CmdExecResult result;
            try
            {
                result = PdfSignCmd.parse(args[0]).exec(msg => Console.Error.WriteLine(msg));
            }
            catch (Exception ex)
            {
                result = new CmdExecResult(false, ex.Message);
            }
            Console.WriteLine(JsonConvert.SerializeObject(result));
            return result.success ? 0 : 1;
        }
    }
}
