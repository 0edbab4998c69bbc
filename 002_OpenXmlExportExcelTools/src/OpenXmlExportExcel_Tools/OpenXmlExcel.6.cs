/*
 * Adds picture files to the current worksheet and looks up style elements in the shared
 * stylesheet. Both picture routines follow the same path: map the file extension to an image part
 * type, get or create the worksheet's drawings part, copy the file bytes into a new image part,
 * make sure the worksheet carries a drawing reference, then build an anchored picture element and
 * save the drawing tree into the drawings part. InsertImageForCell pins the picture to a cell,
 * while InsertImage places it at an absolute pixel position. Both read CurrWorksheetPart, so a
 * worksheet must be current before calling; the style lookup reads shareStylesPart and can add
 * empty collections to it.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using System.Drawing;
using Color = System.Drawing.Color;
using A = DocumentFormat.OpenXml.Drawing;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;
using System.Windows.Forms;
using System.IO;

namespace OpenXmlExportExcel_Tools
{
    public partial class OpenXmlExcel : IDisposable
    {
        /// <summary>
        /// Places a picture at its native size with its top-left corner on the given cell;
        /// rowNumber and colNumber are 1-based. A file with an unsupported extension returns
        /// without changing anything.
        /// </summary>
        public void InsertImageForCell(long rowNumber, long colNumber, string sImagePath)
        {
            try
            {
                WorksheetPart wsPart = this.CurrWorksheetPart;
                ImagePartType imageType;

                // Takes the text after the last dot and lowercases it, so "photo.JPG" gives "jpg".
                // A path with no dot makes LastIndexOf return -1, so the whole path is tested and
                // normally falls to the default. Only the spellings listed below are accepted, so
                // "tif" is not.
                switch (sImagePath.Substring(sImagePath.LastIndexOf('.') + 1).ToLower())
                {
                    case "jpg":
                    case "jpeg":
                        imageType = ImagePartType.Jpeg;
                        break;
                    case "png":
                        imageType = ImagePartType.Png;
                        break;
                    case "gif":
                        imageType = ImagePartType.Gif;
                        break;
                    case "bmp":
                        imageType = ImagePartType.Bmp;
                        break;
                    case "emf":
                        imageType = ImagePartType.Emf;
                        break;
                    case "tiff":
                        imageType = ImagePartType.Tiff;
                        break;
                    case "wmf":
                        imageType = ImagePartType.Wmf;
                        break;
                    default:
                        return;
                }

                DrawingsPart drawingsPart;
                ImagePart imagePart;
                Xdr.WorksheetDrawing worksheetDrawing;

                // A sheet without pictures gets a new drawings part and a fresh WorksheetDrawing;
                // that tree is only written into the part by the Save call at the end of the
                // method. A sheet that already has pictures reuses its part and appends to its
                // existing tree.
                if (wsPart.DrawingsPart == null)
                {
                    drawingsPart = wsPart.AddNewPart<DrawingsPart>();
                    // Create new ImagePart
                    imagePart = drawingsPart.AddImagePart(imageType, wsPart.GetIdOfPart(drawingsPart));
                    worksheetDrawing = new Xdr.WorksheetDrawing();
                }
                else
                {
                    drawingsPart = wsPart.DrawingsPart;
                    imagePart = drawingsPart.AddImagePart(imageType);
                    drawingsPart.CreateRelationshipToPart(imagePart);
                    worksheetDrawing = drawingsPart.WorksheetDrawing;
                }

                // The file is opened read-only and closed once its bytes are copied into the image
                // part.
                using (FileStream fs = new FileStream(sImagePath, FileMode.Open, FileAccess.Read))
                {
                    // Feed data to the Image Part
                    imagePart.FeedData(fs);
                }

                //add image reference in Drawings collection
                if (CurrWorksheetPart.Worksheet.GetFirstChild<Drawing>() == null)
                {
                    Drawing drawing = new Drawing();

                    // Declares the "r" prefix so the relationship id attribute on the drawing
                    // element is written with a bound namespace.
                    drawing.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                    drawing.Id = wsPart.GetIdOfPart(drawingsPart);

                    CurrWorksheetPart.Worksheet.Append(drawing);
                }

                // The file is opened a second time as a Bitmap only to read its pixel size and
                // resolution; disposing it right after releases the file.
                var img = new System.Drawing.Bitmap(sImagePath);

                var extents = new A.Extents();

                //获取真实大小
                long w = img.Width * (long)(914400F / img.HorizontalResolution);
                // Converts pixels to EMUs (914400 per inch) using the image's own DPI, and the
                // cast truncates the per-pixel factor first. At 96 DPI the factor is 9525, so a
                // 200-pixel-wide image gives 1,905,000 EMUs; at 72 DPI the factor is 12700.
                long h = img.Height * (long)(914400F / img.VerticalResolution);
                img.Dispose();

                // The picture sits flush against the cell's top-left corner.
                int nLeftOffset = 0;
                int nTopOffset = 0;

                // New picture ids continue after the largest id already in the drawing, so
                // existing ids 1 and 3 give 4, and an empty drawing starts at 1.
                uint maxPictureId = 1;
                if (worksheetDrawing.Descendants<Xdr.NonVisualDrawingProperties>().Count() > 0)
                {
                    maxPictureId = (uint)worksheetDrawing.Descendants<Xdr.NonVisualDrawingProperties>().Select(x => (uint)x.Id).Max() + 1;
                }

                // A one-cell anchor ties the picture's corner to the cell and gives it a fixed
                // size in EMUs. The markers are zero-based, so row 1 and column 1 become RowId "0"
                // and ColumnId "0", which is cell A1. The aspect ratio is locked and the blip
                // points to the new image part by its relationship id.
                var oneCellAnchor = new Xdr.OneCellAnchor(
                    new Xdr.FromMarker(
                        new Xdr.ColumnId((colNumber - 1).ToString())
                        , new Xdr.RowId((rowNumber - 1).ToString())
                        , new Xdr.ColumnOffset(nLeftOffset.ToString())
                        , new Xdr.RowOffset(nTopOffset.ToString()))
                    , new Xdr.Extent() { Cx = w, Cy = h }
                    , new Xdr.Picture(
                           new Xdr.NonVisualPictureProperties(
                               new Xdr.NonVisualDrawingProperties() { Id = maxPictureId, Name = "Picture " + maxPictureId, Description = "" }
                               , new Xdr.NonVisualPictureDrawingProperties(
                                                       new A.PictureLocks()
                                                       {
                                                           NoChangeAspect = true
                                                       }
                                                     ))
                           , new Xdr.BlipFill(
                                 new A.Blip()
                                 {
                                     Embed = drawingsPart.GetIdOfPart(imagePart),
                                     CompressionState =
                                 A.BlipCompressionValues.Print
                                 },
                                 new A.Stretch(
                                     new A.FillRectangle())
                             )
                           , new Xdr.ShapeProperties(
                                 new A.Transform2D(
                                     new A.Offset() { X = 0, Y = 0 },
                                     new A.Extents() { Cx = w, Cy = h })
                                 , new A.PresetGeometry
                                 {
                                     Preset = A.ShapeTypeValues.Rectangle
                                 })
                         )
                    , new Xdr.ClientData());

                // Appending to the tree alone does not change the package; Save writes the whole
                // tree into the drawings part.
                worksheetDrawing.Append(oneCellAnchor);

                // Save the worksheet drawing
                worksheetDrawing.Save(drawingsPart);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Places a picture at an absolute position measured in pixels from the sheet's top-left
        /// corner. A null width or height keeps the image's native size on that axis; otherwise the
        /// given value is treated as pixels at the image's own DPI.
        /// </summary>
        public void InsertImage(long x, long y, Nullable<Int64> width, Nullable<Int64> height, string sImagePath)
        {
            try
            {
                WorksheetPart wsPart = CurrWorksheetPart;

                //文件类型
                ImagePartType imageType;

                // Same extension mapping as InsertImageForCell; any other extension returns
                // silently.
                switch (sImagePath.Substring(sImagePath.LastIndexOf('.') + 1).ToLower())
                {
                    case "png":
                        imageType = ImagePartType.Png;
                        break;
                    case "jpg":
                    case "jpeg":
                        imageType = ImagePartType.Jpeg;
                        break;
                    case "gif":
                        imageType = ImagePartType.Gif;
                        break;
                    case "bmp":
                        imageType = ImagePartType.Bmp;
                        break;
                    case "emf":
                        imageType = ImagePartType.Emf;
                        break;
                    case "wmf":
                        imageType = ImagePartType.Wmf;
                        break;
                    case "tiff":
                        imageType = ImagePartType.Tiff;
                        break;
                    default:
                        return;
                }

                DrawingsPart drawingsPart;
                ImagePart imagePart;
                Xdr.WorksheetDrawing worksheetDrawing;

                // As in InsertImageForCell, a new drawings part gets a fresh tree that only
                // reaches the part at the final Save.
                if (wsPart.DrawingsPart == null)
                {
                    drawingsPart = wsPart.AddNewPart<DrawingsPart>();
                    // Create new ImagePart
                    imagePart = drawingsPart.AddImagePart(imageType, wsPart.GetIdOfPart(drawingsPart));
                    worksheetDrawing = new Xdr.WorksheetDrawing();
                }
                else
                {
                    drawingsPart = wsPart.DrawingsPart;
                    imagePart = drawingsPart.AddImagePart(imageType);
                    drawingsPart.CreateRelationshipToPart(imagePart);
                    worksheetDrawing = drawingsPart.WorksheetDrawing;
                }


                // The file bytes are copied into the image part before the file is opened again as
                // a Bitmap to read its size.
                using (FileStream fs = new FileStream(sImagePath, FileMode.Open, FileAccess.Read))
                {
                    // Feed data to the Image Part
                    imagePart.FeedData(fs);
                }

                //add image reference in Drawings collection
                int imgCountFlag = drawingsPart.ImageParts.Count();

                // Adds the drawing reference only when the sheet has none yet.
                if (CurrWorksheetPart.Worksheet.GetFirstChild<Drawing>() == null)
                {
                    Drawing drawing = new Drawing();

                    drawing.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                    drawing.Id = wsPart.GetIdOfPart(drawingsPart);

                    CurrWorksheetPart.Worksheet.Append(drawing);
                }
                
                var nvDrawingProps = new DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualDrawingProperties();
                // The picture id is derived from the image part count rather than from existing
                // ids: a count of 1 gives id 1025 and the name "Picture 1".
                nvDrawingProps.Id = new UInt32Value((uint)(1024 + imgCountFlag));
                nvDrawingProps.Name = "Picture " + imgCountFlag.ToString();
                nvDrawingProps.Description = "";

                var picLocks = new DocumentFormat.OpenXml.Drawing.PictureLocks();
                // Locks the aspect ratio and arrowheads in the picture's non-visual properties.
                picLocks.NoChangeAspect = true;
                picLocks.NoChangeArrowheads = true;
               
                var nvPicProps = new DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualPictureDrawingProperties();
                nvPicProps.PictureLocks = picLocks; 

                var nvPr = new DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualPictureProperties();
                nvPr.NonVisualDrawingProperties = nvDrawingProps;
                nvPr.NonVisualPictureDrawingProperties = nvPicProps;

                var stretch = new DocumentFormat.OpenXml.Drawing.Stretch();
                stretch.FillRectangle = new DocumentFormat.OpenXml.Drawing.FillRectangle();

                var blipFill = new DocumentFormat.OpenXml.Drawing.Spreadsheet.BlipFill();
                var blip = new DocumentFormat.OpenXml.Drawing.Blip();
                // Links the blip to the image part through the drawings part's relationship id for
                // it.
                blip.Embed = drawingsPart.GetIdOfPart(imagePart);
                blip.CompressionState = DocumentFormat.OpenXml.Drawing.BlipCompressionValues.Print;
                blipFill.Blip = blip;
                // An empty source rectangle means the whole image is used; Stretch with
                // FillRectangle then fills the picture frame with it.
                blipFill.SourceRectangle = new DocumentFormat.OpenXml.Drawing.SourceRectangle();
                blipFill.Append(stretch);

                var t2d = new DocumentFormat.OpenXml.Drawing.Transform2D();
                var offset = new DocumentFormat.OpenXml.Drawing.Offset();
                offset.X = 0;
                offset.Y = 0;
                t2d.Offset = offset;

                // Opened only to read pixel size and resolution, and disposed once both extents
                // are known.
                var imageFile = new Bitmap(sImagePath);
                var extents = new DocumentFormat.OpenXml.Drawing.Extents();

                // Pixels are turned into EMUs with the image's DPI; the truncated factor at 96 DPI
                // is 9525. A width of 100 on a 96-DPI image gives 952,500, while a null width uses
                // the image's own pixel width.
                if (width == null)
                    extents.Cx = (long)imageFile.Width * (long)((float)914400 / imageFile.HorizontalResolution);
                else
                    extents.Cx = (long)width * (long)((float)914400 / imageFile.HorizontalResolution);

                if (height == null)
                    extents.Cy = (long)imageFile.Height * (long)((float)914400 / imageFile.VerticalResolution);
                else
                    extents.Cy = (long)height * (long)((float)914400 / imageFile.VerticalResolution);

                imageFile.Dispose();

                t2d.Extents = extents;
                var sPr = new DocumentFormat.OpenXml.Drawing.Spreadsheet.ShapeProperties();
                // The shape has a rectangle geometry with an empty adjust list and no fill, so
                // only the image itself is drawn.
                sPr.BlackWhiteMode = DocumentFormat.OpenXml.Drawing.BlackWhiteModeValues.Auto;
                sPr.Transform2D = t2d;

                var prstGeom = new DocumentFormat.OpenXml.Drawing.PresetGeometry();
                prstGeom.Preset = DocumentFormat.OpenXml.Drawing.ShapeTypeValues.Rectangle;
                prstGeom.AdjustValueList = new DocumentFormat.OpenXml.Drawing.AdjustValueList();

                sPr.Append(prstGeom);
                sPr.Append(new DocumentFormat.OpenXml.Drawing.NoFill());

                var picture = new DocumentFormat.OpenXml.Drawing.Spreadsheet.Picture();
                picture.NonVisualPictureProperties = nvPr;
                picture.BlipFill = blipFill;
                picture.ShapeProperties = sPr;

                var position = new DocumentFormat.OpenXml.Drawing.Spreadsheet.Position();
                // The position assumes 96 DPI regardless of the image, and multiplying before
                // dividing keeps the result exact for whole pixels: x of 96 gives 914,400 EMUs,
                // one inch.
                position.X = x * 914400 / 96;
                position.Y = y * 914400 / 96;

                // The anchor's extent repeats the shape's extents so the frame and the picture
                // share one size.
                var ext = new DocumentFormat.OpenXml.Drawing.Spreadsheet.Extent();
                ext.Cx = extents.Cx;
                ext.Cy = extents.Cy;

                // An absolute anchor fixes the picture to sheet coordinates instead of a cell, so
                // it does not move when rows or columns are resized.
                var anchor = new DocumentFormat.OpenXml.Drawing.Spreadsheet.AbsoluteAnchor();
                anchor.Position = position;
                anchor.Extent = ext;

                anchor.Append(picture);
                anchor.Append(new DocumentFormat.OpenXml.Drawing.Spreadsheet.ClientData());

                worksheetDrawing.Append(anchor);
                worksheetDrawing.Save(drawingsPart);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 插入图片
        /// </summary>
        /// <param name="x">横向偏移量</param>
        /// <param name="y">纵向偏移量</param>
        /// <param name="sImagePath">文件路径</param>
        public void InsertImage(long x, long y, string sImagePath)
        {
            // Passes null for both sizes so the picture keeps its native size.
            this.InsertImage(x, y, null, null, sImagePath);
        }

        /// <summary>
        /// Looks for data among the matching child collection of the shared stylesheet and returns
        /// the index the ElementIndexOf extension reports. It returns -1 when there is no
        /// stylesheet, when the collection is missing, or when data is none of NumberingFormat,
        /// Font, Fill, Border or CellFormat.
        /// </summary>
        public int FindOpenXmlStyleElementIndex<T>(T data) where T : OpenXmlElement
        {
            if (shareStylesPart.Stylesheet==null)
            {
                // No stylesheet to search, and none is created here.
                return -1;
            }

             DocumentFormat.OpenXml.Spreadsheet.Stylesheet share= shareStylesPart.Stylesheet;

            // The branch is chosen by the runtime type of data, not by T, and Elements<T> lists
            // only the direct children of type T.
            if (data is NumberingFormat)
            {
                if (share.NumberingFormats == null)
                {
                    // A missing collection is created empty and attached to the stylesheet before
                    // returning -1, so this lookup changes the stylesheet as a side effect.
                    share.NumberingFormats = new NumberingFormats();
                    return -1;
                }

                return share.NumberingFormats.Elements<T>().ElementIndexOf<T>(data);
            }
            else if (data is DocumentFormat.OpenXml.Spreadsheet.Font)
            {
                if (share.Fonts == null)
                {
                    // Same pattern as above: the empty font collection is created so the next
                    // lookup has something to search.
                    share.Fonts = new Fonts();
                    return -1;
                }


                return share.Fonts.Elements<T>().ElementIndexOf<T>(data);

            }
            else if (data is Fill)
            {
                if (share.Fills == null)
                {
                    // Creates an empty fill collection and reports no match.
                    share.Fills = new Fills();
                    return -1;
                }

                return share.Fills.Elements<T>().ElementIndexOf<T>(data);
            }
            else if (data is Border)
            {
                if (share.Borders == null)
                {
                    // Creates an empty border collection and reports no match.
                    share.Borders = new Borders();
                    return -1;
                }

                return share.Borders.Elements<T>().ElementIndexOf<T>(data);
            }
            else if (data is CellFormat)
            {
                if (share.CellFormats == null)
                {
                    // Creates an empty cell format collection and reports no match.
                    share.CellFormats = new CellFormats();
                    return -1;
                }

                return share.CellFormats.Elements<T>().ElementIndexOf<T>(data);
            }

            // Any other element type is never searched.
            return -1;
        }
    }
}
