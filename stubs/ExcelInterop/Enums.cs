// Stand-in for the Excel automation host (Microsoft.Office.Interop.Excel; a host program this project does not rebuild): only the members this program calls, written from its callers. Cells live in memory; files are plain tab-separated text, not real XLS or PDF.

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSearchDirection
    {
        xlNext = 1,
        xlPrevious = 2
    }

    public enum XlFileFormat
    {
        xlWorkbookNormal = -4143
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1
    }

    public enum XlFixedFormatType
    {
        xlTypePDF = 0
    }
}
