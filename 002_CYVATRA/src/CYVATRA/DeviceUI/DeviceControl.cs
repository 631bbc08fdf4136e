namespace CYVATRA.DeviceUI
{
    // First form: finished under its own issue.
    public class DeviceControl : BaseControl
    {
        public DeviceControl(int devType, int metric, MainForm form)
        {
            device = new DeviceDb.Device(new DeviceDb.DeviceType(devType, metric));
        }
    }
}
