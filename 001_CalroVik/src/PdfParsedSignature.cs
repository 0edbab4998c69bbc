namespace CalroVik
{
    /// <summary>
    /// 二次解析出的签名对象
    /// </summary>
    public class PdfParsedSignature
    {
        /// <summary>
        /// 签名Id
        /// </summary>
        public string signatureId { get; set; }
        /// <summary>
        /// 页码
        /// </summary>
        public int page { get; set; }
        /// <summary>
        /// 名字[可能为空]
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 颁发对象
        /// </summary>
        public string subjectDN { get; set; }
        /// <summary>
        /// 签名日期
        /// </summary>
        public string signDate { get; set; }
        /// <summary>
        /// 签名原因[可能为空]
        /// </summary>
        public string reason { get; set; }
        /// <summary>
        /// 签名地点[可能为空]
        /// </summary>
        public string location { get; set; }
        /// <summary>
        /// 联系方式[可能为空]
        /// </summary>
        public string contact { get; set; }
        /// <summary>
        /// 校验结果 true=已通过 false=失败
        /// </summary>
        public bool? verifyStatus { get; set; }
    }
}
