/*
 * Builds and opens a workbook through the Open XML SDK and keeps its shared-strings, styles and
 * current worksheet parts in fields for the other methods of this class. Open resets the lookup
 * caches and either creates the package with a worksheet, shared-string part and default
 * stylesheet, or opens an existing file and supplies any missing parts. Style elements are added
 * to the stylesheet through the Add methods, which return the id or position that cells then
 * store. Each new worksheet is given a VML drawing part, whose checkbox bookkeeping is registered
 * in three dictionaries, and a printer-settings part that its PageSetup points to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace OpenXmlExportExcel_Tools
{
    public partial class OpenXmlExcel:IDisposable
    {
        /// <summary>
        /// 添加样式到当前工作簿。可以检查是否重复添加。并返回该样式元素对象在集合当中的下标。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public int AddStyleIntoCurrStyleSheet<T>(T data) where T : OpenXmlElement
        {
            // Returns -1, like an unsupported element type, when the styles part has no stylesheet
            // yet, so callers must treat -1 as "not added".
            if (this.shareStylesPart.Stylesheet == null)
            { return -1; }

            Stylesheet stylesheetPart = this.shareStylesPart.Stylesheet;
            if (data is NumberingFormat)
            {
                // The collection is created on first use, so this format is its only child.
                if (stylesheetPart.NumberingFormats == null)
                {
                    // Cells refer to a number format by its own NumberFormatId (164 and up for
                    // custom ones), not by its position, so that id is returned.
                    stylesheetPart.NumberingFormats = new NumberingFormats();
                    stylesheetPart.NumberingFormats.Append(data);
                    return (int)(data as NumberingFormat).NumberFormatId.Value;
                }
                else
                {
                    // An equal format already present has the same NumberFormatId as data.
                    var id = stylesheetPart.NumberingFormats.Elements<T>().ElementIndexOf(data);
                    // A -1 from ElementIndexOf means no match, and only then is data appended,
                    // which keeps each format in the list once.
                    if (-1 == id)
                    {
                        stylesheetPart.NumberingFormats.Append(data);
                    }
                    return (int)(data as NumberingFormat).NumberFormatId.Value;
                }
            }
            else if (data is Font)
            {
                // On first use the new Fonts holds only data, so its position is 0.
                if (stylesheetPart.Fonts == null)
                {
                    stylesheetPart.Fonts = new Fonts();
                    stylesheetPart.Fonts.Append(data);
                    return 0;
                }
                else
                {
                    // A match returns the position of the existing font instead of adding a copy;
                    // otherwise data is appended and its position is the new count minus one, e.g.
                    // two fonts before gives index 2.
                    var id = stylesheetPart.Fonts.Elements<T>().ElementIndexOf(data);
                    if (-1 == id)
                    {
                        stylesheetPart.Fonts.Append(data);
                        // Elements<T> counts only Font children, which is everything Fonts holds,
                        // so count minus one is the position of the appended font.
                        id = stylesheetPart.Fonts.Elements<T>().Count() - 1;
                    }
                    return id;
                }
            }
            else if (data is Fill)
            {
                // Fill ids are positions, so when this branch runs, data becomes fill 0.
                // InitStylesSheet normally fills this collection first with the two default fills.
                if (stylesheetPart.Fills == null)
                {
                    stylesheetPart.Fills = new Fills();
                    stylesheetPart.Fills.Append(data);
                    return 0;
                }
                else
                {
                    // Same lookup as for fonts: an equal fill gives back its position, and a new
                    // one is appended at the end. With the two default fills, the first custom
                    // fill gets index 2.
                    var id = stylesheetPart.Fills.Elements<T>().ElementIndexOf(data);
                    if (-1 == id)
                    {
                        stylesheetPart.Fills.Append(data);
                        id = stylesheetPart.Fills.Elements<T>().Count() - 1;
                    }
                    return id;
                }
            }
            else if (data is Border)
            {
                // An empty Borders gets data as border 0.
                if (stylesheetPart.Borders == null)
                {
                    stylesheetPart.Borders = new Borders();
                    stylesheetPart.Borders.Append(data);
                    return 0;
                }
                else
                {
                    // An existing equal border is reused; a new border is appended and its
                    // position returned, e.g. index 1 after the default border 0.
                    var id = stylesheetPart.Borders.Elements<T>().ElementIndexOf(data);
                    if (-1 == id)
                    {
                        stylesheetPart.Borders.Append(data);
                        id = stylesheetPart.Borders.Elements<T>().Count() - 1;
                    }
                    return id;
                }
            }
            else if (data is CellFormat)
            {
                // The position returned here is the style index that a cell stores, so it must be
                // the index within CellFormats.
                if (stylesheetPart.CellFormats == null)
                {
                    stylesheetPart.CellFormats = new CellFormats();
                    stylesheetPart.CellFormats.Append(data);
                    return 0;
                }
                else
                {
                    // Looks up an equal cell format; on no match data is appended and count minus
                    // one is its style index.
                    var id = stylesheetPart.CellFormats.Elements<T>().ElementIndexOf(data);
                    if (-1 == id)
                    {
                        stylesheetPart.CellFormats.Append(data);
                        id = stylesheetPart.CellFormats.Elements<T>().Count() - 1;
                    }
                    return id;
                }
            }
            else
            {
                // NumberingFormat, Font, Fill, Border and CellFormat are the only element types
                // handled.
                return -1;
            }
        }
        /// <summary>
        /// Adds a ready-made border and returns its position in Borders. A border equal to one
        /// already present is not added again.
        /// </summary>
        public int AddBorder(Border border1)
        {
            if (this.shareStylesPart.Stylesheet == null)
            { return -1; }

            Stylesheet stylesheetPart = this.shareStylesPart.Stylesheet;

            // In BeforeCreateMode the duplicate check goes through the AllBorderobjs cache instead
            // of searching the stylesheet.
            if (BeforeCreateMode)
            {
                return beforeAddborder(border1);
            }


            // FindOpenXmlStyleElementIndex returns -1 when no equal border is found. Borders must
            // already exist, as InitStylesSheet ensures, since it is used here without a null
            // check.
            var id = FindOpenXmlStyleElementIndex(border1);
            if (-1 == id)
            {
                stylesheetPart.Borders.Append(border1);
                // Elements() counts every child of Borders, which holds only Border elements, so
                // this is the position of the border just appended.
                id = stylesheetPart.Borders.Elements().Count() - 1;
            }
            return id;
        }
        /// <summary>
        /// Treats two borders as equal when their OuterXml strings match, and stores each position
        /// in AllBorderobjs so a repeat costs one dictionary lookup. Open clears the cache for each
        /// workbook.
        /// </summary>
        private int beforeAddborder(Border border1)
        {
            var stylesheetPart = this.shareStylesPart.Stylesheet;
            int id = 0;
            // The key is the full XML text, so a border with the same sides but different
            // attribute order or extra whitespace counts as new.
            if (AllBorderobjs.Keys.Contains(border1.OuterXml))
            {
                return AllBorderobjs[border1.OuterXml];
            }
            else
            {

                // The position is taken right after appending, e.g. with only the default border
                // present the first new border is stored as 1.
                stylesheetPart.Borders.Append(border1);
                id = stylesheetPart.Borders.Elements().Count() - 1;
                AllBorderobjs.Add(border1.OuterXml, id);
            }
            return id;
        }
        /// <summary>
        /// 添加边框（不考虑前部属性）
        /// </summary>
        /// <param name="rgbColor"></param>
        /// <param name="lvalue"></param>
        /// <param name="tvalue"></param>
        /// <param name="rvalue"></param>
        /// <param name="bvalue"></param>
        /// <returns></returns>
        public int AddBorder(long rgbColor=0, BorderStyleValues lvalue=BorderStyleValues.None, BorderStyleValues tvalue=BorderStyleValues.None, BorderStyleValues rvalue=BorderStyleValues.None, BorderStyleValues bvalue=BorderStyleValues.None)  
        {
            // Same -1 result as the other AddBorder when there is no stylesheet.
            if (this.shareStylesPart.Stylesheet == null)
            { return -1; }

            Stylesheet stylesheetPart = this.shareStylesPart.Stylesheet;
            // AddBorderSimple builds the Border element from the colour and the four side styles;
            // from here on the path is the same as in AddBorder(Border).
            var border1 = (this.AddBorderSimple(rgbColor, lvalue, tvalue, rvalue, bvalue));
            if (BeforeCreateMode)
            {
                return beforeAddborder(border1);
            }

            var id = FindOpenXmlStyleElementIndex(border1);
            if (-1 == id)
            {
                stylesheetPart.Borders.Append(border1);
                id = stylesheetPart.Borders.Elements().Count() - 1;
            }
            return id;
        }
        /// <summary>
        /// Registers a new VML drawing part under its relationship id, creating the three checkbox
        /// dictionaries on first use. The part starts with a checkbox count of 0 and an empty data
        /// list.
        /// </summary>
        private void GenerateVmlDrawingPart1Content(VmlDrawingPart vmlDrawingPart1,string id)
        {
            if (null == CheckBoxManger)
                CheckBoxManger = new Dictionary<VmlDrawingPart, string>();
            if (null == CurrSheetCheckBoxNumbers)
                CurrSheetCheckBoxNumbers = new Dictionary<string, int>();
            if (null==CurrCheckDataList)
                CurrCheckDataList=new Dictionary<string, List<string>>();
            // Dictionary.Add throws ArgumentException if the same part or id is registered twice,
            // so each id must be unique across the workbook.
            CheckBoxManger.Add(vmlDrawingPart1, id);
            CurrSheetCheckBoxNumbers.Add(id, 0) ;
            // The indexer, unlike Add, overwrites any list already stored under this id.
            CurrCheckDataList[id] = new List<string>();
        }

        /// <summary>
        /// 获取当前工作簿元素PageMargins
        /// </summary>
        /// <returns></returns>
        public PageMargins GetCurrSheetPageMargins()
        {
            // Returns null both when the worksheet has no XML loaded and when it has no
            // PageMargins element.
            var currWorksheet =CurrWorksheetPart.Worksheet;
            if (null == currWorksheet)
                return null;
            return currWorksheet.GetFirstChild<PageMargins>();
        }
        /// <summary>
        /// 获取当前工作簿元素PrintOptions
        /// </summary>
        /// <returns></returns>
        public PrintOptions GetCurrSheetPrintOptions()
        {
            var currWorksheet = CurrWorksheetPart.Worksheet;
            if (null == currWorksheet)
                return null;

            // Returns the existing PrintOptions or null; unlike GetCurrPageSetup it never creates
            // one.
            return currWorksheet.GetFirstChild<PrintOptions>();
        }
        /// <summary>
        /// 获取当前工作簿元素PageSetup
        /// </summary>
        /// <returns></returns>
        public PageSetup GetCurrPageSetup()
        {
            // Always returns a PageSetup that is part of the worksheet, creating it if needed,
            // unless the worksheet itself is null.
            var currWorksheet = CurrWorksheetPart.Worksheet;
            if (null == currWorksheet)
                return null;
            var pageSet=currWorksheet.GetFirstChild<PageSetup>();
            if (null == pageSet)
            {
                // The new PageSetup has no attributes; the caller sets paper size, orientation and
                // similar values on the returned element.
                pageSet = new PageSetup();
                // The schema puts PageSetup right after PageMargins, before any header, footer or
                // drawing.
                var margins = currWorksheet.GetFirstChild<PageMargins>();
                if (margins != null)
                    currWorksheet.InsertAfter(pageSet, margins);
                else
                    currWorksheet.Append(pageSet);
            }
            return pageSet;
        }
       



        public void Dispose()
        {
        }

        /// <summary>
        /// 初始化文档里ShareStringPart.
        /// </summary>
        /// <param name="workbookPart"></param>
        private void InitShareStringTablePart(WorkbookPart workbookPart)
        {
            // The first shared-string part is reused if the workbook has one, otherwise a new part
            // is added.
            if (workbookPart.GetPartsOfType<SharedStringTablePart>().Count() > 0)
            {
                this.shareStringPart = workbookPart.GetPartsOfType<SharedStringTablePart>().First();
            }
            else
            {
                this.shareStringPart = workbookPart.AddNewPart<SharedStringTablePart>();
            }
            // The table from AddSharedStringTable replaces whatever table the part held, so shared
            // strings that were there before are dropped.
            this.shareStringPart.SharedStringTable = this.AddSharedStringTable();
        }

        /// <summary>
        /// 初始化文档里StylesPart.
        /// </summary>
        /// <param name="workbookPart"></param>
        private void InitStylesPart(WorkbookPart workbookPart)
        {
            // The first styles part is reused if one exists; a workbook has at most one.
            if (workbookPart.GetPartsOfType<WorkbookStylesPart>().Count() > 0)
            {
                this.shareStylesPart = workbookPart.GetPartsOfType<WorkbookStylesPart>().First();
            }
            else
            {
                this.shareStylesPart = workbookPart.AddNewPart<WorkbookStylesPart>();
            }

            // A fresh Stylesheet replaces any existing one, so every collection is null and
            // InitStylesSheet creates all of its defaults.
            this.shareStylesPart.Stylesheet = new Stylesheet();
            this.InitStylesSheet(this.shareStylesPart.Stylesheet);
        }

        /// <summary>
        /// 初始化样式部分Styles
        /// </summary>
        /// <typeparam name="T">The type of <see cref="DocumentFormat.OpenXml.OpenXmlElement"/>.</typeparam>
        /// <param name="styles">The styles.</param>
        private void InitStylesSheet<T>(T styles) where T : OpenXmlElement
        {
            // Each block below runs only when its collection is missing, so calling this again
            // leaves existing styles and their ids unchanged.
            if (this.shareStylesPart.Stylesheet == null)
            { return; }

            if (this.shareStylesPart.Stylesheet.Fonts == null)
            {
                // Font 0 is the default font: 11 point, automatic colour. Cell format 0 and the
                // phonetic properties of every new worksheet refer to it.
                this.shareStylesPart.Stylesheet.Fonts = new Fonts();
                Font f = new Font();
                FontSize fs = new FontSize()
                {
                    Val = 11
                };
                Color c = new Color()
                {
                    Auto = true
                };
                FontName fn = new FontName()
                {
                    Val = "宋体"
                };
                f.Append(fs);
                f.Append(c);
                f.Append(fn);

                this.shareStylesPart.Stylesheet.Fonts.Append(f);
            }

            // Fill 0 has pattern "none" and fill 1 "gray125": spreadsheet applications reserve
            // these two, so the first custom fill must come third.
            if (this.shareStylesPart.Stylesheet.Fills == null)
            {
                this.shareStylesPart.Stylesheet.Fills = new Fills();
                Fill f = new Fill();
                PatternFill pf = new PatternFill()
                {
                    PatternType = PatternValues.None
                };
                f.Append(pf);

                this.shareStylesPart.Stylesheet.Fills.Append(f);
                this.shareStylesPart.Stylesheet.Fills.Append(new Fill(new PatternFill() { PatternType = PatternValues.Gray125 }));
            }

            if (this.shareStylesPart.Stylesheet.Borders == null)
            {
                // Border 0 has all five sides present but without a style, meaning no visible
                // border; it is the border that cell format 0 uses.
                this.shareStylesPart.Stylesheet.Borders = new Borders();
                Border b = new Border();
                LeftBorder lb = new LeftBorder();
                RightBorder rb = new RightBorder();
                TopBorder tb = new TopBorder();
                BottomBorder bb = new BottomBorder();
                DiagonalBorder db = new DiagonalBorder();

                b.Append(lb);
                b.Append(rb);
                b.Append(tb);
                b.Append(bb);
                b.Append(db);

                this.shareStylesPart.Stylesheet.Borders.Append(b);
            }

            if (this.shareStylesPart.Stylesheet.CellStyleFormats == null)
            {
                // Cell style format 0 is the base for the Normal style: number format 0, font,
                // fill and border 0, centred vertically.
                this.shareStylesPart.Stylesheet.CellStyleFormats = new CellStyleFormats();
                CellFormat cf = new CellFormat()
                {
                    NumberFormatId = 0,
                    FontId = 0,
                    FillId = 0,
                    BorderId = 0
                };
                Alignment a = new Alignment()
                {
                    Vertical = VerticalAlignmentValues.Center
                };
                cf.Append(a);

                this.shareStylesPart.Stylesheet.CellStyleFormats.Append(cf);
            }

            if (this.shareStylesPart.Stylesheet.CellFormats == null)
            {
                // Cell format 0 is the style of every cell without a style index. Its FormatId 0
                // links it to cell style format 0, and it repeats that entry's vertical centring.
                this.shareStylesPart.Stylesheet.CellFormats = new CellFormats();
                CellFormat cf = new CellFormat()
                {
                    NumberFormatId = 0,
                    FontId = 0,
                    FillId = 0,
                    BorderId = 0,
                    FormatId = 0
                };
                Alignment a = new Alignment()
                {
                    Vertical = VerticalAlignmentValues.Center
                };
                cf.Append(a);

                this.shareStylesPart.Stylesheet.CellFormats.Append(cf);
            }

            if (this.shareStylesPart.Stylesheet.CellStyles == null)
            {
                this.shareStylesPart.Stylesheet.CellStyles = new CellStyles();
                // BuiltinId 0 marks this as the built-in Normal style; FormatId 0 ties it to cell
                // style format 0.
                CellStyle cs = new CellStyle()
                {
                    Name = "常规",
                    FormatId = 0,
                    BuiltinId = 0
                };
                this.shareStylesPart.Stylesheet.CellStyles.Append(cs);
            }

            if (this.shareStylesPart.Stylesheet.DifferentialFormats == null)
            {
                // Appended rather than assigned, so it lands at the end; on the new stylesheet
                // from InitStylesPart that is right after cellStyles, as the schema requires.
                DifferentialFormats dfs = new DifferentialFormats()
                {
                    Count = 0
                };
                this.shareStylesPart.Stylesheet.Append(dfs);
            }

            if (this.shareStylesPart.Stylesheet.TableStyles == null)
            {
                // Zero custom table styles; only the default table and pivot style names are set.
                // Appended after dxfs to keep schema order.
                TableStyles tss = new TableStyles()
                {
                    Count = 0,
                    DefaultTableStyle = "TableStyleMedium9",
                    DefaultPivotStyle = "PivotStyleLight16"
                };
                this.shareStylesPart.Stylesheet.Append(tss);
            }
        }

        /// <summary>
        /// 初始化一张空的工作表.
        /// </summary>
        /// <param name="part">The part.</param>
        private void InitWorkSheet(WorksheetPart part)
        {
            // Relationship ids inside this worksheet part are built from the worksheet's own id in
            // the workbook plus a suffix, e.g. "rId3" gives "rId32" for the VML drawing and
            // "rId31" for printer settings, so the two never clash within the part.
            string partId = spreadSheet.WorkbookPart.GetIdOfPart(part) + "2";

            var vmlDrawingPart1=part.AddNewPart<VmlDrawingPart>(partId);
            // The VML part is only created and registered here. The worksheet gets no element that
            // refers to it.
            GenerateVmlDrawingPart1Content(vmlDrawingPart1,partId);

            string partId2 = spreadSheet.WorkbookPart.GetIdOfPart(part) + "1";

            var systemDrawingPart1 = part.AddNewPart<SpreadsheetPrinterSettingsPart>(partId2);
            // Fills the printer-settings part with the bytes decoded from partData. PageSetup
            // below points to this part through partId2.
            GenerateSpreadsheetPrinterSettingsPart1Content(systemDrawingPart1);

            var newWsp = new Worksheet();


            // 13.5 points is the default row height for rows without their own height.
            var sheetFormatPr = new SheetFormatProperties() { DefaultRowHeight = 13.5D};
            var columns = new Columns();
            var sheetData = new SheetData();
            var mergeCells = new MergeCells();
            // Refers to font 0, the one font that InitStylesSheet always creates.
            var phoneticProperties = new PhoneticProperties() { FontId = 0U, Type = PhoneticValues.NoConversion };
            PrintOptions printOptions1 = new PrintOptions(){HorizontalCentered = true};
            PageMargins pMargn = new PageMargins(){Left = 0.7, Right = 0.7, Top = 0.75, Bottom = 0.75, Header = 0.3, Footer = 0.3};
            // Paper size 9 is A4 in the SpreadsheetML paper-size list. Id is the r:id of the
            // printer-settings part added above.
            PageSetup pageSetup = new PageSetup
                                      {
                                          PaperSize = 9U,
                                          Orientation = OrientationValues.Portrait,

                                          Id = partId2
                                      };
            // Declares the r prefix so that the Id attribute of pageSetup is written with the
            // relationships namespace.
            pageSetup.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            // Children are appended in the order the worksheet schema requires: sheetFormatPr,
            // cols, sheetData, mergeCells, phoneticPr, printOptions, pageMargins, pageSetup.
            // Adding elements later must keep this order.
            newWsp.Append(sheetFormatPr);
            newWsp.Append(columns);
            newWsp.Append(sheetData);
            newWsp.Append(mergeCells);
            newWsp.Append(phoneticProperties);
            newWsp.Append(printOptions1);
            newWsp.Append(pMargn);
            newWsp.Append(pageSetup);
            // Assigning the Worksheet replaces any content the part had, so this is only for newly
            // added parts.
            part.Worksheet = newWsp;
        }

        private Stream GetBinaryDataStream(string base64String)
        {
            // Throws FormatException if the string is not valid Base64; the whole decoded content
            // is held in memory.
            return new MemoryStream(Convert.FromBase64String(base64String));
        }

        // Creates an SpreadsheetPrinterSettingsPart part.
        private void GenerateSpreadsheetPrinterSettingsPart1Content(SpreadsheetPrinterSettingsPart spreadsheetPrinterSettingsPart1)
        {
            Stream data = GetBinaryDataStream(partData);
            // FeedData copies the stream content into the part, so the stream can be closed right
            // after.
            spreadsheetPrinterSettingsPart1.FeedData(data);
            data.Close();
        }

        /// <summary>
        /// 打开Excel文件
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="bCreate">创建还是打开？默认打开。</param>
        public void Open(string path, bool bCreate = false)
        {
            try
            {
                    // The caches are reset on every Open, so style ids cached for an earlier
                    // workbook are never reused for this one.
                    AllSharedStrobjs=new Dictionary<string, int>();
                    AllBorderobjs=new Dictionary<string, int>();
                    Allcellformats=new Dictionary<string, int>();
                // bCreate replaces or creates the file at path. Without it, the file must exist
                // and is opened for editing.
                if (bCreate)
                {
                    this.spreadSheet = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook);

                    // The Workbook root must exist before InsertWorksheet adds a sheet to it.
                    this.spreadSheet.AddWorkbookPart().Workbook = new Workbook();

                    WorksheetPart part = InsertWorksheet(this.spreadSheet.WorkbookPart);

                    // Shared strings and styles come after the first worksheet here. Both are set
                    // up from scratch, with the default styles from InitStylesSheet.
                    InitShareStringTablePart(this.spreadSheet.WorkbookPart);
                    InitStylesPart(this.spreadSheet.WorkbookPart);

                    // The new worksheet becomes the sheet that the page and cell methods work on.
                    this.CurrWorksheetPart = part;
                }
                else
                {
                    // The package holds the file until Close, which saves and releases it.
                    this.spreadSheet = SpreadsheetDocument.Open(path, true);
                    this.shareStringPart = this.spreadSheet.WorkbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault();
                    // A workbook without shared strings or styles gets the parts that a new one
                    // has, because the cell and style methods use them without a check.
                    if (this.shareStringPart == null)
                        InitShareStringTablePart(this.spreadSheet.WorkbookPart);
                    this.shareStylesPart = this.spreadSheet.WorkbookPart.GetPartsOfType<WorkbookStylesPart>().FirstOrDefault();
                    if (this.shareStylesPart == null)
                        InitStylesPart(this.spreadSheet.WorkbookPart);
                    //默认只给第一个工作薄为当前工作薄
                    this.CurrWorksheetPart = this.spreadSheet.WorkbookPart.WorksheetParts.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                // Every exception is shown in a message box instead of being thrown, so the caller
                // cannot tell that Open failed, and the fields may be only partly set.
                MessageBox.Show(ex.Message+ex.StackTrace);
            }
        }
    }

}
