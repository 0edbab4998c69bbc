/*
 * Builds parts of a spreadsheet package through the class's shared state: a four-sided cell
 * border, a new worksheet that becomes the current one, and legacy VML checkboxes on that current
 * worksheet. Checkboxes take two steps. InsertCheckBox only buffers VML text fragments under the
 * relationship id registered for the worksheet's first VML drawing part. CloseCheckManager later
 * writes those fragments into that part and links it from the worksheet, or deletes the part when
 * no checkbox was added. AddSheet sets CurrWorksheetPart, which both checkbox methods read, so it
 * must run first for the intended sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Packaging;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;




namespace OpenXmlExportExcel_Tools
{
    public partial class OpenXmlExcel:IDisposable
    {
        /// <summary>
        /// 创建边框
        /// </summary>
        /// <param name="rgbColor"></param>
        /// <param name="lvalue"></param>
        /// <param name="tvalue"></param>
        /// <param name="rvalue"></param>
        /// <param name="bvalue"></param>
        /// <returns></returns>
        public  Border AddBorderSimple(long rgbColor = 0,
            DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues lvalue = new BorderStyleValues(),
            DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues tvalue = new BorderStyleValues(),
            DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues rvalue = new BorderStyleValues(),
            DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues bvalue = new BorderStyleValues())
        {
            // Each of the four sides is always appended. A side whose style is None stays an empty
            // element with no style or color, and all styled sides share the one color string
            // returned by GetRGBcolor.
            Border border = new Border();

            string srgb = GetRGBcolor(rgbColor);
            LeftBorder LBord = new LeftBorder();
            if (lvalue != BorderStyleValues.None)
            {
                LBord.Style = lvalue;
                LBord.Color = new DocumentFormat.OpenXml.Spreadsheet.Color() { Rgb = srgb };
            }

            RightBorder RBord = new RightBorder();
            if (rvalue != BorderStyleValues.None)
            {
                RBord.Style = rvalue;
                RBord.Color = new DocumentFormat.OpenXml.Spreadsheet.Color() { Rgb = srgb };
            }


            TopBorder TBord = new TopBorder();
            if (tvalue != BorderStyleValues.None)
            {
                TBord.Style = tvalue;
                TBord.Color = new DocumentFormat.OpenXml.Spreadsheet.Color() { Rgb = srgb };
            }


            BottomBorder BBord = new BottomBorder();
            if (bvalue != BorderStyleValues.None)
            {
                BBord.Style = bvalue;
                BBord.Color = new DocumentFormat.OpenXml.Spreadsheet.Color() { Rgb = srgb };
            }


            // The diagonal element gets no style, so no diagonal line is drawn. The children are
            // appended left, right, top, bottom, diagonal, which is the sequence the SpreadsheetML
            // border schema defines.
            DiagonalBorder DBord = new DiagonalBorder();
            //斜线

            border.Append(LBord);
            border.Append(RBord);
            border.Append(TBord);
            border.Append(BBord);
            border.Append(DBord);  // undiagonal


            return border;

        }


        /// <summary>
        /// 添加工作薄
        /// </summary>
        /// <param name="sheetname"></param>
        /// <returns></returns>
        public  WorksheetPart AddSheet(  string sheetname = "")
        {
            // Without a workbook part there is nowhere to add the sheet, so callers get null
            // instead of a part.
            if (spreadSheet.WorkbookPart == null)
            {
                return null;
            }

            WorkbookPart workbookPart = spreadSheet.WorkbookPart;
            WorksheetPart part = workbookPart.AddNewPart<WorksheetPart>();

            InitWorkSheet(part);



            Sheets sheets = workbookPart.Workbook.GetFirstChild<Sheets>();

            // The relationship id ties the new Sheet entry in the workbook to the new worksheet
            // part.
            string relationshipId = workbookPart.GetIdOfPart(part);
           
            // The id is the number of existing Sheet entries plus one. With two sheets already
            // listed, the new one gets id 3 and the default name Sheet3; an empty list gives 1.
            uint sheetId = 1;
            if (sheets.Elements<DocumentFormat.OpenXml.Spreadsheet.Sheet>().Count() > 0)
            {
                sheetId = (uint)(sheets.Elements<DocumentFormat.OpenXml.Spreadsheet.Sheet>().Count() + 1);
            }
            string sheetName = "Sheet" + sheetId;
            if (!string.IsNullOrEmpty(sheetname))
            {
                sheetName = sheetname;
            }

            DocumentFormat.OpenXml.Spreadsheet.Sheet sheet = new DocumentFormat.OpenXml.Spreadsheet.Sheet()
            {
                Id = relationshipId,
                SheetId = sheetId,
                Name = sheetName
            };
            sheets.Append(sheet);


            // Later checkbox calls work on CurrWorksheetPart, so adding a sheet switches them to
            // this one.
            CurrWorksheetPart = part;

            return part;




        }

        /// <summary>
        /// 关闭复选框管理 ，在关闭workpart时必须加
        /// </summary>
        public void CloseCheckManager()
        {
            // Only the first VML drawing part of the current worksheet is handled, which is the
            // same part InsertCheckBox buffers into.
            VmlDrawingPart part = CurrWorksheetPart.VmlDrawingParts.FirstOrDefault();
            if (part == null)
            {
                return;
            }


            // The part must have been registered in CheckBoxManger with its relationship id; an
            // unregistered part is left untouched.
            var list = CheckBoxManger.Where(a=>a.Key ==part).ToList();

          
            if (list.Count > 0 )
            {
                string relationshipid = list.First().Value ;

                // A counter of zero means no checkbox was inserted. The empty VML part is then
                // removed from the worksheet by its relationship id, and all per-sheet counters
                // are discarded.
                if (CurrSheetCheckBoxNumbers[relationshipid] <= 0)
                {
                    list = new List<KeyValuePair<VmlDrawingPart, string>>();
                    CurrSheetCheckBoxNumbers = new Dictionary<string, int>();
                    CurrWorksheetPart.DeletePart(relationshipid);
                   
                    return;
                }


                XmlTextWriter wr = null;
                

                if (CurrCheckDataList[relationshipid].Count > 0)
                {
                    foreach (string s in CurrCheckDataList[relationshipid])
                    {
                        if (wr == null)
                        {
                            // The writer is opened only when the first fragment arrives.
                            // FileMode.Create replaces whatever the part held, and the root
                            // element declares the v, o and x prefixes the fragments use.
                            wr = new XmlTextWriter(part.GetStream(FileMode.Create), Encoding.UTF8);
                            wr.WriteRaw("<xml xmlns:v=\"urn:schemas-microsoft-com:vml\"\r\n xmlns:o=\"urn:schemas-microsoft-com:office:office\"\r\n xmlns:x=\"urn:schemas-microsoft-com:office:excel\">\r\n");
                        }

                        wr.WriteRaw(s);
                    }

                    // Closing the root and the writer completes the part's content; the buffered
                    // fragment list itself is not cleared here.
                    wr.WriteRaw("</xml>");

                    wr.Flush();
                    wr.Close();
                }


            
                // The worksheet must reference the VML part through a legacyDrawing element. An
                // existing one is re-pointed to this relationship id; otherwise a new one is
                // appended at the end of the worksheet.
                DocumentFormat.OpenXml.Spreadsheet.LegacyDrawing l = CurrWorksheetPart.Worksheet.GetFirstChild<DocumentFormat.OpenXml.Spreadsheet.LegacyDrawing>();
                if (l != null)
                {
                    l.Id = relationshipid;
                }
                else
                {
                    l = new LegacyDrawing();
                    l.Id = relationshipid;

                    CurrWorksheetPart.Worksheet.Append(l);
                }


            }
                        
            
            

        }

        /// <summary>
        /// 插入绑定截取范围的复选框
        /// </summary>
        /// <param name="sRow"></param>
        /// <param name="sCol"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="bcheck"></param>
        /// <param name="text"></param>
        /// <param name="fontname"></param>
        /// <param name="fontsize"></param>
        /// <param name="szAnchor"></param>
        public  void InsertCheckBox(int sRow, int sCol, int x, int y, int w, int h, bool bcheck, string text, string fontname, string fontsize,string szAnchor="")
        {
            // Fragments are only buffered here and reach the file when CloseCheckManager runs. If
            // the current worksheet's first VML part has no CheckBoxManger entry, the call does
            // nothing.
            int iid = 0;
            string relationshipId = "";
            var part = CurrWorksheetPart.VmlDrawingParts.FirstOrDefault();
     

            var list = CheckBoxManger.Where(a => a.Key == part).ToList();


            
            if (list.Count > 0)
            {
                relationshipId = list.First().Value;
                // The per-part counter gives each shape a unique id. For example, with 0 boxes so
                // far under relationship id rId5, the new shape is named rId5_1.
                iid = CurrSheetCheckBoxNumbers[relationshipId] + 1;
                CurrSheetCheckBoxNumbers[relationshipId] = iid;

                string name = relationshipId + "_" + iid;

                string s = string.Format("<v:shape id=\"{0}\" style='position:absolute;\r\n ", name);
                CurrCheckDataList[relationshipId].Add(s);

                // x, y, w and h are written as points for the shape's absolute position and size.
                s = string.Format("margin-left:{0}pt;margin-top:{1}pt;width:{2}pt;height:{3}pt;z-index:2;\r\n ", x, y, w, h);
                CurrCheckDataList[relationshipId].Add(s);


                s = "mso-wrap-style:tight' filled=\"f\" fillcolor=\"window [65]\" stroked=\"f\"\r\n" +
                    "  strokecolor=\"windowText [64]\" o:insetmode=\"auto\">\r\n" +
                    "  <v:path shadowok=\"t\" strokeok=\"t\" fillok=\"t\"/>\r\n" +
                    "  <o:lock v:ext=\"edit\" rotation=\"t\"/>\r\n" +
                    "  <v:textbox style='mso-direction-alt:auto' o:singleclick=\"f\">\r\n";

                CurrCheckDataList[relationshipId].Add(s);

                // The caption is XML-escaped; the font values are inserted as given.
                s = string.Format("<div style='text-align:left'><font face=\"{0}\" size=\"{1}\" color=\"auto\">{2}</font></div>\r\n ", fontname, fontsize, System.Security.SecurityElement.Escape(text));
                CurrCheckDataList[relationshipId].Add(s);


                s = "</v:textbox>\r\n" +
                    "  <x:ClientData ObjectType=\"Checkbox\">\r\n" +
                    "   <x:SizeWithCells/>\r\n ";
                CurrCheckDataList[relationshipId].Add(s);
                if (string.IsNullOrEmpty(szAnchor))
                {
                    // Without an explicit anchor the box sits within one cell: the 1-based sCol
                    // and sRow become 0-based, and the end offsets come from w and h. For sRow 3,
                    // sCol 2, w 60 and h 15, the anchor is 1, 1, 2, 1, 1, 59, 2, 14.
                    s = string.Format(" <x:Anchor>\r\n    {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}</x:Anchor>\r\n ", sCol - 1, 1, sRow - 1, 1, sCol - 1, w - 1, sRow - 1, h - 1);

                }
                else
                {
                    // A caller-supplied anchor string is inserted verbatim in place of the
                    // computed one.
                    s = string.Format(" <x:Anchor>\r\n    {0} </x:Anchor>\r\n ", szAnchor);
                
                }
                CurrCheckDataList[relationshipId].Add(s);


                s = "<x:AutoFill>False</x:AutoFill>\r\n" +
                    "   <x:AutoLine>False</x:AutoLine>\r\n" +
                    "   <x:TextVAlign>Center</x:TextVAlign>\r\n ";
                CurrCheckDataList[relationshipId].Add(s);

                // The last fragment sets the initial checked state and closes ClientData and the
                // shape, so each call adds one complete shape element.
                if (bcheck)
                {
                    s = "<x:Checked>1</x:Checked>\r\n" +
                        "   <x:NoThreeD/>\r\n" +
                        "  </x:ClientData>\r\n" +
                        " </v:shape>";
                }
                else
                {
                    s = "<x:Checked>0</x:Checked>\r\n" +
                        "   <x:NoThreeD/>\r\n" +
                        "  </x:ClientData>\r\n" +
                        " </v:shape>";
                }

                CurrCheckDataList[relationshipId].Add(s);

             
            }
        }
    }
}
