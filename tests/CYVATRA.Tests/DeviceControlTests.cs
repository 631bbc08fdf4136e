/*
 * Exercises the serial-device panel from outside. Lines fed to DeviceControl.LineReceived are
 * checked in ReturnData and in the grid, and BaseControl.DeviceControlFactory is checked for the
 * class each device kind gets. The start button and the device-selection dialog are clicked as a
 * user would click them. Message boxes are caught by MessageBoxes and read from its Shown list, so
 * they don't block the run. The selection test changes the stored language and puts it back in its
 * finally block, so later tests start from the setting they found.
 */
using System.Linq;
using System.Windows.Forms;
using CYVATRA.DeviceUI;
using Xunit;

namespace CYVATRA.Tests
{
    public class DeviceControlTests
    {
        [Fact]
        public void LinesAreRecordedWithTheUnitTheParserGives()
        {
            using (var control = new DeviceControl(1, 1, null))
            {
                // ReturnData gives null, not an empty set, until at least one line has been
                // recorded.
                Assert.Null(control.ReturnData());

                // A decimal comma and an upper-case unit are both accepted: "12,50 MM" is recorded
                // as 12.5 with unit "mm".
                control.LineReceived("12,50 MM");
                // This line has no unit, yet the item still gets "inch", so the unit comes from
                // the parser and not from the text.
                control.LineReceived("3.25");
                // Not a number: nothing is recorded.
                control.LineReceived("ERR");

                var items = control.ReturnData().data;
                Assert.Equal(2, items.Count);
                Assert.Equal(12.5, items[0].valDouble());
                Assert.Equal("mm", items[0].unit);
                Assert.Equal(3.25, items[1].valDouble());
                Assert.Equal("inch", items[1].unit);
                // The grid gets one row per recorded item, so the rejected "ERR" line adds no row.
                Assert.Equal(2, control.ReturnDataGrid().Rows.Count);
            }
        }

        [Fact]
        public void FactoryBuildsTheControlOfEachKind()
        {
            // Kind (9, 9) yields BCI and UsbAdc yields the metal-indicator UsbAdc control; other
            // kinds, such as (1, 1), fall back to DeviceControl.
            Assert.IsType<BCI>(BaseControl.DeviceControlFactory(new DeviceDb.DeviceType(9, 9), null));
            Assert.IsType<DeviceUI.MetalIndicator.UsbAdc>(BaseControl.DeviceControlFactory(
                new DeviceDb.DeviceType(DeviceDb.DeviceType.UsbAdc, DeviceDb.DeviceType.UsbAdc), null));
            Assert.IsType<DeviceControl>(BaseControl.DeviceControlFactory(new DeviceDb.DeviceType(1, 1), null));
        }

        [Fact]
        public void StartOnAPortThatDoesNotOpenShowsAMessageAndStaysUsable()
        {
            using (var boxes = new MessageBoxes())
            using (var control = new DeviceControl(1, 1, null))
            {
                var combo = control.Controls.OfType<ComboBox>().Single();
                var start = control.Controls.OfType<Button>().Single(b => b.Name == "buttonStart");
                string startText = start.Text;

                // The test relies on no port of this name opening on the machine that runs it.
                combo.Text = "COM9";
                start.PerformClick();

                // StandartComm's own message for a port that does not open.
                Assert.Contains("Указанный порт не существует", boxes.Shown.Single());
                // An unchanged button caption and an enabled port box show that the control is
                // back in its stopped state and can be started again.
                Assert.Equal(startText, start.Text);
                Assert.True(combo.Enabled);
                control.DisposeControl();
            }
        }

        [Fact]
        public void SelectionListsKindsInTheLanguageAndAddsOneDeviceUnlicensed()
        {
            uint lang = Settings.Settings.Default.langId;
            // Language 2 is set so that the list texts below can be compared as fixed English
            // strings.
            Settings.Settings.Default.langId = 2;
            try
            {
                using (var boxes = new MessageBoxes())
                using (var form = new MainForm())
                {
                    var dialog = new Dialogs.DeviceSelection(form);
                    var list = dialog.Controls.OfType<ListBox>().Single();
                    // Seventeen kinds are listed; index 8 and index 16 are the ones added below.
                    Assert.Equal(17, list.Items.Count);
                    Assert.Equal("Digital Readout Block", list.Items[8]);
                    Assert.Equal("USB ADC", list.Items[16]);

                    // A button clicks only while its form is shown.
                    dialog.Show();
                    list.SelectedIndex = 8;
                    dialog.AcceptButton.PerformClick();
                    Assert.IsType<BCI>(form.Controls.Find("DeviceControl", true).Single());

                    // Unlicensed, a second device is refused with the licence message.
                    dialog = new Dialogs.DeviceSelection(form);
                    dialog.Show();
                    dialog.Controls.OfType<ListBox>().Single().SelectedIndex = 16;
                    dialog.AcceptButton.PerformClick();
                    // The refused device is not counted, so only the BCI from the first click
                    // remains.
                    Assert.Equal(1, form.controlsCount);
                    Assert.Contains(boxes.Shown, s => s.Contains("purchase license"));

                    // Closing index 0 removes the single control from the form tree, as the search
                    // over all children shows.
                    form.CloseControl(0);
                    Assert.Empty(form.Controls.Find("DeviceControl", true));
                }
            }
            finally
            {
                Settings.Settings.Default.langId = lang;
            }
        }
    }
}
