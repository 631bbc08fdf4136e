namespace CYVATRA.DeviceUI
{
    /// <summary>
    /// The digital readout block on a serial port.
    /// </summary>
    public class BCI : DeviceControl
    {
        public BCI(DeviceDb.DeviceType dType, MainForm form) : base(dType.devType, dType.metric, form)
        {
        }
    }
}
