/*
 * Drives SettingsDialog as a user would and checks what OK and Cancel store and announce: the
 * language, the LE scan parameters, the manual port list and the sync mode. Open shows the dialog
 * first, because its buttons only click while it is shown. Get finds a child control by name at
 * any depth. Each test restores in finally the Preferences values, listeners and singleton state
 * it touched, so other test classes find the shared state unchanged.
 */
using System.Linq;
using System.Windows.Forms;
using CYVATRA.DeviceUI;
using CYVATRA.DeviceUI.LE;
using CYVATRA.Dialogs;
using CYVATRA.LE;
using Xunit;

namespace CYVATRA.Tests
{
    public class SettingsDialogTests
    {
        private static readonly Preferences P = Preferences.Instance;

        private static SettingsDialog Open(MainForm form = null)
        {
            // form may be null; only the sync test passes a MainForm.
            var dlg = new SettingsDialog(form);
            dlg.Show();
            return dlg;
        }

        private static T Get<T>(Form f, string name) where T : Control
        {
            // Throws IndexOutOfRangeException when no control has the name, and
            // InvalidCastException when the control is of another type.
            return (T)f.Controls.Find(name, true)[0];
        }

        [Fact]
        public void LanguageIsSavedAndAnnouncedOnOkOnly()
        {
            int oldId = P.GetLangId();
            string oldStr = P.GetLangStr();
            // Picks a language other than the current one, so a change can be seen: 3, or 2 when 3
            // is already set.
            int id = oldId == 3 ? 2 : 3;
            LangEventArgs raised = null;
            LangEventHandler h = (s, e) => raised = e;
            Lang.Instance.LangChanged += h;
            try
            {
                // Cancel runs first; each pass begins by checking that nothing has changed yet, so
                // the second pass verifies that Cancel did nothing.
                foreach (var button in new[] { "buttonCancel", "buttonOK" })
                {
                    // Cancel must have raised and saved nothing.
                    Assert.Null(raised);
                    Assert.Equal(oldId, P.GetLangId());
                    var dlg = Open();
                    Get<ComboBox>(dlg, "comboBoxLang").SelectedIndex = id;
                    Get<Button>(dlg, button).PerformClick();
                }
                // Only OK raised the event, and it carries the chosen id.
                Assert.Equal(id, raised.id);
                // Id 3 is stored as "de-DE" and id 2 as "en-US".
                Assert.Equal(id == 3 ? "de-DE" : "en-US", P.GetLangStr());
            }
            finally
            {
                Lang.Instance.LangChanged -= h;
                P.SetLang(oldStr, oldId);
            }
        }

        [Fact]
        public void RejectedLeParamsNameTheFieldAndAreNotSaved()
        {
            LEParams old = P.GetLeParams();
            LEParams announced = null;
            Preferences.PreferencesLeParamsChanged h = par => announced = par;
            P.ListenerLeParams += h;
            try
            {
                var dlg = Open();
                var lang = Get<ComboBox>(dlg, "comboBoxLang");
                int id = lang.SelectedIndex;
                // Language 2 makes the rejection text English, as the assert below expects.
                lang.SelectedIndex = 2;
                Get<NumericUpDown>(dlg, "numericScanInterval").Value = 50;
                var window = Get<NumericUpDown>(dlg, "numericScanWindow");
                // A window of 60 with an interval of 50 is refused, because the window may not
                // exceed the interval.
                window.Value = 60;
                using (var boxes = new MessageBoxes())
                {
                    Get<Button>(dlg, "buttonOK").PerformClick();
                    Assert.Contains("Wrong value: Scan window", Assert.Single(boxes.Shown));
                }
                // A rejected field means nothing is stored and no listener is called.
                Assert.True(P.GetLeParams().Equals(old));
                Assert.Null(announced);

                // Putting the language back keeps the next OK from changing it.
                lang.SelectedIndex = id;
                // A window of 40 fits within the interval of 50, so this OK is accepted, saved and
                // announced.
                window.Value = 40;
                Get<Button>(dlg, "buttonOK").PerformClick();
                Assert.Equal(40, P.GetLeParams().scan_window);
                Assert.Equal(40, announced.scan_window);
            }
            finally
            {
                P.ListenerLeParams -= h;
                P.setLeParams(old);
            }
        }

        [Fact]
        public void PortListKeepsOnlyComPortsAndUpdatesDongles()
        {
            bool oldMode = P.getPortMode();
            // Empty entries are dropped before the old list is saved back.
            var oldList = P.getPortList().Where(s => s != "").ToList();
            try
            {
                var dlg = Open();
                Get<CheckBox>(dlg, "checkBoxPortAuto").Checked = false;
                // Only COM names are kept: the Unix device and the empty entry after the last ';'
                // are dropped, leaving COM3 and COM5.
                Get<TextBox>(dlg, "textBoxPorts").Text = "COM3;/dev/ttyUSB0;COM5;";
                Get<Button>(dlg, "buttonOK").PerformClick();
                Assert.True(dlg.portChanged);
                Assert.Equal(new[] { "COM3", "COM5" }, Ports.GetList().Select(x => x.name));
                // Saving the list also rebuilds the dongle connections, one per COM port.
                Assert.Equal(2, LEInterfaceBase.Instance().GetDonglesCount());
            }
            finally
            {
                P.setPortMode(oldMode);
                P.setPortList(oldList);
                LEInterfaceBase.Instance().Usb_DeviceUpdate();
            }
        }

        [Fact]
        public void SyncModeIsRefusedWhileCountsDiffer()
        {
            var settings = Settings.Settings.Default;
            string known = settings.knowndeviceList;
            bool first = settings.IsFirstLaunch;
            var form = new MainForm();
            // Two LE controls with different MACs are placed in the form's layout panel, where the
            // dialog can find them.
            var devices = new[] { "m1", "m2" }.Select(m => new LEControl(new DeviceDb.DeviceType(255, m, 0, new DeviceDb.ChannelParams()), form)).ToList();
            form.Controls.Find("flowLayoutPanel1", true)[0].Controls.AddRange(devices.ToArray());
            try
            {
                var dlg = Open(form);
                var sync = Get<CheckBox>(dlg, "checkBoxSync");
                using (var boxes = new MessageBoxes())
                {
                    foreach (var d in devices)
                    {
                        // Counts 1 and 0, then 1 and 1.
                        d.NewValue(new ParseResult(1, 1, false, false, 1.5));
                        d.RecordCurrent();
                        sync.Checked = true;
                        Assert.Single(boxes.Shown);
                        // The warning has its own text, not the unknown-error one.
                        Assert.DoesNotContain(Messages.Instance.getMessage(Messages.MessageCode.CODES_COUNT).text[P.GetLangId()], boxes.Shown[0]);
                        // With counts 1 and 0 the mode is refused and the box unchecks; once both
                        // have 1 it stays checked, and Shown still holds a single message, so no
                        // new box appeared.
                        Assert.Equal(d == devices[1], sync.Checked);
                    }
                }
                dlg.Close();
            }
            finally
            {
                // The controls are disposed first, then the known-device list and the first-launch
                // flag are put back and saved.
                devices.ForEach(d => d.DisposeControl());
                settings.knowndeviceList = known;
                settings.IsFirstLaunch = first;
                settings.Save();
            }
        }
    }
}
