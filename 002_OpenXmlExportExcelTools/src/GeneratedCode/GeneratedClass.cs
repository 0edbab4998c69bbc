/*
 * Fills a workbook's shared string table with the 60 fixed labels of a soil particle-composition
 * test record form (hydrometer method), as the title string itself reads. The one method builds
 * each SharedStringItem in turn and then appends all 60 to a new SharedStringTable in numbered
 * order. Most items hold one plain Text element. Four hold formatted Runs so that part of a symbol
 * is drawn as a subscript. Append order fixes each string's zero-based index, which is how
 * worksheet cells of shared-string type refer to their text, so reordering or inserting items
 * changes what those cells show.
 */
using DocumentFormat.OpenXml;

namespace GeneratedCode
{
    public partial class GeneratedClass
    {
        /// <summary>
        /// Takes an existing SharedStringTablePart and gives it a new root element. The parameter
        /// is not checked, so a null part gets through every build step and throws a
        /// NullReferenceException only at the final assignment.
        /// </summary>
        private void GenerateSharedStringTablePart1Content(DocumentFormat.OpenXml.Packaging.SharedStringTablePart sharedStringTablePart1)
        {

            // Count is the total number of shared-string references in the workbook and
            // UniqueCount is the number of distinct items in this table. Both are fixed at 60, the
            // exact number of items appended below, so adding or removing an item means updating
            // both literals by hand.
            var sharedStringTable = new DocumentFormat.OpenXml.Spreadsheet.SharedStringTable() { Count = (UInt32Value)60U, UniqueCount = (UInt32Value)60U };
            // Declares the prefix "x" for the SpreadsheetML main namespace on the root element, so
            // when this table is serialized its elements may be written with that prefix. The
            // namespace URI must stay exactly this standard value, or readers will not recognise
            // the elements.
            sharedStringTable.AddNamespaceDeclaration("x", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");
            // Item 1 becomes index 0 once appended, because the index comes from the order of the
            // Append calls near the end, not from the variable's number; a cell whose
            // shared-string value is 0 shows this text.
            var sharedStringItem1 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text1 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // The runs of spaces inside this label are part of the stored text; they sit between
            // characters, not at either end of the string.
            text1.Text = "第 页，共 页";

            // A plain item holds exactly one Text child and no Runs, so the whole string takes the
            // formatting of the cell that uses it.
            sharedStringItem1.Append(text1);

            var sharedStringItem2 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text2 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // Item 2, index 1 in the table.
            text2.Text = "土颗粒组成试验检测记录表（密度计法）";

            sharedStringItem2.Append(text2);

            var sharedStringItem3 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text3 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // Kept exactly as written; the code gives this string no meaning beyond being the text
            // of index 2.
            text3.Text = "JGLQ01004b";

            sharedStringItem3.Append(text3);

            var sharedStringItem4 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text4 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text4.Text = "检测单位名称:";

            sharedStringItem4.Append(text4);

            var sharedStringItem5 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text5 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text5.Text = "xxxxxx检测中心";

            sharedStringItem5.Append(text5);

            var sharedStringItem6 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text6 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text6.Text = "记录编号:";

            sharedStringItem6.Append(text6);

            var sharedStringItem7 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text7 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text7.Text = "工程名称";

            sharedStringItem7.Append(text7);

            var sharedStringItem8 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text8 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text8.Text = "工程部位/用途";

            sharedStringItem8.Append(text8);

            var sharedStringItem9 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text9 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text9.Text = "样品信息";

            sharedStringItem9.Append(text9);

            var sharedStringItem10 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text10 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text10.Text = "试验检测日期";

            sharedStringItem10.Append(text10);

            var sharedStringItem11 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text11 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text11.Text = "试验条件";

            sharedStringItem11.Append(text11);

            var sharedStringItem12 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text12 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // Item 12, index 11. The spaces sit inside the text, not at its ends. A string that
            // began or ended with spaces would need its Text element's Space attribute set to
            // preserve, so that readers keep that whitespace.
            text12.Text = "温度   ℃，相对湿度   %RH";

            sharedStringItem12.Append(text12);

            var sharedStringItem13 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text13 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text13.Text = "检测依据";

            sharedStringItem13.Append(text13);

            var sharedStringItem14 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text14 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text14.Text = "判定依据";

            sharedStringItem14.Append(text14);

            var sharedStringItem15 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text15 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // The "\n" stores a line feed inside the string. Excel shows it as a line break only
            // in a cell whose style wraps text; otherwise the label stays on one line. The same
            // holds for items 20, 35, 36, 43, 44 and 45.
            text15.Text = "主要仪器设备\n名称及编号";

            sharedStringItem15.Append(text15);

            var sharedStringItem16 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text16 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text16.Text = "密度计号";

            sharedStringItem16.Append(text16);

            var sharedStringItem17 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text17 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text17.Text = "比重校正值";

            sharedStringItem17.Append(text17);

            var sharedStringItem18 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text18 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text18.Text = "烘干土质量(g)";

            sharedStringItem18.Append(text18);

            var sharedStringItem19 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text19 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text19.Text = "分散剂种类";

            sharedStringItem19.Append(text19);

            var sharedStringItem20 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text20 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // Item 20, index 19, another label split over two lines by an embedded line feed.
            text20.Text = "土样\npH值";

            sharedStringItem20.Append(text20);

            var sharedStringItem21 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text21 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text21.Text = "量筒编号";

            sharedStringItem21.Append(text21);

            var sharedStringItem22 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text22 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // The full-width "＜" is stored as the character written here, so it is not the ASCII
            // less-than sign and needs no XML escaping.
            text22.Text = "粒径＜0.075mm土占总土的质量百分比(%)";

            sharedStringItem22.Append(text22);

            var sharedStringItem23 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text23 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text23.Text = "下沉时间";

            sharedStringItem23.Append(text23);

            var sharedStringItem24 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text24 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text24.Text = "悬液温度(℃)";

            sharedStringItem24.Append(text24);

            var sharedStringItem25 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text25 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text25.Text = "密度计读数";

            sharedStringItem25.Append(text25);

            var sharedStringItem26 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text26 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text26.Text = "温度校正值";

            sharedStringItem26.Append(text26);

            var sharedStringItem27 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text27 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text27.Text = "分散剂校正值";

            sharedStringItem27.Append(text27);

            var sharedStringItem28 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text28 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text28.Text = "刻度及弯月面校正";

            sharedStringItem28.Append(text28);

            var sharedStringItem29 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text29 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // Items 29 and 30 are one- and two-letter plain strings; they use no Runs, so unlike
            // items 38 and 39 nothing in them is drawn as a subscript.
            text29.Text = "R";

            sharedStringItem29.Append(text29);

            var sharedStringItem30 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text30 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text30.Text = "Rh";

            sharedStringItem30.Append(text30);

            var sharedStringItem31 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text31 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text31.Text = "土粒沉降落距";

            sharedStringItem31.Append(text31);

            var sharedStringItem32 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text32 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text32.Text = "粒径(mm)";

            sharedStringItem32.Append(text32);

            var sharedStringItem33 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text33 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text33.Text = "小于某粒径的土质量百分数(%)";

            sharedStringItem33.Append(text33);

            var sharedStringItem34 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text34 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text34.Text = "占总土质量百分比(%)";

            sharedStringItem34.Append(text34);

            var sharedStringItem35 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text35 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // Items 35 and 36 both start with "t" but carry different units after the line feed,
            // so they are distinct strings and take separate indices, 34 and 35.
            text35.Text = "t\n(min)";

            sharedStringItem35.Append(text35);

            var sharedStringItem36 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text36 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text36.Text = "t\n(℃)";

            sharedStringItem36.Append(text36);

            var sharedStringItem37 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text37 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text37.Text = "Rm";

            sharedStringItem37.Append(text37);

            // Item 38, index 37, is the first rich-text item: instead of a single Text child it
            // holds two Runs, each with its own RunProperties, and the item's text is the
            // concatenation of the runs' Text values, here "m" followed by "t".
            var sharedStringItem38 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            // A Run pairs one RunProperties block with one Text element. Readers take the
            // properties as the formatting of that run's text only, so each run below repeats its
            // full property set and shares nothing with its neighbours.
            var run1 = new DocumentFormat.OpenXml.Spreadsheet.Run();

            var runProperties1 = new DocumentFormat.OpenXml.Spreadsheet.RunProperties();
            // Baseline sets this run at normal height; the following run uses Subscript, which
            // lowers its character and shrinks it, giving a symbol drawn as a letter with a
            // subscript.
            var verticalTextAlignment1 = new DocumentFormat.OpenXml.Spreadsheet.VerticalTextAlignment() { Val = DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentRunValues.Baseline };
            // Font size in points. Every run in this method uses 10, so base letters and
            // subscripts share the same nominal size and the reader applies its own subscript
            // reduction.
            var fontSize1 = new DocumentFormat.OpenXml.Spreadsheet.FontSize() { Val = 10D };
            // Refers to the colour at theme index 1 of the workbook's theme rather than an
            // explicit RGB value, so the colour follows whatever theme the workbook carries.
            var color1 = new DocumentFormat.OpenXml.Spreadsheet.Color() { Theme = (UInt32Value)1U };
            // Names the font family for this run by its face name. Every run in the method uses
            // the same face, so rich and plain labels render alike when the cell font matches it.
            var runFont1 = new DocumentFormat.OpenXml.Spreadsheet.RunFont() { Val = "宋体" };

            // The four properties are appended to RunProperties in one fixed order: vertical
            // alignment, size, colour, font. All ten property blocks in this method follow that
            // same order.
            runProperties1.Append(verticalTextAlignment1);
            runProperties1.Append(fontSize1);
            runProperties1.Append(color1);
            runProperties1.Append(runFont1);
            var text38 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text38.Text = "m";

            // RunProperties is appended before Text, matching the order in which a run's children
            // are laid out in SpreadsheetML, with the properties first and the text second.
            run1.Append(runProperties1);
            run1.Append(text38);

            var run2 = new DocumentFormat.OpenXml.Spreadsheet.Run();

            var runProperties2 = new DocumentFormat.OpenXml.Spreadsheet.RunProperties();
            // Subscript here is the only difference from run1's properties; size, colour and font
            // are equal, so only the "t" is lowered.
            var verticalTextAlignment2 = new DocumentFormat.OpenXml.Spreadsheet.VerticalTextAlignment() { Val = DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentRunValues.Subscript };
            var fontSize2 = new DocumentFormat.OpenXml.Spreadsheet.FontSize() { Val = 10D };
            var color2 = new DocumentFormat.OpenXml.Spreadsheet.Color() { Theme = (UInt32Value)1U };
            var runFont2 = new DocumentFormat.OpenXml.Spreadsheet.RunFont() { Val = "宋体" };

            runProperties2.Append(verticalTextAlignment2);
            runProperties2.Append(fontSize2);
            runProperties2.Append(color2);
            runProperties2.Append(runFont2);
            var text39 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text39.Text = "t";

            run2.Append(runProperties2);
            run2.Append(text39);

            // The runs are appended in reading order, and that order is the order of the
            // characters in the finished label. Swapping run1 and run2 would show the subscript
            // before the base letter.
            sharedStringItem38.Append(run1);
            sharedStringItem38.Append(run2);

            // Item 39, index 38: "C" at baseline followed by a subscript "D", built in the same
            // two-run pattern as item 38.
            var sharedStringItem39 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var run3 = new DocumentFormat.OpenXml.Spreadsheet.Run();

            var runProperties3 = new DocumentFormat.OpenXml.Spreadsheet.RunProperties();
            var verticalTextAlignment3 = new DocumentFormat.OpenXml.Spreadsheet.VerticalTextAlignment() { Val = DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentRunValues.Baseline };
            var fontSize3 = new DocumentFormat.OpenXml.Spreadsheet.FontSize() { Val = 10D };
            var color3 = new DocumentFormat.OpenXml.Spreadsheet.Color() { Theme = (UInt32Value)1U };
            var runFont3 = new DocumentFormat.OpenXml.Spreadsheet.RunFont() { Val = "宋体" };

            runProperties3.Append(verticalTextAlignment3);
            runProperties3.Append(fontSize3);
            runProperties3.Append(color3);
            runProperties3.Append(runFont3);
            var text40 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text40.Text = "C";

            run3.Append(runProperties3);
            run3.Append(text40);

            var run4 = new DocumentFormat.OpenXml.Spreadsheet.Run();

            var runProperties4 = new DocumentFormat.OpenXml.Spreadsheet.RunProperties();
            var verticalTextAlignment4 = new DocumentFormat.OpenXml.Spreadsheet.VerticalTextAlignment() { Val = DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentRunValues.Subscript };
            var fontSize4 = new DocumentFormat.OpenXml.Spreadsheet.FontSize() { Val = 10D };
            var color4 = new DocumentFormat.OpenXml.Spreadsheet.Color() { Theme = (UInt32Value)1U };
            var runFont4 = new DocumentFormat.OpenXml.Spreadsheet.RunFont() { Val = "宋体" };

            runProperties4.Append(verticalTextAlignment4);
            runProperties4.Append(fontSize4);
            runProperties4.Append(color4);
            runProperties4.Append(runFont4);
            var text41 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text41.Text = "D";

            run4.Append(runProperties4);
            run4.Append(text41);

            sharedStringItem39.Append(run3);
            sharedStringItem39.Append(run4);

            // Item 40, index 39, is a single letter stored as plain text, with no Runs.
            var sharedStringItem40 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text42 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text42.Text = "n";

            sharedStringItem40.Append(text42);

            // Item 41, index 40, uses four runs in the order baseline, subscript, baseline,
            // subscript. Read together they spell "Rm+m", subscript "t", "+n-C", subscript "D", so
            // only the "t" and the final "D" are lowered.
            var sharedStringItem41 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var run5 = new DocumentFormat.OpenXml.Spreadsheet.Run();

            var runProperties5 = new DocumentFormat.OpenXml.Spreadsheet.RunProperties();
            var verticalTextAlignment5 = new DocumentFormat.OpenXml.Spreadsheet.VerticalTextAlignment() { Val = DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentRunValues.Baseline };
            var fontSize5 = new DocumentFormat.OpenXml.Spreadsheet.FontSize() { Val = 10D };
            var color5 = new DocumentFormat.OpenXml.Spreadsheet.Color() { Theme = (UInt32Value)1U };
            var runFont5 = new DocumentFormat.OpenXml.Spreadsheet.RunFont() { Val = "宋体" };

            runProperties5.Append(verticalTextAlignment5);
            runProperties5.Append(fontSize5);
            runProperties5.Append(color5);
            runProperties5.Append(runFont5);
            var text43 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // The whole "Rm+m" sits in one baseline run; only characters that change alignment
            // need a run of their own.
            text43.Text = "Rm+m";

            run5.Append(runProperties5);
            run5.Append(text43);

            var run6 = new DocumentFormat.OpenXml.Spreadsheet.Run();

            var runProperties6 = new DocumentFormat.OpenXml.Spreadsheet.RunProperties();
            var verticalTextAlignment6 = new DocumentFormat.OpenXml.Spreadsheet.VerticalTextAlignment() { Val = DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentRunValues.Subscript };
            var fontSize6 = new DocumentFormat.OpenXml.Spreadsheet.FontSize() { Val = 10D };
            var color6 = new DocumentFormat.OpenXml.Spreadsheet.Color() { Theme = (UInt32Value)1U };
            var runFont6 = new DocumentFormat.OpenXml.Spreadsheet.RunFont() { Val = "宋体" };

            runProperties6.Append(verticalTextAlignment6);
            runProperties6.Append(fontSize6);
            runProperties6.Append(color6);
            runProperties6.Append(runFont6);
            var text44 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text44.Text = "t";

            run6.Append(runProperties6);
            run6.Append(text44);

            var run7 = new DocumentFormat.OpenXml.Spreadsheet.Run();

            var runProperties7 = new DocumentFormat.OpenXml.Spreadsheet.RunProperties();
            var verticalTextAlignment7 = new DocumentFormat.OpenXml.Spreadsheet.VerticalTextAlignment() { Val = DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentRunValues.Baseline };
            var fontSize7 = new DocumentFormat.OpenXml.Spreadsheet.FontSize() { Val = 10D };
            var color7 = new DocumentFormat.OpenXml.Spreadsheet.Color() { Theme = (UInt32Value)1U };
            var runFont7 = new DocumentFormat.OpenXml.Spreadsheet.RunFont() { Val = "宋体" };

            runProperties7.Append(verticalTextAlignment7);
            runProperties7.Append(fontSize7);
            runProperties7.Append(color7);
            runProperties7.Append(runFont7);
            var text45 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // The third run returns to baseline, so the text after the first subscript is at
            // normal height again. Without this run "+n-C" would need to be carried by a subscript
            // run and would be drawn lowered.
            text45.Text = "+n-C";

            run7.Append(runProperties7);
            run7.Append(text45);

            var run8 = new DocumentFormat.OpenXml.Spreadsheet.Run();

            var runProperties8 = new DocumentFormat.OpenXml.Spreadsheet.RunProperties();
            var verticalTextAlignment8 = new DocumentFormat.OpenXml.Spreadsheet.VerticalTextAlignment() { Val = DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentRunValues.Subscript };
            var fontSize8 = new DocumentFormat.OpenXml.Spreadsheet.FontSize() { Val = 10D };
            var color8 = new DocumentFormat.OpenXml.Spreadsheet.Color() { Theme = (UInt32Value)1U };
            var runFont8 = new DocumentFormat.OpenXml.Spreadsheet.RunFont() { Val = "宋体" };

            runProperties8.Append(verticalTextAlignment8);
            runProperties8.Append(fontSize8);
            runProperties8.Append(color8);
            runProperties8.Append(runFont8);
            var text46 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text46.Text = "D";

            run8.Append(runProperties8);
            run8.Append(text46);

            // Appending run5 to run8 in this order rebuilds the expression left to right; the item
            // holds runs only and no bare Text child.
            sharedStringItem41.Append(run5);
            sharedStringItem41.Append(run6);
            sharedStringItem41.Append(run7);
            sharedStringItem41.Append(run8);

            // Item 42, index 41: "RC" at baseline followed by a subscript "G", the last of the
            // four rich-text items.
            var sharedStringItem42 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var run9 = new DocumentFormat.OpenXml.Spreadsheet.Run();

            var runProperties9 = new DocumentFormat.OpenXml.Spreadsheet.RunProperties();
            var verticalTextAlignment9 = new DocumentFormat.OpenXml.Spreadsheet.VerticalTextAlignment() { Val = DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentRunValues.Baseline };
            var fontSize9 = new DocumentFormat.OpenXml.Spreadsheet.FontSize() { Val = 10D };
            var color9 = new DocumentFormat.OpenXml.Spreadsheet.Color() { Theme = (UInt32Value)1U };
            var runFont9 = new DocumentFormat.OpenXml.Spreadsheet.RunFont() { Val = "宋体" };

            runProperties9.Append(verticalTextAlignment9);
            runProperties9.Append(fontSize9);
            runProperties9.Append(color9);
            runProperties9.Append(runFont9);
            var text47 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text47.Text = "RC";

            run9.Append(runProperties9);
            run9.Append(text47);

            var run10 = new DocumentFormat.OpenXml.Spreadsheet.Run();

            var runProperties10 = new DocumentFormat.OpenXml.Spreadsheet.RunProperties();
            var verticalTextAlignment10 = new DocumentFormat.OpenXml.Spreadsheet.VerticalTextAlignment() { Val = DocumentFormat.OpenXml.Spreadsheet.VerticalAlignmentRunValues.Subscript };
            var fontSize10 = new DocumentFormat.OpenXml.Spreadsheet.FontSize() { Val = 10D };
            var color10 = new DocumentFormat.OpenXml.Spreadsheet.Color() { Theme = (UInt32Value)1U };
            var runFont10 = new DocumentFormat.OpenXml.Spreadsheet.RunFont() { Val = "宋体" };

            runProperties10.Append(verticalTextAlignment10);
            runProperties10.Append(fontSize10);
            runProperties10.Append(color10);
            runProperties10.Append(runFont10);
            var text48 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text48.Text = "G";

            run10.Append(runProperties10);
            run10.Append(text48);

            sharedStringItem42.Append(run9);
            sharedStringItem42.Append(run10);

            var sharedStringItem43 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            // Items 43 to 45, indices 42 to 44, go back to plain two-line labels with a symbol on
            // the first line and its unit in brackets on the second.
            var text49 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text49.Text = "L\n(cm)";

            sharedStringItem43.Append(text49);

            var sharedStringItem44 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text50 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text50.Text = "d\n(mm)";

            sharedStringItem44.Append(text50);

            var sharedStringItem45 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text51 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text51.Text = "X\n(%)";

            sharedStringItem45.Append(text51);

            var sharedStringItem46 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text52 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // Items 46 to 54, indices 45 to 53, are numerals stored as strings. A cell that refers
            // to them holds text, not a number, so formulas and sorting treat it as text unless
            // the value is converted.
            text52.Text = "0.5";

            sharedStringItem46.Append(text52);

            var sharedStringItem47 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text53 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text53.Text = "1";

            sharedStringItem47.Append(text53);

            var sharedStringItem48 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text54 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text54.Text = "5";

            sharedStringItem48.Append(text54);

            var sharedStringItem49 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text55 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text55.Text = "15";

            sharedStringItem49.Append(text55);

            var sharedStringItem50 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text56 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text56.Text = "30";

            sharedStringItem50.Append(text56);

            var sharedStringItem51 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text57 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text57.Text = "60";

            sharedStringItem51.Append(text57);

            var sharedStringItem52 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text58 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text58.Text = "120";

            sharedStringItem52.Append(text58);

            var sharedStringItem53 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text59 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text59.Text = "240";

            sharedStringItem53.Append(text59);

            var sharedStringItem54 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text60 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // Item 54, index 53, the last of the numeral strings, ends that run of plain items.
            text60.Text = "1440";

            sharedStringItem54.Append(text60);

            var sharedStringItem55 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text61 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // Item 55, index 54; items 56 to 60 that follow are short labels, most of them ending
            // in a colon.
            text61.Text = "颗粒级配曲线";

            sharedStringItem55.Append(text61);

            var sharedStringItem56 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text62 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text62.Text = "附加声明：";

            sharedStringItem56.Append(text62);

            var sharedStringItem57 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text63 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text63.Text = "检测:";

            sharedStringItem57.Append(text63);

            var sharedStringItem58 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text64 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text64.Text = "记录:";

            sharedStringItem58.Append(text64);

            var sharedStringItem59 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text65 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            text65.Text = "复核:";

            sharedStringItem59.Append(text65);

            var sharedStringItem60 = new DocumentFormat.OpenXml.Spreadsheet.SharedStringItem();

            var text66 = new DocumentFormat.OpenXml.Spreadsheet.Text();
            // Item 60, index 59, is the highest index in the table; any cell referring to index 60
            // or above has no string to show.
            text66.Text = "日期:";

            sharedStringItem60.Append(text66);

            // The appends run from item 1 to item 60 with none skipped or repeated, so the index
            // of each is its number minus one; for example, item 38 is index 37 and item 60 is
            // index 59.
            sharedStringTable.Append(sharedStringItem1);
            sharedStringTable.Append(sharedStringItem2);
            sharedStringTable.Append(sharedStringItem3);
            sharedStringTable.Append(sharedStringItem4);
            sharedStringTable.Append(sharedStringItem5);
            sharedStringTable.Append(sharedStringItem6);
            sharedStringTable.Append(sharedStringItem7);
            sharedStringTable.Append(sharedStringItem8);
            sharedStringTable.Append(sharedStringItem9);
            sharedStringTable.Append(sharedStringItem10);
            sharedStringTable.Append(sharedStringItem11);
            sharedStringTable.Append(sharedStringItem12);
            sharedStringTable.Append(sharedStringItem13);
            sharedStringTable.Append(sharedStringItem14);
            sharedStringTable.Append(sharedStringItem15);
            sharedStringTable.Append(sharedStringItem16);
            sharedStringTable.Append(sharedStringItem17);
            sharedStringTable.Append(sharedStringItem18);
            sharedStringTable.Append(sharedStringItem19);
            sharedStringTable.Append(sharedStringItem20);
            sharedStringTable.Append(sharedStringItem21);
            sharedStringTable.Append(sharedStringItem22);
            sharedStringTable.Append(sharedStringItem23);
            sharedStringTable.Append(sharedStringItem24);
            sharedStringTable.Append(sharedStringItem25);
            sharedStringTable.Append(sharedStringItem26);
            sharedStringTable.Append(sharedStringItem27);
            sharedStringTable.Append(sharedStringItem28);
            sharedStringTable.Append(sharedStringItem29);
            sharedStringTable.Append(sharedStringItem30);
            sharedStringTable.Append(sharedStringItem31);
            sharedStringTable.Append(sharedStringItem32);
            sharedStringTable.Append(sharedStringItem33);
            sharedStringTable.Append(sharedStringItem34);
            sharedStringTable.Append(sharedStringItem35);
            sharedStringTable.Append(sharedStringItem36);
            sharedStringTable.Append(sharedStringItem37);
            sharedStringTable.Append(sharedStringItem38);
            sharedStringTable.Append(sharedStringItem39);
            sharedStringTable.Append(sharedStringItem40);
            sharedStringTable.Append(sharedStringItem41);
            sharedStringTable.Append(sharedStringItem42);
            sharedStringTable.Append(sharedStringItem43);
            sharedStringTable.Append(sharedStringItem44);
            sharedStringTable.Append(sharedStringItem45);
            sharedStringTable.Append(sharedStringItem46);
            sharedStringTable.Append(sharedStringItem47);
            sharedStringTable.Append(sharedStringItem48);
            sharedStringTable.Append(sharedStringItem49);
            sharedStringTable.Append(sharedStringItem50);
            sharedStringTable.Append(sharedStringItem51);
            sharedStringTable.Append(sharedStringItem52);
            sharedStringTable.Append(sharedStringItem53);
            sharedStringTable.Append(sharedStringItem54);
            sharedStringTable.Append(sharedStringItem55);
            sharedStringTable.Append(sharedStringItem56);
            sharedStringTable.Append(sharedStringItem57);
            sharedStringTable.Append(sharedStringItem58);
            sharedStringTable.Append(sharedStringItem59);
            // After this append the table has exactly 60 children, equal to the UniqueCount set in
            // the constructor.
            sharedStringTable.Append(sharedStringItem60);

            // The table is attached only after it is complete, as the part's root element; the
            // part's content is written out with the package when it is saved.
            sharedStringTablePart1.SharedStringTable = sharedStringTable;
        }
    }
}
