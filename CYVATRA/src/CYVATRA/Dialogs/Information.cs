/*
 * A resizable read-only text dialog whose title and text follow the current language.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CYVATRA.Properties;

namespace CYVATRA.Dialogs
{
    /// <summary>
    /// A short usage text in the current language.
    /// </summary>
    public class Information : Form
    {
        // Follows the language ids: Russian, Ukrainian, English, German.
        private static readonly string[] Titles = { "Документация", "Документація", "Documentation", "Dokumentation" };

        private TextBox textBoxInfo;
        private Button buttonOK;

        /// <summary>
        /// There is one page of text, page 0.
        /// </summary>
        public Information(int page)
        {
            InitializeComponent();

            int lang = Preferences.Instance.GetLangId();
            Text = Titles[lang];
            // German has no text of its own and reads the English one.
            switch (lang)
            {
                case Preferences.RU: textBoxInfo.Text = Resources.InfoText; break;
                case Preferences.UKR: textBoxInfo.Text = ResourcesUA.InfoText; break;
                default: textBoxInfo.Text = ResourcesEN.InfoText; break;
            }
            // Puts the caret at the start with nothing selected.
            textBoxInfo.Select(0, 0);
        }

        private void InitializeComponent()
        {
            this.textBoxInfo = new TextBox();
            this.buttonOK = new Button();
            this.SuspendLayout();
            // 
            // textBoxInfo
            // 
            this.textBoxInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxInfo.Location = new Point(12, 12);
            this.textBoxInfo.Multiline = true;
            this.textBoxInfo.Name = "textBoxInfo";
            this.textBoxInfo.ReadOnly = true;
            this.textBoxInfo.ScrollBars = ScrollBars.Vertical;
            this.textBoxInfo.Size = new Size(476, 240);
            this.textBoxInfo.TabStop = false;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(413, 262);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.Text = "OK";
            // 
            // Information
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonOK;
            this.ClientSize = new Size(500, 297);
            this.Controls.Add(this.textBoxInfo);
            this.Controls.Add(this.buttonOK);
            this.MinimizeBox = false;
            this.Name = "Information";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
