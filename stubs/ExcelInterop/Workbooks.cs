// Stand-in for the Excel automation host (Microsoft.Office.Interop.Excel; a host program this project does not rebuild): only the members this program calls, written from its callers. Cells live in memory; files are plain tab-separated text, not real XLS or PDF.

using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The workbooks open in one host; the one added or opened last is the active one.
    /// </summary>
    public class Workbooks
    {
        private readonly Application application;
        private readonly List<Workbook> books = new List<Workbook>();

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        internal Workbook Active { get; private set; }

        public int Count
        {
            get { return books.Count; }
        }

        /// <summary>
        /// Adds a workbook with one empty sheet and makes it active.
        /// </summary>
        public Workbook Add()
        {
            return Append(new Worksheet());
        }

        /// <summary>
        /// Reads a file written by SaveAs (one line per row, cells separated by tabs) into a new
        /// active workbook. Only filename is used; the file itself is never written back.
        /// </summary>
        public Workbook Open(string filename, object updateLinks, object readOnly, object format, object password, object writeResPassword, object ignoreReadOnlyRecommended, object origin, object delimiter, object editable, object notify, object converter, object addToMru, object local, object corruptLoad)
        {
            return Append(Worksheet.ReadText(filename));
        }

        internal void Clear()
        {
            books.Clear();
            Active = null;
        }

        private Workbook Append(Worksheet sheet)
        {
            Workbook book = new Workbook(application, sheet);
            books.Add(book);
            Active = book;
            return book;
        }
    }
}
