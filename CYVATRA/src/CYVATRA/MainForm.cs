using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.Diagnostics;

using CYVATRA.Data;
using CYVATRA.DeviceUI;
using CYVATRA.Dialogs;
using CYVATRA.Settings;
using CYVATRA.LE;
using System.Threading;
using System.Globalization;
using System.Resources;

using AutoUpdaterDotNET;

using MessageCode = CYVATRA.Dialogs.Messages.MessageCode;

namespace CYVATRA
{
    /// <summary>
    /// MainForm Class of the main Window for the Device-Application
    /// </summary>
    public partial class MainForm : Form
    {
        bool updatesChecked = false;
        public int controlsCount = 0;
        int H = 90;


        List<UserControl> masUC = new List<UserControl>();

        /// log file stream
        FileStream ostrm;

        /// writer for log
        StreamWriter writer;

        /// advanced mode
        bool advMode;

        /// parameter for logging
        bool _logEnabled = false;
        bool _logToFile = true;


        #region Win32 API Calls
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool AllocConsole();

        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool FreeConsole();
        #endregion


        /// MainForm Constructor
        public MainForm()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();

            //
            // Register USB-Device notification in order to handle usb devices changed.
            //
            UsbNotification.RegisterUsbDeviceNotification(this.Handle);

            //
            // Register LE dongle notification in order to handle usb devices changed.
            //
            LEInterfaceBase.Instance().UsbNotifyHandler += new LEInterfaceBase.UsbNotify ( updatePorts );

            // Setting Checked here raises CheckedChanged, which saves the settings.
            checkBoxAutoSync.Checked = Settings.Settings.Default.AutoSync;

            //
            // Register update form & update controls.
            //
            AutoUpdater.CheckForUpdateEvent += AutoUpdaterOnCheckForUpdateEvent;

            //
            // Restore States from Settings.
            //
			if (Preferences.Instance.getAdvMode())
			{
				// Setting Checked raises CheckedChanged, whose handler stores the advanced mode
				// again.
				checkBoxEnergySaving.Checked = true;
				advMode = true;
			}

            // Logging is decided once at start; later changes to the preference take effect on the
            // next launch.
            _logEnabled = Preferences.Instance.GetLogEnabler();

            ///
            /// Hide update progress indication.
            ///
            toolStripStatusLabelAction.Visible = false;
            toolStripProgress.Visible = false;

            //
            // If Logging enabled, enable Debug.Trace() writing log file or console
            //
            if (_logEnabled)
            {
                if (!_logToFile)
                {
                    AllocConsole();
                    TextWriterTraceListener myWriter = new TextWriterTraceListener(Console.Out);
                    Debug.Listeners.Add(myWriter);
                }
                else
                {
                    TextWriter temp = Console.Out;
                    try
                    {
                        // The log file is created in the current directory with a timestamp in its
                        // name. If it cannot be opened, only the console gets the message and no
                        // listener is added.
                        ostrm = new FileStream(Directory.GetCurrentDirectory() + "\\log-" + Utils.getTimestamp().ToString() + ".txt", FileMode.Create, FileAccess.Write);
                        TextWriterTraceListener myWriter = new TextWriterTraceListener(ostrm);
                        Debug.Listeners.Add(myWriter);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Cannot open log file for writing");
                        Console.WriteLine(ex.Message);
                    }
                }
            }

            // Culture and resources are re-applied on every language change raised by Lang.
            Lang.Instance.LangChanged += new LangEventHandler(sender_LangChanged);
            isFirstLaunch = Preferences.Instance.IsFirstLaunch();

            Preferences.Instance.ListenerAdvMode += advModeChangedListener;
            Preferences.Instance.ListenerLeParams += leParamsChangedListener;
        }
        bool isFirstLaunch = true;
        /// <summary>
        /// Actions to perform after the main window has been shown
        /// </summary>
        private void MainFormShown(object sender, EventArgs e)
        {
			// On later launches, the devices saved when the form closed are re-added. The saved
			// list is then cleared, so the next close does not append to it.
			if (!isFirstLaunch)
			{
				Preferences.Instance.InitLang();
                updatePorts();
				List<DeviceDb.DeviceType> selectedDevices = null;
				selectedDevices = Preferences.Instance.GetSelectedDevices();
				if(selectedDevices != null)
				{
					foreach (DeviceDb.DeviceType dev in selectedDevices) {
						AddDevice(dev);
					}
					Preferences.Instance.ClearSelectedDevices();
				}
				
			}
			else
			{
                // The form is disabled on first launch so the settings dialog is the only input
                // until it closes.
                this.Enabled = false;
				//
				// Show Language Dialog, if shown for the first time.
				//
				ShowLangDialog();
                this.Enabled = true;

                //
                // Update Port indication.
                //
                updatePorts();
            }
            // A valid license hides the register menu item; the item is not shown again during
            // this session.
            if (Preferences.Instance.getLicenseState() == QLicense.LicenseStatus.VALID)
            {
                registerToolStripMenuItem.Visible = false;
            }
            scanPanel1.SetParent(this);
        }

        /// <summary>
        /// This method processes certain Windows messages
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            switch (m.Msg)
            {
                ///
                /// dongle device change message.
                ///
                case Constants.WM_DEVICECHANGE:
                    switch (((int)m.WParam))
                    {
                        case Constants.DBT_DEVICEREMOVECOMPLETE:
                            CYVATRA.LE.LEInterfaceBase.Instance().Usb_DeviceUpdate();
                            break;
                        case Constants.DBT_DEVICEARRIVAL:
                            CYVATRA.LE.LEInterfaceBase.Instance().Usb_DeviceUpdate();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Updates ports status. Assigns colors for connected / disconnected ports.
        /// </summary>
        private void updatePorts()
        {
            int cnt = CYVATRA.LE.LEInterfaceBase.Instance().GetDonglesCount();
            if(cnt > 0)
            {
                labelNoDongle.Visible = false;
            }
            else
            {
                labelNoDongle.Visible = true;
            }
            toolStripStatusLabelPort1.Text = "USB: " + cnt.ToString();
            scanPanel1.SetUsbPresent(cnt > 0);

            // masUC holds exactly controlsCount entries, in the order they were added. Only
            // controls whose exact type is LEControl are told about the change; subclasses are
            // skipped.
            for (int i = 0; i < controlsCount; i++)
            {
                BaseControl baseControl = (BaseControl)masUC[i];
                if (baseControl.GetType() == typeof(LEControl))
                {
					((LEControl)baseControl).usbInterfaceChanged();
                }
            }

        }

        /// <summary>
        /// show language dialog, localize controls.
        /// </summary>
        private bool ShowLangDialog()
        {
            var p = new SettingsDialog(this) { Owner = this };
            p.ShowDialog();

            // Load has already tried an update check. updatesChecked is set only when the license
            // and preferences allow it, so otherwise every dialog close tries again.
            if (!updatesChecked)
				checkForUpdates();

			// The LE filter is pushed again in case the dialog changed it.
			var filter = Preferences.Instance.getLeFilter();
            CYVATRA.LE.LEInterfaceBase.Instance().setLeFilter(filter);
			// The caller in this form ignores the result.
			return p.portChanged;
        }


        /// <summary>
        /// sender of Language event
        /// </summary>
        private void sender_LangChanged(object sender, LangEventArgs e)
        {
            string lang = Preferences.Instance.GetLangStr();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(lang);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);

            //
            // void flicker while resources are changed.
            //
            SuspendLayout();

            //
            // Restore UI resources
            //
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            var ci = new CultureInfo(lang);

            // Menu items are not in the Controls tree, so their texts are looked up by name. Only
            // top-level items and their direct drop-down items are covered. A missing resource
            // leaves the text unchanged.
            foreach (ToolStripMenuItem t in menuStrip1.Items)
            {
                var res = resources.GetString(t.Name + ".Text", ci);
                if (res != null)
                    t.Text = res;

                foreach (ToolStripItem s in t.DropDownItems)
                {
                    res = resources.GetString(s.Name + ".Text", ci);
                    if (res != null)
                        s.Text = res;
                }
            }

            applyResourcesRecursive(resources, this, lang);


            //
            // void flicker while resources are changed.
            //
            ResumeLayout();
        }


        /// <summary>
        /// Apply resources (language) to components.
        /// </summary>
        private void applyResourcesRecursive(ComponentResourceManager resources, Control c, string lang)
        {
            // ApplyResources would also restore the sizes stored in the resources, so the current
            // size is saved and put back.
            int w = c.Width;
            int h = c.Height;

            c.SuspendLayout();

            //
            // Apply resources of the selected language.
            //
            resources.ApplyResources(c, c.Name, new CultureInfo(lang));

            //
            // Restore control sizes.
            //
            c.Width = w;
            c.Height = h;
            c.ResumeLayout();

            foreach (Control child in c.Controls)
            {
                child.SuspendLayout();

                w = child.Width;
                h = child.Height;

                //
                // Apply resources of the selected language.
                //
                resources.ApplyResources(child, child.Name, new CultureInfo(lang));

                //
                // Resume, restore.
                //
                child.ResumeLayout();

                //
                // Restore control sizes.
                //
                child.Width = w;
                child.Height = h;

                // Recursion covers only these exact container types. Children of other controls,
                // such as the flow panel or user controls, are not re-localised. Each container
                // also gets its resources applied again as the root of its own call.
                if (child.GetType() == typeof(TabControl) ||
                        child.GetType() == typeof(GroupBox) ||
                        child.GetType() == typeof(TabPage) ||
                        child.GetType() == typeof(Panel) ||
                        child.GetType() == typeof(SplitContainer) ||
                        child.GetType() == typeof(SplitterPanel))
                {
                    applyResourcesRecursive(resources, child, lang);
                }
            }
        }

        /// <summary>
        /// close MainForm
        /// </summary>
        private void ExitToolStripMenuItemClick(object sender, EventArgs e)
        {
            Close();
        }



        /// <summary>
        /// open Device selection
        /// </summary>
        private void Button1Click(object sender, EventArgs e)
        {
            var ds = new DeviceSelection(this);
            ds.Owner = this;
            ds.ShowDialog();
        }

        /// <summary>
        /// Add new device by type
        /// </summary>
        /// <param name="dev"> type of device </param>
        /// <returns>true if device added</returns>
        public bool AddControl(int dev)
        {
            // The device type is passed as the metric as well.
            return AddControl(dev,dev);
        }

        /// <summary>
        /// Add new device by type and assigns preferences by  MAC address
        /// </summary>
        ///<param name="dev"> type of device </param>
        ///<param name="mac"> MAC address  of device </param>
        /// <returns>true if device added</returns>
		public bool AddControl(int dev, string mac, int addrType, bool resend)
        {
            DeviceDb.DeviceType d;
            // The known-device list is taken as XML only when it starts with "<". A stored entry
            // with the same MAC is reused as is, so its saved parameters win over addrType and
            // resend.
            if (Settings.Settings.Default.knowndeviceList != null && Settings.Settings.Default.knowndeviceList.StartsWith("<"))
            {
                var t = (List<DeviceDb.DeviceType>)Preferences.XmlToObject(Settings.Settings.Default.knowndeviceList, typeof(List<DeviceDb.DeviceType>));
                var selected = t.FirstOrDefault(x => x.mac == mac);
                if (selected != null)
                {
                    d = selected;
                } else
                {
                    d = new DeviceDb.DeviceType(dev, mac, addrType, new DeviceDb.ChannelParams(resend));
                }
            } else
            {
                d = new DeviceDb.DeviceType(dev, mac, addrType, new DeviceDb.ChannelParams(resend));
            }
			//
			// Check if a BLE dongle is connected, else cancel.
			//
			if (!LEInterfaceBase.Instance().HasSlot())
			{
				Error.ShowMessage(MessageCode.ERROR_CONNECT_DONGLE);
				return false;
			}

			if(AddDevice(d))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Add new device by type and assign metric to device
        /// </summary>
        /// <param name="dev"> type of device </param>
        /// <param name="metric"> metric to device </param>
        /// <returns>true if device added</returns>
        public bool AddControl(int dev, int metric)
        {
            DeviceDb.DeviceType d = new DeviceDb.DeviceType(dev, metric);
            if (AddDevice(d))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Call on indicator pressed
        /// </summary>
        /// <param name="mac"> device mac </param>
        public void IndicatorClicked(string mac)
        {
            // The event is null when no one has subscribed.
            if (IndicatorClickedEvent != null)
                IndicatorClickedEvent(mac);
        }

        public delegate void IndicatorClickedHandler(String mac);

        /// indicatorClicked callback event
        public event IndicatorClickedHandler IndicatorClickedEvent;

        /// Register indicatorClicked callback event
        /// <param name="cb"> the signature of the callback function </param>
        public void RegisterIndicatorCallback(IndicatorClickedHandler cb)
        {
            this.IndicatorClickedEvent += cb;
        }

        /// Unregister indicatorClicked callback event
        /// <param name="cb"> the signature of the callback function </param>
        public void UnregisterIndicatorCallback(IndicatorClickedHandler cb)
        {
            this.IndicatorClickedEvent -= cb;
        }



        /// check if device with specified mac address has been already added
        /// <param name="mac"> MAC address of device </param>
        /// <returns> return true if device has been found </returns>
        public bool isDeviceAdded(string mac)
        {
            // This searches the displayed controls in the panel, while checkConnected searches
            // masUC. Both compare MACs with Equals, so the case must match.
            foreach (UserControl item in flowLayoutPanel1.Controls)
            {
                var type = item.GetType();

                if (typeof(LEControl) == type)
                {
                    var leItem = (LEControl)item;

                    if(leItem.GetAddress().Equals(mac))
                      return true;
                }
            }

            return false;
        }


        /// <summary>
        /// add Device
        /// </summary>
        private bool AddDevice(DeviceDb.DeviceType dType)
        {
            return AddControlToForm(BaseControl.DeviceControlFactory(dType,this));
        }


        /// <summary>
        /// export all sessions to excel
        /// </summary>
        private void ExportReportToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Create 1 session from all devices.
            int count = 0;

            List<Measurement> measurements = new List<Measurement>();

            for (count = 0; count < controlsCount; count++)
            {
                // A device with no data returns null and is left out of the export.
                Measurement m = ((BaseControl)masUC[count]).ReturnData();
                if (m != null)
                    measurements.Add(m);

            }

            if (measurements.Count > 0)
            {
                // session contains  all measurements
                Session session = new Session(measurements);

                try
                {
                    // make excel file with all measurements
                    ExcelReport.Instance.MakeReport(session);
                }
                catch (Exception ex)
                {
                    // A FileNotFoundException as the inner exception gets its own message; every
                    // other failure gets the generic report error.
                    if (ex.InnerException != null && ex.InnerException.GetType() == typeof(FileNotFoundException))
                    {
                        Error.ShowMessage(MessageCode.ERROR_EXCEL_NOT_FOUND);
                    }
                    else
                    {
                        Error.ShowMessage(MessageCode.ERROR_REPORT_FAILED);
                    }
                }
            }
            else
            {
                // When no device has data, no report is created.
                Error.ShowMessage(MessageCode.INFO_EXPORT_NO_DATA);
            }
        }

        /// <summary>
        /// close device
        /// </summary>
        /// <param name="value">Control identifier</param>
        public void CloseControl(int value)
        {
            // Each control's Tag is its index in masUC, so value must be in 0..controlsCount-1.
            int i = value;

            SuspendLayout();

            UserControl l = masUC[i];
            flowLayoutPanel1.Controls.Remove(l);
            masUC.Remove(l);
            ((BaseControl)l).DisposeControl();

            //
            // Remove controls count.
            //
            controlsCount--;

            //
            // Update indices of subsequent controls.
            //
            for (int a = i; a < masUC.Count; a++)
            {
                int j = (int)masUC[a].Tag;
                j = j - 1;
                masUC[a].Tag = j;
            }

            ResumeLayout();

            if (controlsCount == 0)
            {
                //
                // Disable buttons if list is empty.
                //
                closeAllDevicesToolStripMenuItem.Enabled = false;
            }

        }


        /// <summary>
        /// add control to form
        /// </summary>
        /// <param name="item">Control</param>
        private bool AddControlToForm(UserControl item)
        {
            var p = Preferences.Instance.getLicense();

            // An LEControl cannot be added once controlsCount reaches the dongle's connection
            // limit. This check comes before the license check.
            if (item.GetType() == typeof(LEControl) && controlsCount >= CYVATRA.LE.LEInterfaceBase.Instance().GetMaxConnections())
            {
                Error.ShowMessage(MessageCode.ERROR_CONNECT_DONGLE);
                ((BaseControl)item).DisposeControl();
                return false;
            }

            //
            // Limit controls count by license.
            //
            if ((p != null && p.EnableMultidevice) || (p != null && p.EnableGraph && controlsCount < 4) || controlsCount < 1)
            {
                // masUC.Count equals controlsCount before this Add, so masUC[controlsCount] is the
                // item just added. The Tag written below is its index, which CloseControl relies
                // on.
                masUC.Add(item);

                flowLayoutPanel1.Controls.Add(masUC[controlsCount]);

                //
                // Remember index.
                //
                masUC[controlsCount].Tag = controlsCount;
                masUC[controlsCount].Anchor = AnchorStyles.Top | AnchorStyles.Left;

                controlsCount++;

                //
                // Enable buttons if List is not empty.
                //
                closeAllDevicesToolStripMenuItem.Enabled = true;

                return true;
            }

            Error.ShowMessage(MessageCode.ERROR_PURCHASE_LICENSE);
            // A refused control stops what its constructor started.
            ((BaseControl)item).DisposeControl();
            return false;
        }


        /// <summary>
        /// resize flow layout panel inside the form
        /// </summary>
        private void FlowLayoutPanel1Resize(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Menu click: about program
        /// </summary>
        private void AboutToolStripMenuItemClick(object sender, EventArgs e)
        {
            var f = new About();
            f.ShowDialog();
        }


        /// <summary>
        /// Menu click: documentation
        /// </summary>
        private void DocumentationToolStripMenuItemClick(object sender, EventArgs e)
        {
            var f = new Information(0);
            f.ShowDialog();
        }

        /// <summary>
        /// select language dialog from menu.
        /// </summary>
        private void LanguageToolStripMenuItemClick(object sender, EventArgs e)
        {
            ShowLangDialog();
        }
        
        /// <summary>
        /// LE parameters changed listener.
        /// </summary>
        private void leParamsChangedListener(DeviceUI.LE.LEParams par)
        {
            CYVATRA.LE.LEInterfaceBase.Instance().setBleParams(par);
        }

        /// <summary>
        /// Advanced mode changed listener. Synchronise with all the controls
        /// </summary>
        private void advModeChangedListener(bool enabled)
        {
            for (int i = 0; i < controlsCount; i++)
            {
                BaseControl b = (BaseControl)masUC[i];
                if (b.GetType() == typeof(LEControl))
                {
                    ((LEControl)b).advModeChanged(enabled);
                }
            }
        }

        /// <summary>
        /// main form on closing event
        /// </summary>
        private void MainFormFormClosing(object sender, FormClosingEventArgs e)
        {
            // The type of each open device is stored so the next launch can restore it in the same
            // order.
            for (int i = 0; i < controlsCount; i++)
            {
                BaseControl b = (BaseControl)masUC[i];
                Preferences.Instance.AddSelectedDevice(b.dev.type);
                
            }
            // The LE interface is released before the log is closed.
            CYVATRA.LE.LEInterfaceBase.Instance().Dispose();

            //
            // Close logfile, release resources.
            //
            if (_logEnabled)
            {
                if (!_logToFile)
                {
                    FreeConsole();
                }
                else
                {
                    if (writer != null)
                    {
                        writer.Flush();

                        writer.Close();
                    }
                    // The listener's writer buffers; its lines go out before the stream closes.
                    Trace.Flush();
                    if (ostrm != null)
                        ostrm.Close();
                }
            }
        }

        private void MainFormLoad(object sender, EventArgs e)
        {
            checkForUpdates();
        }


        /// <summary>
        /// Check for ctrl + enter key to initialize indicator request with empty mac, if auto sync device was not connected.
        /// </summary>
        private void MainFormKeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so Ctrl+Enter reaches it before the focused child.
            // The empty MAC is passed to every subscriber of the indicator event.
            if(isDataRequest(e))
            {
                IndicatorClicked("");
            }
        }

        private bool isDataRequest(KeyEventArgs e)
        {
            return e.Control && e.KeyCode == Keys.Enter;
        }

        /// <summary>
        /// Opens information Window.
        /// </summary>
        private void MainForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            var f = new Information(0);
            f.ShowDialog();
        }
		void checkForUpdates()
		{
			var p = Preferences.Instance.getLicense();
			// An update check needs both the license flag and the user preference. The progress
			// indicator shown here is hidden again in AutoUpdaterOnCheckForUpdateEvent.
			if(p != null && p.EnableAutoUpdate && Preferences.Instance.getAutoUpdate())
			{
				updatesChecked = true;

				//
				// Auto-Updater.
				//
				toolStripStatusLabelAction.Visible = true;
				toolStripProgress.Visible = true;

				toolStripProgress.Style = ProgressBarStyle.Marquee;
				toolStripProgress.MarqueeAnimationSpeed = 100;
				toolStripProgress.Value = toolStripProgress.Minimum;

				AutoUpdater.Start("https://updates.example/updates/cyvatra.xml");
			}
		}

        private void AutoUpdaterOnCheckForUpdateEvent(UpdateInfoEventArgs args)
        {
            // With null args nothing is offered, but the status indicators are still hidden below.
            if (args != null)
            {
                if (args.IsUpdateAvailable)
                {
                    if (MessageBox.Show(
                                        $@"There is new version {args.CurrentVersion} available. You are using version {args.InstalledVersion}. Do you want to update the application now?",
                                        @"Update Available", MessageBoxButtons.YesNo, MessageBoxIcon.Information).Equals(DialogResult.Yes))
                    {
                        try
                        {
                            AutoUpdater.DownloadUpdate();
                        }
                        catch (Exception exception)
                        {
                            MessageBox.Show(exception.Message, exception.GetType().ToString(), MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);
                        }
                    }
                }
            }

            //
            //Update with invokeRequired
            //
            ThreadSafeDelegate(delegate {
                toolStripStatusLabelAction.Visible = false;
                toolStripProgress.Visible = false;
            });
        }

        public void ThreadSafeDelegate(MethodInvoker method)
        {
            // BeginInvoke queues the call and returns without waiting for it.
            if (this.InvokeRequired)
                this.BeginInvoke(method);
            else
                method();
        }

        private void registerToolStripMenuItem_Click(object sender, EventArgs e)
        {
			// After a successful activation the program exits, so the new license is read at the
			// next start.
			if (new License.Activation
			{
			     CertificatePublicKeyData = Preferences.Instance.getLicenseKey()
			}.ShowDialog() == DialogResult.OK)
			{
                Application.Exit();
            }
        }

        private void closeAllDevicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Always closing the last control means no later Tags need shifting, and the index
            // stays valid as the count drops.
            while (controlsCount > 0)
            {
                CloseControl(controlsCount - 1 );
            }
        }

        public bool checkConnected(string mac)
        {
            for (int i = 0; i < controlsCount; i++)
            {
                if (masUC[i].GetType() == typeof(LEControl) && ((LEControl)masUC[i]).dev.type.mac.Equals(mac) )
                {
                    return true;
                }
            }
            return false;
        }

        private void flowLayoutPanel1_DragDrop_1(object sender, DragEventArgs e)
        {
            FlowLayoutPanel sourcePanel = null;

            LEControl leItem = (LEControl)e.Data.GetData(typeof(LEControl));

            if (leItem != null)
            {
                sourcePanel = (FlowLayoutPanel)leItem.Parent;
            }

            ScanItem item = (ScanItem)e.Data.GetData(typeof(ScanItem));
            if (item != null)
            {
                sourcePanel = (FlowLayoutPanel)item.Parent;
            }

            FlowLayoutPanel destinationPanel = (FlowLayoutPanel)sender;

            // Dropping within the same panel is a reorder. It changes only the display order, not
            // masUC or the Tags. When the drop point has no child, GetChildIndex returns -1
            // instead of throwing, and SetChildIndex with -1 moves the item to the end.
            if (sourcePanel == destinationPanel)
            {
                /// REORDER items, Table-Layout is missing drag functionality
                Point p = destinationPanel.PointToClient(new Point(e.X, e.Y));
                Control c = destinationPanel.GetChildAtPoint(p);
                int index = destinationPanel.Controls.GetChildIndex(c, false);
                destinationPanel.Controls.SetChildIndex(leItem, index);
                destinationPanel.Invalidate();

            }
            else
            {
                // A scan item is added only if the LE interface does not already hold its MAC. The
                // scan list is then refreshed so it reflects the addition.
                if (item != null && !CYVATRA.LE.LEInterfaceBase.Instance().isAdded(item.GetMac()))
                {
					AddControl(DeviceDb.DeviceType.LeDevice, item.GetMac(), item.GetAddrType(), true);
					scanPanel1.updateDevices();
                }
            }
            // In synchronised read mode, any drop clears the data of every shown device.
            if (Preferences.Instance.GetSynchronizedReadDataMode())
            {
                ClearDevicesData();
            }
        }

        private void flowLayoutPanel1_DragEnter_1(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
        }

        private void scanPanel1_Load(object sender, EventArgs e)
        {

        }

        private void buttonAddMore_Click(object sender, EventArgs e)
        {
            DeviceSelection a = new DeviceSelection(this);
            a.ShowDialog();
        }

        private void labelNoDongle_Click(object sender, EventArgs e)
        {

        }

        private void CheckBoxEnergySaving_CheckedChanged(object sender, EventArgs e)
        {
            // The preference listener forwards the new mode to every LEControl through
            // advModeChangedListener.
            advMode = checkBoxEnergySaving.Checked;
            Preferences.Instance.setAdvMode(advMode);
        }

        private void CheckBoxAutoSync_CheckedChanged(object sender, EventArgs e)
        {
            // The setting is saved at once, so it survives even if the program does not close
            // normally.
            Settings.Settings.Default.AutoSync = checkBoxAutoSync.Checked;
            Settings.Settings.Default.Save();
        }


        public void ClearDevicesData()
        {
            // Only the LEControls among the panel's children; wired device controls are skipped.
            // The same holds for GetLEControls.
            foreach (LEControl l in flowLayoutPanel1.Controls.OfType<LEControl>())
            {
                l.ClearData();
            }
        }

		public List<LEControl> GetLEControls()
		{
			return flowLayoutPanel1.Controls.OfType<LEControl>().ToList();
		}

    }
}
