/*
 * Checks the rules Preferences keeps for the stored device lists and for the LE scan parameters,
 * working directly on Settings.Settings.Default. Each test records the settings it changes and
 * writes them back in finally, then calls Save. A failing assert therefore leaves no altered
 * values for later tests or for the next launch.
 */
using System.Linq;
using Xunit;

namespace CYVATRA.Tests
{
    public class PreferencesTests
    {
        [Fact]
        public void DeviceListsKeepTheirRules()
        {
            string selected = Settings.Settings.Default.deviceList;
            string known = Settings.Settings.Default.knowndeviceList;
            try
            {
                Preferences.Instance.ClearSelectedDevices();
                // The known list starts empty so that the single entry asserted below can only
                // come from this test.
                Settings.Settings.Default.knowndeviceList = "";

                // The selected list keeps duplicates and order; an index past its end is ignored.
                Preferences.Instance.AddSelectedDevice(new DeviceDb.DeviceType(1, 1));
                Preferences.Instance.AddSelectedDevice(new DeviceDb.DeviceType(9, 9));
                Preferences.Instance.AddSelectedDevice(new DeviceDb.DeviceType(1, 1));
                // Index 5 is past the three entries and is ignored; index 0 removes the first (1,
                // 1), leaving 9 and then the second 1.
                Preferences.Instance.RemoveSelectedDevice(5);
                Preferences.Instance.RemoveSelectedDevice(0);
                Assert.Equal(new[] { 9, 1 }, Preferences.Instance.GetSelectedDevices().Select(d => d.devType));

                // The known list is keyed by mac: a second device with the same mac is dropped, and
                // an update copies the name, serial number and operator only.
                var first = new DeviceDb.DeviceType(255, "AA", 0, null) { Name = "first" };
                Preferences.Instance.AddKnownDevice(first);
                // This device has the same mac "AA" as the first one, so it is dropped despite its
                // different addrType and name.
                Preferences.Instance.AddKnownDevice(new DeviceDb.DeviceType(255, "AA", 1, null) { Name = "second" });
                Preferences.Instance.UpdateKnownDevice(new DeviceDb.DeviceType(255, "AA", 1, null) { Name = "n", SerialNumber = "s", OperatorName = "o" });
                // The stored XML is read back directly, to check exactly what was written to the
                // setting.
                var list = (System.Collections.Generic.List<DeviceDb.DeviceType>)Preferences.XmlToObject(Settings.Settings.Default.knowndeviceList, typeof(System.Collections.Generic.List<DeviceDb.DeviceType>));
                var stored = Assert.Single(list);
                // addrType stays 0 from the first add, because the update copied only the name,
                // serial number and operator name.
                Assert.Equal(new object[] { "n", "s", "o", 0 }, new object[] { stored.Name, stored.SerialNumber, stored.OperatorName, stored.addrType });
            }
            finally
            {
                Settings.Settings.Default.deviceList = selected;
                Settings.Settings.Default.knowndeviceList = known;
                Settings.Settings.Default.Save();
            }
        }

        [Fact]
        public void InvalidStoredLeParamsAreReplacedByTheDefaults()
        {
            ushort window = Settings.Settings.Default.scan_window;
            try
            {
                // A window larger than the interval fails validation.
                Settings.Settings.Default.scan_window = 0x4000;
                // Validation fails, so GetLeParams returns the defaults and also writes the
                // default window back into the stored setting, as the next assert shows.
                Assert.True(Preferences.Instance.GetLeParams().Equals(new DeviceUI.LE.LEParams()));
                Assert.Equal(new DeviceUI.LE.LEParams().scan_window, Settings.Settings.Default.scan_window);
            }
            finally
            {
                Settings.Settings.Default.scan_window = window;
                Settings.Settings.Default.Save();
            }
        }
    }
}
