/*
 * Converts source worksheets, read through IWorksheet and IRange, into an Excel workbook written
 * with Open XML through the shared OpenXmlExcel wrapper in xlsx. ExportToExcel opens one workbook,
 * shows a progress window and calls ExportCurrSheetToExcel for each visible, printable sheet; that
 * method can also open and close its own workbook when it is given a file name. For each sheet,
 * GetSubSheet turns the main grid and any embedded sub-sheets into one list of rows numbered in
 * output order, plus a sorted list of pixel column boundaries. The Cal* helpers map pixel
 * positions back onto those rows and boundaries, so merges, pictures, charts and check boxes land
 * on matching Excel cells. Cell styles come from GetRangeExcelParam, pictures are queued and
 * inserted after all cells, and column widths and print settings are applied last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using OpenXmlExportExcel_Tools;
using UDR;
using Font = System.Drawing.Font;
using Color = DocumentFormat.OpenXml.Spreadsheet.Color;

namespace OpenXmlExportExcel
{
    /// <summary>
    /// Exposed to COM under the fixed GUID below. Every export method on an instance works through
    /// the single xlsx field, so an instance handles one export at a time.
    /// </summary>
    [ComVisibleAttribute(true)]
    [GuidAttribute("BE0CA9F3-F107-4488-A17E-CE416E7A972C")]
    public class OpenExcel : IOpenExcel
    {
        /// <summary>
        /// The workbook being written. ExportToExcel sets it, and so does ExportCurrSheetToExcel
        /// when given a file name. When ExportCurrSheetToExcel gets an empty name, this must
        /// already hold an open workbook whose current sheet receives the output.
        /// </summary>
        OpenXmlExcel xlsx;
        /// <summary>
        /// Pixel tolerance for matching a cell edge to a column boundary. Edges within 3 pixels of
        /// a boundary count as lying on it, both when boundaries are collected and when cells are
        /// mapped to columns.
        /// </summary>
        int nDeltaPt = 3;

        /// <summary>
        /// Log writer, created lazily by WriteToLog or explicitly by CreateLogFile; it stays null
        /// until then.
        /// </summary>
        log logfile;
        /// <summary>
        /// Gates every log method; when false, CreateLogFile, CloseLogFile and WriteToLog return at
        /// once.
        /// </summary>
        bool bRecordLog;
        public OpenExcel()
        {
            
            // Logging is on by default until SetLog(false) is called.
            this.bRecordLog = true;
        }
        /// <summary>
        /// Used only to get an owner window for the progress dialog shown by ExportToExcel.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr GetDesktopWindow();

        /// <summary>
        /// Finds a font size at which the text fits the range's pixel rectangle. It shrinks the
        /// font in 0.5 pt steps and re-measures each time. For multi-line text, the widest line
        /// must fit the width and then the stacked lines must fit the height. Any exception gives
        /// back the requested size. A result more than 3 pt below the request is also discarded: a
        /// 12 pt request that would need 8.5 pt returns 12.
        /// </summary>
        private double CalTextWidth(IRange range,string LocalName,float fontsize,string text)
        {
            double retsize = -1;
            Font ft = new Font(LocalName,	fontsize);
            int width = GetRangeWidth(range);
            int height = GetRangeHight(range);
            int nLineNum = 0;
            // Normalising CRLF to LF makes a Windows line break split into exactly one line, with
            // no stray carriage return left to measure.
            text = text.Replace("\r\n", "\n");
            if (text.Contains("\n"))
            {
                string[] linestrs = text.Split(new char[] { '\n' });
               if(linestrs.Length>0)
               {
                   nLineNum = linestrs.Length;
               }
                

                // Only the widest line, by measured width, is kept; the shrinking loops re-measure
                // that line alone, because if it fits, the narrower lines fit too.
                Size bigSize = new Size(0, 0);
                string sbigText = "";
                for (int i=0;i<linestrs.Length;i++)
                {
                    Size subsize = YtLabelXY.GetStringSize(PrimaryScreen.GetGraphics, linestrs.ElementAt(i), ft);
                    if (subsize.Width > bigSize.Width)
                    {
                        bigSize = subsize;
                        sbigText = linestrs.ElementAt(i);
                    }
                }
                Size s = YtLabelXY.GetStringSize(PrimaryScreen.GetGraphics, sbigText, ft);
               
                try
                {
                    while (s.Width > width)
                    {
                        // The using block disposes each font as its replacement is created, so
                        // only the final font is left for the Dispose after the branches.
                        using (var last = ft) ft = new Font(LocalName, last.Size - 0.5f);
                        s = YtLabelXY.GetStringSize(PrimaryScreen.GetGraphics, sbigText, ft);
                    }
                    // Total height is line height times line count, plus a gap of
                    // (int)(size/10*3.5) between lines. At 10 pt with 3 lines of height 14 this
                    // gives 14*3 + 3*2 = 48.
                    float movey = s.Height * nLineNum + (int)(ft.Size/ 10.0 * 3.5f) * (nLineNum - 1);
                    while (movey > height)
                    {
                        using (var last = ft) ft = new Font(LocalName, last.Size - 0.5f);
                        s = YtLabelXY.GetStringSize(PrimaryScreen.GetGraphics, sbigText, ft);
                        movey = s.Height * nLineNum + (int)(ft.Size / 10.0 * 3.5f) * (nLineNum - 1);
                    }
                    retsize = ft.Size;
                }
                catch (Exception )
                {
                    // A failure while shrinking, such as a font size that drops to zero or below,
                    // falls back to the caller's size.
                    retsize = fontsize;
                }
            }
            else
            {
                Size s = YtLabelXY.GetStringSize(PrimaryScreen.GetGraphics, text, ft);
                try
                {
                    while (s.Width > width)
                    {
                        using (var last = ft) ft = new Font(LocalName, last.Size - 0.5f);
                        s = YtLabelXY.GetStringSize(PrimaryScreen.GetGraphics,text, ft);
                    }
                    retsize = ft.Size;
                }
                catch (Exception)
                {
                    retsize = fontsize;
                }
            }

            ft.Dispose();
            if (Math.Abs(retsize - fontsize) > 3) //差异大于3 则容错处理
            {
                retsize = fontsize;
            }
            return retsize;
        }
        /// <summary>
        /// Turns a 1-based column number into letters. 1 gives "A", 26 gives "Z", 27 gives "AA", 52
        /// gives "AZ" and 702 gives "ZZ".
        /// </summary>
        string ColumnToABC(int iNumber)
        {

            // 702 is the last two-letter column, ZZ; anything outside 1–702 throws.
            if (iNumber < 1 || iNumber > 702)
            {
                throw new Exception("转为26进制可用10进制范围为1-702");
                
            }
            String s = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            int resultID = 26;
            int resultShang = iNumber / resultID;
            int resultYu = iNumber % resultID;
            // A zero remainder means the last letter is Z, so one is borrowed from the quotient.
            // 26 becomes quotient 0 and remainder 26 ("Z"); 52 becomes quotient 1 and remainder 26
            // ("AZ").
            if (resultShang == 1 && resultYu == 0)
            {
                resultShang = 0;
                resultYu = resultYu + resultID;
            }
            else if (resultYu == 0)
            {
                resultShang = resultShang - 1;
                resultYu = resultYu + resultID;
            }



            if (resultShang == 0 )
            {
                return s.Substring(resultYu - 1, 1);
            }

            return s.Substring(resultShang - 1, 1) + s.Substring(resultYu - 1, 1);

        }


        #region 
        /// <summary>
        /// Walks the boundary list in the order given, looking for offX. A boundary within nDeltaPt
        /// of offX sets eX to it and sX to the boundary before it, or to opoint if it is the first,
        /// and returns false. The first boundary past offX sets the bracketing pair and returns
        /// true. If neither case occurs, it returns false and leaves sX and eX unchanged.
        /// </summary>
        private bool HaveMoreCellLine(int opoint,List<int> cellcoll, int offX,ref int sX, ref int eX)
        {
            int preCell = opoint;
            foreach (var item in cellcoll)
            {
                if (Math.Abs(item - offX) <= nDeltaPt||Math.Abs(item - offX)<=nDeltaPt)
                {
                    eX = item;
                    sX = preCell;
                    return false;
                }
                else if (item > offX)
                {
                    sX = preCell;
                    eX = item;
                    return true;
                }
                preCell = item;
            }
            return false;
        }
        private double CovertToPrintSize(double size)
        {
            // Scales by a fixed factor before the value is written into page margins; 20 becomes
            // about 0.787.
            return size * 0.03937007874015556;
        }
        //字符的宽度，单位是 :基本为理由值，设置为0，已"------"为基础其他为相对长度
        private double ConvertToExcelWidth(int colW)
        {
            // Pixels to the column-width unit written by SettingSheetColWidth. Pixels go to points
            // through 72/DPI, are divided by 6 and then multiplied by the screen scale. 96 px at
            // 96 DPI and scale 1 gives 96*72/96/6 = 12.
            return colW * 72.0 / PrimaryScreen.DpiX / 6.0 * PrimaryScreen.ScaleX;
        }
        private double ConvertToExcelHeight(int rowH)
        {
            // Pixels to points for row heights, using vertical DPI and scale. 20 px at 96 DPI and
            // scale 1 gives 15.
            return rowH * 72.0 / PrimaryScreen.DpiY * PrimaryScreen.ScaleY;
        }
        private int GetRangeWidth(IRange range)
        {
            int left = 0, right = 0, top = 0, bottom = 0;
            range.GetRect(out left, out top, out right, out bottom);
            // Absolute differences keep the size non-negative whatever order GetRect reports the
            // corners in.
            return Math.Abs(right - left);
        }
        private int GetRangeHight(IRange range)
        {
            int left = 0, right = 0, top = 0, bottom = 0;
            range.GetRect(out left, out top, out right, out bottom);
            return Math.Abs(bottom - top);
        }

        private void getRangeInfo(ColCell cell,IRange range)
        {
            // Keeps the source range itself, because later steps read its picture, type, check
            // state and merge extent from it, not only the copied text and style.
            cell.range = range;
            cell.text = range.text;
            cell.cellstyle = range.style;
        }

        /// <summary>
        /// Builds the export layout. Item1 holds one RowParam per output row, sorted by RealRow,
        /// with each row's cells sorted by left pixel edge. Item2 holds the column boundaries,
        /// sorted by right pixel edge. Sub-sheet rows are gathered first with RealRow -1. The main
        /// pass then numbers main rows and sub-sheet rows in one running sequence. Every cell's
        /// right edge becomes a boundary, so each distinct edge in any row or sub-sheet ends up as
        /// an Excel column edge.
        /// </summary>
        private Tuple<List<RowParam>, List<ColParam>> GetSubSheet(IWorksheet sheet)
        {
            List<ColParam> allCols = new List<ColParam>();
            List<RowParam> RowParam = new List<RowParam>();
            List<SheetParam> sheetParam = new List<SheetParam>();
            double startPt = 0;
            int calcolw = 0;
            if (sheet.SubSheetCollection != null)
            {
                for (int subnum = 0; subnum < sheet.SubSheetCollection.Count; subnum++)
                {
                    startPt = 0;
                    calcolw = 0;
                    var subsheets = sheet.SubSheetCollection[subnum];
                    if (subsheets != null)
                    {
                        var mainRange = subsheets.DrawRange;
                        var subsheet = subsheets.SubSheet;
                        var beginrow = mainRange.BeginRow;
                        // A sub-sheet is taken only when the main-grid row at its draw range's
                        // top-left cell is visible; otherwise its rows never enter the layout.
                        if (sheet.GetCell(beginrow, mainRange.BeginCol).RowVisible)
                        {

                            SheetParam subPageParam = new SheetParam();
                            subPageParam.mainSRow = beginrow;
                            subPageParam.mainERow = mainRange.EndRow;
                            subPageParam.subArea = (beginrow).ToString();
                            sheetParam.Add(subPageParam);
                            for (int i = 1; i <= subsheet.RowCount; i++)
                            {
                                var defpt = subsheet[i];
                                double rowW = ConvertToExcelHeight(defpt);
                                // RealRow -1 marks a row not yet placed; the main pass assigns its
                                // output row number when it reaches mainSRow.
                                RowParam rowparam = new RowParam() { Row = i, RealRow = -1, RowHeightPt = defpt, subArea = beginrow.ToString(), RowHeight = rowW, colsList = new List<ColCell>() };
                                RowParam.Add(rowparam);
                                //同一行多个合并Cell
                                var sameRowCells = rowparam.colsList;
                                calcolw = 0;
                                for (int ic = 1; ic <= subsheet.ColCount; ic++)
                                {
                                    var rangeInfo = subsheet.GetCell(i, ic);
                                    if (rangeInfo != null)
                                    {
                                        // A range is recorded only at its top-left cell, so a
                                        // merged block gives one ColCell, in the row and column
                                        // where it starts.
                                        if (rangeInfo.BeginRow == i && rangeInfo.BeginCol == ic)
                                        {
                                            var subclos = new ColCell();
                                            // For a merged range, the pixel width comes from the
                                            // range rectangle, so sX and eX span all its columns.
                                            // Example: calcolw 100 and a merge 150 px wide give sX
                                            // 100, eX 250, and the next cell starts at 250.
                                            if (rangeInfo.BeginCol != rangeInfo.EndCol || rangeInfo.BeginRow != rangeInfo.EndRow)//表示为跨行列 ，坐标点
                                            {
                                                subclos.sX = calcolw;
                                                calcolw += GetRangeWidth(rangeInfo);
                                                subclos.eX = calcolw;

                                                subclos.sRow = i;
                                                subclos.sCol = (int)ic;
                                                subclos.eRow = rangeInfo.EndRow;
                                                subclos.eCol = (int)rangeInfo.EndCol;
                                                subclos.ColWidthPt = subclos.eX - subclos.sX;
                                                subclos.ColWidth = ConvertToExcelWidth(subclos.ColWidthPt);
                                                subclos.subArea = rowparam.subArea;
                                                getRangeInfo(subclos, rangeInfo);
                                                sameRowCells.Add(subclos);
                                            }
                                            else
                                            {
                                                // A single cell uses the sub-sheet's own width for
                                                // this column; these widths can differ from the main
                                                // grid's, which is why every edge is collected as a
                                                // boundary.
                                                int cellwidth = subsheet.get_ColWidth(ic);
                                                double ff = ConvertToExcelWidth(cellwidth);
                                                subclos.sX = calcolw;
                                                calcolw += cellwidth;
                                                subclos.eX = calcolw;

                                                subclos.sRow = i;
                                                subclos.sCol = (int)ic;
                                                subclos.eRow = i;
                                                subclos.eCol = (int)ic;
                                                subclos.ColWidthPt = cellwidth;
                                                subclos.ColWidth = ff;
                                                subclos.subArea = rowparam.subArea;
                                                getRangeInfo(subclos, rangeInfo);
                                                sameRowCells.Add(subclos);
                                            }

                                            var subcloslines = new ColParam() { eX = subclos.eX };
                                            // The right edge goes into the shared boundary list,
                                            // with the tolerance passed along so edges a few
                                            // pixels apart can be treated as one.
                                            allCols.AddColParam(subcloslines, nDeltaPt);
                                        }
                                        else
                                        {
                                            // A row crossed by a merge that began in an earlier
                                            // row has no cell of its own here, but the pixel
                                            // cursor still advances by the merge width so the
                                            // later cells keep correct x positions.
                                            calcolw += GetRangeWidth(rangeInfo);
                                        }
                                        // Skips the remaining columns covered by this range; the
                                        // loop's own increment then moves past its last column.
                                        ic += rangeInfo.EndCol - rangeInfo.BeginCol;
                                    }
                                }
                                // Cells are sorted left to right by start pixel.
                                rowparam.colsList = sameRowCells.OrderBy(a => a.sX).ToList();

                            }
                        }
                    }

                }
            }
            startPt = 0;
            calcolw = 0;
            decimal curfix = 0;
            int currRow = 0;

            // Main pass over the sheet's rows. Worked case: 5 rows, with a sub-sheet drawn over
            // rows 2–3 that has 3 rows of its own. Row 1 gets RealRow 1. The sub-sheet rows get 2,
            // 3 and 4, and main rows 2–3 are skipped. Rows 4 and 5 get 5 and 6.
            for (int r = 1; r <= sheet.RowCount; r++)
            {
                // bMain entries are added to the same list during this loop but are filtered out
                // here, so only sub-sheet entries can replace a main row.
                var submain = sheetParam.Where(a => a.mainSRow == r && !a.bMain);
                if (submain.Count() > 0)//有主区域时
                {
                    var sp = submain.First();
                    currRow++;
                    // Jumps past the main rows the sub-sheet covers; with mainSRow 2 and mainERow
                    // 3 the loop resumes at row 4.
                    r +=  sp.mainERow - sp.mainSRow;                    
                    sp.RealSRow = currRow;                   
                    // Only rows still unnumbered (RealRow -1) are this sub-sheet's: a run of
                    // ordinary rows opened at the Excel row equal to mainSRow has the same key.
                    var rp = RowParam.Where(a => a.RealRow == -1 && a.subArea == sp.mainSRow.ToString()).OrderBy(a => a.Row).ToList();
                    for (int c = 0; c < rp.Count(); c++)
                    {
                        // The sub-sheet's rows are numbered one after another, and currRow ends on
                        // the last one, so the next main row continues the sequence.
                        rp.ElementAt(c).RealRow = currRow;
                        if ((c + 1) < rp.Count())
                        {
                            currRow++;
                        }
                    }
                    sp.RealERow = currRow;

                    // A run of ordinary rows that came before this sub-sheet is closed with a
                    // bMain entry from that run's first RealRow, then curfix is reset so the next
                    // run starts fresh.
                    if (curfix != 0)
                    {
                        SheetParam addMain = new SheetParam();
                        addMain.bMain = true;
                        addMain.RealSRow = (int)curfix;
                        addMain.RealERow = currRow+1;
                        addMain.subArea = curfix.ToString();
                        sheetParam.Add(addMain);
                    }
                    curfix = 0;
                }
                else//无时
                {
                    currRow++;
                    // curfix holds the RealRow of the first row in the current run of ordinary
                    // rows; every row in the run uses it as its subArea key.
                    if (curfix == 0)
                    {
                        curfix = currRow;
                    }
                    short Row = sheet[r];
                    if (!sheet.visible)
                    {
                        // When the sheet's visible flag is false, row heights are forced to 0, and
                        // ExportCurrSheetToExcel skips rows below 1 pixel.
                        Row = 0;
                    }
                    double rowW = ConvertToExcelHeight(Row);

                    RowParam rowparam = new RowParam();
                    rowparam.Row = r;
                    rowparam.subArea = curfix.ToString();
                    rowparam.RealRow = currRow;
                    rowparam.RowHeight = rowW;
                    rowparam.RowHeightPt = Row;
                    rowparam.colsList = new List<ColCell>();

                    RowParam.Add(rowparam);
                    var sameRowCells = rowparam.colsList;
                    calcolw = 0;
                    for (int i = 1; i <= sheet.ColCount; i++)
                    {
                        var rangeInfo = sheet.GetCell(r, i);
                        if (rangeInfo != null)
                        {
                            if (rangeInfo.BeginRow == r && rangeInfo.BeginCol == i)
                            {
                                var subclos = new ColCell();
                                if (rangeInfo.BeginCol != rangeInfo.EndCol || rangeInfo.BeginRow != rangeInfo.EndRow)//表示为跨行列 ，坐标点
                                {
                                    subclos.sX = calcolw;
                                    calcolw += GetRangeWidth(rangeInfo);
                                    subclos.eX = calcolw;

                                    subclos.sRow = r;
                                    subclos.sCol = (int)i;
                                    subclos.eRow = rangeInfo.EndRow;
                                    subclos.eCol = (int)rangeInfo.EndCol;
                                    subclos.ColWidthPt =subclos.eX - subclos.sX;
                                    subclos.ColWidth = ConvertToExcelWidth(subclos.ColWidthPt);
                                    subclos.subArea = rowparam.subArea;
                                    getRangeInfo(subclos, rangeInfo);
                                    sameRowCells.Add(subclos);
                                }
                                else
                                {
                                    int cellwidth = sheet.get_ColWidth(i);
                                    double ff = ConvertToExcelWidth(cellwidth);
                                    subclos.sX = calcolw;
                                    calcolw += cellwidth;
                                    subclos.eX = calcolw;

                                    subclos.sRow = r;
                                    subclos.sCol = (int)i;
                                    subclos.eRow = r;
                                    subclos.eCol = (int)i;
                                    subclos.ColWidthPt = cellwidth;
                                    subclos.ColWidth = ff;
                                    subclos.subArea = rowparam.subArea;
                                    getRangeInfo(subclos, rangeInfo);
                                    sameRowCells.Add(subclos);
                                }

                                // Main-grid boundaries are flagged bMain, unlike those that come
                                // from sub-sheets.
                                var subcloslines = new ColParam() { eX = subclos.eX,bMain=true };
                                allCols.AddColParam(subcloslines, nDeltaPt);
                            }
                            else
                            {
                                calcolw += GetRangeWidth(rangeInfo);
                            }
                            i += rangeInfo.EndCol - rangeInfo.BeginCol;
                        }
                    }
                    rowparam.colsList = sameRowCells.OrderBy(a => a.sX).ToList();

                    // After the last sheet row, the open run of ordinary rows is recorded as a
                    // bMain entry so it is not left without one.
                    if (curfix!= 0 && r == sheet.RowCount)
                    {
                        SheetParam addMain = new SheetParam();
                        addMain.bMain = true;
                        addMain.subArea = curfix.ToString();
                        addMain.mainSRow = (int)curfix;
                        addMain.mainERow =  currRow-1;
                        sheetParam.Add(addMain);
                    }
                }
            }
            // Rows are re-sorted by output number, because sub-sheet rows were added before the
            // main rows even when they come after them on the sheet.
            RowParam = RowParam.OrderBy(a => a.RealRow).ToList();
            allCols = allCols.OrderBy(a => a.eX).ToList();
            #region
            // Each boundary's widthPt is its distance from the previous boundary, and the first
            // one's is its own position. Boundaries 60, 140 and 200 give 60, 80 and 60. Only lists
            // with two or more boundaries are filled in.
            if (allCols.Count > 1)
            {
                for (int k = 0; k < allCols.Count; k++)
                {
                    if (k > 0)
                    {
                        allCols.ElementAt(k).widthPt = allCols.ElementAt(k).eX - allCols.ElementAt(k - 1).eX;
                    }
                    else
                    {
                        allCols.ElementAt(0).widthPt = allCols.ElementAt(0).eX;
                    }
                }
            }
            #endregion
            return new Tuple<List<RowParam>, List<ColParam>>(RowParam, allCols);
        }

        /// <summary>
        /// Maps a cell's pixel edges to 1-based Excel columns; the result is null when there are no
        /// boundaries. With boundaries 60, 140 and 200: start 60 matches boundary 0, so the cell
        /// begins in column 2, and start 0 gives column 1. End 140 matches boundary 1 and gives
        /// column 2; end 201 is within tolerance of 200 and gives column 3.
        /// </summary>
        private Tuple<int, int> CalCurrCol(List<ColParam> colsX,int sXpt,int eXpt)
        {
            if (colsX.Count <= 0)
            {
                return null;
            }
            int scl = 1;//开始列
            for (int i = 0; i < colsX.Count; i++)
            {
                // A start on boundary i lies right after column i+1, so the cell begins in column
                // i+2.
                if (Math.Abs(colsX.ElementAt(i).eX - sXpt) <= nDeltaPt)
                {
                    scl = i+2;//偏移1s
                    break;
                }
            }
            // A start left of the first boundary, beyond the tolerance, belongs to column 1; one
            // within it has matched that boundary above and begins column 2.
            if (sXpt < colsX.First().eX - nDeltaPt)
                scl = 1;
            // A start past the last boundary is clamped to the last column.
            if (sXpt > colsX.Last().eX)
                scl = colsX.Count;
            int ecl = 1;//结束列
            for (int i = 0; i < colsX.Count; i++)
            {
                // An end on boundary i is the right edge of column i+1.
                if (Math.Abs(colsX.ElementAt(i).eX - eXpt) <= nDeltaPt)
                {
                    ecl = i+1;
                    break;
                }
            }
            // An end past the last boundary is clamped to the last column.
            if (eXpt > colsX.Last().eX)
                ecl = colsX.Count;
            return new Tuple<int, int>(scl, ecl);
        }
        /// <summary>
        /// Maps a pixel point, measured from the first data cell, to the (row, column) where an
        /// object starts; both are 1-based and the row is a RealRow.
        /// </summary>
        private Tuple<int, int> CalCurrStartRowCol(List<RowParam> rowsY, List<ColParam> colsX, int sXpt, int sYpt)
        {
            int scl = 1;
            int sRow = 1;
            for (int i = 0; i < colsX.Count;i++ )
            {
                // On a boundary, the point begins the next column; otherwise it lies in the first
                // column whose right edge is past it. With boundaries 60, 140 and 200, x 60 gives
                // column 2 and x 100 gives column 2 as well.
                if (Math.Abs(colsX.ElementAt(i).eX - sXpt) <= nDeltaPt)
                {
                    scl = i + 2;
                    break;
                }
                else if (colsX.ElementAt(i).eX > sXpt) //相对于分割线的偏移为<= nDeltaPt的最近的分割线
                {
                    scl = i + 1;
                    break;
                }
            }
            // Points past the last boundary are clamped to the last column.
            if (sXpt > colsX.Last().eX)
                scl = colsX.Count;
            decimal allLenght = 0;
            // Row heights are added up in output order until the total reaches y, and that row is
            // taken. Heights 20, 20 and 30 with y 35 give totals 20 and then 40, so the second
            // row's RealRow is used. A y beyond the total height keeps row 1, and zero-height rows
            // add nothing.
            for(int i=0;i<rowsY.Count;i++)
            {
                allLenght += rowsY.ElementAt(i).RowHeightPt;
                if (allLenght >= sYpt)
                {
                    sRow = rowsY.ElementAt(i).RealRow;
                    break;
                }
            }
            return new Tuple<int, int>(sRow, scl);

        }
        /// <summary>
        /// Same mapping as CalCurrStartRowCol, but for an object's far corner: a point on a
        /// boundary closes the column to its left rather than opening the next one.
        /// </summary>
        private Tuple<int, int> CalCurrEndRowCol(List<RowParam> rowsY, List<ColParam> colsX, int sXpt, int sYpt)
        {
            int scl = 1;
            int sRow = 1;
            for (int i = 0; i < colsX.Count; i++)
            {
                // The first boundary within tolerance of x or past it gives the column. With
                // boundaries 60, 140 and 200, x 141 gives column 2 and x 150 gives column 3.
                if (Math.Abs(colsX.ElementAt(i).eX - sXpt) <= nDeltaPt||colsX.ElementAt(i).eX>sXpt)
                {
                    scl = i + 1;
                    break;
                }
            }
            if (sXpt > colsX.Last().eX)
                scl = colsX.Count;
            decimal allLenght = 0;
            // The row is found exactly as for a start point, by adding heights until y is reached.
            for (int i = 0; i < rowsY.Count; i++)
            {
                allLenght += rowsY.ElementAt(i).RowHeightPt;
                if (allLenght >= sYpt)
                {
                    sRow = rowsY.ElementAt(i).RealRow;
                    break;
                }
            }
            return new Tuple<int, int>(sRow, scl);

        }
        /// <summary>
        /// Writes one Excel column per boundary, numbered from 1; each width is the gap to the
        /// previous boundary, converted by ConvertToExcelWidth. Boundaries 60, 140 and 200 give
        /// pixel widths 60, 80 and 60 before conversion.
        /// </summary>
        private void SettingSheetColWidth(Tuple<List<RowParam>, List<ColParam>> AllRowColParam)
        {
            uint scl = 1;
            int presx = 0;
            foreach (var item in AllRowColParam.Item2)
            {
                var col = xlsx.GetCurrSheetColumn(scl, scl);
                // The first column is measured from pixel 0, so its width is its boundary
                // position.
                if (scl == 1)
                {
                    col.Width = ConvertToExcelWidth(item.eX);
                    presx = item.eX;
                }
                else
                {
                    col.Width = ConvertToExcelWidth(item.eX-presx);
                }
                presx = item.eX;
                scl++;
            }
        }

        /// <summary>
        /// Linear search for the row with the given RealRow; it returns that row's pixel height, or
        /// 0 when no row has that number.
        /// </summary>
        private int GetDefRowPt(List<RowParam> RowParam, int row)
        {
            int retpt = 0;
            foreach (var rpm in RowParam)
            {
                if (rpm.RealRow == row)
                {
                    retpt = rpm.RowHeightPt;
                    break;
                }
            }
            return retpt;
        }

        private int GetUdrDllVer(IWorksheetCollection sheets)
        {
            if (sheets != null)
            {
                var str = sheets.Func.FileVersion;
                return int.Parse(str.Substring(0, str.IndexOf('.')));
            }

            return 0;
        }
        #endregion
        #region
        /// <summary>
        /// Exports printable check-box buttons (type 2, more than 2 px high) as Excel check boxes.
        /// The scroll position is reset to 0,0 first, so button coordinates are measured from the
        /// sheet origin, and restored afterwards.
        /// </summary>
        private int ExportSheetObjects(IWorksheet sheet, Tuple<List<RowParam>, List<ColParam>> AllRowColParam)
        {
            int imagenum = 0;
            IObjCollection objs = sheet.UserObjects;
            if (objs != null)
            {
                int scrollx = 0;
                int scrolly = 0;
                // The current scroll position is saved here and restored after the loop, so the
                // view the user had is kept.
                sheet.CellCoord.GetScrollPos(out scrollx, out scrolly);
                sheet.CellCoord.SetScrollPos(0, 0, 0);
                for (int i = 0; i < objs.Count; i++)
                {
                    // Objects are picked by a case-insensitive search for "newbutton" in the code
                    // name before the cast.
                    if ((objs[i].CodeName.ToLower()).Contains("newbutton"))
                    {
                        var btn = (INewButton)objs[i];
                        if (btn != null && btn.type == 2 && btn.EnablePrint && btn.Height > 2)
                        {//复选框表现为程序按钮样式
                            // The widths of column 0 and row 0 are subtracted from button
                            // coordinates, so positions are measured from the first data cell like
                            // the layout's pixel positions.
                            int Cl = sheet.get_ColWidth(0);
                            int Rc = sheet[0];
                            var lts = new tagRECT();
                            btn.GetRect(ref lts);

                            // The start row comes from the button's vertical midpoint and the end
                            // row from its bottom edge; the columns come from its left and right
                            // edges.
                            var start = CalCurrStartRowCol(AllRowColParam.Item1, AllRowColParam.Item2, btn.left - Cl, btn.top - Rc + btn.Height / 2);
                            var end = CalCurrEndRowCol(AllRowColParam.Item1, AllRowColParam.Item2, btn.Width + btn.left - Cl, btn.top - Rc + btn.Height);
                            // Packs eight comma-separated numbers for InsertCheckBox: zero-based
                            // start column, 1, zero-based start row, 1, zero-based end column,
                            // button width, zero-based start row again, and height minus 1.
                            string areas = string.Format("{0},{1},{2},{3},{4},{5},{6},{7}", start.Item2 - 1, 1, start.Item1 - 1, 1, end.Item2 - 1, btn.Width, start.Item1 - 1, btn.Height - 1);
                            xlsx.InsertCheckBox(start.Item1, start.Item2, btn.left - Cl, btn.top - Rc, btn.Width, btn.Height, btn.IsChecked, btn.Caption, btn.Font.Name, btn.Font.Size.ToString(), areas);
                        }
                    }
                }
                sheet.CellCoord.SetScrollPos(scrollx, scrolly, 0);
            }

            return imagenum;
        }
        /// <summary>
        /// Renders each chart to a GIF in the temp folder and inserts it over the cells under the
        /// chart's rectangle; it returns the number of images inserted.
        /// </summary>
        private int ExportSheetChart(IWorksheet sheet, Tuple<List<RowParam>, List<ColParam>> AllRowColParam)
        {
            int imagenum = 0;
            IChartCollection charts = sheet.Charts;
            if (charts != null)
            {
                for (int i = 0; i < charts.Count; i++)
                {
                    var subchart = charts[i];
                    // The chart's border width is set to 0 before the bitmap is taken.
                    subchart.setAttribute("chart.border.width",0);
                    int scrollx = 0;
                    int scrolly = 0;
                    IntPtr selfregin = IntPtr.Zero;
                    sheet.CellCoord.GetScrollPos(out scrollx, out scrolly);
                    // The rectangle is read with the sheet scrolled to the origin, and the scroll
                    // is restored before the bitmap is taken.
                    sheet.CellCoord.SetScrollPos(0, 0, 0);
                    int add = sheet[0];
                    int cwidth = sheet.get_ColWidth(0);
                    var lts = new tagRECT();
                    subchart.GetRect(ref lts);
                    sheet.CellCoord.SetScrollPos(scrollx, scrolly, 0);
                    int rw = 0;
                    subchart.GetBitmap(out rw, ref lts);
                    // GetBitmap returns the bitmap handle as an int, which is widened to IntPtr
                    // for conversion to an Image.
                    selfregin = (IntPtr)rw;
                    Image image = IPictureConverter.ImageFromhbitmap(selfregin);
                    if (image != null)
                    {
                        // GetTempPath ends with a separator, so the name is appended directly:
                        // sheet "Sales" and chart "Chart1" give "…\SalesChart1.Gif".
                        string pfile = Path.GetFullPath(Path.GetTempPath()) + sheet.Name + subchart.Name + ".Gif";
                        image.Save(pfile, ImageFormat.Gif);
                        image.Dispose();
                        // Unlike check boxes, charts use their top-left and bottom-right corners
                        // for both the start and the end cell.
                        var s = CalCurrStartRowCol(AllRowColParam.Item1, AllRowColParam.Item2, subchart.left - sheet.get_ColWidth(0), subchart.top - sheet[0]);
                        var e = CalCurrEndRowCol(AllRowColParam.Item1, AllRowColParam.Item2, subchart.left - sheet.get_ColWidth(0) + subchart.Width, subchart.top - sheet[0] + subchart.Height);
                        // Besides the start and end cells, the chart's pixel offset from the first
                        // data cell is passed for placement.
                        xlsx.InsertImageToAbsCell(subchart.left - sheet.get_ColWidth(0),
                                                  subchart.top - sheet[0],
                                                  s.Item1, s.Item2, e.Item1, e.Item2, pfile, 2, 2);
                        imagenum++;
                    }
                }
            }
            return imagenum;
        }
        #endregion
        #region 
        /// <summary>
        /// Exports one sheet and returns 0 on success or -1. A non-empty file name opens that
        /// workbook here and closes it at the end. An empty name writes into the current sheet of
        /// the already-open xlsx, and ClearNoUseNodes runs instead of Close, leaving the workbook
        /// open for ExportToExcel. Hidden or unprintable sheets return -1 after the same close or
        /// cleanup.
        /// </summary>
        public int ExportCurrSheetToExcel(string filename,IWorksheet udrsheet)
        {
            if (udrsheet == null)
            {
                return -1;
            }
            bool bCreate = false;
            if (!string.IsNullOrEmpty(filename))
            {
                bCreate = true;
                this.xlsx =  new OpenXmlExcel(); //用模式IO
                this.xlsx.Open(filename, true);
            }
            string excelsheetName = "";
            try
            {
                var subsheet = udrsheet;             
                if (subsheet != null)//如果是空  空的sheetname 也行 
                {
                    if (!subsheet.visible || !subsheet.CanPrint)
                    {
                        if (bCreate)
                        {
                            xlsx.Close(true);
                        }else{
                            xlsx.ClearNoUseNodes();
                        }
                        return -1;
                    }

                    var udrname = subsheet.Name;
                    if (bCreate)
                    {
                        // A workbook opened here has its current sheet renamed to the source
                        // sheet's name; in shared mode ExportToExcel has already named the sheet.
                        xlsx.SetSheetName(xlsx.CurrWorksheetPart, udrname);
                    }
                    excelsheetName = udrname;
                    #region 根据自定义高度来
                   
                    // Item1 holds the rows in RealRow order and Item2 the column boundaries; all
                    // later placement uses these two lists.
                    var AllRowColParam = GetSubSheet(subsheet);
                    #endregion
                    int startY = 0;
                    //存放导出的图片地址
                    List<exportImageParam> mlistImage = new List<exportImageParam>();
                    #region 重新规划行，应对重叠分区带来的出错 并替换对应行号
                    // Rows are created up front and indexed by RealRow, so merged cells can write
                    // into rows below the one being processed.
                    var rows = xlsx.CreateAllRows(AllRowColParam.Item1, AllRowColParam.Item2);
                    #endregion
                    foreach (var rowObj in AllRowColParam.Item1)
                    {
                        var row = rows[rowObj.RealRow];
                        // startY is the top pixel of the current row, built from the heights of
                        // all earlier rows; pictures use it as their vertical anchor.
                        int currRowSy = startY;
                        startY += rowObj.RowHeightPt;
                        // Rows below 1 pixel high, such as rows of a hidden sheet, get no cells,
                        // though their Excel row still exists.
                        if (rowObj.RowHeightPt >= 1)
                        {
                            foreach (var rangeO in rowObj.colsList)
                            {
                                var subfont = new DocumentFormat.OpenXml.Spreadsheet.Font();
                                var tt = CalCurrCol(AllRowColParam.Item2, rangeO.sX, rangeO.eX);
                                var mg = false;
                                // A cell is written only when its start column is within the
                                // boundaries and not after its end column.
                                if (tt.Item1 <= AllRowColParam.Item2.Count && tt.Item1 <= tt.Item2)
                                {
                                    rangeO.sRealCol = tt.Item1;
                                    rangeO.eRealCol = tt.Item2;

                                    // A merge is needed when the cell spans more than one Excel
                                    // column or more than one source row. A cell from column 2 to
                                    // column 4 merges three columns.
                                    if (tt.Item2 - tt.Item1 > 0 || rangeO.eRow - rangeO.sRow > 0)
                                    {
                                        mg = true;
                                    }
                                    if (mg)//合并时
                                    {
                                        int rg = rangeO.eRow - rangeO.sRow;
                                        // The row span is added to RealRow, so the source rows a
                                        // merge covers are taken to have consecutive output
                                        // numbers.
                                        xlsx.MergeCell(rowObj.RealRow, tt.Item1, rowObj.RealRow + rg, tt.Item2);
                                    }
                                    CellFormat cell = null;
                                    string outText = "";
                                    bool bUseEsc = false, bUpDownChange = false;

                                    // The background picture is only queued here, with the row's
                                    // top pixel and the cell's start pixel; ExportImages inserts
                                    // it after all cells.
                                    ExportPicToExcel(mlistImage, rangeO.range, rowObj.RealRow, rangeO.sRealCol, rowObj.RealRow + (rangeO.range.EndRow - rangeO.range.BeginRow), rangeO.eRealCol, rangeO.sX, rangeO.eX,currRowSy, rowObj.RowHeightPt, rangeO.eX - rangeO.sX);

                                    IEnumerable<int> borderstyleArray = null;
                                    // sRealCol and eRealCol have just been set on rangeO;
                                    // GetRangeExcelParam relies on them to place merged borders.
                                    GetRangeExcelParam(rangeO, ref cell, ref subfont, ref borderstyleArray, bUpDownChange, out outText, out bUseEsc);
                                    // The font just built becomes the wrapper's current font
                                    // before any cell of this range is written.
                                    xlsx.SetCurrUsingFont(subfont);
                                    int cType = 0;
                                    if (rangeO.range.type == UDR.CellType.clCheckBox && rangeO.range.CanPrint)
                                    {//复选框变为 按钮样式
                                        // A printable check-box cell is drawn as a check-box
                                        // object at the cell's pixel position, with no caption,
                                        // and its cells are written with type -3.
                                        cType = -3;
                                        xlsx.InsertCheckBox(rowObj.RealRow, rangeO.sRealCol, rangeO.sX, currRowSy, rangeO.ColWidthPt, rowObj.RowHeightPt, rangeO.range.Checked, "", subfont.FontName.Val, subfont.FontSize.Val.ToString(),"");
                                    }
                                    if (mg)
                                    {
                                        var bdslist = xlsx.AddBorderIntoCurrStyleSheet(cell, borderstyleArray);                                       
                                        int maxRow = rowObj.RealRow + rangeO.eRow - rangeO.sRow;
                                        // RowInsertCell is called once for each row the merge
                                        // covers, passing the merge's first row and the current
                                        // one, with the same border index list.
                                        for (int csh = rowObj.RealRow; csh <= maxRow; csh++)
                                        {
                                            xlsx.RowInsertCell(rows[csh], rowObj.RealRow, csh, tt.Item1, tt.Item2, outText, subfont, bdslist, bUseEsc , cType);
                                        }
                                    }
                                    else
                                    {
                                        var bdslist = xlsx.AddBorderIntoCurrStyleSheet(cell);
                                        // The first border index is used, or 0 when the list comes
                                        // back empty.
                                        int bdIndex = bdslist.ToList().ElementAtOrDefault(0);
                                        if (bUseEsc)
                                        {
                                            // Text with escape markers goes through
                                            // InsertUpDownTextCell, which also receives the font;
                                            // plain text uses InsertCell.
                                            xlsx.InsertUpDownTextCell(row, rowObj.RealRow, tt.Item1, outText, subfont,bdIndex, cType);
                                        }
                                        else
                                        {
                                            xlsx.InsertCell(row, rowObj.RealRow, tt.Item1, outText, bdIndex, cType);
                                        }
                                    }
                               
                                }
                            }

                        }
                     }
                    // Charts and buttons come after the cells, then column widths from the
                    // boundaries, then page setup; queued pictures go in last.
                    ExportSheetChart(subsheet, AllRowColParam);
                    ExportSheetObjects(subsheet, AllRowColParam);
                    SettingSheetColWidth(AllRowColParam);
                    SetPrintSetting(subsheet);
                    #region 导出图片   最后批量插入
                    ExportImages(mlistImage);
                    #endregion
                }
                if (bCreate)
                {
                    // Only a workbook opened by this method is closed here; in shared mode the
                    // caller saves and closes.
                    xlsx.Close(true);
                }
                else
                {
                    xlsx.ClearNoUseNodes();
                }
            }
            catch (Exception message)
            {
                // On failure, whatever was written so far is saved, and a workbook opened here is
                // closed, before the error is shown.
                xlsx.Save();
                if (bCreate)
                {
                    xlsx.Close(false);
                }
                MessageBox.Show(string.Format("导出【{0}】出错！", excelsheetName));
                MessageBox.Show(message.Message + message.StackTrace);
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Inserts every queued picture; startX is the cell's left pixel and endY is the top pixel
        /// of its row, taken from the loop's startY.
        /// </summary>
        private void ExportImages(List<exportImageParam> imagelist)
        {
            foreach (var mg in imagelist)
            {
                xlsx.InsertImageToSpaceCell(mg.startX, mg.endY, mg.sRow, mg.sCol, mg.eRow, mg.eCol, mg.filename, 3, 3);
            }
        }
        public void SetLog(bool bRecord)
        {
            // When turned off, every later log call does nothing, including CloseLogFile.
            this.bRecordLog = bRecord;
        }
        /// <summary>
        /// An empty file name makes a default log. Otherwise the log goes into the same directory
        /// as the file, named exportexcel_log.txt; for "C:\out\book.xlsx" that is
        /// "C:\out\exportexcel_log.txt". A new log is made only when the field is null.
        /// </summary>
        private void CreateLogFile(string filename = "")
        {
            if (!this.bRecordLog)
            {
                return;
            }
            this.CloseLogFile();
            if (String.IsNullOrEmpty(filename))
            {
                logfile = new log();
                return;
            }
            // Everything up to and including the last backslash is kept; a name with no backslash
            // gives an empty directory, so the log goes in the current directory.
            string sdir = filename.Substring(0, filename.LastIndexOf("\\")+1);
            if (logfile == null)
            {
                logfile = new log(sdir + "exportexcel_log.txt");
            }
        }
        private void CloseLogFile()
        {
            if (!this.bRecordLog)
            {
                return;
            }
            if (logfile != null)
            {
                logfile.CloseLog();
            }
        }
        private void WriteToLog(string msg)
        {
            if (!this.bRecordLog)
            {
                return;
            }
            // The first write creates a default log when none exists.
            if (logfile == null)
            {
                this.CreateLogFile();
            }
            logfile.Write(msg);
        }
        /// <summary>
        /// Exports every sheet of the collection into one workbook at the file name, showing
        /// progress, and returns 0 on success or -1 on a null collection or any exception. The
        /// workbook is saved and closed after the last sheet. On failure it is closed with false
        /// and the error is shown in a message box.
        /// </summary>
        public int ExportToExcel(string filename,IWorksheetCollection sheets)
        {
            if (sheets == null)
            {
                return -1;
            }

            UdrFun udrfun = new UdrFun();
            udrfun.sheets = sheets;
            this.xlsx = new OpenXmlExcel(); //用模式IO
            this.xlsx.Open(filename, true);          
            ShowTipMsg tmsg = new ShowTipMsg();
            Cursor.Current = Cursors.WaitCursor;
            // The progress window is owned by the desktop window handle, and the wait cursor is
            // shown during export.
            tmsg.Show(new WindowWrapper(GetDesktopWindow()));
            tmsg.SetTip("开始。。。");
            bool bIsEmpty = false;

            try
            {
                // Cell counting and row-height adjustment run once before the loop, so every sheet
                // is read after the adjustment.
                udrfun.GetWorksheetCollectionCellCounts();
                //AdjustRowHeight
                udrfun.sheets.AdjustRowHeight();
                // The progress range runs from 0 to the sheet count; SetCurNum reports the index
                // of the sheet just exported.
                tmsg.SetArea(0, udrfun.sheets.Count);
                
                for (int i = 0; i < udrfun.sheets.Count; i++)
                {
                    var sheet = udrfun.sheets[i];
                    // A new workbook already has one worksheet. If sheet 0 is skipped, bIsEmpty
                    // lets the next exported sheet take that worksheet instead of adding one.
                    // Sheets [hidden, A, B] give A in the initial worksheet and B added.
                    if (!sheet.visible || !sheet.CanPrint)
                    {
                        if (i == 0)
                        {
                            bIsEmpty = true;
                        }
                        //文档中只有一个空的sheet时， 创建后必须至少要存在一个sheet  不然打开无法识别 无法识别的内容--修复错误(个人猜想)
                        continue; 
                    }
                    string sheetName = udrfun.GetSheetName(sheet.Name);
                    if (i == 0 || bIsEmpty)
                    {
                        xlsx.SetSheetName(xlsx.CurrWorksheetPart, sheetName);
                        bIsEmpty = false;
                    }
                    else
                    {
                        xlsx.AddSheet(sheetName);

                    }
                    tmsg.SetTip("导出..." + sheetName + "...");

                    // An empty file name makes ExportCurrSheetToExcel write into the sheet just
                    // named or added, using this workbook.
                    ExportCurrSheetToExcel("", sheet);
                    tmsg.SetCurNum(i);
                    // Lets the progress window repaint between sheets.
                    Application.DoEvents();
                }
               
                xlsx.Save();
                xlsx.Close(true);//检测每个sheet 是否有效


                tmsg.SetTip("完成");
                tmsg.Close();
            }
            catch (Exception e)
            {
                tmsg.Close();
                xlsx.Close(false);
                MessageBox.Show(e.Message + e.StackTrace);
                return -1;
            }
            this.xlsx.Dispose();
            udrfun.Dispose();
            return 0;
        }

        private void SetPrintSetting(IWorksheet udrsheet)
        {
            IPageSetup pageset = udrsheet.PageSetup;
            var excelPageSetup = xlsx.GetCurrPageSetup();
            var pageMargins = xlsx.GetCurrSheetPageMargins();
            var printOptions = xlsx.GetCurrSheetPrintOptions();
            // Each source margin is scaled by CovertToPrintSize; header and footer margins are
            // included.
            pageMargins.Left = CovertToPrintSize(pageset.LeftMargin);
            pageMargins.Right = +CovertToPrintSize(pageset.RightMargin);
            pageMargins.Top = +CovertToPrintSize(pageset.TopMargin);
            pageMargins.Bottom = +CovertToPrintSize(pageset.BottomMargin);
            pageMargins.Header = +CovertToPrintSize(pageset.HeaderMargin);
            pageMargins.Footer = +CovertToPrintSize(pageset.FooterMargin);
            // Paper size and zoom are cast straight to unsigned values; zoom is written as the
            // Excel print scale.
            excelPageSetup.PaperSize = (UInt32Value)(uint)pageset.PaperSize;
            excelPageSetup.Scale = (UInt32Value)(uint)pageset.Zoom;
            printOptions.GridLines = new BooleanValue(pageset.PrintGridlines);
            printOptions.HorizontalCentered = new BooleanValue(pageset.CenterHorizontally);
            printOptions.VerticalCentered = new BooleanValue(pageset.CenterVertically);
            excelPageSetup.Orientation = pageset.Orientation;
        }

        /// <summary>
        /// Saves the range's background picture to the temp folder and queues it with its cell span
        /// and pixel anchor for ExportImages; it does nothing when the range has no picture.
        /// </summary>
        private void ExportPicToExcel(List<exportImageParam> mlistImage , IRange range, int sRow, int sCol, int eRow, int eCol,int sX, int eX, int sY, int cellHight=0,int cellWidth=0)
        {
            IPic pic = range.BkPic as IPic;
            if (range == null || pic == null)
            {
                return;
            }
           
            Image image = IPictureConverter.IPictureToImage(pic.Picture);
            string ltype = "";
           
            string pfile = Path.GetFullPath(Path.GetTempPath());
            // Only the part after the last '/' or '\' is used as the file name, so a picture name
            // containing a folder path still becomes a file directly in the temp folder.
            int pfileid = pic.Name.LastIndexOfAny(new[] { '/', '\\' });
            if (pfileid != -1)
            {
                pfile = pfile + pic.Name.Substring(pfileid + 1);
            }
            else
            {
                pfile = pfile + pic.Name;
            }
            bool bAlreadySave = true;

            // The extension is the text after the last '.', lower-cased. A name with no dot yields
            // the whole name, which matches no listed type.
            ltype = pic.Name.Substring(pic.Name.LastIndexOf('.') + 1).ToLower();
            switch (ltype)
            {
                case "png":
                case "jpg":
                case "jpeg":
                case "gif":
                case "bmp":
                case "wmf":
                case "emf":
                    bAlreadySave = true;
                    break;
                default:
                    bAlreadySave = false;
                    break;
            }
          

            // Names with a listed extension are saved under that name without naming a format.
            // Anything else gets ".gif" appended and is saved as GIF, so "logo.tif" becomes
            // "logo.tif.gif" and "photo" becomes "photo.gif".
            if (bAlreadySave)
            {
                image.Save(pfile);
            }
            else
            {
                pfile = pfile + ".gif";
                image.Save(pfile, ImageFormat.Gif);
            }
            image.Dispose();

            var pp=new  exportImageParam();
            pp.startX = sX;
            pp.sRow = sRow;
            pp.eRow = eRow;
            pp.sCol = sCol;
            pp.eCol = eCol; 
            // endY receives the row's top pixel, not a bottom edge.
            pp.endY = sY;
            pp.PicAlign = (int)range.PicAlign;
            pp.PicDisplay = (int)range.PicDisplay;
            pp.filename = pfile;
            
            mlistImage.Add(pp);
        }
        //是将图片放置于一个单元格中 百分百保证了 图片的原大小；
        //单元格的大小不会随行高的变化而变化
        private void ExportPicToExcelCell(IRange range,int row,int col)
        {
            IPic pic = range.BkPic as IPic;
            if (range == null||pic==null)
            {
                return;
            }
            Image image = IPictureConverter.IPictureToImage(pic.Picture);
            // Path.GetFileName keeps only the part after the last directory separator, so the
            // picture lands directly in the temp folder.
            string pfile = Path.GetFullPath(Path.GetTempPath()) + Path.GetFileName(pic.Name);

            image.Save(pfile);
            image.Dispose();

            xlsx.InsertImageForCell(row, col, pfile);
                   
        }
        /// <summary>
        /// Builds a border from the style's four sides, indexed 0 left, 1 top, 2 right and 3
        /// bottom. A side is shown only if it exists, is non-null, has a non-zero width and has a
        /// line style. Text containing a backslash followed by '|' also adds a thin down-diagonal.
        /// </summary>
        private Border GetRangBorders(IStyle Style,string text)
        {
            var stl = Style;
            bool bBias = false;
            if (text.Contains("\\|"))
            {
                text.Replace("\\|","    ");
                bBias= true;
            }
            // All sides start shown and are switched off as they fail the checks; the style and
            // colour arrays are filled only for shown sides.
            bool[] bordershow = { true, true, true, true };
            BorderStyleValues[] bordersstyle = new BorderStyleValues[4];
            int[] borderrgb = new int[4];
            Border cellbord = new Border();
            if (bBias)
            {
                cellbord.DiagonalDown = true;
            }
            for (int bordernum = 0; bordernum < 4; bordernum++)
            {
                if (!stl.Borders.IsExist(bordernum))
                {
                    bordershow[bordernum] = false;
                    continue;
                }
                var bds = stl.Borders[bordernum];//可能为空
                if (bds == null||bds.Width==0)
                {
                    bordershow[bordernum] = false;
                    continue;
                }
                var lne = bds.LineStyle;
                if (lne == ELineStyle.clNull)
                {
                    bordershow[bordernum] = false;
                    continue;
                }
                switch (lne)
                {
                    case ELineStyle.clNull:
                        bordersstyle[bordernum] = BorderStyleValues.None;
                        break;
                    case ELineStyle.clSolid:
                        bordersstyle[bordernum] = BorderStyleValues.Thin;
                        break;
                    case ELineStyle.clDash:
                        bordersstyle[bordernum] = BorderStyleValues.Dashed;
                        break;
                    case ELineStyle.clDashDot:
                        bordersstyle[bordernum] = BorderStyleValues.DashDot;
                        break;
                    case ELineStyle.clDot:
                        bordersstyle[bordernum] = BorderStyleValues.Dotted;
                        break;
                    case ELineStyle.clDashDotDot:
                        bordersstyle[bordernum] = BorderStyleValues.DashDotDot;
                        break;
                }
                // The side's colour is kept as an int and turned into an RGB value with
                // GetRGBcolor when the side element is built.
                borderrgb[bordernum] = (int)bds.Color;
                // The width sets the stored style: 2 gives Medium, 3 gives Thick, and any other
                // width gives Thin.
                int wd =bds.Width;
                bordersstyle[bordernum] = BorderStyleValues.Thin;
                if (wd == 2)
                {
                    bordersstyle[bordernum] = BorderStyleValues.Medium;
                }
                else if (wd == 3)
                {
                    bordersstyle[bordernum] = BorderStyleValues.Thick;
                }
            }

            var LeftBorder1 = new LeftBorder();
            if (bordershow[0])
            {
                LeftBorder1.Style = bordersstyle[0];
                Color color3 = new Color() { Rgb =xlsx.GetRGBcolor(borderrgb[0])};
                LeftBorder1.Append(color3);
            }

            var RightBorder1 = new RightBorder();
            if (bordershow[2])
            {
                RightBorder1.Style = bordersstyle[2];
                Color color3 = new Color() { Rgb = xlsx.GetRGBcolor(borderrgb[2]) };
                RightBorder1.Append(color3);
            }


            var TopBorder1 = new TopBorder();
            if (bordershow[1])
            {
                TopBorder1.Style = bordersstyle[1];
                Color color3 = new Color() { Rgb = xlsx.GetRGBcolor(borderrgb[1])};
                TopBorder1.Append(color3);
            }


            var BottomBorder1 = new BottomBorder();
            if (bordershow[3])
            {
                BottomBorder1.Style = bordersstyle[3];
                Color color3 = new Color() { Rgb = xlsx.GetRGBcolor(borderrgb[3]) };
                BottomBorder1.Append(color3);
            }


            var DiagonalBorder = new DiagonalBorder();
            if (bBias)
            {
                DiagonalBorder.Style = BorderStyleValues.Thin;
            }

            // Children are appended left, right, top, bottom, diagonal, the order the spreadsheet
            // schema requires inside a border.
            cellbord.Append(LeftBorder1);
            cellbord.Append(RightBorder1);
            cellbord.Append(TopBorder1);
            cellbord.Append(BottomBorder1);
            cellbord.Append(DiagonalBorder);
            return cellbord;
        }



        /// <summary>
        /// Shrinks the style's font until the measured text fits cellWidth and registers the result
        /// with AddFont, returning its index, or -1 when the width is below 1. Steps are 0.5 pt, at
        /// most 100 of them, and a step is not taken if it would reach minFontSize or zero. Size 11
        /// with minimum 8 can go down to 8.5.
        /// </summary>
        private int AutofitOneCell(IStyle stl, string text, int cellWidth,int minFontSize, ref DocumentFormat.OpenXml.Spreadsheet.Font outfont)
        {
            if (cellWidth< 1)
                return -1;
            Font ft = new Font(stl.Font.lfFaceName, (float)stl.Font.Size, GraphicsUnit.Point);
            Font noAutofit = ft;
            Size s = TextRenderer.MeasureText(text, ft);
            // The measured pixel width is scaled by 9525/10000 before comparing; 200 becomes 190.
            long swidth = s.Width * 9525L / 10000;
            int sum = 0;
            for (sum = 0; swidth > cellWidth && sum < 100; sum++)
            {
                float sinfont = ft.Size - 0.5f;
                if (sinfont <= 0 || sinfont <= minFontSize)
                {
                    break;
                }
                ft = new Font(ft.FontFamily, sinfont, GraphicsUnit.Point);
                s = TextRenderer.MeasureText(text, ft);
                swidth = s.Width * 9525L / 10000;
            }
          
            int newfontIndex = -1;
            // A reference comparison: any shrink step creates a new Font, so inequality means the
            // size changed.
            if (noAutofit != ft)
            {
                // The shrunk size is truncated to whole points for AddFont; 9.5 becomes 9.
                int sizet = (int)ft.SizeInPoints;

                newfontIndex = xlsx.AddFont(stl.Font.Name, sizet, stl.Font.Color, stl.Font.Bold, stl.Font.Italic, stl.Font.Underline, ref outfont);
            }
            else
            {

                newfontIndex = xlsx.AddFont(stl.Font.Name, stl.Font.Size, stl.Font.Color, stl.Font.Bold, stl.Font.Italic, stl.Font.Underline, ref outfont);
            }
            return newfontIndex;
        }

        /// <summary>
        /// Fills one tCellFormatStyle from the cell's source style and registers it with
        /// AddCellFormatSimple, returning the format in cell. It also returns the font, the merged
        /// border indexes, the text with diagonal markers replaced, and whether the text has escape
        /// markers. The caller must have set sRealCol and eRealCol first.
        /// </summary>
        private void GetRangeExcelParam(ColCell defCell, ref CellFormat cell, ref DocumentFormat.OpenXml.Spreadsheet.Font outfont, ref IEnumerable<int> borderstyleArray, bool exportBckclr ,out string outtext,out bool outbEsc)
        {
            tCellFormatStyle formatStyle = new tCellFormatStyle();
            formatStyle.nNumberIndex = -1;
            formatStyle.bApplyNumberFormat = false;
            string text = defCell.text;
            bool bBias = false;
            // Backslash-'|' marks a diagonal; it is replaced by a space in the output text, but
            // the unchanged text goes to GetRangBorders so the diagonal is still detected there.
            if (text.Contains("\\|"))
            {
                text = text.Replace("\\|", " ");
                bBias = true;
            }
            outtext = text;
            var stl = defCell.cellstyle;
            formatStyle.bApplyBorder = false;
            formatStyle.nBorderIndex = -1;
            if (stl.Borders != null)
            {
                if (stl.Borders.Count > 0)//看情况 
                {
                    var border = GetRangBorders(stl, defCell.text);
                    // The border is registered over the whole merge area, from start row and
                    // column to end row and column; the first returned index is applied to the
                    // format.
                    borderstyleArray = xlsx.AddMergeBorderIntoCurrStyleSheet(defCell.sRow, defCell.sRealCol, defCell.eRow, defCell.eRealCol, border);
                    if (borderstyleArray.Count() > 0)
                    {
                        formatStyle.nBorderIndex = borderstyleArray.ElementAt(0);
                        formatStyle.bApplyBorder = true;
                    }
                    else
                    {
                        formatStyle.bApplyBorder = false;
                    }
                }
            }

            formatStyle.bApplyFill = exportBckclr;
            formatStyle.nFillIndex = -1;
            if (formatStyle.bApplyFill)
            {

                bool fgcolor = false;
                PatternValues patternValue = 0;

                bool hasAutoColor = false;
                long tempbk_feature = 0;
                long tempbk_color = stl.BkColor;
                // A fill is added only when the background differs from white, as a Gray125
                // pattern carrying the background colour.
                if (xlsx.GetRGBcolor(tempbk_color) != xlsx.GetRGBcolor(System.Drawing.Color.White.ToArgb()))
                {
                    fgcolor = true;
                }
                if (fgcolor|| hasAutoColor)
                {
                    patternValue = PatternValues.Gray125;
                    formatStyle.nFillIndex = xlsx.AddFill(patternValue, hasAutoColor, tempbk_feature, fgcolor, tempbk_color);
                    formatStyle.bApplyFill = true;
                }
                else
                {
                    formatStyle.bApplyFill = false;
                }
            }

            bool bShrinkToFit = stl.ShrinkToFit;
            formatStyle.bShrinkToFit = bShrinkToFit;
            bool bWrapText = stl.AutoWrap;
            formatStyle.bWrapText = bWrapText;
            bool bAutoFitColSize = false;
            FontSize modiftyFontiSze = new FontSize();
            // When shrink-to-fit and wrap are both set, wrap is kept, shrink is dropped, and the
            // font is reduced by CalTextWidth so the wrapped text fits the cell; empty text keeps
            // the style's size.
            if (bShrinkToFit && bWrapText)//非同时显示
            {//且自动换行 记录下改后的大小，改小字号
                formatStyle.bWrapText = true;
                formatStyle.bShrinkToFit = false;
                if (text != "")
                {
                    var newsize = CalTextWidth(defCell.range, stl.Font.lfFaceName, stl.Font.Size, text);
                    if (newsize > 0)
                    {
                        modiftyFontiSze.Val = newsize;
                        bAutoFitColSize = true;
                    }
                }
            }
            else if (!bBias)//斜线的显示有变形问题暂时不知道问题出处
            {//当有跨行高 且有长度超过列长时需应用以下属性
                // A cell spanning several rows but one column gets wrap turned on.
                if (defCell.sRow != defCell.eRow && defCell.sRealCol == defCell.eRealCol)
                {
                    formatStyle.bWrapText = true;
                }
            }
            else
            {//斜线与文本的冲突
                // For diagonal cells, wrap is off and shrink-to-fit is on.
                formatStyle.bWrapText = false;
                formatStyle.bShrinkToFit = true;
            }
            // A line break in text whose style has no auto-wrap still turns wrap on, so the break
            // shows in Excel.
            if (!bWrapText&& text.IndexOf("\n")!=-1)
            {//单导出时，出现无自动换行时但有软回车符则肯定是需要自动换行的
                formatStyle.bWrapText = true;
            }
            //font
            formatStyle.bApplyFont = true;
            formatStyle.nFontIndex = 0;

            if (bAutoFitColSize)
            {
               // The font is registered at the reduced size when CalTextWidth gave one, otherwise
               // at the style's size; outfont receives the built font.
               formatStyle.nFontIndex=  xlsx.AddFont(stl.Font.Name,(double)modiftyFontiSze.Val, stl.Font.Color, stl.Font.Bold, stl.Font.Italic, stl.Font.Underline, ref outfont);             
            }else{
                formatStyle.nFontIndex=  xlsx.AddFont(stl.Font.Name, stl.Font.Size, stl.Font.Color, stl.Font.Bold, stl.Font.Italic, stl.Font.Underline, ref outfont);
            }
            // A backslash followed by 'u' or 'd' in the text marks escapes; the caller then writes
            // the cell with InsertUpDownTextCell.
            bool  bUseEsc = text.Contains("\\u")|| text.Contains("\\d");

            outbEsc = bUseEsc;
            // Horizontal alignment defaults to centre, and the flags are tested centre, left, then
            // right, so centre wins when more than one is set.
            formatStyle.hali = HorizontalAlignmentValues.Center;
            if (stl.TextAlign.HasFlag(ETextAlign.clAlignCenter))
            {
                formatStyle.hali = HorizontalAlignmentValues.Center;
            }
            else if (stl.TextAlign.HasFlag(ETextAlign.clAlignLeft))
            {
                formatStyle.hali = HorizontalAlignmentValues.Left;
            }
            else if (stl.TextAlign.HasFlag(ETextAlign.clAlignRight))
            {
                formatStyle.hali = HorizontalAlignmentValues.Right;
            }

            // Vertical alignment is always applied; it defaults to centre, with the flags tested
            // vcentre, bottom, then top.
            formatStyle.bvli = true;//垂直方向
            formatStyle.vali = VerticalAlignmentValues.Center;
            if (stl.TextAlign.HasFlag(ETextAlign.clAlignVCenter))
            {
                formatStyle.vali = VerticalAlignmentValues.Center;
            }
            else if (stl.TextAlign.HasFlag(ETextAlign.clAlignBottom))
            {
                formatStyle.vali = VerticalAlignmentValues.Bottom;
            }
            else if (stl.TextAlign.HasFlag(ETextAlign.clAlignTop))
            {
                formatStyle.vali = VerticalAlignmentValues.Top;
            }
            cell =  xlsx.AddCellFormatSimple(formatStyle);
        }
        /// <summary>
        /// Hidden from COM; it shows a TestDlg window without waiting for it to close.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public void ShowMsg(string tipmsg)
        {
            TestDlg tset = new TestDlg();
            tset.Show();
        }
        #endregion

     
    }
}
