namespace CYVATRA.DeviceUI
{
    partial class ScanPanel
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelDevices;
        private System.Windows.Forms.Timer timer1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // Disposing through the parent does not reach the Dispose() that hides the base one.
                CYVATRA.LE.LEInterfaceBase.Instance().scanUnsubscribe();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flowLayoutPanelDevices = new System.Windows.Forms.FlowLayoutPanel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // flowLayoutPanelDevices
            // 
            this.flowLayoutPanelDevices.AutoScroll = true;
            this.flowLayoutPanelDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelDevices.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanelDevices.Name = "flowLayoutPanelDevices";
            this.flowLayoutPanelDevices.Size = new System.Drawing.Size(382, 86);
            this.flowLayoutPanelDevices.TabIndex = 0;
            this.flowLayoutPanelDevices.DragDrop += new System.Windows.Forms.DragEventHandler(this.flowLayoutPanelDevices_DragDrop);
            this.flowLayoutPanelDevices.DragEnter += new System.Windows.Forms.DragEventHandler(this.flowLayoutPanelDevices_DragEnter);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ScanPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.flowLayoutPanelDevices);
            this.Name = "ScanPanel";
            this.Size = new System.Drawing.Size(382, 86);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ScanPanel_DragDrop);
            this.ResumeLayout(false);
        }
    }
}
