using System;
using QLicense;

namespace SharedLicense
{
    /// <summary>
    /// The features a licence of this program switches on.
    /// </summary>
    [Serializable]
    public class MyLicense : LicenseEntity
    {
        public bool EnableMultidevice { get; set; }
        public bool EnableGraph { get; set; }
        public bool EnableTemplates { get; set; }
        public bool EnableAutoUpdate { get; set; }
    }
}
