using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace CalroVik
{
    /// <summary>
    /// Runs one command, given as JSON or as a fennovan-sign:// link, and prints its result as JSON;
    /// start-http instead serves commands over HTTP until it is stopped.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            CmdExecResult result;
            try
            {
                PdfSignCmd cmd = PdfSignCmd.parse(args[0]);
                if (cmd.isCmd(PdfSignCmd.cmd_start_http))
                {
                    Serve(cmd.intParam.Value);
                }
                result = cmd.exec(Log);
            }
            catch (Exception ex)
            {
                result = new CmdExecResult(false, ex.Message);
            }
            Console.WriteLine(JsonConvert.SerializeObject(result));
            return result.success ? 0 : 1;
        }

        static void Log(object msg)
        {
            Console.Error.WriteLine(msg);
        }

        /// <summary>
        /// Answers each request on localhost:port: its body is a command (JSON or link), the
        /// answer its result as JSON. Returns only when the listener can't start.
        /// </summary>
        static void Serve(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Console.Error.WriteLine("listening on http://localhost:" + port + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                CmdExecResult result;
                try
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    result = PdfSignCmd.parse(body).exec(Log);
                }
                catch (Exception ex)
                {
                    result = new CmdExecResult(false, ex.Message);
                }
                byte[] answer = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }
    }
}
