// Stand-in for iText 7's IO (iText.IO.*), which NuGet does not serve here: only the members
// CalroVik calls, handing the work on to iTextSharp.LGPLv2.Core.
using Lgpl = iTextSharp.text;

namespace iText.IO.Image
{
    public class ImageData
    {
        internal readonly Lgpl.Image Image;
        internal ImageData(byte[] bytes)
        {
            Image = Lgpl.Image.GetInstance(bytes);
        }
        public float GetWidth() => Image.Width;
        public float GetHeight() => Image.Height;
    }

    public static class ImageDataFactory
    {
        /// <summary>A PNG, JPEG, GIF or BMP image from its bytes.</summary>
        public static ImageData Create(byte[] bytes)
        {
            return new ImageData(bytes);
        }
    }
}

namespace iText.IO.Font
{
    public static class PdfEncodings
    {
        public const string IDENTITY_H = "Identity-H";
        public const string WINANSI = "Cp1252";
    }
}

namespace iText.IO.Font.Constants
{
    public static class StandardFonts
    {
        public const string HELVETICA = "Helvetica";
    }
}
