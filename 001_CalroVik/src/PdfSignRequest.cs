using iText.Kernel.Geom;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace CalroVik
{
    /// <summary>
    /// Full signing job; defaultSignPos applies to files lacking their own signPos.
    /// </summary>
    public class PdfSignRequest
    {
        /// <summary>
        /// 证书信息
        /// </summary>
        public PdfSignCertInfo certInfo { get; set; }
        /// <summary>
        /// 签名外形
        /// </summary>
        public PdfSignAppearance signAppearance { get; set; }
        /// <summary>
        /// 默认签名位置
        /// </summary>
        public PdfSignPos defaultSignPos { get; set; }
        /// <summary>
        /// 待签名文件
        /// </summary>
        public List<PdfSignFile> files { get; set; }
        /// <summary>
        /// 时间戳服务器
        /// </summary>
        public string tsaUrl { get; set; }
        /// <summary>
        /// 时间戳账号
        /// </summary>
        public string tsaUser { get; set; }
        /// <summary>
        /// 时间戳口令
        /// </summary>
        public string tsaPwd { get; set; }

        /// <summary>
        /// 是否自动选择本地证书（如果多个，则选择第一个）
        /// </summary>
        public bool autoSelectCert { get; set; }
        /// <summary>
        /// Named callback targets keyed by name; contents are interpreted elsewhere.
        /// </summary>
        public Dictionary<string, string> callbacks { get; set; }
    }
}
