using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using UDR;

namespace OpenXmlExportExcel_Tools
{
    /// <summary>
    /// One cell (or the top-left cell of a merge) laid out on the pixel grid: sX/eX are its left
    /// and right edges, sRow..eRow and sCol..eCol its host rows and columns, sRealCol..eRealCol the
    /// Excel columns it is mapped to.
    /// </summary>
    public class ColCell
    {
        public int sX;
        public int eX;
        public int sRow;
        public int sCol;
        public int eRow;
        public int eCol;
        public int sRealCol;
        public int eRealCol;
        public int ColWidthPt;
        public double ColWidth;
        public string subArea;
        public string text;
        public IRange range;
        public IStyle cellstyle;
    }

    /// <summary>One host row and the Excel row (RealRow) it becomes.</summary>
    public class RowParam
    {
        public int Row;
        public int RealRow;
        public int RowHeightPt;
        public double RowHeight;
        public string subArea;
        public List<ColCell> colsList;
    }

    /// <summary>One column boundary: eX is its position in pixels, widthPt the width it closes.</summary>
    public class ColParam
    {
        public int eX;
        public int widthPt;
        public bool bMain;
    }

    /// <summary>A run of main-sheet rows or one sub-sheet, and the Excel rows it takes.</summary>
    public class SheetParam
    {
        public int mainSRow;
        public int mainERow;
        public int RealSRow;
        public int RealERow;
        public string subArea;
        public bool bMain;
    }

    public static class ExportParamExtend
    {
        /// <summary>
        /// Adds the boundary unless one within nDeltaPt pixels is already there.
        /// </summary>
        public static void AddColParam(this List<ColParam> cols, ColParam p, int nDeltaPt)
        {
            if (!cols.Any(a => Math.Abs(a.eX - p.eX) <= nDeltaPt))
            {
                cols.Add(p);
            }
        }

        /// <summary>
        /// Position of the first element whose XML equals item's, or -1.
        /// </summary>
        public static int ElementIndexOf<T>(this IEnumerable<T> elements, T item) where T : OpenXmlElement
        {
            int i = 0;
            foreach (var e in elements)
            {
                if (e.OuterXml == item.OuterXml)
                {
                    return i;
                }
                i++;
            }
            return -1;
        }
    }
}
