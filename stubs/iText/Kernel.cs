// Stand-in for iText 7's kernel (iText.Kernel.*), which NuGet does not serve here: only the
// members CalroVik calls, handing the work on to iTextSharp.LGPLv2.Core.
using System.IO;
using iText.IO.Image;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Xobject;
using Lgpl = iTextSharp.text;

namespace iText.Kernel.Pdf
{
    public class PdfReader
    {
        internal readonly Lgpl.pdf.PdfReader reader;
        public PdfReader(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                reader = new Lgpl.pdf.PdfReader(copy.ToArray());
            }
        }
    }

    public class PdfDocument
    {
        internal readonly Lgpl.pdf.PdfReader reader;
        public PdfDocument(PdfReader reader)
        {
            this.reader = reader.reader;
        }
    }

    public class StampingProperties
    {
        internal bool append;
        public StampingProperties UseAppendMode()
        {
            append = true;
            return this;
        }
    }
}

namespace iText.Kernel.Pdf.Xobject
{
    public class PdfFormXObject
    {
        internal readonly Lgpl.pdf.PdfTemplate template;
        internal PdfFormXObject(Lgpl.pdf.PdfTemplate template)
        {
            this.template = template;
        }
    }
}

namespace iText.Kernel.Pdf.Canvas
{
    using iText.Kernel.Pdf;

    public class PdfCanvasConstants
    {
        public class TextRenderingMode
        {
            public const int FILL_STROKE = 2;
        }
    }

    /// <summary>Draws on a form XObject, such as a signature's layer 2.</summary>
    public class PdfCanvas
    {
        readonly Lgpl.pdf.PdfContentByte cb;
        /// <summary>
        /// The document argument is ignored here and every call writes straight into the form's
        /// template, unlike iText 7, where the canvas is tied to that document.
        /// </summary>
        public PdfCanvas(PdfFormXObject xObject, PdfDocument document)
        {
            cb = xObject.template;
        }
        public PdfCanvas AddImage(ImageData image, Rectangle rect, bool asInline)
        {
            cb.AddImage(image.Image, rect.GetWidth(), 0, 0, rect.GetHeight(), rect.GetX(), rect.GetY(), asInline);
            return this;
        }
        public PdfCanvas BeginText() { cb.BeginText(); return this; }
        public PdfCanvas EndText() { cb.EndText(); return this; }
        public PdfCanvas SetFontAndSize(PdfFont font, float size) { cb.SetFontAndSize(font.font, size); return this; }
        public PdfCanvas SetFillColor(Color color) { cb.SetColorFill(color.color); return this; }
        public PdfCanvas SetStrokeColor(Color color) { cb.SetColorStroke(color.color); return this; }
        public PdfCanvas SetLineWidth(float width) { cb.SetLineWidth(width); return this; }
        public PdfCanvas SetTextRenderingMode(int mode) { cb.SetTextRenderingMode(mode); return this; }
        public PdfCanvas SetTextMatrix(float a, float b, float c, float d, float x, float y)
        {
            cb.SetTextMatrix(a, b, c, d, x, y);
            return this;
        }
        public PdfCanvas ShowText(string text) { cb.ShowText(text); return this; }
    }
}

namespace iText.Kernel.Geom
{
    public class Rectangle
    {
        readonly float x, y, width, height;
        public Rectangle(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
        public float GetX() => x;
        public float GetY() => y;
        public float GetWidth() => width;
        public float GetHeight() => height;
    }
}

namespace iText.Kernel.Colors
{
    public abstract class Color
    {
        internal Lgpl.BaseColor color;
    }

    public class DeviceRgb : Color
    {
        public DeviceRgb(int r, int g, int b)
        {
            color = new Lgpl.BaseColor(r, g, b);
        }
    }
}

namespace iText.Kernel.Font
{
    public class PdfFont
    {
        internal Lgpl.pdf.BaseFont font;
    }

    public static class PdfFontFactory
    {
        /// <summary>A standard font's name or a font file (a .ttc with ",index"), embedded where it can be.</summary>
        public static PdfFont CreateFont(string fontProgram, string encoding)
        {
            return new PdfFont { font = Lgpl.pdf.BaseFont.CreateFont(fontProgram, encoding, Lgpl.pdf.BaseFont.EMBEDDED) };
        }
    }
}
