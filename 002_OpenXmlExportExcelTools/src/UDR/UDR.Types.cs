namespace UDR {
    using System;

    /// <summary>
    /// The rest of the host component's types that the export reads, declared with only the
    /// members it uses. The host (or a stand-in for it) implements them.
    /// </summary>
    public interface CellCoord {
        void GetScrollPos(out int x, out int y);
        void SetScrollPos(int x, int y, int redraw);
    }

    public interface IChart {
        string Name { get; }
        int left { get; }
        int top { get; }
        int Width { get; }
        int Height { get; }
        void setAttribute(string name, object value);
        void GetRect(ref tagRECT rect);
        /// <summary>Renders the chart and hands back a 32-bit GDI bitmap handle.</summary>
        void GetBitmap(out int hBitmap, ref tagRECT rect);
    }

    public interface IChartCollection {
        int Count { get; }
        IChart this[int index] { get; }
    }

    public interface IUserObject {
        string CodeName { get; }
    }

    public interface IObjCollection {
        int Count { get; }
        IUserObject this[int index] { get; }
    }

    /// <summary>A button object; type 2 is a check box.</summary>
    public interface INewButton : IUserObject {
        int type { get; }
        bool EnablePrint { get; }
        int left { get; }
        int top { get; }
        int Width { get; }
        int Height { get; }
        void GetRect(ref tagRECT rect);
        bool IsChecked { get; }
        string Caption { get; }
        TextFont Font { get; }
    }

    /// <summary>Margins are in millimetres.</summary>
    public interface IPageSetup {
        double LeftMargin { get; }
        double RightMargin { get; }
        double TopMargin { get; }
        double BottomMargin { get; }
        double HeaderMargin { get; }
        double FooterMargin { get; }
        int PaperSize { get; }
        int Zoom { get; }
        bool PrintGridlines { get; }
        bool CenterHorizontally { get; }
        bool CenterVertically { get; }
        DocumentFormat.OpenXml.Spreadsheet.OrientationValues Orientation { get; }
    }

    public interface SubSheetCollection {
        int Count { get; }
        ISubSheet this[int index] { get; }
    }

    /// <summary>One side of a cell border; Width is in pixels.</summary>
    public interface ICellBorder {
        int Width { get; }
        ELineStyle LineStyle { get; }
        uint Color { get; }
    }

    /// <summary>Indexes 0 to 3 are left, top, right and bottom.</summary>
    public interface BorderCollection {
        int Count { get; }
        bool IsExist(int index);
        ICellBorder this[int index] { get; }
    }

    public interface TextFont {
        string lfFaceName { get; }
        string Name { get; }
        float Size { get; }
        uint Color { get; }
        bool Bold { get; }
        bool Italic { get; }
        bool Underline { get; }
    }

    public interface Function {
        string FileVersion { get; }
    }

    public interface IPic {
        string Name { get; }
        stdole.IPictureDisp Picture { get; }
    }

    public enum CellType {
        clCheckBox = 1
    }

    [Flags]
    public enum ETextAlign {
        clAlignLeft = 1,
        clAlignCenter = 2,
        clAlignRight = 4,
        clAlignTop = 8,
        clAlignVCenter = 16,
        clAlignBottom = 32
    }

    public enum EPicDisplay {
    }

    public enum ELineStyle {
        clNull,
        clSolid,
        clDash,
        clDashDot,
        clDot,
        clDashDotDot
    }
}
