/*
 * Shows the saved program settings in one window, lets the user edit them, and writes them back
 * only when OK is pressed. The constructor reads every value from Preferences, fills the controls
 * and only then hooks the language and synchronised-reading handlers, so filling them raises no
 * checks. Labels come from the Texts table by language id and are redrawn whenever the language
 * box changes, so the dialog is read in the language picked before that language is saved. OK
 * first validates the six LE values as one set, then stores the other options, refreshes the
 * dongle connections when the port settings differ from the stored ones, and stores the language
 * last.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CYVATRA.DeviceUI.LE;

using MessageCode = CYVATRA.Dialogs.Messages.MessageCode;

namespace CYVATRA.Dialogs
{
    /// <summary>
    /// Program settings: language, logging, sound, updates, value format, dongle ports, scanner
    /// keys, report precision, LE parameters and synchronised reading. OK saves every option
    /// through Preferences; Cancel changes nothing.
    /// </summary>
    public class SettingsDialog : Form
    {
        /// <summary>
        /// Set when OK changed the port mode or the port list.
        /// </summary>
        public bool portChanged;

        // Culture names in the order of the language ids.
        private static readonly string[] Cultures = { "ru-RU", "uk-UA", "en-US", "de-DE" };

        // Rows follow the language ids: Russian, Ukrainian, English, German.
        private static readonly string[,] Texts = {
            { "Настройки", "Налаштування", "Settings", "Einstellungen" },
            { "Язык:", "Мова:", "Language:", "Sprache:" },
            { "Вести файл журнала", "Вести файл журналу", "Write a log file", "Protokolldatei schreiben" },
            { "Звуковой сигнал при записи", "Звуковий сигнал під час запису", "Beep on each reading", "Signalton bei jedem Messwert" },
            { "Проверять обновления", "Перевіряти оновлення", "Check for updates", "Nach Updates suchen" },
            { "Искать только совместимые приборы", "Шукати лише сумісні прилади", "Scan for compatible instruments only", "Nur kompatible Messgeräte suchen" },
            { "Синхронное считывание всех приборов", "Синхронне зчитування всіх приладів", "Synchronised reading of all instruments", "Synchrones Auslesen aller Messgeräte" },
            { "Десятичный разделитель:", "Десятковий роздільник:", "Decimal sign:", "Dezimalzeichen:" },
            { "Знаков после запятой в отчёте:", "Знаків після коми у звіті:", "Decimal places in reports:", "Nachkommastellen im Bericht:" },
            { "Искать порты адаптера автоматически", "Шукати порти адаптера автоматично", "Find dongle ports automatically", "Adapter-Ports automatisch suchen" },
            { "Порты (через ;):", "Порти (через ;):", "Ports (separated by ;):", "Ports (durch ; getrennt):" },
            { "После значения нажимать", "Після значення натискати", "Keys after each value", "Tasten nach jedem Wert" },
            { "Параметры Bluetooth LE", "Параметри Bluetooth LE", "Bluetooth LE parameters", "Bluetooth-LE-Parameter" },
            { "Интервал сканирования:", "Інтервал сканування:", "Scan interval:", "Scan-Intervall:" },
            { "Окно сканирования:", "Вікно сканування:", "Scan window:", "Scan-Fenster:" },
            { "Мин. интервал соединения:", "Мін. інтервал з'єднання:", "Min. connection interval:", "Min. Verbindungsintervall:" },
            { "Макс. интервал соединения:", "Макс. інтервал з'єднання:", "Max. connection interval:", "Max. Verbindungsintervall:" },
            { "Тайм-аут соединения:", "Тайм-аут з'єднання:", "Supervision timeout:", "Verbindungs-Timeout:" },
            { "Задержка ведомого:", "Затримка веденого:", "Slave latency:", "Slave-Latenz:" },
            { "Отмена", "Скасувати", "Cancel", "Abbrechen" },
            { "Неверное значение: {0}.", "Невірне значення: {0}.", "Wrong value: {0}.", "Falscher Wert: {0}." },
            { "Окно сканирования не может быть больше интервала сканирования.", "Вікно сканування не може бути більшим за інтервал сканування.", "The scan window cannot be larger than the scan interval.", "Das Scan-Fenster darf nicht größer als das Scan-Intervall sein." },
            { "Мин. интервал соединения не может быть больше макс.", "Мін. інтервал з'єднання не може бути більшим за макс.", "The min. connection interval cannot be larger than the max.", "Das min. Verbindungsintervall darf nicht größer als das max. sein." },
            { "Тайм-аут должен быть больше (1 + задержка) × макс. интервал × 2.", "Тайм-аут має бути більшим за (1 + затримка) × макс. інтервал × 2.", "The timeout must be longer than (1 + latency) × max. interval × 2.", "Der Timeout muss länger als (1 + Latenz) × max. Intervall × 2 sein." },
        };
        /// <summary>
        /// Row of the Texts table holding the "wrong value" message with one {0} slot for the field
        /// name; rows 21 to 23 after it hold the rules that link two fields, and ShowLeParamsError
        /// picks all of them by number, so inserting a row above them shifts every such index, as
        /// it does the fixed rows in UpdateTexts.
        /// </summary>
        private const int TEXT_WRONG_VALUE = 20;

        /// <summary>
        /// Main window that opened the dialog; read only for its LE device controls when
        /// synchronised reading is switched on.
        /// </summary>
        private MainForm form;

        private Label labelLang;
        private ComboBox comboBoxLang;
        private CheckBox checkBoxLog;
        private CheckBox checkBoxSound;
        private CheckBox checkBoxAutoUpdate;
        private CheckBox checkBoxLeFilter;
        private CheckBox checkBoxSync;
        private Label labelDelimiter;
        private ComboBox comboBoxDelimiter;
        private Label labelPrecision;
        private NumericUpDown numericPrecision;
        private CheckBox checkBoxPortAuto;
        private Label labelPorts;
        private TextBox textBoxPorts;
        private GroupBox groupBoxKeys;
        private CheckBox checkBoxTab;
        private CheckBox checkBoxEnter;
        private CheckBox checkBoxRight;
        private CheckBox checkBoxDown;
        private GroupBox groupBoxLe;
        /// <summary>
        /// Six labels and fields in one fixed order: scan interval, scan window, min and max
        /// connection interval, timeout, latency. The constructor's values array, the LEParams
        /// constructor call in OK, label rows 13 to 18 and the field numbers in ShowLeParamsError
        /// all rely on this order.
        /// </summary>
        private Label[] leLabels;
        private NumericUpDown[] leFields;
        private Button buttonOK;
        private Button buttonCancel;

        public SettingsDialog(MainForm form)
        {
            this.form = form;
            InitializeComponent();

            // The language id is used directly as the combo index, so ids 0 to 3 line up with the
            // four language names, the columns of Texts and the entries of Cultures.
            comboBoxLang.SelectedIndex = Preferences.Instance.GetLangId();
            checkBoxLog.Checked = Preferences.Instance.GetLogEnabler();
            checkBoxSound.Checked = Preferences.Instance.GetSoundEnabler();
            checkBoxAutoUpdate.Checked = Preferences.Instance.getAutoUpdate();
            checkBoxLeFilter.Checked = Preferences.Instance.getLeFilter();
            checkBoxSync.Checked = Preferences.Instance.GetSynchronizedReadDataMode();
            // Only a stored ',' selects the comma entry; any other character shows as the point
            // entry, and OK writes back true for comma and false for point.
            comboBoxDelimiter.SelectedIndex = Preferences.Instance.getValueDelimiter() == ',' ? 1 : 0;
            // Stored values must lie within the control's bounds, 0 to 6 here; NumericUpDown
            // rejects others with ArgumentOutOfRangeException, and the same holds for the LE
            // fields below and their bounds.
            numericPrecision.Value = Preferences.Instance.GetReportPrecision();
            checkBoxPortAuto.Checked = Preferences.Instance.getPortMode();
            // Ports are shown joined by ';', so a stored list of COM3 and COM5 appears as
            // "COM3;COM5", the same form OK splits again.
            textBoxPorts.Text = String.Join(";", Preferences.Instance.getPortList());
            // Disabled while automatic search is on; checkBoxPortAuto_CheckedChanged keeps this in
            // step afterwards.
            textBoxPorts.Enabled = !checkBoxPortAuto.Checked;
            checkBoxTab.Checked = Preferences.Instance.GetAppendTab();
            checkBoxEnter.Checked = Preferences.Instance.GetAppendEnter();
            checkBoxRight.Checked = Preferences.Instance.GetAppendRight();
            checkBoxDown.Checked = Preferences.Instance.GetAppendDown();

            LEParams par = Preferences.Instance.GetLeParams();
            // Same order as leFields, so values[i] lands in the matching field.
            ushort[] values = { par.scan_interval, par.scan_window, par.conn_interval_min, par.conn_interval_max, par.timeout, par.latency };
            for (int i = 0; i < leFields.Length; i++)
            {
                leFields[i].Value = values[i];
            }

            // Subscribed after the fields are filled, so filling them checks nothing.
            checkBoxSync.CheckedChanged += new EventHandler(checkBoxSync_CheckedChanged);
            comboBoxLang.SelectedIndexChanged += new EventHandler(comboBoxLang_SelectedIndexChanged);
            // Called once by hand because the handler was hooked after SelectedIndex was set and
            // so did not run for the starting language.
            UpdateTexts(comboBoxLang.SelectedIndex);
        }

        /// <summary>
        /// The dialog follows the language picked in it, so a first start can be read at once.
        /// </summary>
        private void comboBoxLang_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the dialog's own texts change here; nothing is stored until OK, and Cancel
            // leaves the stored language as it was.
            UpdateTexts(comboBoxLang.SelectedIndex);
        }

        /// <summary>
        /// Synchronised reading records every device at once, so it starts only while all of
        /// them hold the same number of readings.
        /// </summary>
        private void checkBoxSync_CheckedChanged(object sender, EventArgs e)
        {
            // Each LE control counts its readings, with no data counted as 0, and more than one
            // distinct count blocks the mode. Example: counts 5, 5 and 0 give the set {5, 0}, two
            // values, so the box is unchecked again; counts 5 and 5, or no devices at all, pass.
            // Turning the mode off is never checked.
            if (checkBoxSync.Checked && form.GetLEControls().Select(c => c.ReturnData() == null ? 0 : c.ReturnData().data.Count).Distinct().Count() > 1)
            {
                Error.ShowMessage(MessageCode.WARNING_CANNOT_START_SYNC_READ_MODE);
                // Unchecking raises this handler again, but with Checked false the condition fails
                // at once, so it does not loop.
                checkBoxSync.Checked = false;
            }
        }

        private void checkBoxPortAuto_CheckedChanged(object sender, EventArgs e)
        {
            textBoxPorts.Enabled = !checkBoxPortAuto.Checked;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The LE set is checked first: a rejected set keeps the dialog open and saves nothing.
            LEParams par = new LEParams((ushort)leFields[0].Value, (ushort)leFields[1].Value, (ushort)leFields[2].Value,
                (ushort)leFields[3].Value, (ushort)leFields[4].Value, (ushort)leFields[5].Value);
            // validate returns VALIDATE_OK or a code naming a failed field or rule, which
            // ShowLeParamsError turns into a message. The ushort casts keep every value whole
            // because each field's maximum fits in a ushort.
            int res = LEParams.validate(par);
            if (res != LEParams.VALIDATE_OK)
            {
                ShowLeParamsError(res);
                return;
            }
            Preferences.Instance.setLeParams(par);

            Preferences.Instance.SetLogEnabler(checkBoxLog.Checked);
            Preferences.Instance.SetSoundEnabled(checkBoxSound.Checked);
            Preferences.Instance.setAutoUpdate(checkBoxAutoUpdate.Checked);
            Preferences.Instance.setLeFilter(checkBoxLeFilter.Checked);
            Preferences.Instance.SetSynchronizedReadDataMode(checkBoxSync.Checked);
            // True means comma, matching index 1 of the delimiter list.
            Preferences.Instance.setValueDelimiter(comboBoxDelimiter.SelectedIndex == 1);
            // The cast keeps the value since the field stops at 6.
            Preferences.Instance.SetReportPrecision((ushort)numericPrecision.Value);
            Preferences.Instance.SetAppendTab(checkBoxTab.Checked);
            Preferences.Instance.SetAppendEnter(checkBoxEnter.Checked);
            Preferences.Instance.SetAppendRight(checkBoxRight.Checked);
            Preferences.Instance.SetAppendDown(checkBoxDown.Checked);

            // Empty entries are dropped; setPortList ends every entry with ';'.
            List<String> ports = textBoxPorts.Text.Split(';').Select(s => s.Trim()).Where(s => s != "").ToList();
            // Compared against the stored values before the setters below overwrite them, so these
            // lines must stay above those calls. SequenceEqual is order-sensitive: text "COM3;
            // ;COM5 " becomes COM3, COM5 and equals a stored COM3, COM5, but "COM5;COM3" counts as
            // a change; stored empty entries are skipped so they never count as a difference.
            portChanged = checkBoxPortAuto.Checked != Preferences.Instance.getPortMode()
                || !ports.SequenceEqual(Preferences.Instance.getPortList().Where(s => s != ""));
            Preferences.Instance.setPortMode(checkBoxPortAuto.Checked);
            // The parsed list is stored even while automatic search is on and the text box is
            // disabled.
            Preferences.Instance.setPortList(ports);
            if (portChanged)
            {
                // Opens and closes dongle connections to match; the main window's count follows.
                LE.LEInterfaceBase.Instance().Usb_DeviceUpdate();
            }

            // Last, because it re-labels the main window.
            int lang = comboBoxLang.SelectedIndex;
            // SetLang runs only when the id changed, with the culture name from the same position
            // in Cultures, so id 2 stores "en-US".
            if (lang != Preferences.Instance.GetLangId())
                Preferences.Instance.SetLang(Cultures[lang], lang);
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Every stored option stays untouched, including a language only previewed in the
            // dialog.
            Close();
        }

        /// <summary>
        /// Names the field a validate code points at, with the rule when it links two fields.
        /// </summary>
        private void ShowLeParamsError(int code)
        {
            // field indexes leLabels and leFields; rule is a Texts row, with 0 meaning no second
            // line.
            int field;
            int rule = 0;
            switch (code)
            {
                case LEParams.VALIDATE_SCAN_INTERVAL_ERANGE: field = 0; break;
                case LEParams.VALIDATE_SCAN_WINDOW_ERANGE: field = 1; break;
                case LEParams.VALIDATE_SCAN_LIMITS: field = 1; rule = 21; break;
                case LEParams.VALIDATE_CONN_INTERVAL_MIN_ERANGE: field = 2; break;
                case LEParams.VALIDATE_CONN_INTERVAL_MAX_ERANGE: field = 3; break;
                case LEParams.VALIDATE_CONN_INTERVAL_LIMITS: field = 2; rule = 22; break;
                case LEParams.VALIDATE_CONN_TIMEOUT_ERANGE: field = 4; break;
                case LEParams.VALIDATE_CONN_LATENCY_ERANGE: field = 5; break;
                // Any other code is reported as the timeout rule on the timeout field.
                default: field = 4; rule = 23; break;
            }
            // In the language the dialog shows, which may not be saved yet.
            int lang = comboBoxLang.SelectedIndex;
            // The label text minus its trailing colon fills {0}. Example: VALIDATE_SCAN_LIMITS in
            // English reads "Wrong value: Scan window." and then, on a new line, "The scan window
            // cannot be larger than the scan interval."
            string text = String.Format(Texts[TEXT_WRONG_VALUE, lang], leLabels[field].Text.TrimEnd(':'));
            if (rule != 0)
                text += "\n" + Texts[rule, lang];
            Error.ShowError(text);
            // Focus moves to the field named in the message; the dialog stays open because
            // buttonOK_Click returns after this call.
            leFields[field].Focus();
        }

        /// <summary>
        /// lang must be 0 to 3, a column of Texts, and the row numbers here are fixed positions in
        /// that table. OK and the key names are not in the table and read the same in every
        /// language.
        /// </summary>
        private void UpdateTexts(int lang)
        {
            Text = Texts[0, lang];
            labelLang.Text = Texts[1, lang];
            checkBoxLog.Text = Texts[2, lang];
            checkBoxSound.Text = Texts[3, lang];
            checkBoxAutoUpdate.Text = Texts[4, lang];
            checkBoxLeFilter.Text = Texts[5, lang];
            checkBoxSync.Text = Texts[6, lang];
            labelDelimiter.Text = Texts[7, lang];
            labelPrecision.Text = Texts[8, lang];
            checkBoxPortAuto.Text = Texts[9, lang];
            labelPorts.Text = Texts[10, lang];
            groupBoxKeys.Text = Texts[11, lang];
            groupBoxLe.Text = Texts[12, lang];
            for (int i = 0; i < leLabels.Length; i++)
            {
                // Rows 13 to 18 follow the leLabels order, so i = 4 takes row 17, the timeout
                // label.
                leLabels[i].Text = Texts[13 + i, lang];
            }
            buttonCancel.Text = Texts[19, lang];
        }

        /// <summary>
        /// Builds and places the controls without language texts, which UpdateTexts fills
        /// afterwards; the LE fields are made in one loop with their bounds taken from the ranges
        /// table.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelLang = new Label();
            this.comboBoxLang = new ComboBox();
            this.checkBoxLog = new CheckBox();
            this.checkBoxSound = new CheckBox();
            this.checkBoxAutoUpdate = new CheckBox();
            this.checkBoxLeFilter = new CheckBox();
            this.checkBoxSync = new CheckBox();
            this.labelDelimiter = new Label();
            this.comboBoxDelimiter = new ComboBox();
            this.labelPrecision = new Label();
            this.numericPrecision = new NumericUpDown();
            this.checkBoxPortAuto = new CheckBox();
            this.labelPorts = new Label();
            this.textBoxPorts = new TextBox();
            this.groupBoxKeys = new GroupBox();
            this.checkBoxTab = new CheckBox();
            this.checkBoxEnter = new CheckBox();
            this.checkBoxRight = new CheckBox();
            this.checkBoxDown = new CheckBox();
            this.groupBoxLe = new GroupBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.groupBoxKeys.SuspendLayout();
            this.groupBoxLe.SuspendLayout();
            this.SuspendLayout();
            // 
            // language
            // 
            this.labelLang.Location = new Point(12, 15);
            this.labelLang.Size = new Size(200, 20);
            this.comboBoxLang.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxLang.Items.AddRange(new object[] { "Русский", "Українська", "English", "Deutsch" });
            this.comboBoxLang.Location = new Point(220, 12);
            this.comboBoxLang.Name = "comboBoxLang";
            this.comboBoxLang.Size = new Size(200, 21);
            // 
            // flags
            // 
            this.checkBoxLog.Location = new Point(12, 42);
            this.checkBoxLog.Name = "checkBoxLog";
            this.checkBoxLog.Size = new Size(408, 22);
            this.checkBoxSound.Location = new Point(12, 66);
            this.checkBoxSound.Name = "checkBoxSound";
            this.checkBoxSound.Size = new Size(408, 22);
            this.checkBoxAutoUpdate.Location = new Point(12, 90);
            this.checkBoxAutoUpdate.Name = "checkBoxAutoUpdate";
            this.checkBoxAutoUpdate.Size = new Size(408, 22);
            this.checkBoxLeFilter.Location = new Point(12, 114);
            this.checkBoxLeFilter.Name = "checkBoxLeFilter";
            this.checkBoxLeFilter.Size = new Size(408, 22);
            this.checkBoxSync.Location = new Point(12, 138);
            this.checkBoxSync.Name = "checkBoxSync";
            this.checkBoxSync.Size = new Size(408, 22);
            // 
            // value format
            // 
            this.labelDelimiter.Location = new Point(12, 171);
            this.labelDelimiter.Size = new Size(200, 20);
            this.comboBoxDelimiter.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxDelimiter.Items.AddRange(new object[] { ". (1.5)", ", (1,5)" });
            this.comboBoxDelimiter.Location = new Point(220, 168);
            this.comboBoxDelimiter.Name = "comboBoxDelimiter";
            this.comboBoxDelimiter.Size = new Size(80, 21);
            this.labelPrecision.Location = new Point(12, 199);
            this.labelPrecision.Size = new Size(200, 20);
            this.numericPrecision.Location = new Point(220, 196);
            this.numericPrecision.Maximum = 6;
            this.numericPrecision.Name = "numericPrecision";
            this.numericPrecision.Size = new Size(60, 20);
            // 
            // ports
            // 
            this.checkBoxPortAuto.Location = new Point(12, 226);
            this.checkBoxPortAuto.Name = "checkBoxPortAuto";
            this.checkBoxPortAuto.Size = new Size(408, 22);
            this.checkBoxPortAuto.CheckedChanged += new EventHandler(this.checkBoxPortAuto_CheckedChanged);
            this.labelPorts.Location = new Point(12, 255);
            this.labelPorts.Size = new Size(200, 20);
            this.textBoxPorts.Location = new Point(220, 252);
            this.textBoxPorts.Name = "textBoxPorts";
            this.textBoxPorts.Size = new Size(200, 20);
            // 
            // groupBoxKeys
            // 
            this.checkBoxTab.Location = new Point(10, 20);
            this.checkBoxTab.Name = "checkBoxTab";
            this.checkBoxTab.Size = new Size(90, 22);
            this.checkBoxTab.Text = "Tab";
            this.checkBoxEnter.Location = new Point(110, 20);
            this.checkBoxEnter.Name = "checkBoxEnter";
            this.checkBoxEnter.Size = new Size(90, 22);
            this.checkBoxEnter.Text = "Enter";
            this.checkBoxRight.Location = new Point(210, 20);
            this.checkBoxRight.Name = "checkBoxRight";
            this.checkBoxRight.Size = new Size(90, 22);
            this.checkBoxRight.Text = "→";
            this.checkBoxDown.Location = new Point(310, 20);
            this.checkBoxDown.Name = "checkBoxDown";
            this.checkBoxDown.Size = new Size(90, 22);
            this.checkBoxDown.Text = "↓";
            this.groupBoxKeys.Controls.Add(this.checkBoxTab);
            this.groupBoxKeys.Controls.Add(this.checkBoxEnter);
            this.groupBoxKeys.Controls.Add(this.checkBoxRight);
            this.groupBoxKeys.Controls.Add(this.checkBoxDown);
            this.groupBoxKeys.Location = new Point(12, 282);
            this.groupBoxKeys.Size = new Size(408, 50);
            // 
            // groupBoxLe: the fields' bounds are the ranges LEParams.validate allows; the rules
            // between fields are left to validate.
            // 
            int[,] ranges = { { 4, 0x4000 }, { 4, 0x4000 }, { 6, 0x0C80 }, { 6, 0x0C80 }, { 10, 0x0C80 }, { 0, 500 } };
            string[] names = { "numericScanInterval", "numericScanWindow", "numericConnIntervalMin", "numericConnIntervalMax", "numericTimeout", "numericLatency" };
            this.leLabels = new Label[6];
            this.leFields = new NumericUpDown[6];
            for (int i = 0; i < 6; i++)
            {
                this.leLabels[i] = new Label();
                this.leLabels[i].Location = new Point(10, 23 + i * 26);
                this.leLabels[i].Size = new Size(200, 20);
                this.leFields[i] = new NumericUpDown();
                this.leFields[i].Minimum = ranges[i, 0];
                this.leFields[i].Maximum = ranges[i, 1];
                this.leFields[i].Location = new Point(208, 20 + i * 26);
                this.leFields[i].Name = names[i];
                this.leFields[i].Size = new Size(80, 20);
                this.groupBoxLe.Controls.Add(this.leLabels[i]);
                this.groupBoxLe.Controls.Add(this.leFields[i]);
            }
            this.groupBoxLe.Location = new Point(12, 340);
            this.groupBoxLe.Size = new Size(408, 180);
            // 
            // buttons
            // 
            this.buttonOK.Location = new Point(264, 532);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 25);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.Location = new Point(345, 532);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // SettingsDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(432, 569);
            this.Controls.Add(this.labelLang);
            this.Controls.Add(this.comboBoxLang);
            this.Controls.Add(this.checkBoxLog);
            this.Controls.Add(this.checkBoxSound);
            this.Controls.Add(this.checkBoxAutoUpdate);
            this.Controls.Add(this.checkBoxLeFilter);
            this.Controls.Add(this.checkBoxSync);
            this.Controls.Add(this.labelDelimiter);
            this.Controls.Add(this.comboBoxDelimiter);
            this.Controls.Add(this.labelPrecision);
            this.Controls.Add(this.numericPrecision);
            this.Controls.Add(this.checkBoxPortAuto);
            this.Controls.Add(this.labelPorts);
            this.Controls.Add(this.textBoxPorts);
            this.Controls.Add(this.groupBoxKeys);
            this.Controls.Add(this.groupBoxLe);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.groupBoxKeys.ResumeLayout(false);
            this.groupBoxLe.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
