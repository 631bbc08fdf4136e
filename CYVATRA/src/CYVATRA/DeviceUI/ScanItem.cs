/*
 * Shows one scanned device as a small tile with icon, address, signal strength and optional name,
 * and records when it was last seen. The owning panel feeds later sightings to updateData and
 * polls checkTimeout to drop tiles that are no longer heard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CYVATRA.LE;
using CYVATRA.Properties;

namespace CYVATRA.DeviceUI
{
    public class ScanItem : UserControl
    {
        /// <summary>
        /// Set at creation and refreshed by each matching updateData call; checkTimeout measures
        /// from this value.
        /// </summary>
        public DateTime lastTimeSeen { get; private set; } = DateTime.Now;
        private int rssiVal;
        private int addrType;

        private IContainer components;
        private PictureBox devImage;
        private Label devAddress;
        private Label devName;
        private Label rssi;

        public ScanItem(string name, int addrType, string mac, int rssi, ParseResult parseRes)
        {
            InitializeComponent();
            this.addrType = addrType;
            devName.Text = name;
            devAddress.Text = mac;
            // A reading of -70 is shown as "-70db".
            this.rssi.Text = rssi + "db";
            rssiVal = rssi;
            // With a parse result, the icon and name come from the device family and replace the
            // given name. Only in this case is the name label made visible.
            if (parseRes != null)
            {
                devImage.Image = LEDevice.getDeviceImage(parseRes.family);
                devName.Text = LEDevice.getDeviceName(parseRes.family);
                devName.Visible = true;
            }
        }

        // update data if same device
        public bool updateData(string name, string mac, int rssi, ParseResult parseRes)
        {
            // The address label text is the device identity, so a sighting of another address
            // changes nothing and returns false.
            if (devAddress.Text.Equals(mac))
            {
                lastTimeSeen = DateTime.Now;

                if (rssiVal != rssi)
                {
                    rssiVal = rssi;
                    this.rssi.Text = rssi + "db";
                }

                // A name fills in only when the label is empty, so a later name never overwrites
                // one already shown.
                if(devName.Text.Equals(String.Empty) && !String.IsNullOrEmpty(name))
                {
                    devName.Text = name;
                }

                return true;
            }
            return false;
        }

        public string GetMac()
        {
            return devAddress.Text;
        }

        public int GetAddrType()
        {
            return addrType;
        }

        public bool checkTimeout()
        {
            var delta = DateTime.Now.Subtract(lastTimeSeen);
            // A tile is stale after more than 15 seconds without a sighting: one last seen 16 s
            // ago times out, one seen exactly 15 s ago does not.
            if (delta.TotalSeconds > 15)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void ScanItem_MouseDown(object sender, MouseEventArgs e)
        {
            // Each child's MouseDown does the same, so a press anywhere on the tile drags the
            // whole ScanItem as copy data.
            DoDragDrop(this, DragDropEffects.Copy);
        }

        private void devAddress_MouseDown(object sender, MouseEventArgs e)
        {
            DoDragDrop(this, DragDropEffects.Copy);
        }

        private void devName_MouseDown(object sender, MouseEventArgs e)
        {
            DoDragDrop(this, DragDropEffects.Copy);
        }

        private void rssi_MouseDown(object sender, MouseEventArgs e)
        {
            DoDragDrop(this, DragDropEffects.Copy);
        }

        private void devImage_MouseDown(object sender, MouseEventArgs e)
        {
            DoDragDrop(this, DragDropEffects.Copy);
        }

        private void ScanItem_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.devImage = new System.Windows.Forms.PictureBox();
            this.devAddress = new System.Windows.Forms.Label();
            this.devName = new System.Windows.Forms.Label();
            this.rssi = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.devImage)).BeginInit();
            this.SuspendLayout();
            // 
            // devImage
            // 
            this.devImage.BackColor = System.Drawing.Color.Transparent;
            this.devImage.BackgroundImage = Resources.wifi;
            this.devImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.devImage.Location = new System.Drawing.Point(-1, 3);
            this.devImage.Name = "devImage";
            this.devImage.Size = new System.Drawing.Size(42, 35);
            this.devImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.devImage.TabIndex = 0;
            this.devImage.TabStop = false;
            this.devImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.devImage_MouseDown);
            // 
            // devAddress
            // 
            this.devAddress.AutoSize = true;
            this.devAddress.BackColor = System.Drawing.Color.Transparent;
            this.devAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.devAddress.Location = new System.Drawing.Point(41, 0);
            this.devAddress.Name = "devAddress";
            this.devAddress.Size = new System.Drawing.Size(111, 13);
            this.devAddress.TabIndex = 1;
            this.devAddress.Text = "00:00:00:00:00:00";
            this.devAddress.MouseDown += new System.Windows.Forms.MouseEventHandler(this.devAddress_MouseDown);
            // 
            // devName
            // 
            this.devName.AutoSize = true;
            this.devName.BackColor = System.Drawing.Color.Transparent;
            this.devName.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.devName.Location = new System.Drawing.Point(41, 27);
            this.devName.Name = "devName";
            this.devName.Size = new System.Drawing.Size(60, 12);
            this.devName.TabIndex = 2;
            this.devName.Text = "DeviceName";
            this.devName.Visible = false;
            this.devName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.devName_MouseDown);
            // 
            // rssi
            // 
            this.rssi.AutoSize = true;
            this.rssi.BackColor = System.Drawing.Color.Transparent;
            this.rssi.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.rssi.Location = new System.Drawing.Point(42, 14);
            this.rssi.Name = "rssi";
            this.rssi.Size = new System.Drawing.Size(26, 12);
            this.rssi.TabIndex = 3;
            this.rssi.Text = "00dB";
            this.rssi.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rssi_MouseDown);
            // 
            // ScanItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = Resources.back2;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.rssi);
            this.Controls.Add(this.devName);
            this.Controls.Add(this.devAddress);
            this.Controls.Add(this.devImage);
            this.Name = "ScanItem";
            this.Size = new System.Drawing.Size(159, 45);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ScanItem_MouseDoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScanItem_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.devImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
