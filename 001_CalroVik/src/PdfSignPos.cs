/*
 * Describes where a signature goes, either by a tag or by explicit rectangles. Each rectangle
 * pairs a page number with a float array and an optional tag.
 */
using System.Collections.Generic;

namespace CalroVik
{
    public class PdfSignPos
    {
        /// <summary>
        /// Deserialized positions that omit autoSignUdr keep it true.
        /// </summary>
        public PdfSignPos() { autoSignUdr = true; }
        /// <summary>
        /// 为指定tag添加签名域（如果原始文件中已有签名域，是否继续在该签名域上面自动追砑邑名）
        /// </summary>
        public bool autoSignUdr { get; set; }
        /// <summary>
        /// 為指定位置添加表單域
        /// </summary>
        public string signTag { get; set; }
        /// <summary>
        /// 位置区域
        /// </summary>
        public List<PdfSignRect> signRects { get; set; }
    }
    public class PdfSignRect
    {
        public int page { get; set; }
        public float[] rect { get; set; }
        public string tag { get; set; }
    }
}
