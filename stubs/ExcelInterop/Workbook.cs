// Stand-in for the Excel automation host (Microsoft.Office.Interop.Excel; a host program this project does not rebuild): only the members this program calls, written from its callers. Cells live in memory; files are plain tab-separated text, not real XLS or PDF.

using System;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// A workbook with a single sheet, which is always the active one.
    /// </summary>
    public class Workbook
    {
        private readonly Worksheet sheet;

        internal Workbook(Application application, Worksheet sheet)
        {
            Application = application;
            this.sheet = sheet;
        }

        /// <summary>
        /// The active sheet, a Worksheet.
        /// </summary>
        public object ActiveSheet
        {
            get { return sheet; }
        }

        public Application Application { get; private set; }

        /// <summary>
        /// Writes the active sheet to filename as tab-separated text; the other arguments are
        /// ignored.
        /// </summary>
        public void SaveAs(object filename, object fileFormat, object password, object writeResPassword, object readOnlyRecommended, object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution, object addToMru, object textCodepage, object textVisualLayout, object local)
        {
            sheet.WriteText(FileName(filename));
        }

        /// <summary>
        /// Writes the active sheet to filename as tab-separated text, as SaveAs does.
        /// </summary>
        public void ExportAsFixedFormat(XlFixedFormatType type, object filename)
        {
            sheet.WriteText(FileName(filename));
        }

        private static string FileName(object filename)
        {
            string name = filename as string;
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A file name is required", "filename");
            }
            return name;
        }
    }
}
