/*
 * Turns an input string into a command and runs it. parse accepts either plain JSON or a custom
 * scheme prefix followed by Base64-encoded UTF-8 JSON, and Newtonsoft fills the object in both
 * cases. exec then acts only on the "sign" command: it passes signRequest to PdfUtil.sign_pdf with
 * an empty certificate list for that call to fill. It turns the per-file results into one
 * CmdExecResult.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CalroVik
{
    public class PdfSignCmd
    {
        public const string cmd_sign = "sign";
        public const string cmd_start_http = "start-http";
        public string cmd { get; set; }
        public PdfSignRequest signRequest { get; set; }
        public object param { get; set; }
        /// <summary>
        /// Json.NET stores whole numbers in an object field as Int64, so that case comes first.
        /// Other non-string values make "param as string" null, TryParse returns false, and the
        /// property stays null.
        /// </summary>
        public int? intParam
        {
            get
            {
                int? val = null;
                if (param != null)
                {
                    if(param is Int64)
                    {
                        val = (int)(Int64)param;
                    }
                    else if (param is Int32)
                    {
                        val = (int)param;
                    }
                    else
                    {
                        int v;
                        if (int.TryParse(param as string,out v))
                        {
                            val = v;
                        }
                    }
                }
                return val;
            }
        }


        public CmdExecResult exec(Action<object> fnLog)
        {
            // Any other command, including a null cmd, ends in the "unknown command" result.
            if (isCmd(cmd_sign))
            {
                try
                {
                    List<Org.BouncyCastle.X509.X509Certificate> chain = new List<Org.BouncyCastle.X509.X509Certificate>();
                    List<PdfSignFileResult> results = new PdfUtil() { fnLog = fnLog }.sign_pdf(signRequest, chain);
                    // The overall success flag is true only when every file succeeded. For
                    // example, 3 files with 2 successes give false and the partial-failure
                    // message. An empty result list gives success true but the failure message,
                    // because count == 0 is checked first.
                    int count = results.Count(it => it.success);
                    CmdExecResult r = new CmdExecResult(count == results.Count, null);
                    r.details = results;
                    if (chain.Count > 0)
                    {
                        // The subject comes from the first certificate that sign_pdf put into the
                        // chain. If the list is still empty, subject stays null.
                        r.subject = chain[0].SubjectDN.ToString();
                    }
                    if (count == 0)
                    {
                        r.message = "签名失败！";
                    }
                    else if (count == results.Count)
                    {
                        r.message = "签名成功！";
                    }
                    else
                    {
                        r.message = "部分pdf签名失败！";
                    }
                    return r;
                    
                }
                catch (Exception ex)
                {
                    // Any exception during signing turns into a failed result carrying the
                    // exception text, with no details.
                    return new CmdExecResult(false, "出现异常：" + ex.Message);
                }
            }
            else
            {
                return new CmdExecResult(false, "未知命令：" + cmd);
            }
        }
        public bool isCmd(string targetCmd)
        {
            // The comparison ignores case, so "SIGN" matches cmd_sign.
            return string.Compare(cmd, targetCmd, true) == 0;
        }

        public static PdfSignCmd parse(string strInput)
        {
            string strJson = strInput;
            string strKeyWord = "fennovan-sign://";
            if (strInput.StartsWith(strKeyWord, StringComparison.CurrentCultureIgnoreCase))
            {
                strInput = strInput.Substring(strKeyWord.Length);
                // A trailing slash appended to the payload breaks Base64 length rules. For
                // example, "eyJ9/" has length 5, is trimmed to "eyJ9", and then decodes. The slash
                // is kept when the length is already a multiple of 4.
                if(strInput.EndsWith("/") && strInput.Length%4 != 0 ) 
                { 
                    //https://stackoverflow.com/questions/57115324/invalid-length-for-a-base-64-char-array-or-string
                    strInput = strInput.Substring(0, strInput.Length - 1);
                }
                // Invalid Base64 here throws, and the exception leaves parse without being caught.
                byte[] data = Convert.FromBase64String(strInput);
                strJson = Encoding.UTF8.GetString(data);
            }
        
            return JsonConvert.DeserializeObject<PdfSignCmd>(strJson);
        }
    }
    public class CmdExecResult
    {
        public CmdExecResult(bool success, string message)
        {
            this.success = success;
            this.message = message;
            // details starts as an empty list, so failure results never report null details.
            this.details = new List<PdfSignFileResult>();
        }

        public bool success { get; set; }
        public string message { get; set; }
        public string subject { get; set; }
        public List<PdfSignFileResult> details { get; set; }
    }
}
