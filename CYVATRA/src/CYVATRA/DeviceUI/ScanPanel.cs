/*
 * Lists nearby Bluetooth LE devices reported by the shared scan interface and keeps that list
 * current. SetParent registers OnScanDevice with the interface and must run before any scan result
 * arrives, since insertNewDevice reads the parent form. Each result is moved onto the UI thread,
 * then skipped, used to update its existing ScanItem, or added as a new one. A one-second timer
 * removes items the parent already holds or that went unseen, and shows a marquee progress bar
 * while the list is empty and no USB device is reported.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CYVATRA.LE;
using CYVATRA.Settings;

namespace CYVATRA.DeviceUI
{
    public partial class ScanPanel : UserControl
    {
        /// <summary>
        /// Holds the same ScanItems as the flow panel; its count decides whether the progress bar
        /// shows.
        /// </summary>
        private List<ScanItem> devices = new List<ScanItem>();
        private ProgressBar progressbar;
        private bool usbConnected;
        private MainForm parent;
        public ScanPanel()
        {
            InitializeComponent();

            progressbar = new ProgressBar();
            progressbar.Name = "progressBar1";
            progressbar.Size = new Size(150, 30);
            progressbar.TabIndex = 9;
            progressbar.Style = ProgressBarStyle.Marquee;
            progressbar.Show();
        }
        internal void SetParent(MainForm parent)
        {
            this.parent = parent;
            LEInterfaceBase.Instance().scanSubscribe(OnScanDevice);
        }

        public void SetUsbPresent(bool present)
        {
            this.usbConnected = present;
        }

        /// <summary>
        /// Hides the inherited Dispose, so this runs only through a ScanPanel-typed reference; the
        /// designer's Dispose(bool) unsubscribes too.
        /// </summary>
        public void Dispose()
        {
            CYVATRA.LE.LEInterfaceBase.Instance().scanUnsubscribe();
        }

        public void ThreadSafeDelegate(MethodInvoker method)
        {
            // From another thread the call is queued with BeginInvoke and does not wait; on the UI
            // thread it runs at once.
            if (InvokeRequired)
            {
                this.BeginInvoke(method);
            }
            else
            {
                method();
            }
        }

        private void OnScanDevice(String name, int addrType, String mac, int rssi, bool attached, ParseResult parseRes)
        {
            ThreadSafeDelegate(() => insertNewDevice(name, addrType, mac, rssi, attached, parseRes));
        }

        private void insertNewDevice(String name, int addrType, String mac, int rssi, bool attached, ParseResult parseRes)
        {


            // Devices reported as attached are never listed.
            if (attached)
	        {
                return;
	        }


            /* Auto connect to a known device */
             if (Settings.Settings.Default.knowndeviceList != null && Settings.Settings.Default.knowndeviceList.StartsWith("<") && Preferences.XmlToObject(Settings.Settings.Default.knowndeviceList, typeof(List<DeviceDb.DeviceType>)) is List<DeviceDb.DeviceType> knownDevices && knownDevices.Any(d => d.mac == mac))
             {
                // Reached when the stored known-device setting is XML that lists this address.
                // With AutoSync on, the parent form adds the device and stale items are pruned,
                // and the checks below still run for this result.
                if (Settings.Settings.Default.AutoSync == true)
                {
                    (this.ParentForm as MainForm).AddControl(DeviceDb.DeviceType.LeDevice, mac, addrType, true);
                    updateDevices();
                }
             }
            /* Checks if Bluetooth connection is already created */
            if (LEInterfaceBase.Instance().isAdded(mac))
            {
                return;
            }

            /* Checks if this new device is already in your available device list */
            if (parent.isDeviceAdded(mac))
            {
                return;
            }

            /* Updating existing scan item if the mac matches */
            foreach (Object d in flowLayoutPanelDevices.Controls)
            {
                if (d.GetType() == typeof(ScanItem))
                {
                    ScanItem scanitem = (ScanItem)d;
                    if (scanitem.updateData(name, mac, rssi, parseRes))
                        return;
                }
            }

            /* Creating new Bluetooth device item */
            ScanItem newDeviceScanItem = new ScanItem(name, addrType, mac, rssi, parseRes);

            if (newDeviceScanItem != null)
            {
                devices.Add(newDeviceScanItem);
                flowLayoutPanelDevices.Controls.Add(newDeviceScanItem);
            }

            // Drops the progress bar once at least one item is listed.
            showProgress();
        }

        /* Remove stale found device */
        public void updateDevices()
        {
            // A copy of the list, so removing an item does not skip the one after it.
            foreach (Object d in flowLayoutPanelDevices.Controls.Cast<Control>().ToList())
            {
                if (d.GetType() == typeof(ScanItem) )
                {
                    ScanItem scanitem = (ScanItem)d;
                    // An item goes once the parent already holds its address or once it has gone
                    // more than 15 seconds unseen.
                    if (parent.isDeviceAdded(scanitem.GetMac()) || scanitem.checkTimeout())
                    {
                        devices.Remove(scanitem);
                        flowLayoutPanelDevices.Controls.Remove(scanitem);
                    }
                }
            }
        }

        private void flowLayoutPanelDevices_DragEnter(object sender, DragEventArgs e)
        {
            // Every drag entering the list is accepted as a copy.
            e.Effect = DragDropEffects.Copy;
        }

        private void ScanPanel_DragDrop(object sender, DragEventArgs e)
        {

        }

        private void showProgress()
        {
            if (devices.Count == 0)
            {
                if (usbConnected)
                {
                    // With an empty list and USB present there is no progress bar; with an empty
                    // list and no USB the marquee is shown.
                    flowLayoutPanelDevices.Controls.Remove(progressbar);					
                }
                else
                {
                    flowLayoutPanelDevices.Controls.Add(progressbar);
                }
            }
            else
            {
                flowLayoutPanelDevices.Controls.Remove(progressbar);
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Suspending layout makes the removals and the progress bar change reflow the panel
            // once.
            flowLayoutPanelDevices.SuspendLayout();
            updateDevices();
            showProgress();
            flowLayoutPanelDevices.ResumeLayout();
        }

        private void flowLayoutPanelDevices_DragDrop(object sender, DragEventArgs e)
        {

        }
    }
}
