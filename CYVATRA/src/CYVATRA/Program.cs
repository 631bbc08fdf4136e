using System;
using System.Windows.Forms;

namespace CYVATRA
{
    /// <summary>
    /// Single UI thread entry. Preferences is created on its first use from the forms.
    /// </summary>
    sealed class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, otherwise it throws
            // InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
