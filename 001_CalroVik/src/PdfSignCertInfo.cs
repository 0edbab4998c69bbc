namespace CalroVik
{
    /// <summary>
    /// Certificate selection and signing settings; hashAlgorithm defaults to SHA-256.
    /// </summary>
    public class PdfSignCertInfo
    {
        public PdfSignCertInfo() { hashAlgorithm = "SHA-256"; }
        /// <summary>
        /// 证书类型
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// Certificate data whose form depends on type.
        /// </summary>
        public string content { get; set; }

        public string parentCert { get; set; }

        /// <summary>
        /// 颁发者过滤
        /// </summary>
        public string issuerFilter { get; set; }

        /// <summary>
        /// Password for the certificate or key store.
        /// </summary>
        public string pwd { get; set; }

        /// <summary>
        /// 哈希算法 SHA-256 SHA-384 SHA-512
        /// </summary>
        public string hashAlgorithm { get; set; }
    }
}
