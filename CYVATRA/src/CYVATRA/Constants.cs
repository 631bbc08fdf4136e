namespace CYVATRA
{
    /// <summary>
    /// Windows message and device-change codes handled in MainForm.WndProc.
    /// </summary>
    public static class Constants
    {
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
    }
}
