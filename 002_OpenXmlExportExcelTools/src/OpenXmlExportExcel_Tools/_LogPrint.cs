/*
 * Declares two structs hidden from COM. One groups a cell range, two coordinates, a file name and
 * picture alignment and display values. The other groups OpenXml horizontal and vertical
 * alignment, wrap and shrink flags, and style indexes for font, number format, border and fill.
 */
using System.Runtime.InteropServices;
using UDR;

namespace OpenXmlExportExcel_Tools
{
    [ComVisible(false)]
    struct exportImageParam
    {
        public int startX;
        public int endY;
        public int sRow;
        public int eRow;
        public int sCol;
        public int eCol;
        public string filename;
        public int PicAlign;
        public int PicDisplay;
    }

    [ComVisible(false)]
    public struct tCellFormatStyle
    {
        //>> HorizontalAlignmentValues
        public DocumentFormat.OpenXml.Spreadsheet.HorizontalAlignmentValues hali;
        //>> Vertical alignment
        public bool bvli;
        public DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentValues vali;
        //>> TextWrap
        public bool bWrapText;
        public bool bShrinkToFit;
        //>> Common props
        public bool bApplyFont;
        /// <summary>
        /// Each style index is declared right after the apply flag of the same kind.
        /// </summary>
        public int nFontIndex;
        public bool bApplyNumberFormat;
        public int nNumberIndex;
        public bool bApplyBorder;
        public int nBorderIndex;
        public bool bApplyFill;
        public int nFillIndex;
    }
}
