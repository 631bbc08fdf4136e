/*
 * Lists the 16 wired instrument kinds from the DV table plus the USB ADC entry, keeping a parallel
 * list of kind numbers. Double-clicking or OK passes the selected kind to the main window's
 * AddControl and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CYVATRA.DeviceUI;

namespace CYVATRA.Dialogs
{
    /// <summary>
    /// Lists the wired instrument kinds; the one chosen is added to the main window.
    /// </summary>
    public class DeviceSelection : Form
    {
        // Rows follow the language ids: Russian, Ukrainian, English, German.
        private static readonly string[,] Texts = {
            { "Выбор устройства", "Вибір пристрою", "Device selection", "Geräteauswahl" },
            { "Отмена", "Скасувати", "Cancel", "Abbrechen" },
        };

        private MainForm form;
        // The kind of each list entry, in the list's order.
        private List<int> kinds = new List<int>();

        private ListBox listDevices;
        private Button buttonOk;
        private Button buttonCancel;

        public DeviceSelection(MainForm form)
        {
            this.form = form;
            InitializeComponent();

            int lang = Preferences.Instance.GetLangId();
            Text = Texts[0, lang];
            buttonCancel.Text = Texts[1, lang];

            // The kind is the position in the DV table + 1, so the 9th is DeviceType.BCI.
            using (BaseControl names = new BaseControl())
            {
                for (int i = 0; i < 16; i++)
                {
                    listDevices.Items.Add(names.DV[lang, i]);
                    // Index 2 of the list gives kind 3, matching the metric - 1 lookup in
                    // DeviceControl.
                    kinds.Add(i + 1);
                }
            }
            listDevices.Items.Add(DeviceUI.MetalIndicator.UsbAdc.GetAdcName());
            // The last entry uses a kind constant of its own instead of a table position.
            kinds.Add(DeviceDb.DeviceType.UsbAdc);
            listDevices.SelectedIndex = 0;
        }

        private void AddSelected()
        {
            // Nothing is added while no entry is selected.
            if (listDevices.SelectedIndex < 0)
                return;
            // A refused device (licence) is reported by the main window; the dialog closes anyway.
            if (form.AddControl(kinds[listDevices.SelectedIndex]))
                DialogResult = DialogResult.OK;
            // Reached on both outcomes; when AddControl returns false, DialogResult is left unset.
            Close();
        }

        private void listDevices_DoubleClick(object sender, EventArgs e)
        {
            AddSelected();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            AddSelected();
        }

        private void InitializeComponent()
        {
            this.listDevices = new ListBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // listDevices
            // 
            this.listDevices.Location = new Point(10, 10);
            this.listDevices.Name = "listDevices";
            this.listDevices.Size = new Size(300, 250);
            this.listDevices.DoubleClick += new EventHandler(this.listDevices_DoubleClick);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new Point(130, 270);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(85, 23);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(225, 270);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(85, 23);
            // 
            // DeviceSelection
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(320, 303);
            this.Controls.Add(this.listDevices);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceSelection";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
