/*
 * Shows one wireless instrument whose values arrive through LEInterfaceBase.Instance(), which
 * calls DataArrived for the device's mac on its own thread. Each value is passed to NewValue on
 * the control's thread and kept in current, which is then shown. A reading is recorded only when
 * Trigger runs, either from a value flagged fButtonPressed or from an indicator click relayed by
 * the main window. In synchronized mode a trigger records the current value of every wireless
 * control at once. A 500 ms timer polls the connection state, and edits to the name, serial and
 * operator boxes are written back to the known-device list in Preferences.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using CYVATRA.Data;
using CYVATRA.LE;

namespace CYVATRA.DeviceUI
{
    /// <summary>
    /// One connected wireless instrument: its state, current value and recorded readings.
    /// </summary>
    public class LEControl : BaseControl
    {
        // Rows follow the language ids: Russian, Ukrainian, English, German.
        private static readonly string[,] Texts = {
            { "Подключено", "Підключено", "Connected", "Verbunden" },
            { "Подключение...", "Підключення...", "Connecting...", "Verbindung..." },
            { "Нет соединения", "Немає з'єднання", "Not connected", "Nicht verbunden" },
            { "Название:", "Назва:", "Name:", "Name:" },
            { "Серийный №:", "Серійний №:", "Serial no.:", "Seriennr.:" },
            { "Оператор:", "Оператор:", "Operator:", "Bediener:" },
        };

        private MainForm form;
        /// <summary>
        /// Passed to startAcquisition, so changing it only takes effect after acquisition is
        /// restarted.
        /// </summary>
        private bool isAdvertise;
        /// <summary>
        /// Latest value received; it stays null until the first one arrives, and RecordCurrent
        /// records nothing before then.
        /// </summary>
        private ParseResult current;
        /// <summary>
        /// Family of the last value shown, starting at 0; the picture and name are refreshed only
        /// when it changes.
        /// </summary>
        private uint family;
        private BindingList<DataItem> data = new BindingList<DataItem>();

        private PictureBox devImage;
        private Label devName;
        private Label devAddress;
        private Label devState;
        private Label devValue;
        private Label labelName;
        private Label labelSerial;
        private Label labelOperator;
        private TextBox textBoxName;
        private TextBox textBoxSerial;
        private TextBox textBoxOperator;
        private Button buttonClose;
        private DataGridView dataGridView1;
        private Timer timerState;

        public LEControl(DeviceDb.DeviceType dType, MainForm form)
        {
            this.form = form;
            device = new DeviceDb.Device(dType);
            InitializeComponent();

            devAddress.Text = dType.mac;
            // Family 0 gives the name shown before any value arrives.
            devName.Text = LEDevice.getDeviceName(0);
            textBoxName.Text = dType.Name;
            textBoxSerial.Text = dType.SerialNumber;
            textBoxOperator.Text = dType.OperatorName;
            // Subscribed after the fields are filled, so filling them stores nothing.
            textBoxName.TextChanged += new EventHandler(DeviceFieldChanged);
            textBoxSerial.TextChanged += new EventHandler(DeviceFieldChanged);
            textBoxOperator.TextChanged += new EventHandler(DeviceFieldChanged);
            dataGridView1.DataSource = data;
            UpdateTexts();

            // The scan panel's auto-connect reads the known list.
            Preferences.Instance.AddKnownDevice(dType);
            // Paired with UnregisterIndicatorCallback in DisposeControl.
            form.RegisterIndicatorCallback(IndicatorClicked);

            // Read before StartAcquisition, which passes it on.
            isAdvertise = Preferences.Instance.getAdvMode();
            StartAcquisition();
        }

        public string GetAddress()
        {
            return device.type.mac;
        }

        private void StartAcquisition()
        {
            LEInterfaceBase.Instance().startAcquisition(device.type.mac, device.type.addrType, DataArrived, isAdvertise);
        }

        /// <summary>
        /// The dongle list changed: acquisition starts again on the connection that now has room.
        /// </summary>
        public void usbInterfaceChanged()
        {
            // Stopped first so the mac is not acquired twice when it restarts.
            LEInterfaceBase.Instance().stopAcquisition(device.type.mac);
            StartAcquisition();
        }

        public void advModeChanged(bool enabled)
        {
            // Set before StartAcquisition reads it.
            isAdvertise = enabled;
            LEInterfaceBase.Instance().stopAcquisition(device.type.mac);
            StartAcquisition();
        }

        /// <summary>
        /// Called from the dongle's worker thread for every value the device sends.
        /// </summary>
        private void DataArrived(String mac, ParseResult res)
        {
            ThreadSafeDelegate(delegate { NewValue(res); });
        }

        internal void NewValue(ParseResult res)
        {
            current = res;
            // The null check loads the image on the first value even when its family equals the
            // initial 0.
            if (family != res.family || devImage.Image == null)
            {
                family = res.family;
                devImage.Image = LEDevice.getDeviceImage(family);
                devName.Text = LEDevice.getDeviceName(family);
            }
            // Precision comes from each value's family and type, so a change of reading type
            // changes the shown digits.
            devValue.Text = FormatValue(res.measurement, LEDevice.getDevicePrecision(res.family, res.type)) + " " + UnitOf(res);

            // LEDevice.NotifyData marks a triggered reading with fButtonPressed.
            if (res.fButtonPressed)
            {
                Trigger();
            }
        }

        private void IndicatorClicked(String mac)
        {
            // An empty mac triggers every registered control; otherwise only the control with that
            // address records.
            if (mac == "" || mac == device.type.mac)
            {
                Trigger();
            }
        }

        private void Trigger()
        {
            if (Preferences.Instance.GetSynchronizedReadDataMode())
            {
                // This control is in the list too, so every wireless control records its own
                // current value.
                foreach (LEControl c in form.GetLEControls())
                {
                    c.RecordCurrent();
                }
            }
            else
            {
                RecordCurrent();
            }
        }

        internal void RecordCurrent()
        {
            if (current == null)
                return;

            int precision = LEDevice.getDevicePrecision(current.family, current.type);
            // Stored on the device type so the Measurement built by ReturnData carries the last
            // precision used.
            device.type.precision = precision;
            data.Add(new DataItem(current.measurement, precision, UnitOf(current)));

            if (Preferences.Instance.GetSoundEnabler())
            {
                SystemSounds.Beep.Play();
            }
            // When another program has the focus, the value is typed into it as keystrokes.
            if (!IsApplicationActive())
            {
                SendKeys.Send(FormatValue(current.measurement, precision) + ScannerSuffix());
            }
        }

        private static bool IsApplicationActive()
        {
            try
            {
                // Any exception, such as a missing user32, makes this return true, so no
                // keystrokes are sent.
                return Preferences.ApplicationIsActivated();
            }
            catch (Exception)
            {
                // No user32 on this host: the program counts as the active one.
                return true;
            }
        }

        private static string ScannerSuffix()
        {
            // Keys are added in a fixed order: with Tab and Enter both on, the value is followed
            // by {TAB}{ENTER}.
            string keys = "";
            if (Preferences.Instance.GetAppendTab()) keys += "{TAB}";
            if (Preferences.Instance.GetAppendEnter()) keys += "{ENTER}";
            if (Preferences.Instance.GetAppendRight()) keys += "{RIGHT}";
            if (Preferences.Instance.GetAppendDown()) keys += "{DOWN}";
            return keys;
        }

        public void ClearData()
        {
            // Clearing the bound list empties the grid, and ReturnData then returns null.
            data.Clear();
        }

        public override DataGridView ReturnDataGrid()
        {
            return dataGridView1;
        }

        public override Measurement ReturnData()
        {
            if (data.Count == 0)
                return null;
            return new Measurement(data, device);
        }

        public override void DisposeControl()
        {
            // Stopped so the tick no longer polls the interface for a device that has gone.
            timerState.Stop();
            // Stops indicator clicks from reaching a control that has been closed.
            form.UnregisterIndicatorCallback(IndicatorClicked);
            LEInterfaceBase.Instance().stopAcquisition(device.type.mac);
        }

        private void UpdateTexts()
        {
            int lang = Preferences.Instance.GetLangId();
            labelName.Text = Texts[3, lang];
            labelSerial.Text = Texts[4, lang];
            labelOperator.Text = Texts[5, lang];

            // Not connected unless a check below says otherwise; connected is tested before
            // connecting.
            int state = 2;
            if (LEInterfaceBase.Instance().isConnected(device.type.mac))
                state = 0;
            else if (LEInterfaceBase.Instance().isConnecting(device.type.mac))
                state = 1;
            devState.Text = Texts[state, lang];
        }

        private void timerState_Tick(object sender, EventArgs e)
        {
            UpdateTexts();
        }

        private void DeviceFieldChanged(object sender, EventArgs e)
        {
            // All three fields are copied on any edit, so the stored entry always matches the
            // boxes.
            device.type.Name = textBoxName.Text;
            device.type.SerialNumber = textBoxSerial.Text;
            device.type.OperatorName = textBoxOperator.Text;
            Preferences.Instance.UpdateKnownDevice(device.type);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Tag must hold an int, or the cast throws.
            form.CloseControl((int)Tag);
        }

        /// <summary>
        /// The timer starts inside this method, so its ticks read device, which the constructor
        /// sets before calling it.
        /// </summary>
        private void InitializeComponent()
        {
            this.devImage = new PictureBox();
            this.devName = new Label();
            this.devAddress = new Label();
            this.devState = new Label();
            this.devValue = new Label();
            this.labelName = new Label();
            this.labelSerial = new Label();
            this.labelOperator = new Label();
            this.textBoxName = new TextBox();
            this.textBoxSerial = new TextBox();
            this.textBoxOperator = new TextBox();
            this.buttonClose = new Button();
            this.dataGridView1 = new DataGridView();
            this.timerState = new Timer();
            ((ISupportInitialize)(this.devImage)).BeginInit();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // devImage
            // 
            this.devImage.Location = new Point(5, 5);
            this.devImage.Name = "devImage";
            this.devImage.Size = new Size(48, 48);
            this.devImage.SizeMode = PictureBoxSizeMode.StretchImage;
            // 
            // devName
            // 
            // Ends before buttonClose (x=245), so a long family name does not cover it.
            this.devName.Size = new Size(180, 16);
            this.devName.AutoEllipsis = true;
            this.devName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            this.devName.Location = new Point(60, 5);
            this.devName.Name = "devName";
            // 
            // devAddress
            // 
            this.devAddress.AutoSize = true;
            this.devAddress.Location = new Point(60, 22);
            this.devAddress.Name = "devAddress";
            // 
            // devState
            // 
            this.devState.AutoSize = true;
            this.devState.Location = new Point(60, 38);
            this.devState.Name = "devState";
            // 
            // devValue
            // 
            this.devValue.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold);
            this.devValue.Location = new Point(5, 60);
            this.devValue.Name = "devValue";
            this.devValue.Size = new Size(260, 35);
            this.devValue.Text = "---";
            // 
            // device fields
            // 
            this.labelName.Location = new Point(5, 100);
            this.labelName.Size = new Size(80, 20);
            this.textBoxName.Location = new Point(90, 98);
            this.textBoxName.Size = new Size(175, 20);
            this.labelSerial.Location = new Point(5, 125);
            this.labelSerial.Size = new Size(80, 20);
            this.textBoxSerial.Location = new Point(90, 123);
            this.textBoxSerial.Size = new Size(175, 20);
            this.labelOperator.Location = new Point(5, 150);
            this.labelOperator.Size = new Size(80, 20);
            this.textBoxOperator.Location = new Point(90, 148);
            this.textBoxOperator.Size = new Size(175, 20);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new Point(245, 3);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(22, 22);
            this.buttonClose.Text = "X";
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.Location = new Point(275, 5);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new Size(300, 170);
            this.dataGridView1.ColumnAdded += new DataGridViewColumnEventHandler(this.dataGridView1_ColumnAdded);
            // 
            // timerState
            // 
            this.timerState.Interval = 500;
            this.timerState.Tick += new EventHandler(this.timerState_Tick);
            this.timerState.Start();
            // 
            // LEControl
            // 
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.devImage);
            this.Controls.Add(this.devName);
            this.Controls.Add(this.devAddress);
            this.Controls.Add(this.devState);
            this.Controls.Add(this.devValue);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelSerial);
            this.Controls.Add(this.textBoxSerial);
            this.Controls.Add(this.labelOperator);
            this.Controls.Add(this.textBoxOperator);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.dataGridView1);
            this.Name = "LEControl";
            this.Size = new Size(582, 182);
            ((ISupportInitialize)(this.devImage)).EndInit();
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
