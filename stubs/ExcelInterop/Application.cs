// Stand-in for the Excel automation host (Microsoft.Office.Interop.Excel; a host program this project does not rebuild): only the members this program calls, written from its callers. Cells live in memory; files are plain tab-separated text, not real XLS or PDF.

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The Excel host: its open workbooks and window settings.
    /// </summary>
    public interface Application
    {
        Workbooks Workbooks { get; }

        /// <summary>
        /// The workbook added or opened last; null when none is open.
        /// </summary>
        Workbook ActiveWorkbook { get; }

        bool Visible { get; set; }

        bool DisplayAlerts { get; set; }

        /// <summary>
        /// Closes every workbook without saving.
        /// </summary>
        void Quit();
    }

    /// <summary>
    /// A new host starts with no workbook open.
    /// </summary>
    public class ApplicationClass : Application
    {
        private readonly Workbooks workbooks;

        public ApplicationClass()
        {
            workbooks = new Workbooks(this);
            DisplayAlerts = true;
        }

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        public Workbook ActiveWorkbook
        {
            get { return workbooks.Active; }
        }

        public bool Visible { get; set; }

        public bool DisplayAlerts { get; set; }

        public void Quit()
        {
            workbooks.Clear();
            Visible = false;
        }
    }
}
