using System;
using OpenXmlExportExcel;
using UdrStub;

// Plays the host's part: loads a workbook into the UDR stand-in and asks OpenExcel to export it.
// Usage: ExportExcel.exe BOOK.json OUT.xlsx [N]  (with N, only sheet N is exported)
static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        var book = Book.Load(args[0]);
        int rc = args.Length > 2
            ? new OpenExcel().ExportCurrSheetToExcel(args[1], book[int.Parse(args[2])])
            : new OpenExcel().ExportToExcel(args[1], book);
        Console.WriteLine(rc);
        return rc;
    }
}
