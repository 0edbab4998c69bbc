/*
 * Builds Excel worksheet content with the Open XML SDK. It writes cells whose values are positions
 * in the shared string table, splits marked-up text into superscript, subscript and baseline runs,
 * merges cell ranges, and works out per-cell borders and cell formats for merged blocks. Most
 * writing methods act on CurrWorksheetPart and return without effect while it is null. For a
 * bordered merged block, AddMergeBorderIntoCurrStyleSheet gives one border index per cell in
 * row-major order, AddBorderIntoCurrStyleSheet turns those into cell format indexes, and
 * RowInsertCell picks each cell's format from that list by the cell's row-major position. Save and
 * Close finish the package, and Close first strips empty MergeCells and Columns elements when a
 * worksheet is current.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace OpenXmlExportExcel_Tools
{
    public partial class OpenXmlExcel : IDisposable
    {
        /// <summary>
        /// The open package. Save and Close do nothing while it is null.
        /// </summary>
        SpreadsheetDocument spreadSheet;
        /// <summary>
        /// Text values are added to this part's table, and cells store only their position in it.
        /// </summary>
        SharedStringTablePart shareStringPart;
        /// <summary>
        /// Holds the stylesheet that cell formats are appended to. AddBorderIntoCurrStyleSheet
        /// returns null when this part has no Stylesheet.
        /// </summary>
        WorkbookStylesPart shareStylesPart;
        /// <summary>
        /// Holds a deep copy made by SetCurrUsingFont, so it has no link to the caller's element.
        /// </summary>
        Font curUsingfont;
        Dictionary<VmlDrawingPart, string> CheckBoxManger;
        Dictionary<string, int> CurrSheetCheckBoxNumbers;
        Dictionary<string, List<string>> CurrCheckDataList;
        Dictionary<string, Cell> Allcolobjs;
        /// <summary>
        /// Maps a CellFormat's OuterXml to its position in CellFormats. In BeforeCreateMode this
        /// lets an identical format reuse an existing index instead of being appended again.
        /// </summary>
        Dictionary<string, int> Allcellformats;
		
        /// <summary>
        /// The worksheet that merge, insert and cleanup methods work on. Most of them return
        /// without effect (or return null) while it is null.
        /// </summary>
        public WorksheetPart CurrWorksheetPart
        {
            get;
            set;
        }

        /// <summary>
        /// Chooses how AddBorderIntoCurrStyleSheet stores formats. When true it uses its own
        /// OuterXml-keyed reuse through Allcellformats; otherwise it goes through
        /// AddStyleIntoCurrStyleSheet.
        /// </summary>
        public bool BeforeCreateMode
        {
            get;
            set;
        }
        /// <summary>
        /// The SpreadsheetML schema requires at least one child in mergeCells and in cols, so empty
        /// containers are removed before saving. CloseCheckManager runs only when a worksheet is
        /// current.
        /// </summary>
        public void ClearNoUseNodes()
        {
            if (CurrWorksheetPart != null)
            {
                MergeCells mergecell = CurrWorksheetPart.Worksheet.GetFirstChild<MergeCells>();
                if (mergecell != null && !mergecell.HasChildren)
                {
                    CurrWorksheetPart.Worksheet.RemoveChild<MergeCells>(mergecell);
                }
                Columns cols = CurrWorksheetPart.Worksheet.GetFirstChild<Columns>();
                if (cols != null && !cols.HasChildren)
                {
                    CurrWorksheetPart.Worksheet.RemoveChild<Columns>(cols);
                }
                CloseCheckManager();
            }
        }
        /// <summary>
        /// The workbook is saved before cleanup runs. With bsave false, ClearNoUseNodes and the
        /// package close still run. Unlike Save, this does not explicitly save the shared string
        /// table.
        /// </summary>
        public void Close(bool bsave = true)
        {
            if (spreadSheet != null)
            {
                if (bsave)
                {
                    spreadSheet.WorkbookPart.Workbook.Save();
                }
                if (CurrWorksheetPart != null)
                {
                    ClearNoUseNodes();
                }
                spreadSheet.Close();
            }
        }
        /// <summary>
        /// Saves the shared string table first and then the workbook. Worksheet parts are not saved
        /// explicitly here.
        /// </summary>
        public void Save()
        {
            if (spreadSheet != null)
            {
                shareStringPart.SharedStringTable.Save();
                spreadSheet.WorkbookPart.Workbook.Save();
            }
        }
        /// <summary>
        /// Precondition: the worksheet must already contain a MergeCells element, because this
        /// method appends to it and never creates one. Rows and columns are 1-based. For example,
        /// srow 1, scol 1, erow 2, ecol 3 gives GetColumnName(1)+"1" joined by ":" to
        /// GetColumnName(3)+"2".
        /// </summary>
        public void MergeCell(int srow, int scol, int erow, int ecol)
        {
            if(CurrWorksheetPart == null)
            {
                return;
            }
            MergeCells mergecell = CurrWorksheetPart.Worksheet.GetFirstChild<MergeCells>();
            string fromCol = this.GetColumnName(scol);
            string start = "" + fromCol + srow;
            string toCol = this.GetColumnName(ecol);
            string end = "" + toCol + erow;
            string mergecelldata = start + ":" + end;
            MergeCell item = new MergeCell()
            {
                Reference = mergecelldata
            };
            mergecell.Append(item);
        }
        /// <summary>
        /// For null or empty text no shared string is added and strIndex stays -1. The cell then
        /// keeps whatever value GetCell gave it, and only the style is applied.
        /// </summary>
        public void InsertCell(int row, int col, string text, int styleIndex = -1, int addSpaceType = 0)
        {
            if (CurrWorksheetPart == null)
            {
                return;
            }
            int strIndex = -1;
            if (!string.IsNullOrEmpty(text))
            {
                strIndex = InsertSharedStringItem(text, shareStringPart, addSpaceType);
            }
            this.InsertCell(row, col, strIndex, styleIndex);
        }
        public void SetCurrUsingFont(Font font)
        {
            // Clone makes a deep copy, so later edits to the caller's font do not change the
            // stored one.
            curUsingfont = (Font)font.Clone();
        }
        /// <summary>
        /// Same as the row/column overload, but the cell is found inside the given Row object.
        /// </summary>
        public void InsertCell(Row rowobj, int row, int col, string text, int styleIndex = -1, int addSpaceType = 0)
        {
            if (CurrWorksheetPart == null)
            {
                return;
            }
            int strIndex = -1;
            if (!string.IsNullOrEmpty(text))
            {
                strIndex = InsertSharedStringItem(text, shareStringPart, addSpaceType);
            }
            this.InsertCell(rowobj, row, col, strIndex, styleIndex);
        }
        /// <summary>
        /// Fills one row of a merged block that spans columns col..ecol and starts at row srow.
        /// Only the block's top-left cell gets the text. Every other cell is written blank but
        /// still receives its style, so the borders across the whole block are drawn.
        /// </summary>
        public void RowInsertCell(Row rowobj, int srow, int row, int col, int ecol, string text, Font fontobj, IEnumerable<int> styleIndexs = null, bool bEsc = false, int addSpaceType = 0)
        {
            if (CurrWorksheetPart == null)
            {
                return;
            }
            int strIndex = -1;
            for (int i = col; i <= ecol; i++)
            {
                // Here strIndex carries a style index, not a string index. It stays -1 when
                // styleIndexs is null or empty, so no StyleIndex is set.
                if (styleIndexs != null && styleIndexs.Count() > 0)
                {
                    // This is the row-major position of the cell within the block, matching the
                    // order produced by AddMergeBorderIntoCurrStyleSheet. Example: srow 2, row 3,
                    // col 1, ecol 3, i 2 gives (1)*3 + 1 = 4.
                    int pos = (row - srow) * (ecol - col + 1) + (i - col);
                    if (pos < styleIndexs.Count())
                    {
                        strIndex = styleIndexs.ElementAt(pos);
                    }
                    else
                    {
                        // A list shorter than the block gives every cell past its end the first
                        // style.
                        strIndex = styleIndexs.ElementAt(0);
                    }
                }
                if ((i == col && row == srow))
                {
                    if (!bEsc)
                    {
                        if (!string.IsNullOrEmpty(text))
                        {
                            InsertSharedStringItem(text, shareStringPart, addSpaceType);
                        }
                        this.InsertCell(rowobj, row, i, text, strIndex, addSpaceType);
                    }
                    else
                    {
                        // With bEsc the text is parsed for backslash markers and written as
                        // superscript, subscript and baseline runs.
                        this.InsertUpDownTextCell(rowobj, row, i, text, fontobj, strIndex, addSpaceType);
                    }
                }
                else
                {
                    this.InsertCell(rowobj, row, i, -1, strIndex);
                }
            }
        }
        /// <summary>
        /// Non-positive row or column returns null without touching the sheet. A strIndex of -1
        /// leaves the cell's value alone, and a styleIndex of -1 leaves its style alone.
        /// </summary>
        private Cell InsertCell(int row, int col, int strIndex = -1, int styleIndex = -1)
        {
            if (row <= 0 || col <= 0)
            {
                return null;
            }

            Cell theCell = GetCell(row, col);

            if (strIndex != -1)
            {
                // Specify a new cell value.
                theCell.CellValue = new CellValue(strIndex.ToString());
                // Marking the type as SharedString makes spreadsheet readers treat the CellValue
                // as a position in the shared string table rather than as literal text.
                theCell.DataType = new EnumValue<CellValues>(CellValues.SharedString);
            }

            // Set the style index.
            if (styleIndex != -1)
            {
                theCell.StyleIndex = (uint)styleIndex;
            }
            return theCell;
        }
        /// <summary>
        /// Only the column is checked, because the row comes from rowobj. This overload does not
        /// check CurrWorksheetPart.
        /// </summary>
        public Cell InsertCell(Row rowobj, int row, int col, int strIndex = -1, int styleIndex = -1)
        {
            if (col <= 0)
            {
                return null;
            }

            Cell theCell = GetCell(rowobj, row, col);
            if (strIndex != -1)
            {
                // Specify a new cell value.
                theCell.CellValue = new CellValue(strIndex.ToString());
                theCell.DataType = new EnumValue<CellValues>(CellValues.SharedString);
            }
            if (styleIndex != -1)
            {
                // Set the style index.
                theCell.StyleIndex = (uint)styleIndex;
            }
            return theCell;
        }
        /// <summary>
        /// Returns a detached Cell that is not added to any row, so the caller must place it. Its
        /// reference is the column name followed by the row number, for example
        /// GetColumnName(2)+"7" for row 7, column 2.
        /// </summary>
        private Cell InsertCellSimple(int row, int col, int strIndex = -1, int styleIndex = -1)
        {
            if (row <= 0 || col <= 0)
            {
                return null;
            }
            string colstr = this.GetColumnName(col);
            string rowstr = row.ToString();
            string cellpos = colstr + rowstr;

            Cell theCell = new Cell { CellReference = cellpos };
            if (strIndex != -1)
            {
                // Specify a new cell value.
                theCell.CellValue = new CellValue(strIndex.ToString());
                theCell.DataType = new EnumValue<CellValues>(CellValues.SharedString);
            }
            if (styleIndex != -1)
            {
                // Set the style index.
                theCell.StyleIndex = (uint)styleIndex;
            }
            return theCell;
        }
        /// <summary>
        /// Builds one rich-text run. The font must have FontName and FontSize values, since both
        /// are read without null checks. Type 2 gives superscript, 1 subscript and 0 baseline.
        /// </summary>
        private Run addRunProperties(string text, Font fontobj, int type = 0)
        {
            string fontName = (string)fontobj.FontName.Val;
            double fontSize = (double)fontobj.FontSize.Val;
            Run run = new Run();
            RunProperties runProperties1 = new RunProperties();
            VerticalTextAlignment charType1 = null;
            // For other types, such as -1 or 3, none of these branches matches and no alignment
            // value is created.
            if (2 == type)
            {
                charType1 = new VerticalTextAlignment() { Val = VerticalAlignmentRunValues.Superscript };
            }
            else if (1 == type)
            {
                charType1 = new VerticalTextAlignment() { Val = VerticalAlignmentRunValues.Subscript };
            }
            else if (type == 0)
            {
                charType1 = new VerticalTextAlignment() { Val = VerticalAlignmentRunValues.Baseline };
            }
            runProperties1.Append(charType1);
            var charType2 = new FontSize() { Val = fontSize };
            // The run colour is always theme index 1, whatever colour the passed font has.
            var charType3 = new Color() { Theme = (UInt32Value)1U };
            var charType4 =
                        new RunFont() { Val = fontName };
            runProperties1.Append(charType2);
            runProperties1.Append(charType3);
            runProperties1.Append(charType4);
            run.Append(runProperties1);
            Text text1 = new Text();
            // Type 3 keeps leading and trailing spaces through xml:space="preserve".
            if (type == 3)
            {
                text1.Space = SpaceProcessingModeValues.Preserve;
            }
            text1.Text = text;
            run.Append(text1);
            return run;
        }
        /// <summary>
        /// Each call adds a new shared string item, and identical text is never reused. The index
        /// is taken as count minus one, which relies on InsertSharedString appending the item at
        /// the end of the table.
        /// </summary>
        public Cell InsertUpDownTextCell(int row, int col, string text, Font fontobj, int styleIndex = -1, int addSpaceType = 0)
        {
            if (CurrWorksheetPart == null)
            {
                return null;
            }

            Cell theCell = GetCell(row, col);

            SharedStringItem sharedStringItem1 = InsertSharedString(shareStringPart, addSpaceType);
            int strIndex = shareStringPart.SharedStringTable.Elements().Count() - 1;
            // Specify a new cell value.
            theCell.CellValue = new CellValue(strIndex.ToString());
            theCell.DataType = new EnumValue<CellValues>(CellValues.SharedString);
            // Set the style index.
            if (styleIndex != -1)
            {
                theCell.StyleIndex = (uint)styleIndex;
            }
            // The runs are added after the cell already points at the item. This works because the
            // item object is the one stored in the table.
            addUpDownParam(sharedStringItem1, text, fontobj);
            return theCell;
        }

        private void addUpDownParam(SharedStringItem sharedStringItem1, string text, Font fontobj)
        {
            bool bSplitStr = false;
            int curtype=-1;
            int startPos = 0;
            for (int i = 0; i < text.Length; i++)
            {
                // A backslash only arms the check on the next character and is not copied on its
                // own. The segment bounds later skip it when it starts a marker.
                if (text.ElementAt(i) == '\\')
                {
                    bSplitStr = true;
                }
                else
                {
                    if (bSplitStr)
                    {
                        if (text.ElementAt(i) == 'u' || text.ElementAt(i) == 'U')
                        {
                            // The backslash is at i-1, so this counts the characters from startPos
                            // up to just before it. In "H\d2\nO", at i=2 that is 2-2-0+1 = 1,
                            // giving "H".
                            int len = i - 2 - startPos + 1;
                            if (len > 0)
                            {
                                string str = text.Substring(startPos, len);
                                sharedStringItem1.Append(this.addRunProperties(str, fontobj, curtype));
                            }
                            bSplitStr = false;
                            curtype = 2;
                            startPos = i + 1;
                            continue;
                        }
                    }
                    if (bSplitStr)
                    {
                        if (text.ElementAt(i) == 'd' || text.ElementAt(i) == 'D')
                        {
                            int len = i - 2 - startPos + 1;
                            if (len > 0)
                            {
                                string str = text.Substring(startPos, len);
                                sharedStringItem1.Append(this.addRunProperties(str, fontobj, curtype));
                            }
                            bSplitStr = false;
                            curtype = 1;
                            startPos = i + 1;
                            continue;
                        }
                    }
                    if (bSplitStr)
                    {
                        if (text.ElementAt(i) == 'n' || text.ElementAt(i) == 'N')
                        {
                            int len = i - 2 - startPos + 1;
                            if (len > 0)
                            {
                                string str = text.Substring(startPos, len);
                                sharedStringItem1.Append(this.addRunProperties(str, fontobj, curtype));
                            }
                            bSplitStr = false;
                            curtype = 0;
                            // This branch does not continue, but the reset below has the same
                            // effect.
                            startPos = i + 1;
                        }
                    }
                    // A backslash before any other character is plain text.
                    bSplitStr = false;
                }
            }
            // Whatever follows the last marker, or the whole text if there is none, is emitted as
            // the final run with the current type. A trailing or unmatched backslash stays in this
            // text.
            int nModLen = text.Length- startPos;
            if (nModLen > 0)
            {
                string strMod = text.Substring(startPos, nModLen);
                sharedStringItem1.Append(this.addRunProperties(strMod, fontobj, curtype));
            }
        }

        /// <summary>
        /// Same as the row/column overload, but the cell is located within rowobj.
        /// </summary>
        public Cell InsertUpDownTextCell(Row rowobj, int row, int col, string text, Font fontobj, int styleIndex = -1, int addSpaceType = 0)
        {
            if (CurrWorksheetPart == null)
            {
                return null;
            }
            Cell theCell = GetCell(rowobj, row, col);
            SharedStringItem sharedStringItem1 = InsertSharedString(shareStringPart, addSpaceType);
            int strIndex = shareStringPart.SharedStringTable.Elements().Count() - 1;
            // Specify a new cell value.
            theCell.CellValue = new CellValue(strIndex.ToString());
            theCell.DataType = new EnumValue<CellValues>(CellValues.SharedString);
            // Set the style index.
            if (styleIndex != -1)
            {
                theCell.StyleIndex = (uint)styleIndex;
            }
            this.addUpDownParam(sharedStringItem1, text, fontobj);
            return theCell;
        }

        /// <summary>
        /// Clears the sides of one cell's border that lie inside a merged range, so only the
        /// outline of the range is drawn. Assigning a new empty side element replaces the cloned
        /// side, and a side without a style attribute draws no line.
        /// </summary>
        private void DealBorder(int sRow, int eRow, int sCol, int eCol, int curRow, int curCol, Border border1, int type)
        {
            if (type == 0)
            {
                return;
            }
            // For a single row: the first cell loses its right side, the last loses its left side,
            // and middle cells lose both.
            if (type == 1)
            {
                if (curCol == sCol)
                {
                    border1.RightBorder = new RightBorder();
                }
                else if (curCol == eCol)
                {
                    border1.LeftBorder = new LeftBorder();
                }
                else
                {
                    border1.LeftBorder = new LeftBorder();
                    border1.RightBorder = new RightBorder();
                }
                return;
            }
            // For a single column (curCol always equals sCol): the top cell loses its bottom side,
            // the bottom cell loses its top side, and middle cells lose both.
            if (type == 2)
            {
                if (curRow == sRow && curCol == sCol)
                {
                    border1.BottomBorder = new BottomBorder();
                }
                else if (curRow == eRow && curCol == eCol)
                {
                    border1.TopBorder = new TopBorder();
                }
                else
                {
                    border1.TopBorder = new TopBorder();
                    border1.BottomBorder = new BottomBorder();
                }
                return;
            }
            // For a block of several rows and columns: each corner keeps its two outer sides, each
            // edge cell keeps only its outer side, and interior cells fall through and lose all
            // four sides.
            if (type == 3)
            {
                if (curRow == sRow)
                {
                    if (curCol == sCol || curCol == eCol)
                    {
                        if (curCol == sCol)
                        {
                            border1.RightBorder = new RightBorder();
                        }
                        else
                        {
                            border1.LeftBorder = new LeftBorder();
                        }
                        border1.BottomBorder = new BottomBorder();
                        return;
                    }
                }
                if (curRow == eRow)
                {
                    if (curCol == sCol || curCol == eCol)
                    {
                        if (curCol == sCol)
                        {
                            border1.RightBorder = new RightBorder();
                        }
                        else
                        {
                            border1.LeftBorder = new LeftBorder();
                        }
                        border1.TopBorder = new TopBorder();
                        return;
                    }
                }
                if (curCol == sCol || curCol == eCol)
                {
                    if (curRow != sRow && curRow != eRow)
                    {
                        border1.TopBorder = new TopBorder();
                        if (curCol == sCol)
                        {
                            border1.RightBorder = new RightBorder();
                        }
                        else
                        {
                            border1.LeftBorder = new LeftBorder();
                        }
                        border1.BottomBorder = new BottomBorder();
                        return;
                    }
                }
                if (curCol != sCol && curCol != eCol)
                {
                    if (curRow == sRow || curRow == eRow)
                    {
                        if (curRow == sRow)
                        {
                            border1.BottomBorder = new BottomBorder();
                        }
                        else
                        {
                            border1.TopBorder = new TopBorder();
                        }
                        border1.LeftBorder = new LeftBorder();
                        border1.RightBorder = new RightBorder();
                        return;
                    }
                }
                border1.BottomBorder = new BottomBorder();
                border1.TopBorder = new TopBorder();
                border1.LeftBorder = new LeftBorder();
                border1.RightBorder = new RightBorder();
            }
        }
        /// <summary>
        /// Returns one border index per cell of the range, in row-major order. For rows 1..2 and
        /// columns 1..3 that is six indexes, ordered (1,1),(1,2),(1,3),(2,1),(2,2),(2,3). A range
        /// with eRow below sRow yields an empty list.
        /// </summary>
        public IEnumerable<int> AddMergeBorderIntoCurrStyleSheet(int sRow, int sCol, int eRow, int eCol, Border border1)
        {
            List<int> borderArray = new List<int>();
            int index = -1;
            for (int i = sRow; i <= eRow; i++)
            {
                for (int j = sCol; j <= eCol; j++)
                {
                    Border bordertemp = border1.Clone() as Border;
                    int type = 0;
                    // The type depends only on the range's shape. Any range with more than one row
                    // and more than one column ends up as type 3.
                    if (sRow == eRow && sCol == eCol)
                    {
                        type = 0;
                    }
                    else if (sRow == eRow && (eCol - sCol) > 0)
                    {
                        type = 1;
                    }
                    else if ((eRow - sRow) > 0 && sCol == eCol)
                    {
                        type = 2;
                    }
                    else if ((sRow - sRow) > 0 && (eCol - sCol) > 0)
                    {
                        type = 3;
                    }
                    else
                    {
                        type = 3;
                    }
                    DealBorder(sRow, eRow, sCol, eCol, i, j, bordertemp, type);
                    // Each cell gets its own modified clone, so border1 itself is never changed.
                    index = AddBorder(bordertemp);
                    borderArray.Add(index);
                }
            }
            return borderArray;
        }
        /// <summary>
        /// Returns cell format indexes in the same order as borderArray, ready to pass as
        /// styleIndexs to RowInsertCell. Without borderArray the list holds one index for data
        /// itself. This requires the stylesheet to have a CellFormats element.
        /// </summary>
        public IEnumerable<int> AddBorderIntoCurrStyleSheet(CellFormat data, IEnumerable<int> borderArray = null)
        {
            List<int> newFormatIndex = new List<int>();
            if (shareStylesPart.Stylesheet == null)
            {
                return null;
            }
            Stylesheet css = shareStylesPart.Stylesheet;
            if (this.BeforeCreateMode)
            {
                int cellFormatindex = -1;
                if (borderArray == null)
                {
                    if (this.Allcellformats.ContainsKey(data.OuterXml))
                    {
                        cellFormatindex = this.Allcellformats[data.OuterXml];
                    }
                    else
                    {
                        // data itself, not a copy, becomes a child of CellFormats, so the caller's
                        // object now belongs to the stylesheet.
                        css.CellFormats.Append(data);
                        // The element just appended is last in CellFormats, so its index is the
                        // count minus one.
                        cellFormatindex = css.CellFormats.Count() - 1;
                        this.Allcellformats.Add(data.OuterXml, cellFormatindex);
                    }
                    newFormatIndex.Add(cellFormatindex);
                }
                else
                {
                    CellFormat temp = new CellFormat();
                    foreach (int index in borderArray)
                    {
                        temp = data.Clone() as CellFormat;
                        // BorderId is replaced only when the format applies borders. Otherwise
                        // every clone is identical and resolves to one shared index.
                        if (temp.ApplyBorder != null && (bool)temp.ApplyBorder)
                        {
                            temp.BorderId = (uint)index;
                        }
                        if (this.Allcellformats.ContainsKey(temp.OuterXml))
                        {
                            cellFormatindex = this.Allcellformats[temp.OuterXml];
                        }
                        else
                        {
                            css.CellFormats.Append(temp);
                            cellFormatindex = css.CellFormats.Count() - 1;
                            this.Allcellformats.Add(temp.OuterXml, cellFormatindex);
                        }
                        newFormatIndex.Add(cellFormatindex);
                    }
                }
                return newFormatIndex;
            }
            // Outside BeforeCreateMode, storing and any reuse are left to
            // AddStyleIntoCurrStyleSheet.
            if (borderArray == null)
            {
                int index = AddStyleIntoCurrStyleSheet<CellFormat>(data);
                newFormatIndex.Add(index);
                return newFormatIndex;
            }
            CellFormat temp1 = new CellFormat();
            foreach (int index in borderArray)
            {
                temp1 = data.Clone() as CellFormat;
                // As in BeforeCreateMode, a format that does not apply borders is used unchanged.
                if (temp1.ApplyBorder != null && (bool)temp1.ApplyBorder)
                {
                    temp1.BorderId = (uint)index;
                }
                int cellFormatindex = this.AddStyleIntoCurrStyleSheet<CellFormat>(temp1);
                newFormatIndex.Add(cellFormatindex);
            }
            return newFormatIndex;
        }
    }
}
