/*
 * Per-file signing data. PdfSignFile gives the source and save locations and an optional position,
 * and PdfSignFileResult reports each file's outcome. Each carries a JObject tag.
 */
using Newtonsoft.Json.Linq;

namespace CalroVik
{
    public class PdfSignFile
    {
        public string oriUrl { get; set; }

        public string saveUrl { get; set; }
        public PdfSignPos signPos { get; set; }

        public JObject tag { get; set; }
    }

    public class PdfSignFileResult
    {
        public string srcFile { get; set; }
        public string resultFile { get; set; }
        public string uploadUrl { get; set; }
        public bool success { get; set; }
        public string message { get; set; }

        public JObject tag { get; set; }
    }
}
