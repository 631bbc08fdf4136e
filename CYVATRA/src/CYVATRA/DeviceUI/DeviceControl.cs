/*
 * Reads a wired instrument over a serial port and shows each accepted reading as the current value
 * and as a row in dataGridView1. The Start button switches between StartReading and StopReading.
 * Whether port is null is the only state that tells the two apart, and it drives both the button
 * text and whether comboPort is enabled. Text arrives on the port's thread in port_DataReceived
 * and is cut into whole lines. Each line goes through LineReceived to the parser, and accepted
 * results reach Record through ThreadSafeDelegate. ReturnData wraps the recorded list and the
 * device built in the constructor into a Measurement.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using CYVATRA.Data;
using CYVATRA.LE;
using CYVATRA.LE.Parser;

namespace CYVATRA.DeviceUI
{
    /// <summary>
    /// One wired instrument on a serial port: its kind, port, current value and recorded readings.
    /// </summary>
    public class DeviceControl : BaseControl
    {
        // Rows follow the language ids: Russian, Ukrainian, English, German.
        private static readonly string[,] Texts = {
            { "Старт", "Старт", "Start", "Start" },
            { "Стоп", "Стоп", "Stop", "Stopp" },
            { "Порт:", "Порт:", "Port:", "Port:" },
        };

        /// <summary>
        /// Only used to ask the main window to close this control.
        /// </summary>
        private MainForm form;
        // Set only while the port is open and read.
        private StandartComm port;
        // Text received after the last line end, kept until the rest of the line arrives.
        private string received = "";
        /// <summary>
        /// Besides parsing lines, this instance is the lock object that guards received in
        /// port_DataReceived.
        /// </summary>
        private ParserShccTv parser = new ParserShccTv();
        /// <summary>
        /// Bound to dataGridView1 in the constructor, so every Record adds a visible row.
        /// </summary>
        private BindingList<DataItem> data = new BindingList<DataItem>();

        private Label devName;
        private Label labelPort;
        private ComboBox comboPort;
        private Button buttonStart;
        private Label devValue;
        private Button buttonClose;
        private DataGridView dataGridView1;

        /// <summary>
        /// Opens nothing: a control refused by the licence check is only disposed.
        /// </summary>
        public DeviceControl(int devType, int metric, MainForm form)
        {
            this.form = form;
            // The device type is built from devType and metric; GetKindName and Record read it
            // later through device.type.
            device = new DeviceDb.Device(new DeviceDb.DeviceType(devType, metric));
            // Must run before the lines below, because it creates devName, comboPort and the grid
            // they use.
            InitializeComponent();

            devName.Text = GetKindName();
            updatePortNames(comboPort);
            // With no ports listed nothing is selected, but the DropDown style still lets a name
            // be typed.
            if (comboPort.Items.Count > 0)
                comboPort.SelectedIndex = 0;
            dataGridView1.DataSource = data;
            UpdateTexts();
        }

        /// <summary>
        /// The kind's name from the DV table in the current language.
        /// </summary>
        protected virtual string GetKindName()
        {
            int metric = device.type.metric;
            // The metric is 1-based: metric 3 reads column index 2, and anything outside 1..16
            // gets no table entry.
            if (metric < 1 || metric > 16)
                return "";
            return DV[Preferences.Instance.GetLangId(), metric - 1];
        }

        private void StartReading()
        {
            // Kept in a local until it is known to be open, so a failed attempt never leaves port
            // non-null.
            StandartComm comm = new StandartComm();
            try
            {
                comm.PortName = comboPort.Text;
                // Shows its own message when the port does not open.
                comm.StartReading();
            }
            catch (Exception ex)
            {
                // Exceptions are only shown; whether the port opened is decided by IsOpen below.
                Error.ShowError(ex.Message);
            }
            if (!comm.IsOpen)
            {
                comm.Dispose();
                return;
            }
            // Assigned before UpdateTexts so the button turns to Stop and the port list is locked.
            port = comm;
            port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
            UpdateTexts();
        }

        private void StopReading()
        {
            if (port == null)
                return;
            // Unsubscribed before stopping so no more text is appended once the port closes.
            port.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived);
            port.StopReading();
            port = null;
            // Drops any partial line, so the next session does not glue old bytes onto its first
            // line.
            received = "";
            UpdateTexts();
        }

        /// <summary>
        /// Called from the port's worker thread; the text is split into lines.
        /// </summary>
        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            string[] lines;
            lock (parser)
            {
                try
                {
                    // A closed port throws here, and the early return leaves received untouched.
                    received += ((SerialPort)sender).ReadExisting();
                }
                catch (Exception)
                {
                    // The port was closed meanwhile.
                    return;
                }
                lines = received.Split('\n');
                // The last piece has no line end yet and is kept for the next call. For example,
                // "12.3\n4" yields the line "12.3" and keeps "4"; text ending in '\n' keeps an
                // empty piece.
                received = lines[lines.Length - 1];
            }
            // The last element is skipped because it is the partial line kept above, and lines are
            // handed on outside the lock.
            for (int i = 0; i < lines.Length - 1; i++)
            {
                LineReceived(lines[i]);
            }
        }

        /// <summary>
        /// One text line from the instrument; a line the parser accepts is recorded.
        /// </summary>
        internal void LineReceived(string line)
        {
            // Trim removes a trailing '\r' and spaces before the ASCII bytes go to the parser.
            byte[] bytes = Encoding.ASCII.GetBytes(line.Trim());
            ParseResult res = parser.parseData(bytes, bytes.Length, false);
            // A null result means the parser rejected the line, and nothing is recorded.
            if (res == null)
                return;
            // Record changes data and devValue, which are bound to controls, so it goes through
            // ThreadSafeDelegate rather than running on the port's thread.
            ThreadSafeDelegate(delegate { Record(res); });
        }

        private void Record(ParseResult res)
        {
            string unit = UnitOf(res);
            // The same precision is used for the stored item and the displayed text, so both
            // agree.
            int precision = device.type.precision;
            data.Add(new DataItem(res.measurement, precision, unit));
            devValue.Text = FormatValue(res.measurement, precision) + " " + unit;
        }

        public override DataGridView ReturnDataGrid()
        {
            return dataGridView1;
        }

        public override Measurement ReturnData()
        {
            // No readings gives null instead of an empty Measurement.
            if (data.Count == 0)
                return null;
            return new Measurement(data, device);
        }

        public override void DisposeControl()
        {
            // Closes the port if one is open; when none is, StopReading returns at once.
            StopReading();
        }

        private void UpdateTexts()
        {
            int lang = Preferences.Instance.GetLangId();
            labelPort.Text = Texts[2, lang];
            // Row 0 (Start) when idle, row 1 (Stop) while reading.
            buttonStart.Text = Texts[port == null ? 0 : 1, lang];
            // The port cannot be changed while it is being read.
            comboPort.Enabled = port == null;
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            if (port == null)
                StartReading();
            else
                StopReading();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Tag must hold an int, or the cast throws.
            form.CloseControl((int)Tag);
        }

        /// <summary>
        /// Creates and places the child controls; the grid's BeginInit and EndInit bracket its
        /// setup.
        /// </summary>
        private void InitializeComponent()
        {
            this.devName = new Label();
            this.labelPort = new Label();
            this.comboPort = new ComboBox();
            this.buttonStart = new Button();
            this.devValue = new Label();
            this.buttonClose = new Button();
            this.dataGridView1 = new DataGridView();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // devName
            // 
            this.devName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            this.devName.Location = new Point(5, 5);
            this.devName.Name = "devName";
            this.devName.Size = new Size(235, 34);
            // 
            // labelPort
            // 
            this.labelPort.Location = new Point(5, 45);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new Size(45, 20);
            // 
            // comboPort
            // 
            // DropDown, so a port the list does not hold can be typed.
            this.comboPort.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboPort.Location = new Point(55, 42);
            this.comboPort.Name = "comboPort";
            this.comboPort.Size = new Size(115, 21);
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new Point(175, 41);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new Size(90, 23);
            this.buttonStart.Click += new EventHandler(this.buttonStart_Click);
            // 
            // devValue
            // 
            this.devValue.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold);
            this.devValue.Location = new Point(5, 80);
            this.devValue.Name = "devValue";
            this.devValue.Size = new Size(260, 35);
            this.devValue.Text = "---";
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
            // DeviceControl
            // 
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.devName);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.comboPort);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.devValue);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.dataGridView1);
            this.Name = "DeviceControl";
            this.Size = new Size(582, 182);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
