/*
 * Parameters for an image watermark: the image file, an iText display Rectangle, and optional
 * alignment and dimensions.
 */
using iText.IO.Image;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;

namespace CalroVik
{
    public class PdfWaterMarkParam
    {
        public string imageFileName { get; set; }//图片文件
        public Rectangle rect { get; set; }//图片显示区域
        public ImageAlign? imageAlign { get; set; }
        public float? imageWidth { get; set; }
        public float? imageHeight { get; set; }
    }
}
