using System.Collections.Generic;
using System.Windows.Forms;

namespace CYVATRA
{
    // First form: finished under its own issue.
    public class TemplateSelect : Form
    {
        public string getPath() { return ""; }
        public string getDstPath() { return ""; }
        public Dictionary<string, bool> getVisibleFields() { return new Dictionary<string, bool>(); }
        public bool getIsCsv() { return false; }
        public bool getIsTemplate() { return false; }
        public bool getIsPdf() { return false; }
    }
}
