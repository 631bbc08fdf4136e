using System.Windows.Forms;

namespace CYVATRA.Dialogs
{
    // First form: finished under its own issue.
    public class Information : Form
    {
        public Information(int page)
        {
        }
    }
}
