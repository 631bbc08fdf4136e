/*
 * Accepts a pasted licence code, checks it against CertificatePublicKeyData, and writes the
 * trimmed code to the licence path only when the check reports VALID. An empty or rejected code
 * and a failed write each show a message and keep the window open. DialogResult becomes OK only
 * after a successful save; Cancel closes with Cancel only after the user confirms.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QLicense;

using MessageCode = CYVATRA.Dialogs.Messages.MessageCode;

namespace CYVATRA.License
{
    /// <summary>
    /// The user pastes a licence; one signed for the certificate in CertificatePublicKeyData is
    /// saved at the licence path, anything else is refused and nothing is written.
    /// </summary>
    public class Activation : Form
    {
        // Rows follow the language ids: Russian, Ukrainian, English, German.
        private static readonly string[,] Texts = {
            { "Активация", "Активація", "Activation", "Aktivierung" },
            { "Вставьте код активации:", "Вставте код активації:", "Paste the activation code:", "Aktivierungscode einfügen:" },
            { "Отмена", "Скасувати", "Cancel", "Abbrechen" },
        };

        private Label labelCode;
        private TextBox textBoxCode;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// Must be set by the caller before OK is pressed, since the parse checks the licence
        /// against it.
        /// </summary>
        public byte[] CertificatePublicKeyData { get; set; }

        public Activation()
        {
            InitializeComponent();

            // Texts are chosen once from the saved language; the window does not follow later
            // changes.
            int lang = Preferences.Instance.GetLangId();
            Text = Texts[0, lang];
            labelCode.Text = Texts[1, lang];
            buttonCancel.Text = Texts[2, lang];
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Trimmed so spaces and line breaks around the paste neither pass for a code nor get
            // saved with it.
            string code = textBoxCode.Text.Trim();
            if (code.Length == 0)
            {
                Error.ShowMessage(MessageCode.INFO_LICENSE_EMPTY);
                return;
            }

            LicenseStatus status;
            string msg;
            // The type passed is the licence class the text is parsed into; any status other than
            // VALID is refused the same way.
            LicenseHandler.ParseLicenseFromBASE64String(typeof(SharedLicense.MyLicense), code, CertificatePublicKeyData, out status, out msg);
            if (status != LicenseStatus.VALID)
            {
                Error.ShowMessage(MessageCode.INFO_LICENSE_WRONG);
                return;
            }

            try
            {
                // CreateDirectory leaves an existing folder as it is, and WriteAllText replaces
                // any earlier licence file.
                Directory.CreateDirectory(Preferences.Instance.GetLicenseDir());
                File.WriteAllText(Preferences.Instance.GetLicensePath(), code);
            }
            catch (Exception ex)
            {
                // The shared folder may be closed to this user; the dialog stays open.
                Error.ShowError(ex.Message);
                return;
            }
            Error.ShowMessage(MessageCode.INFO_LICENSE_OK);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Any answer but Yes leaves the dialog open with the pasted text kept.
            if (Error.ShowMessage(MessageCode.QUESTION_CANCEL_ACTIVATION) == DialogResult.Yes)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private void InitializeComponent()
        {
            this.labelCode = new Label();
            this.textBoxCode = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelCode
            // 
            this.labelCode.Location = new Point(12, 9);
            this.labelCode.Name = "labelCode";
            this.labelCode.Size = new Size(376, 20);
            // 
            // textBoxCode
            // 
            this.textBoxCode.Location = new Point(12, 32);
            this.textBoxCode.Multiline = true;
            this.textBoxCode.Name = "textBoxCode";
            this.textBoxCode.ScrollBars = ScrollBars.Vertical;
            this.textBoxCode.Size = new Size(376, 150);
            this.textBoxCode.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new Point(232, 192);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(313, 192);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // Activation
            // 
            this.AcceptButton = this.buttonOK;
            this.ClientSize = new Size(400, 227);
            this.Controls.Add(this.labelCode);
            this.Controls.Add(this.textBoxCode);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Activation";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
