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

        protected override string GetKindName()
        {
            return GetAdcName();
        }

        /// <summary>
        /// The USB ADC's name in the current language; German uses the English resources.
        /// </summary>
        internal static string GetAdcName()
        {
            switch (Preferences.Instance.GetLangId())
            {
                case Preferences.EN:
                case Preferences.DE:
                    return CYVATRA.Properties.ResourcesEN.ADC_name;
                case Preferences.UKR:
                    return CYVATRA.Properties.ResourcesUA.ADC_name;
                case Preferences.RU:
                default:
                    return CYVATRA.Properties.Resources.ADC_name;
            }
        }
    }
}
