/*
 * Wraps two stored settings, a language string and a boolean flag, behind one shared instance;
 * getters read Settings.Settings.Default and setters write it, then call Save.
 */
namespace CYVATRA
{
    public sealed class AppSettings
    {
        /// <summary>
        /// Created once when the class initializes, so Instance never returns null.
        /// </summary>
        private static AppSettings instance = new AppSettings();

        public static AppSettings Instance
        {
            get { return instance; }
        }

        #region Constructors

        /// <summary>
        /// Private, so Instance is the only way to reach an object.
        /// </summary>
        private AppSettings()
        {
        }

        #endregion

        ~AppSettings()
        {
        }


        public string getCurrentLangStr()
        {
            return Settings.Settings.Default.langStr;
        }


        public void setCurrentLangStr(string language)
        {
            Settings.Settings.Default.langStr = language;
            // Saves on each call, so every change is written without a separate save step.
            Settings.Settings.Default.Save();
        }


        public bool getLeEnabled()
        {
            return Settings.Settings.Default.leEnabled;
        }


        public void setLeEnabled(bool enabled)
        {
            Settings.Settings.Default.leEnabled = enabled;
            Settings.Settings.Default.Save();
        }
    }
}
