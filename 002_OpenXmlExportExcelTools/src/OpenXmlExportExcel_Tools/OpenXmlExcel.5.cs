/*
 * Embeds an image file into the current worksheet as a picture stretched between two cells, with a
 * small inset at each corner. The file extension picks the image part type. The sheet's drawings
 * part is reused or created, the file bytes are copied into a new image part, and the worksheet
 * gets a drawing element pointing at that part if it has none. The bitmap is then read to size the
 * picture in EMUs, and a two-cell anchor is built and appended to the worksheet drawing. That
 * drawing is saved back to its part. The target sheet comes from CurrWorksheetPart.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Color = System.Drawing.Color;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Drawing.Wordprocessing;
using DocumentFormat.OpenXml.Drawing.Spreadsheet;
using Fonts = DocumentFormat.OpenXml.Spreadsheet.Fonts;
using NonVisualDrawingProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualDrawingProperties;
using NonVisualPictureProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualPictureProperties;
using NonVisualPictureDrawingProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualPictureDrawingProperties;
using BlipFill = DocumentFormat.OpenXml.Drawing.Spreadsheet.BlipFill;
using FromMarker = DocumentFormat.OpenXml.Drawing.Spreadsheet.FromMarker;
using ToMarker = DocumentFormat.OpenXml.Drawing.Spreadsheet.ToMarker;
using Picture = DocumentFormat.OpenXml.Drawing.Spreadsheet.Picture;
using ShapeProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.ShapeProperties;
using Point = System.Drawing.Point;
using OpenXmlExportExcel_Tools;
using Border = DocumentFormat.OpenXml.Spreadsheet.Border;
using Stylesheet = DocumentFormat.OpenXml.Spreadsheet.Stylesheet;

namespace OpenXmlExportExcel_Tools
{
    public partial class OpenXmlExcel : IDisposable
    {
         /// <summary>
        /// 在单元格插入图片
        /// </summary>
        /// <param name="rowNumber">单元格行号</param>
        /// <param name="colNumber">单元格列号</param>
        /// <param name="eRowNumber">单元格行号</param>
        /// <param name="eColNumber">单元格列号</param>
        /// <param name="sImagePath">图片保存路径全名</param>
        /// <param name="eColOffset">列 距 离 合并后</param>
        /// <param name="eRowOffset">行 距 离 合并后</param>
        public void InsertImageToSpaceCell( Int32 absX, Int32 absY,
                                            Int64 rowNumber, Int64 colNumber, Int64 eRowNumber, Int64 eColNumber, String sImagePath,
                                            int eColOffset = 2, int eRowOffset = 2)
        {
            try
            {
                WorksheetPart worksheetPart = CurrWorksheetPart;
                // Get the Image type and image part type.
                String sType = sImagePath.Substring(sImagePath.LastIndexOf('.') + 1).ToLower();
                ImagePartType imagePartType = ImagePartType.Png;
                // The type comes from the text after the last dot, lowercased, so "photo.JPG"
                // gives "jpg" and a Jpeg part. A path with no dot yields the whole lowercased
                // path, which matches no case.
                switch (sType)
                {
                    case "png":
                        imagePartType = ImagePartType.Png;
                        break;

                    case "jpg":
                    case "jpeg":
                        imagePartType = ImagePartType.Jpeg;
                        break;

                    case "gif":
                        imagePartType = ImagePartType.Gif;
                        break;

                    case "bmp":
                        imagePartType = ImagePartType.Bmp;
                        break;

                    case "emf":
                        imagePartType = ImagePartType.Emf;
                        break;

                    case "tiff":
                        imagePartType = ImagePartType.Tiff;
                        break;

                    case "wmf":
                        imagePartType = ImagePartType.Wmf;
                        break;

                    // An unknown extension such as "svg" returns before any part is added, so the
                    // package is left unchanged.
                    default:
                        return;
                }
                DrawingsPart worksheetDrawingPart;
                ImagePart imagePart;
                WorksheetDrawing worksheetDrawing;
                // For the first image on a sheet, the worksheet-to-drawings relationship id is
                // reused as the image's relationship id inside the new drawings part. The new
                // WorksheetDrawing root exists only in memory until the Save at the end writes it
                // into the part.
                if (worksheetPart.DrawingsPart == null)
                {
                    // Generate a new part for the new image.
                    worksheetDrawingPart = worksheetPart.AddNewPart<DrawingsPart>();
                    //追加图片部件到新的图片部件中
                    imagePart =
                        worksheetDrawingPart.AddImagePart(imagePartType, worksheetPart.GetIdOfPart(worksheetDrawingPart));
                    //创建绘图对象
                    worksheetDrawing = new WorksheetDrawing();
                }
                else
                {
                    //获得图片部件对象
                    worksheetDrawingPart = worksheetPart.DrawingsPart;
                    //新建一个图片部件
                    imagePart = worksheetDrawingPart.AddImagePart(imagePartType);
                    //追加图片部件到当前图片部件
                    worksheetDrawingPart.CreateRelationshipToPart(imagePart);
                    //获得绘图对象
                    worksheetDrawing = worksheetDrawingPart.WorksheetDrawing;
                }
                // The file is opened read-only and closed before the Bitmap below opens it again.
                using (var imageStream = new FileStream(sImagePath, FileMode.Open, FileAccess.Read))
                {
                    imagePart.FeedData(imageStream);
                }
                // Only a sheet without a drawing element gets one, referring to the drawings part;
                // later images (or a chart) reuse it, so the sheet never holds two drawing
                // elements.
                if (worksheetPart.Worksheet.GetFirstChild<DocumentFormat.OpenXml.Spreadsheet.Drawing>() == null)
                {
                    DocumentFormat.OpenXml.Spreadsheet.Drawing drawing = new DocumentFormat.OpenXml.Spreadsheet.Drawing();
                    drawing.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                    drawing.Id = (StringValue) worksheetPart.GetIdOfPart(worksheetDrawingPart);
                    worksheetPart.Worksheet.Append(drawing);
                }

                //设置图片大小，确保图片不超出单元格大小
                var bitmap = new System.Drawing.Bitmap(sImagePath);
                // These are pixel margins to subtract, set only when the image is larger than both
                // margins together; a smaller image keeps its full size.
                int iLen = 0, iWid = 0;    //去掉边距后宽度和高度
                if (bitmap.Width > 2 * eColOffset)
                {
                    iLen = 2 * eColOffset;     //去掉边距后宽度
                }
                if (bitmap.Height > 2 * eRowOffset)
                {
                    iWid = 2 * eRowOffset;    //去掉边距后高度
                }
                // 914400 EMUs per inch divided by the DPI gives EMUs per pixel, truncated by the
                // cast. At 96 DPI with the default offsets, a 200×100 px image becomes
                // (200−4)×9525 = 1,866,900 by (100−4)×9525 = 914,400.
                Int64 xt = (bitmap.Width - iLen) * (Int64)(914400 / bitmap.HorizontalResolution);      //X轴图片尺寸
                Int64 yt = (bitmap.Height - iWid) * (Int64)(914400 / bitmap.VerticalResolution);       //Y轴图片尺寸
                if (xt < 0) { xt = 0; } if (yt < 0) { yt = 0; }
                bitmap.Dispose();
                // Offsets are pixels converted at 9525 EMUs per pixel, the 96 DPI rate. The
                // positive pair insets the top-left corner, and the negative pair pulls the
                // bottom-right corner back from the start of the end marker's cell.
                Int64 newX = eColOffset * 9525L;
                Int64 newY = eRowOffset * 9525L;
                Int64 newxt = -eColOffset * 9525L;
                Int64 newyt = -eRowOffset * 9525L;
                // The absolute position uses the same 9525 factor and feeds the Transform2D offset
                // below.
                Int64 newabsX = absX * 9525L;
                Int64 newabsY = absY * 9525L;

                // Shape ids continue from the highest id already in the drawing, or start at 1 for
                // an empty one. For example, existing ids 1 and 3 give 4, so the name becomes
                // "Picture 4".
                uint shcemaID = (uint)(worksheetDrawing.Descendants<NonVisualDrawingProperties>().Count() > 0 ? worksheetDrawing.Descendants<NonVisualDrawingProperties>().Max(p => (uint)p.Id) + 1 : 1);
                // Clamping keeps the zero-based marker indices below from going negative; a row or
                // column of 0 is treated as 1.
                if (colNumber < 1) { colNumber = 1; }
                if (rowNumber < 1) { rowNumber = 1; }

                //增加TwoCellAnchor， from是图片左上角,to是图片右下角
                var Anchor = new TwoCellAnchor();
                // Markers are zero-based, so 1-based row and column numbers are reduced by one
                // here.
                Anchor.FromMarker = new FromMarker
                {   //p物行号-1
                    ColumnId = new ColumnId((colNumber - 1).ToString()),
                    ColumnOffset = new ColumnOffset(newX.ToString()),
                    RowId = new RowId((rowNumber - 1).ToString()),
                    RowOffset = new RowOffset(newY.ToString())
                };
                // The end indices are not reduced, so they point at the cell after the 1-based end
                // cell, and the negative offsets reach back into it. For example, colNumber 2 and
                // eColNumber 3 give column index 1 + 19050 EMU to index 3 − 19050 EMU. The picture
                // then spans columns B and C with 2-pixel margins.
                Anchor.ToMarker = new ToMarker
                {
                    ColumnId = new ColumnId(eColNumber.ToString()),
                    ColumnOffset = new ColumnOffset(newxt.ToString()),
                    RowId = new RowId(eRowNumber.ToString()),
                    RowOffset = new RowOffset(newyt.ToString())
                };

                var picture = new Picture();
                // The aspect-ratio lock asks the spreadsheet application to keep proportions when
                // a user resizes the picture.
                picture.NonVisualPictureProperties = new NonVisualPictureProperties(
                    new NonVisualDrawingProperties() { Id = shcemaID, Name = "Picture " + shcemaID, Description = "" },
                    new NonVisualPictureDrawingProperties(new PictureLocks() { NoChangeAspect = true }));
                // Embed links the blip to the image part through its relationship id inside the
                // drawings part, so the id must come from worksheetDrawingPart and not from the
                // worksheet part.
                picture.BlipFill = new BlipFill
                {
                    Blip = new Blip() { Embed = worksheetDrawingPart.GetIdOfPart(imagePart), CompressionState = BlipCompressionValues.Print }
                };
                // The stretch fill scales the image to the anchor's frame instead of tiling it.
                picture.BlipFill.Append(new Stretch(new FillRectangle()));
                picture.ShapeProperties = new ShapeProperties(
                        new Transform2D(new Offset() { X = newabsX, Y = newabsY }, new Extents { Cx = xt, Cy = yt }),
                        new PresetGeometry { Preset = ShapeTypeValues.Rectangle });

                // The picture must come before ClientData, because the two-cell anchor schema
                // expects that order.
                Anchor.Append(picture);
                Anchor.Append(new ClientData());
                // OneCell makes the picture move with the cells but not resize when rows or
                // columns change.
                Anchor.EditAs = new EnumValue<EditAsValues>() { Value = EditAsValues.OneCell };
                worksheetDrawing.Append(Anchor);
                // Saving writes the in-memory WorksheetDrawing, including the new anchor, into the
                // drawings part; without it the anchor would be lost.
                worksheetDrawing.Save(worksheetDrawingPart);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
