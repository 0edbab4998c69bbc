/*
 * Builds SpreadsheetML style pieces (cell formats, fills, fonts) and worksheet structure (columns,
 * rows, cells, shared strings) on the workbook parts held by the class. AddFill and AddFont build
 * an element through their Simple counterparts. If FindOpenXmlStyleElementIndex finds a matching
 * stylesheet entry they return its index; otherwise they append the element and return its new
 * position. CreateAllRows turns on BeforeCreateMode and records every cell it makes in Allcolobjs.
 * After that, GetCell answers from that dictionary and InsertSharedStringItem adds strings;
 * outside that mode GetCell searches and edits the sheet XML, and InsertSharedStringItem returns
 * -1. Numeric colors pass through GetRGBcolor, which reorders their bytes into an ARGB hex string.
 */
using System;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

namespace OpenXmlExportExcel_Tools
{
    public partial class OpenXmlExcel
    {
        #region 方法
        #region Add Element
        //设置数据格式
        public CellFormat AddCellFormatSimple(tCellFormatStyle msetdata)
        {
            // Every id starts at 0, the first entry of each stylesheet list, so a flag left off
            // falls back to that default. The format is only returned here; it is not added to the
            // stylesheet.
            CellFormat cellformat = new CellFormat()
            {//设置默认引用的样式索引，为0
                NumberFormatId = 0,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0
            };
            // An Alignment child is always appended and its horizontal value always set.
            // ApplyAlignment is turned on only when a vertical, wrap or shrink option is
            // requested.
            Alignment align = SubAddAlignment(cellformat);
            align.Horizontal = (HorizontalAlignmentValues)msetdata.hali;
            // Vertical alignment is written only when bvli is set, so vali is ignored without it.
            if (msetdata.bvli || msetdata.bWrapText || msetdata.bShrinkToFit)
            {
                cellformat.ApplyAlignment = true;
                if (msetdata.bvli)
                { align.Vertical = (VerticalAlignmentValues)msetdata.vali; }
                if (msetdata.bWrapText)
                { align.WrapText = true; }
                if (msetdata.bShrinkToFit)
                { align.ShrinkToFit = true; }
            }
            // Each Apply flag pairs with its index. An index given without its flag leaves the id
            // at 0.
            if (msetdata.bApplyFont)
            { cellformat.ApplyFont = true; cellformat.FontId = (UInt32)msetdata.nFontIndex;}
            if (msetdata.bApplyFill)
            { cellformat.ApplyFill = true; cellformat.FillId = (UInt32)msetdata.nFillIndex;}
            if (msetdata.bApplyBorder)
            { cellformat.ApplyBorder = true; cellformat.BorderId = (UInt32)msetdata.nBorderIndex;}
            if (msetdata.bApplyNumberFormat)
            { cellformat.ApplyNumberFormat = true; cellformat.NumberFormatId = (UInt32)msetdata.nNumberIndex; }

            return cellformat;
        }
        /// <summary>
        /// Appends an empty Alignment to the format and returns it, so the caller fills in values
        /// on the element already in the tree.
        /// </summary>
        private DocumentFormat.OpenXml.Spreadsheet.Alignment SubAddAlignment(DocumentFormat.OpenXml.Spreadsheet.CellFormat cellformat)
        {
            Alignment testalign = new Alignment();
            cellformat.Append(testalign);
            return testalign;
        }
        //添加填充
        public int AddFill(PatternValues type  = PatternValues.None,bool bForegroundColor = false,long colorF = 0, bool bBackgroundColor = false, long colorB =0)
        {
            // Returns -1 when no stylesheet is loaded. Otherwise the result is a 0-based index
            // into the Fills list, for use as a FillId.
            if(shareStylesPart.Stylesheet == null)
                return -1;
            Stylesheet style = shareStylesPart.Stylesheet;
            Fill fill = AddFillSimple(type, bForegroundColor, colorF, bBackgroundColor, colorB);
            // A result of -1 means no equal fill exists. Otherwise the existing index is reused,
            // so asking twice for the same fill yields one entry.
            int nindex = FindOpenXmlStyleElementIndex(fill);
            if((-1) == nindex) //新的样式
            {
                style.Fills.Append(fill);
                // The new fill was appended last, so its index is the count minus one. For
                // example, with 2 fills before the append the result is 2.
                return style.Fills.Elements().Count() - 1;
            }
            return nindex;
        }
        /// <summary>
        /// Treats the number as three bytes with red in the low byte and returns "FF" alpha
        /// followed by red, green, blue in hex. The layout holds for values up to 0xFFFFFF.
        /// </summary>
        public string GetRGBcolor(long color)
        {
            string hcoide= color.ToString("X");
            // Pads to six hex digits. Together with the "FF" prefix this gives an 8-character
            // string whose last six characters are the color.
            int nbulkleng = 6 - hcoide.Length;
            string aa = "FF";
            for (int i = 0; i < nbulkleng; i++)
            {
                aa += "0";
            }
            hcoide = aa + hcoide;
            // The padded value's digits are read as A = high byte, C = middle byte, B = low byte.
            // For example, 255 gives "FF0000FF", so A="00", C="00", B="FF", and the result is
            // "FFFF0000".
            string A = hcoide.Substring(2, 2);
            string B = hcoide.Substring(hcoide.Length-2,2);
            string C = hcoide.Substring(4, 2);
            hcoide = "FF" + B + C + A;
            return hcoide;
        }

        /// <summary>
        /// Builds a detached Fill that is not added to any stylesheet. Colors are used only when
        /// their flag is true, so the color values alone add nothing.
        /// </summary>
        public Fill AddFillSimple(PatternValues type = PatternValues.None, bool bForegroundColor = false, long colorF = 0, bool bBackgroundColor = false, long colorB = 0)
        {
            Fill shapeFill = new Fill();
            PatternFill patternFill = new PatternFill() { PatternType = type}; 
            if (bForegroundColor)
            {
                DocumentFormat.OpenXml.Spreadsheet.ForegroundColor foregroundColor = new DocumentFormat.OpenXml.Spreadsheet.ForegroundColor() { Rgb = new HexBinaryValue() { Value = GetRGBcolor(colorF) } };
                // The foreground color is appended before the background color, the order the
                // PatternFill schema sequence requires.
                patternFill.Append(foregroundColor);
                
            }
            if (bBackgroundColor)
            {
                DocumentFormat.OpenXml.Spreadsheet.BackgroundColor BackgroundColor = new DocumentFormat.OpenXml.Spreadsheet.BackgroundColor() { Rgb = new HexBinaryValue() { Value = GetRGBcolor(colorB)} };
            patternFill.Append(BackgroundColor);
            }
            shapeFill.Append(patternFill);
            return shapeFill;
        }
        /// <summary>
        /// Builds a detached font with optional bold, italic and underline, then size, color and
        /// name. The color goes through GetRGBcolor like fill colors do.
        /// </summary>
        public DocumentFormat.OpenXml.Spreadsheet.Font AddFontSimple(string fontName, double fontsize, long colorRgb, bool bBold, bool bItalic, bool bUnder)
        {
            //添加字体
            DocumentFormat.OpenXml.Spreadsheet.Font font = new DocumentFormat.OpenXml.Spreadsheet.Font();
            FontSize fsize = new FontSize() { Val = fontsize };
            Color color = new Color() { Rgb = new HexBinaryValue() { Value = GetRGBcolor(colorRgb) } }; ;
            FontName fname = new FontName() { Val = fontName };
            if (bBold)
            {
                Bold bold = new Bold(); font.Append(bold);
            }
            if (bItalic)
            {
                Italic italic = new Italic();
                font.Append(italic);
            }
            if (bUnder)
            {
                Underline  underTemp= new Underline();
                font.Append(underTemp);
            }
            
            font.Append(fsize);
            font.Append(color);
            font.Append(fname);
            return font;
        }
        /// <summary>
        /// Works like AddFill but for Fonts. It also hands back a clone through rf; the clone is
        /// detached from the stylesheet whether the font was new or already present.
        /// </summary>
        public int AddFont(string fontName, double fontsize, long fontcolor, bool bBold, bool bItalic, bool bUnder,ref DocumentFormat.OpenXml.Spreadsheet.Font rf)
        {   
            if(shareStylesPart.Stylesheet == null)
                return -1;
            Stylesheet style = shareStylesPart.Stylesheet;
            DocumentFormat.OpenXml.Spreadsheet.Font font = AddFontSimple(fontName, fontsize, fontcolor, bBold, bItalic, bUnder);
            // The clone is taken before the font may be appended, so rf never has a parent and
            // later changes to it do not touch the stylesheet.
            rf = font.Clone() as DocumentFormat.OpenXml.Spreadsheet.Font;
            int nindex = FindOpenXmlStyleElementIndex(font);
            if((-1) == nindex) //新的样式
            {
                style.Fonts.Append(font);
                return style.Fonts.Elements().Count() - 1;
            }
            return nindex;
        }

        private void AddSpaceIntoSharedStringItem(SharedStringItem obj, int addSpaceType)
        {
            if (addSpaceType == 0)
            {
                return;
            }
        }
        /// <summary>
        /// Makes a fresh table with Count and UniqueCount preset to 1. Callers below create it on
        /// first use when the part has none.
        /// </summary>
        private SharedStringTable AddSharedStringTable()
        {
            SharedStringTable sharedStringTable = new SharedStringTable()
            {
                Count = 1,
                UniqueCount = 1
            };
            return sharedStringTable;
        }
        /// <summary>
        /// Always appends one new item, optionally starting with a run of spaces, and returns it so
        /// the caller can add more content.
        /// </summary>
        private SharedStringItem InsertSharedString(SharedStringTablePart shareStringPart,int addSpaceType = 0)
        {
            if (shareStringPart.SharedStringTable == null)
            {
                shareStringPart.SharedStringTable = AddSharedStringTable();
            }
            SharedStringItem obj = new SharedStringItem();

            if (addSpaceType != 0)
            {
                AddSpaceData(obj,addSpaceType);
                shareStringPart.SharedStringTable.AppendChild<SharedStringItem>(obj);
            }
            else
            {
                shareStringPart.SharedStringTable.AppendChild<SharedStringItem>(obj);
            }
            
            return obj;

        }
        /// <summary>
        /// Builds a run of |addSpaceType| spaces in a fixed font "宋体" at size 8. For example, -3
        /// and 3 both give three spaces.
        /// </summary>
        private void AddSpaceData(SharedStringItem data, int addSpaceType)
        {
            {
                int n = Math.Abs(addSpaceType);
                string s = "";
                for (; n > 0;--n)
                { s += " "; }
                DocumentFormat.OpenXml.Spreadsheet.Font vfont = new DocumentFormat.OpenXml.Spreadsheet.Font();
                vfont.FontName = new FontName() { Val = "宋体" };
                vfont.FontSize = new FontSize() { Val = 8 };
                data.Append(addRunProperties(s, vfont, 3));
            }
        }
        /// <summary>
        /// Null or empty text adds nothing. Otherwise the text becomes a run whose font name and
        /// size are copied from curUsingfont, so that field must have both set before this is
        /// called.
        /// </summary>
        private void AddTextData(SharedStringItem data, string text)
        {
            if (string.IsNullOrEmpty(text))
                return;
            DocumentFormat.OpenXml.Spreadsheet.Font runProperty = new DocumentFormat.OpenXml.Spreadsheet.Font();
            runProperty.FontName = new FontName() { Val = curUsingfont.FontName.Val };
            runProperty.FontSize = new FontSize() { Val = curUsingfont.FontSize.Val };
            data.Append(addRunProperties(text,runProperty,0));           

        }
        /// <summary>
        /// Returns the 0-based shared string index, or -1 when BeforeCreateMode is off. Strings are
        /// only added in the pre-create mode that CreateAllRows turns on.
        /// </summary>
        private int InsertSharedStringItem(string text, SharedStringTablePart shareStringPart,int addSpaceType = 0)
        {
            if (shareStringPart.SharedStringTable == null)
            {
                shareStringPart.SharedStringTable = AddSharedStringTable();
            }
            if (BeforeCreateMode)
            {
                uint n = 0;
                // The cache is keyed by text alone. Once a text is stored, later calls with any
                // addSpaceType return the first index, and a null text cannot be used as a key.
                if (AllSharedStrobjs.Keys.Contains(text))
                    return AllSharedStrobjs[text];
                else
                {

                    // With padding, the item holds a space run followed by a text run. Without
                    // padding it holds a single plain Text.
                    if (addSpaceType != 0)//设置含有空字符
                    {
                        SharedStringItem item = new SharedStringItem();
                        AddSpaceData(item, addSpaceType);
                        AddTextData(item, text);
                        shareStringPart.SharedStringTable.AppendChild<SharedStringItem>(item);
                    }
                    else
                    {
                        shareStringPart.SharedStringTable.AppendChild<SharedStringItem>(new SharedStringItem(new Text(text)));
                    }
                    // The index is taken as the position of the last child just appended. For
                    // example, a table that held 4 items returns 4.
                    n = (uint)(shareStringPart.SharedStringTable.ChildElements.Count - 1);
                    AllSharedStrobjs.Add(text, (int)n);//记录文本索引
                    return (int)n;
                }
            }
            else
            {
                return -1;
            }
        }


        /// <summary>
        /// Returns the worksheet's first sheetFormatPr element, or null when there is none or the
        /// worksheet is not loaded.
        /// </summary>
        public SheetFormatProperties GetCurrSheetFormatProperties()
        {
            WorksheetPart wsheetpart = CurrWorksheetPart;
            SheetFormatProperties sheetProperty = null;
            if (wsheetpart.Worksheet == null)
            {
                return null;
            }

            if (wsheetpart.Worksheet.Elements<SheetFormatProperties>().Count() != 0)
            {
                sheetProperty = wsheetpart.Worksheet.ChildElements.First<SheetFormatProperties>();
            }
            return sheetProperty;
        }
        /// <summary>
        /// Finds or creates a column definition covering Min..Max. A max of 0 means the single
        /// column colMinindex, so GetCurrSheetColumn(3) targets Min=3, Max=3.
        /// </summary>
        public Column GetCurrSheetColumn(UInt32 colMinindex, UInt32 colMaxindex = 0)
        {
            WorksheetPart wsheetpart = CurrWorksheetPart;
            if (wsheetpart.Worksheet == null)
            {
                return null;
            }
            if(colMaxindex == 0 )
                colMaxindex = colMinindex;
            Columns cols = wsheetpart.Worksheet.GetFirstChild<Columns>();
            if (cols == null) //没有此节点
            { 
                cols = new Columns();
                // The schema puts the column list before the sheet data.
                wsheetpart.Worksheet.InsertBefore(cols, wsheetpart.Worksheet.GetFirstChild<SheetData>());
            }
            else
            {
                // Only an entry with exactly the same Min and Max is reused. An overlapping range
                // does not match, and a new entry is appended after the existing ones.
                foreach (OpenXmlElement item in cols)
                {
                    Column eobject = item as Column;
                    if (eobject.Min == colMinindex && eobject.Max == colMaxindex)
                    {
                        return eobject;//返回已有值
                    }
                
                }
            }
            Column col = new Column()
            {
                Min = colMinindex,
                Max = colMaxindex
            };
            // CustomWidth is set so a width the caller assigns to the returned column takes
            // effect.
            col.CustomWidth = true;
            cols.Append(col);
            return col;

        }

        /// <summary>
        /// Pre-creates every row and every cell of a grid and switches the class into
        /// BeforeCreateMode. From here on, GetCell and InsertSharedStringItem depend on the
        /// Allcolobjs built here. Only cols.Count is used from the column list.
        /// </summary>
        public  Dictionary<int,Row> CreateAllRows(List<RowParam> rows, List<ColParam> cols)
        {
            Dictionary<int,Row> objDic = new Dictionary<int,Row>();
            WorksheetPart wsheetpart = CurrWorksheetPart;
            if (wsheetpart == null)
            {
                return null;
            }
            // Allcolobjs is replaced, so cells from an earlier call are no longer found by
            // GetCell.
            BeforeCreateMode = true;
            SheetData sheetdata = wsheetpart.Worksheet.GetFirstChild<SheetData>();
            Allcolobjs = new Dictionary<string, Cell>();
            // Rows are appended in list order, so SheetData gets the rows in the order the caller
            // supplies. A repeated RealRow makes Dictionary.Add throw.
            foreach (var item in rows)
            {
                Row row = new Row { RowIndex = (UInt32)item.RealRow };
                // A height below 1 hides the row. The Height assigned just below comes from the
                // same value, so a height of 0 still ends at 0.
                if (item.RowHeightPt < 1)
                {
                    row.Hidden = true;
                    row.Height= 0;
                }
                for (int i = 1; i <= cols.Count; i++)
                {
                    Cell cell = new Cell()
                    {
                        CellReference = GetColumnName(i) + item.RealRow.ToString(),

                    };
                    // The key is "row-col" with a 1-based column, for example "5-3" for row 5,
                    // column 3. GetCell builds the same key.
                    Allcolobjs.Add(item.RealRow.ToString()+"-"+i.ToString(),cell);
                    row.Append(cell);
                }
                row.CustomHeight = true;
                row.Height = excel_ConvertToExcelHeight(item.RowHeightPt);
                objDic.Add(item.RealRow, row) ;
                sheetdata.Append(row);
            }
            return objDic;
        }
        //表格垂直高度
        private double excel_ConvertToExcelHeight(int rowH)
        {
            // Scales rowH by 72 per inch of DpiY, then by ScaleY. For example, 20 at DpiY 96 and
            // ScaleY 1 gives 15.
            return rowH * 72.0 / PrimaryScreen.DpiY * PrimaryScreen.ScaleY;
        }
        /// <summary>
        /// Returns the row with this RowIndex or creates one. A new row is appended after all
        /// existing rows, not placed in index order.
        /// </summary>
        public Row GetCurrSheetRow(UInt32 rowIndex)
        {
            WorksheetPart wsheetpart = CurrWorksheetPart;
            if(wsheetpart == null)
            {
                return null;
            }
              
           
            SheetData sheetdata = wsheetpart.Worksheet.GetFirstChild<SheetData>();
            Row row;
            if (sheetdata.Elements<Row>().Where(r => r.RowIndex == rowIndex).Count() != 0)
            {
                row = sheetdata.Elements<Row>().Where(r => r.RowIndex == rowIndex).First();
            }

            else
            {
                row = new Row { RowIndex = (UInt32)rowIndex };
                sheetdata.Append(row);
            }
            return row;
        }
 
        //获取自动列的索引值 由excel的常用字母显示转换成要求的 列索引
        private int GetColNameIndex(string szColname)
        {
            // Takes the first run of letters, so "ab12" reads as "AB". With no letters the result
            // is 0.
            Regex r = new Regex("[A-Za-z]+");
            string szIndex = r.Match(szColname).Value.ToUpper();
            int result = 0;
            // Base-26 with A=1. For "AB": i=0 gives (0+1)*26=26, then the last letter adds 2,
            // giving 28. "ABC" goes 26, (26+2)*26=728, then +3=731.
            for (int i = 0; i < szIndex.Length; i++)
            {
                if (i + 1 >= szIndex.Length)
                {
                    result += (szIndex.ElementAt(i) - 64);
                }
                else
                {
                    result = (result + (szIndex.ElementAt(i) - 64)) * 26;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Returns the cell at rowindex/colindex inside rowobj, creating it when absent. The caller
        /// must pass the row that matches rowindex, because the row argument is searched while the
        /// index only builds the reference.
        /// </summary>
        private Cell GetCell(Row rowobj, int rowindex, int colindex)
        {
            if (CurrWorksheetPart == null) //当前表格为空？
            {
                return null;
            }
            #region 预创建模式
            if (BeforeCreateMode)
            {
                // In pre-create mode the cell must have been made by CreateAllRows. A missing key
                // throws KeyNotFoundException instead of creating the cell.
                return Allcolobjs[rowindex.ToString() + "-" + colindex.ToString()];
            }
            #endregion

            string colName = GetColumnName(colindex);
            string cellReference = colName + rowindex.ToString();
            if (rowobj.Elements<Cell>().Where(c => c.CellReference.Value == cellReference).Count() > 0)
            {
                return rowobj.Elements<Cell>().Where(c => c.CellReference.Value == cellReference).First();
            }
            else //索引值前的索引
            {
                Cell cell = null;
                // Finds the first cell with a higher column, so the new cell keeps cells in column
                // order. For example, with A5 and C5 present, B5 goes before C5.
                foreach (Cell item in rowobj.Elements<Cell>())
                {
                    if (GetColNameIndex(item.CellReference.Value) > colindex)
                    {
                        cell = item;
                        break;
                    }
                }
                
                Cell newCell = new Cell() { CellReference = cellReference }; 
                // If no later cell exists, cell stays null and InsertBefore adds the new cell at
                // the end of the row.
                rowobj.InsertBefore(newCell, cell);
                return newCell;
            }

        }
        /// <summary>
        /// Same lookup as the overload above, but it finds or creates the row itself through
        /// GetCurrSheetRow.
        /// </summary>
        private Cell GetCell(int rowindex, int colindex)
        {
            if(CurrWorksheetPart == null) //当前表格为空？
            {
                return null;
            }
            #region 预创建模式
            if (BeforeCreateMode)
            {
                return Allcolobjs[rowindex.ToString() + "-" + colindex.ToString()];
            }
            #endregion
            SheetData sheetdata = CurrWorksheetPart.Worksheet.GetFirstChild<SheetData>();

            string colName = GetColumnName(colindex);
            string cellReference = colName + rowindex.ToString();
            Row rowobj = GetCurrSheetRow((uint)rowindex);
            if (rowobj.Elements<Cell>().Where(c => c.CellReference.Value == cellReference).Count() > 0)
            {
                return rowobj.Elements<Cell>().Where(c => c.CellReference.Value == cellReference).First();
            }
            else //索引值前的索引
            {
                Cell cell = null;
                foreach (Cell item in rowobj.Elements<Cell>())
                {
                    // The new cell's own column index is computed from its reference and used to
                    // find the first existing cell to its right.
                    if (GetColNameIndex(item.CellReference.Value) > GetColNameIndex(cellReference))
                    {
                        cell = item;
                        break;
                    }
                }
                Cell newCell = new Cell() { CellReference = cellReference };
                rowobj.InsertBefore(newCell, cell);
                return newCell;
            }

        }
        #endregion

        #endregion
    }
}
