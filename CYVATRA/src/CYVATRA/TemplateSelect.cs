/*
 * A modal export dialog: the form builds its controls, fills their captions from Texts by the
 * current language id, and preloads the template and destination paths from Preferences. The
 * caller then reads the chosen format through getIsCsv, getIsPdf and getIsTemplate, the two paths
 * through getPath and getDstPath, and the field flags through getVisibleFields. OK refuses a blank
 * destination; otherwise it stores both paths back in Preferences and closes the form with
 * DialogResult.OK. Cancel closes the form without saving anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CYVATRA.Dialogs;

namespace CYVATRA
{
    /// <summary>
    /// Asks how to export a report: the format (XLS, PDF, CSV or a template), the template file,
    /// the destination and the fields to print. The two paths are remembered in Preferences.
    /// </summary>
    public class TemplateSelect : Form
    {
        // Rows follow the language ids: Russian, Ukrainian, English, German.
        private static readonly string[,] Texts = {
            { "Экспорт отчёта", "Експорт звіту", "Export report", "Bericht exportieren" },
            { "Формат", "Формат", "Format", "Format" },
            { "Шаблон", "Шаблон", "Template", "Vorlage" },
            { "Файл шаблона:", "Файл шаблону:", "Template file:", "Vorlagendatei:" },
            { "Сохранить в:", "Зберегти в:", "Save to:", "Speichern unter:" },
            { "Поля отчёта", "Поля звіту", "Report fields", "Berichtsfelder" },
            { "MAC-адрес", "MAC-адреса", "MAC address", "MAC-Adresse" },
            { "Название прибора", "Назва приладу", "Device name", "Gerätename" },
            { "Серийный номер", "Серійний номер", "Serial number", "Seriennummer" },
            { "Оператор", "Оператор", "Operator", "Bediener" },
            { "Номер замера", "Номер виміру", "Reading number", "Messungsnummer" },
            { "Время", "Час", "Time", "Zeit" },
            { "Значение", "Значення", "Value", "Wert" },
            { "Единица", "Одиниця", "Unit", "Einheit" },
            { "Отмена", "Скасувати", "Cancel", "Abbrechen" },
        };

        private GroupBox groupBoxFormat;
        private RadioButton radioButtonXls;
        private RadioButton radioButtonPdf;
        private RadioButton radioButtonCsv;
        private RadioButton radioButtonTemplate;
        private Label labelTemplate;
        private TextBox textBoxTemplate;
        private Button buttonTemplate;
        private Label labelDst;
        private TextBox textBoxDst;
        private Button buttonDst;
        /// <summary>
        /// getVisibleFields casts every child of this box to CheckBox, so adding any other kind of
        /// control here makes that loop throw InvalidCastException.
        /// </summary>
        private GroupBox groupBoxFields;
        private CheckBox checkBoxMacAddress;
        private CheckBox checkBoxDeviceName;
        private CheckBox checkBoxSerialNum;
        private CheckBox checkBoxOperatorName;
        private CheckBox checkBoxOperationNum;
        private CheckBox checkBoxTime;
        private CheckBox checkBoxValue;
        private CheckBox checkBoxUnit;
        private Button buttonOk;
        private Button buttonCancel;

        /// <summary>
        /// InitializeComponent has to run first, because UpdateTexts and the two path lines write
        /// to controls that stay null until it creates them.
        /// </summary>
        public TemplateSelect()
        {
            InitializeComponent();
            UpdateTexts();
            textBoxTemplate.Text = Preferences.Instance.GetTemplatePath();
            textBoxDst.Text = Preferences.Instance.GetDstTemplatePath();
        }

        /// <summary>
        /// Returns the box text as typed and untrimmed, possibly empty, since OK checks only the
        /// destination.
        /// </summary>
        public string getPath()
        {
            return textBoxTemplate.Text;
        }

        public string getDstPath()
        {
            return textBoxDst.Text;
        }

        /// <summary>
        /// Keyed by the check box names, which are the keys ExcelReport and CsvReport read.
        /// </summary>
        public Dictionary<string, bool> getVisibleFields()
        {
            // Holds one entry per check box, eight in all. For example, unchecking only Time gives
            // checkBoxTime false and the other seven true.
            Dictionary<string, bool> fields = new Dictionary<string, bool>();
            foreach (CheckBox box in groupBoxFields.Controls)
            {
                fields[box.Name] = box.Checked;
            }
            return fields;
        }

        /// <summary>
        /// The four radio buttons share groupBoxFormat, so at most one is checked. When getIsCsv,
        /// getIsTemplate and getIsPdf are all false, the choice is XLS, the default set in
        /// InitializeComponent.
        /// </summary>
        public bool getIsCsv()
        {
            return radioButtonCsv.Checked;
        }

        public bool getIsTemplate()
        {
            return radioButtonTemplate.Checked;
        }

        public bool getIsPdf()
        {
            return radioButtonPdf.Checked;
        }

        /// <summary>
        /// Texts is indexed as [caption row, language id], so the row order must match these
        /// assignments and GetLangId must return 0 to 3; any other id throws
        /// IndexOutOfRangeException. The XLS, PDF, CSV and OK captions are fixed in
        /// InitializeComponent and are not translated.
        /// </summary>
        private void UpdateTexts()
        {
            int lang = Preferences.Instance.GetLangId();
            this.Text = Texts[0, lang];
            groupBoxFormat.Text = Texts[1, lang];
            radioButtonTemplate.Text = Texts[2, lang];
            labelTemplate.Text = Texts[3, lang];
            labelDst.Text = Texts[4, lang];
            groupBoxFields.Text = Texts[5, lang];
            checkBoxMacAddress.Text = Texts[6, lang];
            checkBoxDeviceName.Text = Texts[7, lang];
            checkBoxSerialNum.Text = Texts[8, lang];
            checkBoxOperatorName.Text = Texts[9, lang];
            checkBoxOperationNum.Text = Texts[10, lang];
            checkBoxTime.Text = Texts[11, lang];
            checkBoxValue.Text = Texts[12, lang];
            checkBoxUnit.Text = Texts[13, lang];
            buttonCancel.Text = Texts[14, lang];
        }

        private void buttonTemplate_Click(object sender, EventArgs e)
        {
            // If the user cancels, the box keeps its previous path.
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = Lang.Instance.getTemplateHeader();
                dialog.Filter = "Excel (*.xls;*.xlsx)|*.xls;*.xlsx|*.*|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxTemplate.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// The filter is chosen when this button is clicked, so changing the format afterwards does
        /// not change the extension of a path already in the box.
        /// </summary>
        private void buttonDst_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = Lang.Instance.getDstTemplateHeader();
                // The extension follows the chosen format; a template report is saved as XLS.
                if (radioButtonCsv.Checked)
                    dialog.Filter = "CSV (*.csv)|*.csv";
                else if (radioButtonPdf.Checked)
                    dialog.Filter = "PDF (*.pdf)|*.pdf";
                else
                    dialog.Filter = "XLS (*.xls)|*.xls";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxDst.Text = dialog.FileName;
                }
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Without a destination there is nothing to write to: the dialog stays open.
            if (textBoxDst.Text.Trim().Length == 0)
            {
                Error.ShowMessage(Messages.MessageCode.ERROR_SELECT_OTHER_FILE);
                return;
            }
            // Paths are saved only here and exactly as typed, so the template path is stored even
            // when it is empty or the format is not Template. Cancel closes through buttonCancel's
            // DialogResult and skips this step.
            Preferences.Instance.SetTemplatePath(textBoxTemplate.Text);
            Preferences.Instance.SetDstTemplatePath(textBoxDst.Text);
            // Setting DialogResult closes the modal form and becomes the ShowDialog result.
            // buttonOk has no DialogResult of its own, which is why the early return above keeps
            // the form open.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Check box i goes to column i / 4 and row i % 4. For example, checkBoxTime (i = 5) lands
        /// at x = 15 + 215 = 230, y = 20 + 22 = 42. The names set here are the keys that
        /// getVisibleFields returns.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxFormat = new GroupBox();
            this.radioButtonXls = new RadioButton();
            this.radioButtonPdf = new RadioButton();
            this.radioButtonCsv = new RadioButton();
            this.radioButtonTemplate = new RadioButton();
            this.labelTemplate = new Label();
            this.textBoxTemplate = new TextBox();
            this.buttonTemplate = new Button();
            this.labelDst = new Label();
            this.textBoxDst = new TextBox();
            this.buttonDst = new Button();
            this.groupBoxFields = new GroupBox();
            this.checkBoxMacAddress = new CheckBox();
            this.checkBoxDeviceName = new CheckBox();
            this.checkBoxSerialNum = new CheckBox();
            this.checkBoxOperatorName = new CheckBox();
            this.checkBoxOperationNum = new CheckBox();
            this.checkBoxTime = new CheckBox();
            this.checkBoxValue = new CheckBox();
            this.checkBoxUnit = new CheckBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.groupBoxFormat.SuspendLayout();
            this.groupBoxFields.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxFormat: XLS is the default choice
            // 
            this.radioButtonXls.Checked = true;
            this.radioButtonXls.Location = new Point(15, 20);
            this.radioButtonXls.Name = "radioButtonXls";
            this.radioButtonXls.Size = new Size(90, 20);
            this.radioButtonXls.Text = "XLS";
            this.radioButtonPdf.Location = new Point(115, 20);
            this.radioButtonPdf.Name = "radioButtonPdf";
            this.radioButtonPdf.Size = new Size(90, 20);
            this.radioButtonPdf.Text = "PDF";
            this.radioButtonCsv.Location = new Point(215, 20);
            this.radioButtonCsv.Name = "radioButtonCsv";
            this.radioButtonCsv.Size = new Size(90, 20);
            this.radioButtonCsv.Text = "CSV";
            this.radioButtonTemplate.Location = new Point(315, 20);
            this.radioButtonTemplate.Name = "radioButtonTemplate";
            this.radioButtonTemplate.Size = new Size(110, 20);
            this.groupBoxFormat.Controls.Add(this.radioButtonXls);
            this.groupBoxFormat.Controls.Add(this.radioButtonPdf);
            this.groupBoxFormat.Controls.Add(this.radioButtonCsv);
            this.groupBoxFormat.Controls.Add(this.radioButtonTemplate);
            this.groupBoxFormat.Location = new Point(10, 10);
            this.groupBoxFormat.Name = "groupBoxFormat";
            this.groupBoxFormat.Size = new Size(440, 50);
            // 
            // template file and destination
            // 
            this.labelTemplate.Location = new Point(10, 70);
            this.labelTemplate.Name = "labelTemplate";
            this.labelTemplate.Size = new Size(400, 18);
            this.textBoxTemplate.Location = new Point(10, 88);
            this.textBoxTemplate.Name = "textBoxTemplate";
            this.textBoxTemplate.Size = new Size(400, 20);
            this.buttonTemplate.Location = new Point(415, 87);
            this.buttonTemplate.Name = "buttonTemplate";
            this.buttonTemplate.Size = new Size(35, 22);
            this.buttonTemplate.Text = "...";
            this.buttonTemplate.Click += new EventHandler(this.buttonTemplate_Click);
            this.labelDst.Location = new Point(10, 115);
            this.labelDst.Name = "labelDst";
            this.labelDst.Size = new Size(400, 18);
            this.textBoxDst.Location = new Point(10, 133);
            this.textBoxDst.Name = "textBoxDst";
            this.textBoxDst.Size = new Size(400, 20);
            this.buttonDst.Location = new Point(415, 132);
            this.buttonDst.Name = "buttonDst";
            this.buttonDst.Size = new Size(35, 22);
            this.buttonDst.Text = "...";
            this.buttonDst.Click += new EventHandler(this.buttonDst_Click);
            // 
            // groupBoxFields: two columns of four, all checked
            // 
            CheckBox[] boxes = { this.checkBoxMacAddress, this.checkBoxDeviceName, this.checkBoxSerialNum, this.checkBoxOperatorName,
                                 this.checkBoxOperationNum, this.checkBoxTime, this.checkBoxValue, this.checkBoxUnit };
            string[] names = { "checkBoxMacAddress", "checkBoxDeviceName", "checkBoxSerialNum", "checkBoxOperatorName",
                               "checkBoxOperationNum", "checkBoxTime", "checkBoxValue", "checkBoxUnit" };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Checked = true;
                boxes[i].Location = new Point(15 + (i / 4) * 215, 20 + (i % 4) * 22);
                boxes[i].Name = names[i];
                boxes[i].Size = new Size(205, 20);
                this.groupBoxFields.Controls.Add(boxes[i]);
            }
            this.groupBoxFields.Location = new Point(10, 165);
            this.groupBoxFields.Name = "groupBoxFields";
            this.groupBoxFields.Size = new Size(440, 112);
            // 
            // buttonOk, buttonCancel
            // 
            this.buttonOk.Location = new Point(290, 290);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 25);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(375, 290);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 25);
            // 
            // TemplateSelect
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(460, 325);
            this.Controls.Add(this.groupBoxFormat);
            this.Controls.Add(this.labelTemplate);
            this.Controls.Add(this.textBoxTemplate);
            this.Controls.Add(this.buttonTemplate);
            this.Controls.Add(this.labelDst);
            this.Controls.Add(this.textBoxDst);
            this.Controls.Add(this.buttonDst);
            this.Controls.Add(this.groupBoxFields);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TemplateSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.groupBoxFormat.ResumeLayout(false);
            this.groupBoxFields.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
