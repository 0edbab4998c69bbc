using iText.Signatures;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Drawing;

namespace CalroVik
{
    /// <summary>
    /// Visible stamp settings; defaults to image-only rendering.
    /// </summary>
    public class PdfSignAppearance
    {
        public PdfSignAppearance() 
        { 
            // Stored as int so JSON can supply the enum's numeric value (0 to 3).
            renderingMode =(int) PdfSignatureAppearance.RenderingMode.GRAPHIC;
        }
        /// <summary>
        /// 显示模式 DESCRIPTION = 0, NAME_AND_DESCRIPTION = 1, GRAPHIC_AND_DESCRIPTION = 2, GRAPHIC = 3
        /// </summary>
        public int renderingMode { get; set; }
        /// <summary>
        /// 图片正对象
        /// </summary>
        public string imageUrl { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// 图片对齐模式 CENTER, LEFT, RIGHT
        /// </summary>
        public ImageAlign? imageAlign { get; set; }
        /// <summary>
        /// 设置图片对齐模式
        /// </summary>
        /// <param name="align">0：CENTER 居中 1：LEFT 左侧 2：RIGHT 右侧</param>
        public void SetImageAlign(int align)
        {
            // Cast is unchecked, so an out-of-range value becomes an undefined ImageAlign rather
            // than failing.
            this.imageAlign = (ImageAlign)align;
        }
        /// <summary>
        /// 图片宽度
        /// </summary>
        public float? imageWidth { get; set; }
        /// <summary>
        /// 图片高度
        /// </summary>
        public float? imageHeight { get; set; }

        /// <summary>
        /// 自定义布局
        /// </summary>
        public AppearanceCustomLayout customLayout { get; set; }

        /// <summary>
        /// 签署原因
        /// </summary>
        public string reason { get; set; }
        /// <summary>
        /// 签署地点
        /// </summary>
        public string location { get; set; }
        /// <summary>
        /// 联系方式
        /// </summary>
        public string contact { get; set; }
        /// <summary>
        /// 字体大小
        /// </summary>
        public float fontSize { get; set; }
        /// <summary>
        /// 文本
        /// </summary>
        public string text { get; set; }
        /// <summary>
        /// Label text placed before the location value in the stamp.
        /// </summary>
        public string locationCaption { get; set; }
        /// <summary>
        /// Label text placed before the reason value in the stamp.
        /// </summary>
        public string reasonCaption { get; set; }
        /// <summary>
        /// 新的排列模式
        /// </summary>
        public bool newAlignMode { get; set; }

    }

    /// <summary>
    /// 自定义布局
    /// </summary>
    public class AppearanceCustomLayout
    {
        /// <summary>
        /// Null width or height leaves sizing to the caller.
        /// </summary>
        public float? width { get; set; }
        public float? height { get; set; }

        /// <summary>
        /// Columns laid out side by side within the custom layout.
        /// </summary>
        public List<CustomLayoutColumn> cols { get; set; }
    }


    /// <summary>
    /// One column of the custom layout, holding text and/or an image with its own font and colour.
    /// </summary>
    public class CustomLayoutColumn
    {
        public float? width { get; set; }

        public string fontName { get; set; }
        public string fontEncoding { get; set; }
        public float? fontSize { get; set; }
        /// <summary>
        /// Nullable so an absent colour falls back to a default rather than black.
        /// </summary>
        public Color? color { get; set; }
        public string text { get; set; }
        public string imgUrl { get; set; }
        public bool bold { get; set; }
        public bool italic { get; set; }
    }


}
