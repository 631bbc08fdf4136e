using System.Windows.Forms;

namespace CYVATRA.Dialogs
{
    // First form: finished under its own issue.
    public class About : Form
    {
    }
}
