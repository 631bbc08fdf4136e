using System.Windows.Forms;

namespace CYVATRA.License
{
    // First form: finished under its own issue.
    public class Activation : Form
    {
        public byte[] CertificatePublicKeyData { get; set; }
    }
}
