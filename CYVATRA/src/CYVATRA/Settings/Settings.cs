using System.Configuration;

namespace CYVATRA.Settings
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Mono's settings file writes a setting that was never assigned as an empty value, which
        /// reads back as "" (langStr, valueDelimiter). Every setting is assigned its own value first.
        /// </summary>
        public override void Save()
        {
            foreach (SettingsProperty p in Properties)
            {
                this[p.Name] = this[p.Name];
            }
            base.Save();
        }
    }
}
