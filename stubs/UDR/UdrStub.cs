// Stand-in for the UDR spreadsheet host, a Windows COM control that can't be had here. It holds
// the host's worksheet model in memory, loaded from a JSON file, and implements the UDR
// interfaces that OpenExcel reads; only the members that OpenExcel calls do anything. It offers
// no pictures (BkPic is null) and no charts, since those travel as 32-bit GDI handles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UDR;
using OrientationValues = DocumentFormat.OpenXml.Spreadsheet.OrientationValues;

namespace UdrStub
{
    /// <summary>The workbook: the host's sheet collection.</summary>
    public class Book : IWorksheetCollection
    {
        public string fileVersion = "1.0.0";
        public List<Sheet> sheets = new List<Sheet>();

        public static Book Load(string path)
        {
            return JsonConvert.DeserializeObject<Book>(File.ReadAllText(path));
        }

        public IWorksheet this[object index] => sheets[Convert.ToInt32(index)];
        public int Count => sheets.Count;
        public Function Func => new HostFunction { FileVersion = fileVersion };
        /// <summary>The host fits rows to their text here; the stand-in keeps the given heights.</summary>
        public void AdjustRowHeight()
        {
        }
    }

    public class HostFunction : Function
    {
        public string FileVersion { get; set; }
    }

    /// <summary>
    /// One sheet. Sizes are in pixels; rowHeights and colWidths list rows and columns from 1, a
    /// height of 0 is a hidden row, and row 0 / column 0 are the headers.
    /// </summary>
    public class Sheet : IWorksheet
    {
        public string Name { get; set; }
        public bool visible { get; set; } = true;
        public bool CanPrint { get; set; } = true;
        public short headerHeight = 20;
        public short headerWidth = 40;
        public List<short> rowHeights = new List<short>();
        public List<short> colWidths = new List<short>();
        public List<Cell> cells = new List<Cell>();
        public List<HostSubSheet> subSheets = new List<HostSubSheet>();
        public List<Button> buttons = new List<Button>();
        public HostPageSetup pageSetup = new HostPageSetup();
        Coord coord = new Coord();

        public CellCoord CellCoord => coord;
        public IChartCollection Charts => new Items(new object[0]);
        public IPageSetup PageSetup => pageSetup;
        public IObjCollection UserObjects => new Items(buttons);
        public SubSheetCollection SubSheetCollection => new Items(subSheets);

        public int RowCount
        {
            get { return rowHeights.Count; }
            set { throw new NotSupportedException(); }
        }
        public int ColCount
        {
            get { return colWidths.Count; }
            set { throw new NotSupportedException(); }
        }
        public short this[int row]
        {
            get { return row == 0 ? headerHeight : rowHeights[row - 1]; }
            set { throw new NotSupportedException(); }
        }
        public short get_ColWidth(int col)
        {
            return col == 0 ? headerWidth : colWidths[col - 1];
        }
        public void set_ColWidth(int col, short width)
        {
            throw new NotSupportedException();
        }

        /// <summary>The cell, or the merged range, that holds this position; an empty cell where none is given.</summary>
        public IRange GetCell(int row, int col)
        {
            var cell = cells.FirstOrDefault(c => c.row <= row && row <= c.EndRow && c.col <= col && col <= c.EndCol)
                       ?? new Cell { row = row, col = col };
            cell.owner = this;
            return cell;
        }

        internal int Offset(List<short> sizes, short header, int index)
        {
            return header + sizes.Take(index - 1).Sum(a => a);
        }
    }

    /// <summary>A cell or a merged range: row and col are its top-left, rows and cols its size.</summary>
    public class Cell : IRange
    {
        public int row;
        public int col;
        public int rows = 1;
        public int cols = 1;
        public Style style = new Style();
        [JsonIgnore]
        internal Sheet owner;

        public int BeginRow { get => row; set => row = value; }
        public int BeginCol { get => col; set => col = value; }
        public int EndRow { get => row + rows - 1; set => rows = value - row + 1; }
        public int EndCol { get => col + cols - 1; set => cols = value - col + 1; }
        public string text { get; set; } = "";
        public CellType type { get; set; }
        public bool Checked { get; set; }
        public bool CanPrint { get; set; } = true;
        public object BkPic { get; set; }
        public ETextAlign PicAlign { get; set; }
        public EPicDisplay PicDisplay { get; set; }
        public object DefaultValue => text;
        public bool RowVisible
        {
            get { return owner[row] > 0; }
            set { throw new NotSupportedException(); }
        }
        IStyle IRange.style => style;

        /// <summary>The range's rectangle in sheet pixels, headers included.</summary>
        public void GetRect(out int left, out int top, out int right, out int bottom)
        {
            left = owner.Offset(owner.colWidths, owner.headerWidth, col);
            right = owner.Offset(owner.colWidths, owner.headerWidth, EndCol + 1);
            top = owner.Offset(owner.rowHeights, owner.headerHeight, row);
            bottom = owner.Offset(owner.rowHeights, owner.headerHeight, EndRow + 1);
        }
    }

    /// <summary>A cell style; borders lists left, top, right and bottom (null for none).</summary>
    public class Style : IStyle, BorderCollection
    {
        public uint BkColor { get; set; } = 0xFFFFFF;
        public bool AutoWrap { get; set; }
        public bool ShrinkToFit { get; set; }
        public ETextAlign TextAlign { get; set; } = ETextAlign.clAlignLeft | ETextAlign.clAlignVCenter;
        public HostFont font = new HostFont();
        public Border[] borders = new Border[0];

        public BorderCollection Borders => this;
        public TextFont Font => font;
        public int Count => borders.Length;
        public bool IsExist(int index) => index < borders.Length && borders[index] != null;
        public ICellBorder this[int index] => borders[index];
    }

    public class Border : ICellBorder
    {
        public int Width { get; set; } = 1;
        public ELineStyle LineStyle { get; set; } = ELineStyle.clSolid;
        public uint Color { get; set; }
    }

    public class HostFont : TextFont
    {
        public string Name { get; set; } = "Arial";
        public string lfFaceName => Name;
        public float Size { get; set; } = 11;
        public uint Color { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
    }

    /// <summary>A sheet drawn over the cells of range on its parent sheet.</summary>
    public class HostSubSheet : ISubSheet
    {
        public Cell range;
        public Sheet sheet;

        public IWorksheet SubSheet
        {
            get { return sheet; }
            set { throw new NotSupportedException(); }
        }
        public IRange DrawRange
        {
            get { return range; }
            set { throw new NotSupportedException(); }
        }
    }

    /// <summary>A button object placed on the sheet in pixels; type 2 is a check box.</summary>
    public class Button : INewButton
    {
        public string CodeName { get; set; } = "NewButton";
        public int type { get; set; } = 2;
        public bool EnablePrint { get; set; } = true;
        public int left { get; set; }
        public int top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool IsChecked { get; set; }
        public string Caption { get; set; } = "";
        public HostFont font = new HostFont();
        public TextFont Font => font;

        public void GetRect(ref tagRECT rect)
        {
            rect = new tagRECT { left = left, top = top, right = left + Width, bottom = top + Height };
        }
    }

    /// <summary>Page setup; margins in millimetres.</summary>
    public class HostPageSetup : IPageSetup
    {
        public double LeftMargin { get; set; } = 19;
        public double RightMargin { get; set; } = 19;
        public double TopMargin { get; set; } = 25;
        public double BottomMargin { get; set; } = 25;
        public double HeaderMargin { get; set; } = 13;
        public double FooterMargin { get; set; } = 13;
        public int PaperSize { get; set; } = 9;
        public int Zoom { get; set; } = 100;
        public bool PrintGridlines { get; set; }
        public bool CenterHorizontally { get; set; }
        public bool CenterVertically { get; set; }
        public OrientationValues Orientation { get; set; } = OrientationValues.Portrait;
    }

    /// <summary>The grid's scroll position.</summary>
    public class Coord : CellCoord
    {
        int x, y;
        public void GetScrollPos(out int px, out int py)
        {
            px = x;
            py = y;
        }
        public void SetScrollPos(int px, int py, int redraw)
        {
            x = px;
            y = py;
        }
    }

    /// <summary>A list seen as the host's sub-sheet, user-object or chart collection.</summary>
    public class Items : SubSheetCollection, IObjCollection, IChartCollection
    {
        readonly System.Collections.IList list;
        public Items(System.Collections.IList list)
        {
            this.list = list;
        }
        public int Count => list.Count;
        ISubSheet SubSheetCollection.this[int index] => (ISubSheet)list[index];
        IUserObject IObjCollection.this[int index] => (IUserObject)list[index];
        IChart IChartCollection.this[int index] => (IChart)list[index];
    }
}
