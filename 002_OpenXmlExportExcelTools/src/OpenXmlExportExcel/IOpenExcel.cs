/*
 * COM-visible interface, pinned to a fixed GUID, that exports either a UDR worksheet collection or
 * one worksheet to a named file.
 */
using System;
using System.Runtime.InteropServices;
using UDR;

namespace OpenXmlExportExcel
{
    [Guid("26942AA4-5483-4472-B267-BA950537E0C8")]
    [ComVisible(true)]
    public interface IOpenExcel
    {
        // 新增函数 
        int ExportToExcel(string filename, IWorksheetCollection sheets);
        int ExportCurrSheetToExcel(string filename, IWorksheet udrsheet);
    }
}
