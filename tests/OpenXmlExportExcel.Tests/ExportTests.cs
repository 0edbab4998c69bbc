/*
 * Checks the Excel export of books described in JSON, both through OpenExcel and through the
 * lower-level OpenXmlExcel builder. Each test writes out.xlsx into its own temp directory and
 * reopens it read-only with the Open XML SDK. It then checks sheet names, shared strings, styles,
 * merges, drawings and VML. The helpers follow the package's index chains: a cell's value indexes
 * the shared string table, its StyleIndex picks a CellFormat, and that format's BorderId picks a
 * Border. Tests run one at a time for the reason given at the assembly attribute.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using Newtonsoft.Json;
using OpenXmlExportExcel;
using OpenXmlExportExcel_Tools;
using Xunit;
using X = DocumentFormat.OpenXml.Spreadsheet;
using Book = UdrStub.Book;

// The export measures text on one shared Graphics and shows forms: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ExportTests : IDisposable
{
    /// <summary>
    /// A fresh directory for each test instance; Dispose deletes it with its contents.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
    readonly string file;

    public ExportTests()
    {
        Directory.CreateDirectory(dir);
        file = Path.Combine(dir, "out.xlsx");
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Newtonsoft accepts the relaxed JSON the tests use, with unquoted names and single-quoted
    /// strings.
    /// </summary>
    static Book BookOf(string json) => JsonConvert.DeserializeObject<Book>(json);

    /// <summary>Exports the book as the host does and opens the result.</summary>
    SpreadsheetDocument Export(string json)
    {
        // ExportToExcel returns 0 on success and -1 when given a null book. The returned document
        // is opened read-only and must be disposed by the caller.
        Assert.Equal(0, new OpenExcel().ExportToExcel(file, BookOf(json)));
        return SpreadsheetDocument.Open(file, false);
    }

    static X.Worksheet Sheet(SpreadsheetDocument doc, int index = 0)
    {
        // index is a position in the workbook's sheet list, not a sheetId; the part is found
        // through the sheet's relationship id.
        var sheet = doc.WorkbookPart.Workbook.Sheets.Elements<X.Sheet>().ElementAt(index);
        return ((WorksheetPart)doc.WorkbookPart.GetPartById(sheet.Id)).Worksheet;
    }

    /// <summary>
    /// First throws when no cell has that reference, so a missing cell fails the test outright.
    /// </summary>
    static X.Cell Cell(X.Worksheet ws, string reference) =>
        ws.Descendants<X.Cell>().First(c => c.CellReference == reference);

    /// <summary>
    /// Returns null for a cell without a value. Otherwise the value is taken as a shared-string
    /// index, and int.Parse throws if it is not an integer.
    /// </summary>
    static X.SharedStringItem Shared(SpreadsheetDocument doc, X.Cell cell) =>
        cell.CellValue == null ? null : doc.WorkbookPart.SharedStringTablePart.SharedStringTable
            .Elements<X.SharedStringItem>().ElementAt(int.Parse(cell.CellValue.Text));

    static string Text(SpreadsheetDocument doc, X.Worksheet ws, string reference) =>
        Shared(doc, Cell(ws, reference))?.InnerText;

    /// <summary>
    /// Reads StyleIndex.Value directly, so every cell checked this way must carry a style index.
    /// </summary>
    static X.CellFormat Format(SpreadsheetDocument doc, X.Worksheet ws, string reference) =>
        doc.WorkbookPart.WorkbookStylesPart.Stylesheet.CellFormats.Elements<X.CellFormat>()
            .ElementAt((int)Cell(ws, reference).StyleIndex.Value);

    static X.Border Border(SpreadsheetDocument doc, X.Worksheet ws, string reference) =>
        doc.WorkbookPart.WorkbookStylesPart.Stylesheet.Borders.Elements<X.Border>()
            .ElementAt((int)Format(doc, ws, reference).BorderId.Value);

    static string[] SheetNames(SpreadsheetDocument doc) =>
        doc.WorkbookPart.Workbook.Sheets.Elements<X.Sheet>().Select(s => s.Name.Value).ToArray();

    [Fact]
    public void ExportToExcel_writes_every_visible_printable_sheet()
    {
        // The hidden sheet and the non-printing sheet are left out; the rest keep their order.
        using (var doc = Export(@"{ sheets: [
            { Name: 'Hidden', visible: false, rowHeights: [20], colWidths: [80], cells: [ { row: 1, col: 1, text: 'h' } ] },
            { Name: 'Main', rowHeights: [20], colWidths: [80], cells: [ { row: 1, col: 1, text: 'hello' } ] },
            { Name: 'NoPrint', CanPrint: false, rowHeights: [20], colWidths: [80] },
            { Name: 'Second', rowHeights: [20], colWidths: [80], cells: [ { row: 1, col: 1, text: 'world' } ] } ] }"))
        {
            Assert.Equal(new[] { "Main", "Second" }, SheetNames(doc));
            Assert.Equal("hello", Text(doc, Sheet(doc, 0), "A1"));
            Assert.Equal("world", Text(doc, Sheet(doc, 1), "A1"));
        }
        Assert.Equal(-1, new OpenExcel().ExportToExcel(file, null));
    }

    [Fact]
    public void ExportCurrSheetToExcel_writes_one_sheet_and_refuses_hidden_ones()
    {
        var book = BookOf(@"{ sheets: [
            { Name: 'Only', rowHeights: [20], colWidths: [80], cells: [ { row: 1, col: 1, text: 'one' } ] },
            { Name: 'Hidden', visible: false, rowHeights: [20], colWidths: [80] },
            { Name: 'NoPrint', CanPrint: false, rowHeights: [20], colWidths: [80] } ] }");
        // Exporting one sheet gives a workbook with just that sheet. A hidden sheet, a
        // non-printing sheet or null all return -1.
        Assert.Equal(0, new OpenExcel().ExportCurrSheetToExcel(file, book[0]));
        using (var doc = SpreadsheetDocument.Open(file, false))
        {
            Assert.Equal(new[] { "Only" }, SheetNames(doc));
            Assert.Equal("one", Text(doc, Sheet(doc), "A1"));
        }
        Assert.Equal(-1, new OpenExcel().ExportCurrSheetToExcel(file, book[1]));
        Assert.Equal(-1, new OpenExcel().ExportCurrSheetToExcel(file, book[2]));
        Assert.Equal(-1, new OpenExcel().ExportCurrSheetToExcel(file, null));
    }

    [Fact]
    public void ShowMsg_opens_the_test_window()
    {
        // ShowMsg returns while its window is still open, so the test finds the one TestDlg and
        // closes it so later tests do not see it.
        new OpenExcel().ShowMsg("hello");
        var dlg = Application.OpenForms.OfType<TestDlg>().Single();
        Assert.True(dlg.Visible);
        dlg.Close();
    }

    [Fact]
    public void Columns_rows_and_sub_sheets_are_laid_out_on_one_grid()
    {
        // Sub-sheet edges 102, 150, 242 come first; the main sheet's 100 and 240 fall within 3 px of
        // them and are dropped, its 180 is not.
        using (var doc = Export(@"{ sheets: [ { Name: 'S', rowHeights: [20, 20, 20, 0], colWidths: [100, 80, 60],
            cells: [ { row: 1, col: 1, text: 'a1' }, { row: 1, col: 2, text: 'b1' }, { row: 1, col: 3, text: 'd1' },
                     { row: 3, col: 1, text: 'main3' }, { row: 4, col: 1, text: 'gone' } ],
            subSheets: [ { range: { row: 2, col: 1, cols: 3 }, sheet: { rowHeights: [25, 30], colWidths: [102, 48, 92],
                cells: [ { row: 1, col: 1, text: 'sub1' }, { row: 1, col: 2, text: 'x' }, { row: 1, col: 3, text: 'y' },
                         { row: 2, col: 1, text: 'sub2' } ] } } ] } ] }"))
        {
            var ws = Sheet(doc);
            var widths = ws.Descendants<X.Column>().Select(c => c.Width.Value).ToArray();
            // Merged edges 102, 150, 180, 242 give pixel widths 102, 48, 30 and 62. Dividing by 8
            // gives 12.75, 6, 3.75 and 7.75.
            Assert.Equal(new[] { 12.75, 6, 3.75, 7.75 }, widths);
            var merges = ws.Descendants<X.MergeCell>().Select(m => m.Reference.Value).ToArray();
            // Main column 2 spans 100..180, which now covers grid columns B and C. Sub-sheet
            // column 3 spans 150..242, which covers C and D.
            Assert.Contains("B1:C1", merges);
            Assert.Contains("C2:D2", merges);
            Assert.Equal("a1", Text(doc, ws, "A1"));
            Assert.Equal("d1", Text(doc, ws, "D1"));
            Assert.Equal("x", Text(doc, ws, "B2"));
            Assert.Equal("y", Text(doc, ws, "C2"));
            // The sub-sheet's two rows replace main row 2 as Excel rows 2 and 3, which pushes main
            // rows 3 and 4 down to Excel rows 4 and 5.
            Assert.Equal("sub2", Text(doc, ws, "A3"));
            Assert.Equal("main3", Text(doc, ws, "A4"));
            var rows = ws.Descendants<X.Row>().ToDictionary(r => (int)r.RowIndex.Value);
            // Row heights go from pixels to points at 0.75: 25 gives 18.75 and 30 gives 22.5.
            Assert.Equal(18.75, rows[2].Height.Value);
            Assert.Equal(22.5, rows[3].Height.Value);
            Assert.True(rows[5].Hidden.Value);
            // Main row 4 has height 0, so Excel row 5 is hidden and its cell is written without
            // text.
            Assert.Null(Cell(ws, "A5").CellValue);
        }
    }

    [Fact]
    public void Ordinary_rows_keep_their_place_when_a_later_sub_sheet_starts_at_their_Excel_row()
    {
        // The first sub-sheet turns main row 1 into Excel rows 1-3, so main rows 2 and 3 start a run at
        // Excel row 4, the main row where the second sub-sheet starts.
        using (var doc = Export(@"{ sheets: [ { Name: 'S', rowHeights: [20, 20, 20, 20], colWidths: [80],
            cells: [ { row: 2, col: 1, text: 'main2' }, { row: 3, col: 1, text: 'main3' } ],
            subSheets: [ { range: { row: 1, col: 1 }, sheet: { rowHeights: [20, 20, 20], colWidths: [80] } },
                         { range: { row: 4, col: 1 }, sheet: { rowHeights: [20], colWidths: [80],
                             cells: [ { row: 1, col: 1, text: 'sub' } ] } } ] } ] }"))
        {
            var ws = Sheet(doc);
            Assert.Equal("main2", Text(doc, ws, "A4"));
            Assert.Equal("main3", Text(doc, ws, "A5"));
            // Worked through: the first sub-sheet fills Excel rows 1-3, main rows 2 and 3 follow
            // at 4 and 5, and the sub-sheet anchored at main row 4 lands at Excel row 6.
            Assert.Equal("sub", Text(doc, ws, "A6"));
        }
    }

    [Fact]
    public void Open_edits_an_existing_workbook()
    {
        var xlsx = new OpenXmlExcel();
        // Open with true starts a new workbook at the path; the second Open edits the saved file.
        xlsx.Open(file, true);
        xlsx.Close(); // drops the empty column list
        xlsx = new OpenXmlExcel();
        xlsx.Open(file);
        xlsx.GetCurrSheetColumn(2).Width = 20;
        xlsx.Close();
        using (var doc = SpreadsheetDocument.Open(file, false))
        {
            var ws = Sheet(doc);
            // GetCurrSheetColumn(2) adds a column entry that can be edited; after the first Close,
            // that entry is the only column element.
            Assert.Equal(20, ws.Descendants<X.Column>().Single().Width.Value);
            var names = ws.ChildElements.Select(e => e.LocalName).ToList();
            // The worksheet schema orders cols before sheetData, and Excel refuses a file whose
            // elements break that order.
            Assert.True(names.IndexOf("cols") < names.IndexOf("sheetData"));
        }
    }

    [Fact]
    public void Style_ids_are_those_that_cells_refer_to()
    {
        var xlsx = new OpenXmlExcel();
        xlsx.Open(file, true);
        // Custom number formats take ids from 164 up because 0-163 are built in; the call returns
        // the format's own id.
        Assert.Equal(164, xlsx.AddStyleIntoCurrStyleSheet(new X.NumberingFormat { NumberFormatId = 164U, FormatCode = "0.000" }));
        Assert.Equal(165, xlsx.AddStyleIntoCurrStyleSheet(new X.NumberingFormat { NumberFormatId = 165U, FormatCode = "0.0" }));
        // Fills 0 and 1 are reserved.
        Assert.Equal(2, xlsx.AddFill(X.PatternValues.Solid, true, 0xFF));
        int border = xlsx.AddBorder(0, X.BorderStyleValues.Thin);
        // One format comes back for each border id passed, so two ids give two.
        Assert.Equal(2, xlsx.AddBorderIntoCurrStyleSheet(new X.CellFormat(), new[] { 0, border }).Count());
        xlsx.Close();
    }

    [Fact]
    public void An_image_joins_the_drawing_that_a_chart_already_gave_the_sheet()
    {
        string png = Path.Combine(dir, "p.png");
        using (var bmp = new System.Drawing.Bitmap(8, 8))
            bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
        var xlsx = new OpenXmlExcel();
        xlsx.Open(file, true);
        // A DrawingsPart and its Drawing element are created by hand, as a chart would have left
        // them, before the image is inserted.
        var chartDrawing = xlsx.CurrWorksheetPart.AddNewPart<DrawingsPart>();
        chartDrawing.WorksheetDrawing = new DocumentFormat.OpenXml.Drawing.Spreadsheet.WorksheetDrawing();
        xlsx.CurrWorksheetPart.Worksheet.Append(new X.Drawing { Id = xlsx.CurrWorksheetPart.GetIdOfPart(chartDrawing) });
        xlsx.InsertImageToSpaceCell(0, 0, 1, 1, 2, 2, png);
        xlsx.Close();
        using (var doc = SpreadsheetDocument.Open(file, false))
        {
            var part = doc.WorkbookPart.WorksheetParts.Single();
            var drawing = part.Worksheet.Elements<X.Drawing>().Single();
            // The image must go into the existing drawing: the sheet keeps one Drawing element,
            // and it points at the one DrawingsPart that holds the image.
            Assert.Same(part.DrawingsPart, part.GetPartById(drawing.Id));
            Assert.Single(part.DrawingsPart.ImageParts);
        }
    }

    [Fact]
    public void Merged_ranges_keep_their_outer_borders_only()
    {
        // The border list is read as left, top, right, bottom. Widths 1, 2 and 3 map to Thin,
        // Medium and Thick, colour 255 is written as FFFF0000, and clNull draws nothing.
        using (var doc = Export(@"{ sheets: [ { Name: 'S', rowHeights: [20, 20, 20], colWidths: [50, 50],
            cells: [ { row: 1, col: 1, rows: 2, cols: 2, text: 'm', style: { borders: [
                { Width: 1, Color: 255 }, { Width: 2 }, { Width: 3 }, { Width: 1, LineStyle: 'clNull' } ] } } ] } ] }"))
        {
            var ws = Sheet(doc);
            Assert.Equal("A1:B2", ws.Descendants<X.MergeCell>().Single().Reference.Value);
            var a1 = Border(doc, ws, "A1");
            Assert.Equal(X.BorderStyleValues.Thin, a1.LeftBorder.Style.Value);
            Assert.Equal("FFFF0000", a1.LeftBorder.Color.Rgb.Value);
            Assert.Equal(X.BorderStyleValues.Medium, a1.TopBorder.Style.Value);
            // A1 is inside the merge on its right side and B2 on its left, so those inner edges
            // get no style.
            Assert.Null(a1.RightBorder.Style);
            var b2 = Border(doc, ws, "B2");
            Assert.Equal(X.BorderStyleValues.Thick, b2.RightBorder.Style.Value);
            Assert.Null(b2.BottomBorder.Style);
            Assert.Null(b2.LeftBorder.Style);
        }
    }

    [Fact]
    public void Alignment_wrap_and_shrink_follow_the_style()
    {
        // 'clAlignRight, clAlignBottom' is a flag list, while TextAlign 0 centres both ways. With
        // AutoWrap set, wrapping replaces shrinking. A cell spanning rows, or text containing a
        // newline, also wraps.
        using (var doc = Export(@"{ sheets: [ { Name: 'S', rowHeights: [20, 20], colWidths: [60, 60, 60, 60, 60, 60],
            cells: [ { row: 1, col: 1, text: 'a', style: { TextAlign: 'clAlignRight, clAlignBottom' } },
                     { row: 1, col: 2, text: 'b', style: { TextAlign: 0 } },
                     { row: 1, col: 3, text: 'c', style: { ShrinkToFit: true } },
                     { row: 1, col: 4, text: 'd', style: { ShrinkToFit: true, AutoWrap: true } },
                     { row: 1, col: 5, rows: 2, text: 'e' },
                     { row: 1, col: 6, text: 'f\ng' } ] } ] }"))
        {
            var ws = Sheet(doc);
            X.Alignment Align(string r) => Format(doc, ws, r).Alignment;
            Assert.Equal(X.HorizontalAlignmentValues.Right, Align("A1").Horizontal.Value);
            Assert.Equal(X.VerticalAlignmentValues.Bottom, Align("A1").Vertical.Value);
            Assert.Equal(X.HorizontalAlignmentValues.Center, Align("B1").Horizontal.Value);
            Assert.Equal(X.VerticalAlignmentValues.Center, Align("B1").Vertical.Value);
            Assert.True(Align("C1").ShrinkToFit.Value);
            Assert.Null(Align("C1").WrapText);
            Assert.True(Align("D1").WrapText.Value);
            Assert.Null(Align("D1").ShrinkToFit);
            Assert.True(Align("E1").WrapText.Value);
            Assert.True(Align("F1").WrapText.Value);
        }
    }

    [Fact]
    public void Diagonal_marker_draws_a_diagonal_and_leaves_the_text()
    {
        // In the verbatim string, '\\|' reaches the export as the two characters \|. That marker
        // becomes a space and a down diagonal. Four empty borders default to Thin, and the cell
        // shrinks instead of wrapping despite AutoWrap.
        using (var doc = Export(@"{ sheets: [ { Name: 'S', rowHeights: [20], colWidths: [80],
            cells: [ { row: 1, col: 1, text: 'in\\|out', style: { AutoWrap: true, borders: [ {}, {}, {}, {} ] } } ] } ] }"))
        {
            var ws = Sheet(doc);
            Assert.Equal("in out", Text(doc, ws, "A1"));
            var border = Border(doc, ws, "A1");
            Assert.True(border.DiagonalDown.Value);
            Assert.Equal(X.BorderStyleValues.Thin, border.DiagonalBorder.Style.Value);
            Assert.True(Format(doc, ws, "A1").Alignment.ShrinkToFit.Value);
            Assert.Null(Format(doc, ws, "A1").Alignment.WrapText);
        }
    }

    [Fact]
    public void Superscript_and_subscript_escapes_become_text_runs()
    {
        using (var doc = Export(@"{ sheets: [ { Name: 'S', rowHeights: [20, 20], colWidths: [80],
            cells: [ { row: 1, col: 1, text: 'm\\u2\\n x' }, { row: 2, col: 1, text: 'H\\d2\\nO' } ] } ] }"))
        {
            var ws = Sheet(doc);
            string Runs(string r) => string.Join("|", Shared(doc, Cell(ws, r)).Elements<X.Run>().Select(run =>
                run.Text.Text + ":" + (run.RunProperties.GetFirstChild<X.VerticalTextAlignment>()?.Val.Value.ToString() ?? "-")));
            Assert.Equal("m:-|2:Superscript| x:Baseline", Runs("A1"));
            Assert.Equal("H:-|2:Subscript|O:Baseline", Runs("A2"));
        }
    }

    [Fact]
    public void Check_box_cells_and_printable_check_box_buttons_become_form_controls()
    {
        // Only printable items become controls: the checked cell and the "Agree & sign" button
        // make the two checkboxes, and the CanPrint false cell and the "Draft" button are left
        // out.
        using (var doc = Export(@"{ sheets: [ { Name: 'S', rowHeights: [20, 20, 20], colWidths: [80, 80],
            cells: [ { row: 1, col: 1, type: 'clCheckBox', Checked: true },
                     { row: 2, col: 1, type: 'clCheckBox', CanPrint: false } ],
            buttons: [ { Caption: 'Agree & sign', left: 130, top: 60, Width: 60, Height: 16 },
                       { Caption: 'Draft', EnablePrint: false, left: 40, top: 60, Width: 60, Height: 16 } ] } ] }"))
        {
            var vml = doc.WorkbookPart.WorksheetParts.Single().VmlDrawingParts.Single();
            string text = new StreamReader(vml.GetStream()).ReadToEnd();
            Assert.Equal(2, text.Split(new[] { "ObjectType=\"Checkbox\"" }, StringSplitOptions.None).Length - 1);
            Assert.Equal(1, text.Split(new[] { "<x:Checked>1</x:Checked>" }, StringSplitOptions.None).Length - 1);
            // The caption is XML-escaped inside the VML, so '&' appears as '&amp;'.
            Assert.Contains("Agree &amp; sign", text);
            Assert.DoesNotContain("Draft", text);
        }
    }

    [Fact]
    public void Sheet_names_are_made_valid_and_unique()
    {
        using (var doc = Export(@"{ sheets: [
            { Name: 'a/b', rowHeights: [20], colWidths: [80] }, { Name: 'a/b', rowHeights: [20], colWidths: [80] },
            { Name: 'abcdefghijklmnopqrstuvwxyz0123456789', rowHeights: [20], colWidths: [80] },
            { Name: '', rowHeights: [20], colWidths: [80] } ] }"))
        {
            // '/' becomes '_', a repeated name gets "(2)", a long name is cut to 31 characters,
            // and an empty name becomes "Sheet".
            Assert.Equal(new[] { "a_b", "a_b(2)", "abcdefghijklmnopqrstuvwxyz01234", "Sheet" }, SheetNames(doc));
        }
    }

    [Fact]
    public void Page_setup_is_copied_to_the_print_settings()
    {
        using (var doc = Export(@"{ sheets: [ { Name: 'S', rowHeights: [20], colWidths: [80], pageSetup: {
            LeftMargin: 25.4, RightMargin: 12.7, TopMargin: 50.8, BottomMargin: 25.4, HeaderMargin: 0, FooterMargin: 0,
            PaperSize: 8, Zoom: 75, Orientation: 'Landscape', PrintGridlines: true, CenterHorizontally: false, CenterVertically: true } } ] }"))
        {
            var ws = Sheet(doc);
            var margins = ws.GetFirstChild<X.PageMargins>();
            // Margins are given in millimetres and written in inches: 25.4 gives 1.0, 12.7 gives
            // 0.5 and 50.8 gives 2.0.
            Assert.Equal(1.0, margins.Left.Value, 6);
            Assert.Equal(0.5, margins.Right.Value, 6);
            Assert.Equal(2.0, margins.Top.Value, 6);
            var setup = ws.GetFirstChild<X.PageSetup>();
            Assert.Equal(8u, setup.PaperSize.Value);
            // Zoom is written as the page setup Scale, and PaperSize is copied unchanged.
            Assert.Equal(75u, setup.Scale.Value);
            Assert.Equal(X.OrientationValues.Landscape, setup.Orientation.Value);
            var print = ws.GetFirstChild<X.PrintOptions>();
            Assert.True(print.GridLines.Value);
            Assert.False(print.HorizontalCentered.Value);
            Assert.True(print.VerticalCentered.Value);
        }
    }
}
