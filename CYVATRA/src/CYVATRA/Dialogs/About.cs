/*
 * A fixed dialog that shows the product name and file version read from the running assembly's
 * file information, with its title and the word for version in the current language.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CYVATRA.Dialogs
{
    /// <summary>
    /// Shows the program's name and its file version.
    /// </summary>
    public class About : Form
    {
        // Rows follow the language ids: Russian, Ukrainian, English, German.
        private static readonly string[,] Texts = {
            { "О программе", "Про програму", "About", "Über" },
            { "Версия", "Версія", "Version", "Version" },
        };

        private Label labelName;
        private Label labelVersion;
        private Button buttonOK;

        public About()
        {
            InitializeComponent();

            // The version is the file version of the executing assembly, not its assembly version.
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            int lang = Preferences.Instance.GetLangId();
            Text = Texts[0, lang];
            labelName.Text = info.ProductName;
            labelVersion.Text = Texts[1, lang] + " " + info.FileVersion;
        }

        private void InitializeComponent()
        {
            this.labelName = new Label();
            this.labelVersion = new Label();
            this.buttonOK = new Button();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            this.labelName.Location = new Point(12, 15);
            this.labelName.Name = "labelName";
            this.labelName.Size = new Size(276, 25);
            this.labelName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelVersion
            // 
            this.labelVersion.Location = new Point(12, 45);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new Size(276, 20);
            this.labelVersion.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(112, 78);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.Text = "OK";
            // 
            // About
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonOK;
            this.ClientSize = new Size(300, 115);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
