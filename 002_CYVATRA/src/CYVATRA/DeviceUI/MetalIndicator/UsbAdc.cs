namespace CYVATRA.DeviceUI.MetalIndicator
{
    /// <summary>
    /// The USB ADC on a serial port.
    /// </summary>
    public class UsbAdc : DeviceControl
    {
        public UsbAdc(DeviceDb.DeviceType dType, MainForm form) : base(dType.devType, dType.metric, form)
        {
        }
    }
}
