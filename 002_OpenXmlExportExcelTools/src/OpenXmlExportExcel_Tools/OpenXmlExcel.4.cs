/*
 * Adds a picture from a file on disk to the current worksheet's drawing as a two-cell anchor. It
 * picks an image part type from the file extension, creates or reuses the worksheet's
 * DrawingsPart, copies the file bytes into a new ImagePart, and gives the worksheet a Drawing
 * element pointing at that part if it has none. It then reads the bitmap's pixel size and
 * resolution to size the picture in EMUs, builds the anchor with cell markers, padding and a fresh
 * drawing id, and saves the drawing back to its part. CurrWorksheetPart must be set before the
 * call.
 */
using System;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Drawing.Spreadsheet;
using DocumentFormat.OpenXml.Spreadsheet;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Drawing;
using Hyperlink = DocumentFormat.OpenXml.Spreadsheet.Hyperlink;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using System.Security.Cryptography;
using Text = DocumentFormat.OpenXml.Spreadsheet.Text;
using NonVisualDrawingProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualDrawingProperties;
using NonVisualPictureProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualPictureProperties;
using NonVisualPictureDrawingProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualPictureDrawingProperties;
using BlipFill = DocumentFormat.OpenXml.Drawing.Spreadsheet.BlipFill;
using ShapeProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.ShapeProperties;
using FromMarker = DocumentFormat.OpenXml.Drawing.Spreadsheet.FromMarker;
using ToMarker = DocumentFormat.OpenXml.Drawing.Spreadsheet.ToMarker;

namespace OpenXmlExportExcel_Tools
{
    public partial class OpenXmlExcel
    {
        /// <summary>
        /// Start row and column are 1-based and are raised to 1 if smaller. End row and column are
        /// written unchanged as zero-based marker ids, so the anchor stops at the start of the
        /// column and row after them. For example, colNumber 2 and eColNumber 3 give column ids 1
        /// and 3, spanning 1-based columns 2 and 3. absX, absY and the two padding values are pixel
        /// counts, each turned into 9525 EMUs.
        /// </summary>
        public void InsertImageToAbsCell(int absX, int absY, long rowNumber, long colNumber,
          long eRowNumber, long eColNumber, string sImagePath, int eColPtOffset = 2, int eRowPtOffset = 2)
        {
            try
            {
                WorksheetPart worksheetPart = CurrWorksheetPart; DrawingsPart drawingsPart; ImagePart imagePart;
                WorksheetDrawing worksheetDrawing;

                #region 根据图片格式类型分配ImagePartType值
                // The text after the last dot, lower-cased, picks the part type. A path with no
                // dot yields the whole path, which normally matches no case.
                string sExt = sImagePath.Substring(sImagePath.LastIndexOf('.') + 1).ToLower();
                ImagePartType imgPT = new ImagePartType();
                switch (sExt)
                {
                    case "png":
                        imgPT = ImagePartType.Png;
                        break;
                    case "jpeg":
                    case "jpg":
                        imgPT = ImagePartType.Jpeg;
                        break;
                    case "gif":
                        imgPT = ImagePartType.Gif;
                        break;
                    case "bmp":
                        imgPT = ImagePartType.Bmp;
                        break;
                    case "emf":
                        imgPT = ImagePartType.Emf;
                        break;
                    case "wmf":
                        imgPT = ImagePartType.Wmf;
                        break;
                    case "tiff":
                        imgPT = ImagePartType.Tiff;
                        break;
                    default:
                        // Any other extension returns without error and leaves the workbook
                        // unchanged.
                        return;
                }
                #endregion

                //DrawingsPart无内容，或有内容
                if (worksheetPart.DrawingsPart == null)
                {
                    //Insert an image into the drawings part of the sheet. 
                    drawingsPart = worksheetPart.AddNewPart<DrawingsPart>();
                    // The image's relationship id inside the drawings part is set to the same
                    // string the worksheet uses for the drawings part.
                    imagePart = drawingsPart.AddImagePart(imgPT, worksheetPart.GetIdOfPart(drawingsPart));
                    // This new WorksheetDrawing is tied to the part only by the Save at the end.
                    worksheetDrawing = new WorksheetDrawing();
                }
                else
                {
                    drawingsPart = worksheetPart.DrawingsPart;
                    imagePart = drawingsPart.AddImagePart(imgPT);
                    drawingsPart.CreateRelationshipToPart(imagePart);
                    worksheetDrawing = drawingsPart.WorksheetDrawing;
                }

                // FeedData copies the whole file into the image part, and the stream is closed
                // right after.
                using (FileStream fileStream = new FileStream(sImagePath, FileMode.Open, FileAccess.Read))
                {
                    imagePart.FeedData(fileStream);
                }

                // The worksheet refers to its drawings part with one Drawing element, added only
                // when it has none yet (a chart may already have added it).
                if (CurrWorksheetPart.Worksheet.GetFirstChild<Drawing>() == null)
                {
                    Drawing drawing = new Drawing();
                    // The r prefix is declared so the Drawing's relationship id attribute is
                    // written in the relationships namespace.
                    drawing.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                    drawing.Id = worksheetPart.GetIdOfPart(drawingsPart);
                    CurrWorksheetPart.Worksheet.Append(drawing);
                }

                //------------------------------------------------------------
                //设置图片坐标

                //设置转换excel单位--方法
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(sImagePath);
                Extents extents = new Extents();
                long imgWidth = 0;
                long imgHeight = 0;
                int imgOffPtW = 0, imgOffPtH = 0;
                //宽度大于两倍边距时扣除边距
                if (bmp.Width > (2 * eColPtOffset))
                {
                    imgOffPtW = 2 * eColPtOffset;
                }
                //高度大于两倍边距时扣除边距
                if (bmp.Height > (2 * eRowPtOffset))
                {
                    imgOffPtH = 2 * eRowPtOffset;
                }
                // 914400 EMUs make one inch, so dividing by the DPI gives EMUs per pixel,
                // truncated to a whole number. At 96 DPI that is 9525, so a 100-pixel-wide image
                // with eColPtOffset 2 becomes (100 - 4) * 9525 = 914400 EMUs, one inch. Padding is
                // taken off only when the image is larger than twice the padding.
                imgWidth = ((long)bmp.Width - imgOffPtW) * (long)(914400 / bmp.HorizontalResolution);
                imgHeight = ((long)bmp.Height - imgOffPtH) * ((long)(914400 / bmp.VerticalResolution));
                // The extent is kept at zero or above.
                if (imgWidth < 0)
                {
                    imgWidth = 0;
                }

                if (imgHeight < 0)
                {
                    imgHeight = 0;
                }

                // The bitmap is needed only for its size and resolution, so it is released before
                // the XML is built, which frees its hold on the image file.
                bmp.Dispose();


                //设置图片在单元格内的偏移距离(列方向) 
                long eColOffset = eColPtOffset * 9525L;

                //设置图片在单元格内的偏移距离(行方向) 
                long eRowOffset = eRowPtOffset * 9525L;

                // The end marker uses the padding negated, so the anchor's far corner sits that
                // far before the start of the end marker's column and row.
                long eColNegOffset = -eColPtOffset * 9525L;//负值
                long eRowNegOffset = -eRowPtOffset * 9525L;//负值

                // absX and absY go into the shape transform's offset, at 9525 EMUs per pixel.
                long absOffX = ((int)absX * 9525L);

                long absOffY = ((int)absY * 9525L);

                //生成的元素id
                uint iId = worksheetDrawing.Descendants<NonVisualDrawingProperties>().Count() > 0 ?
                    worksheetDrawing.Descendants<NonVisualDrawingProperties>().Max(p => p.Id.Value) + 1 : 1;

                // Raising these to 1 keeps the zero-based FromMarker ids, colNumber - 1 and
                // rowNumber - 1, from going negative.
                if (colNumber < 1)
                {
                    colNumber = 1;
                }

                if (rowNumber < 1)
                {
                    rowNumber = 1;
                }

                // The picture's id, computed above, is one more than the largest Id among the
                // drawing's existing NonVisualDrawingProperties, or 1 for an empty drawing, so it
                // never repeats an id already in that drawing.
                var twoCellAnchor = new TwoCellAnchor
                {
                    //相对位置
                    FromMarker = new FromMarker
                    {
                        //width, 起始单元格列数   
                        ColumnId = new ColumnId((colNumber - 1).ToString()),
                        //起始单元格列偏移值 
                        ColumnOffset = new ColumnOffset(eColOffset.ToString()),
                        //height, 起始单元格行数 
                        RowId = new RowId((rowNumber - 1).ToString()),
                        //起始单元格行偏移值 
                        RowOffset = new RowOffset(eRowOffset.ToString()),
                    },
                    ToMarker = new ToMarker
                    {
                        //width, 结束单元格列数   
                        ColumnId = new ColumnId(eColNumber.ToString()),
                        //结束单元格列偏移值 
                        ColumnOffset = new ColumnOffset(eColNegOffset.ToString()),
                        //height, 结束单元格行数 
                        RowId = new RowId(eRowNumber.ToString()),
                        //结束单元格行偏移值 
                        RowOffset = new RowOffset(eRowNegOffset.ToString()),
                    },
                };
                //将picture添加到工作表中
                twoCellAnchor.Append(new DocumentFormat.OpenXml.Drawing.Spreadsheet.Picture
                    {
                        // picture
                        NonVisualPictureProperties = new NonVisualPictureProperties
                        (
                            new NonVisualDrawingProperties
                            {
                                Id = iId,//图片 id
                                Name = "Picture " + iId,//图片名称
                                Description = ""
                            },
                            new NonVisualPictureDrawingProperties
                                (
                                new DocumentFormat.OpenXml.Drawing.PictureLocks
                                {
                                    //锁定高度、宽度比
                                    NoChangeAspect = true
                                }
                                )
                        ),

                        BlipFill = new BlipFill
                        (
                            new Blip
                            {
                                Embed = drawingsPart.GetIdOfPart(imagePart),//图片资源
                                //以打印质量输出至 Excel 文档
                                CompressionState = BlipCompressionValues.Print
                            },
                            new Stretch(new FillRectangle())
                        ),

                        //position x,y;image width,height
                        ShapeProperties = new ShapeProperties
                        (
                            new Transform2D
                            (
                                new Offset
                                {
                                    X = absOffX,
                                    Y = absOffY
                                },
                                new Extents
                                {
                                    //Image Width,Height
                                    Cx = imgWidth,
                                    Cy = imgHeight
                                }
                            ),
                            //图片剪裁形状
                            new PresetGeometry
                            {
                                Preset = ShapeTypeValues.Rectangle
                            }
                        )
                    },
                    new ClientData());

                twoCellAnchor.EditAs = new DocumentFormat.OpenXml.EnumValue<EditAsValues>
                {
                    //图片位置和大小不随单元格变化
                    Value = EditAsValues.Absolute
                };

                //添加到工作表绘图中
                worksheetDrawing.Append(twoCellAnchor);

                // Saving writes the drawing tree into the drawings part. For a newly created part,
                // this is the step that gives it its content.
                worksheetDrawing.Save(drawingsPart);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }//end InsertImageToAbsCell
    }
}
