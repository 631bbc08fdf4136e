/*
 * Covers report output: CSV and generic Excel files built from a Session of Measurements, the
 * TemplateSelect dialog that picks the fields and the destination, and the per-measurement
 * statistics. Meas builds one device's readings, with serial number "S" plus the mac and a given
 * precision. Temp gives a unique temporary path. Answer fills in a TemplateSelect that the code
 * under test shows modally. Each test deletes the files it wrote.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CYVATRA.Data;
using CYVATRA.Dialogs;
using DeviceDb;
using Xunit;

namespace CYVATRA.Tests
{
    public class ReportTests
    {
        private static Measurement Meas(string mac, int precision, string unit, params double[] values)
        {
            var type = new DeviceType(DeviceType.LeDevice, mac, 0, null) { SerialNumber = "S" + mac, precision = precision };
            return new Measurement(new BindingList<DataItem>(values.Select(v => new DataItem(v, 3, unit)).ToList()), new Device(type));
        }

        /// <summary>
        /// A new Guid in every name keeps paths unique, so tests never collide on files.
        /// </summary>
        private static string Temp(string name) => Path.GetTempPath() + "rep" + Guid.NewGuid().ToString("N") + name;

        private static string Text(Messages.MessageCode code) => Messages.Instance.getMessage(code).text[Preferences.Instance.GetLangId()];

        // Answers the next TemplateSelect shown, once, as a user would.
        private static Timer Answer(string dst, bool template, Action<Form> after)
        {
            // A forms Timer ticks on the UI thread, also while a modal dialog runs its message
            // loop, so every 50 ms it can look for a dialog shown by ShowDialog.
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form f = Application.OpenForms.OfType<TemplateSelect>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                // The timer stops before answering, so it answers only once, even if the dialog
                // stays open.
                timer.Stop();
                ((RadioButton)f.Controls.Find("radioButtonTemplate", true)[0]).Checked = template;
                f.Controls.Find("textBoxDst", true)[0].Text = dst;
                ((Button)f.Controls.Find("buttonOk", true)[0]).PerformClick();
                // The after callback runs once OK has been clicked, for tests whose dialog is
                // still open at that point.
                after(f);
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void CsvHoldsChosenFieldsSummaryAndReadingsPerDevice()
        {
            string path = Temp(".csv");
            // Whole numbers, so the text does not depend on the culture's decimal sign.
            var sess = new Session(new List<Measurement> { Meas("1", 2, "mm", 2, 1, 6), Meas("2", 3, "inch", 5, 3) });
            // A new dialog gives the default field choices; device name, operator and time are
            // turned off next.
            var fields = new TemplateSelect().getVisibleFields();
            fields["checkBoxDeviceName"] = fields["checkBoxOperatorName"] = fields["checkBoxTime"] = false;

            // Device 1 has readings 2, 1 and 6, so MIN is 1, AVG 3 and MAX 6. Device 2 has 5 and
            // 3, so MIN is 3, AVG 4 and MAX 5. Each reading is numbered from 1 and followed by its
            // unit.
            Assert.True(CsvReport.Make(path, sess, fields));
            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            // The first line begins with today's date, so a run that crosses midnight can fail
            // here.
            Assert.StartsWith(DateTime.Now.ToShortDateString() + ";", lines[0]);
            Assert.Equal(new[] { "",
                "MAC-address:;1;", "Serial number:;S1;", "MIN:;1;", "AVG:;3;", "MAX:;6;", "1;2;mm;", "2;1;mm;", "3;6;mm;",
                "MAC-address:;2;", "Serial number:;S2;", "MIN:;3;", "AVG:;4;", "MAX:;5;", "1;5;inch;", "2;3;inch;" },
                lines.Skip(1));
            // A path that cannot be written fails.
            Assert.False(CsvReport.Make(Path.Combine(path, "x", "y.csv"), sess, fields));

            // The milliseconds keep three digits: 7 ms is ".007".
            sess.measurements[0].data[0].time = new DateTime(2026, 1, 1, 9, 5, 3, 7);
            fields["checkBoxTime"] = true;
            Assert.True(CsvReport.Make(path, sess, fields));
            // lines[7] is device 1's first reading; with time on, the time sits between the number
            // and the value, with hours, minutes and seconds unpadded.
            Assert.Equal("1;9:5:3.007;2;mm;", File.ReadAllLines(path)[7]);
            File.Delete(path);
        }

        [Fact]
        public void GenericReportWritesCellsAndNamesTheFile()
        {
            string dir = Temp("");
            // Directory.Delete below needs this folder to exist after the report is made and
            // removes the file with it; File.Delete then finds nothing, which it ignores.
            string path = dir + "\\out.xls";
            var fields = new TemplateSelect().getVisibleFields();
            fields["checkBoxMacAddress"] = fields["checkBoxOperationNum"] = false;
            Measurement first = Meas("1", 3, "mm", 1.5);
            first.data[0].time = new DateTime(2026, 1, 1, 9, 5, 3, 7);
            using (var boxes = new MessageBoxes())
            {
                ExcelReport.Instance.MakeReportGeneric(path, new Session(new List<Measurement> { first, Meas("2", 3, "inch", 2.5) }), fields);
                // The saved message is formatted with the path, and the box text ends with it.
                Assert.Contains(boxes.Shown, s => s.EndsWith(string.Format(Text(Messages.MessageCode.INFO_REPORT_SAVED), path)));
            }
            string[] rows = File.ReadAllLines(path);
            Assert.StartsWith(DateTime.Now.ToShortDateString() + "\t", rows[0]);
            // MAC and numbering off: three device lines from row 3, MIN..MAX, a blank row, then
            // time (7 ms as ".007"), value and unit under each device's block, the second one 5
            // columns right.
            Assert.StartsWith("Serial number:\tS1\t\t\t\tSerial number:\tS2", rows[3]);
            // The number is concatenated in the current culture, matching how the report formats
            // it.
            Assert.StartsWith("MIN:\t" + 1.5 + "\t", rows[5]);
            // The [^\t]+ part matches the second device's time, which the test leaves unset.
            Assert.Matches("^9:5:3\\.007\t" + 1.5 + "\tmm\t\t\t[^\t]+\t" + 2.5 + "\tinch$", rows[9]);
            Directory.Delete(dir, true);
            File.Delete(path);
        }

        [Fact]
        public void TemplateIsRefusedUnlicensedAndDialogKeepsPaths()
        {
            string oldDst = Preferences.Instance.GetDstTemplatePath();
            string dst = Temp("\\t.xls");
            using (var boxes = new MessageBoxes())
            using (Answer(dst, true, f => { }))
            {
                ExcelReport.Instance.MakeReport(Meas("1", 3, "mm", 1));
                // A new dialog reads the destination back from preferences, so the path entered
                // during the refused run was kept; the old path is restored right after.
                string kept = new TemplateSelect().getDstPath();
                Preferences.Instance.SetDstTemplatePath(oldDst);
                // The unlicensed template run shows the licence message exactly once.
                Assert.Single(boxes.Shown, s => s.EndsWith(Text(Messages.MessageCode.ERROR_PURCHASE_LICENSE)));
                Assert.Equal(dst, kept);
            }
        }

        [Fact]
        public void EmptyDestinationIsRefusedAndDialogStaysOpen()
        {
            using (var boxes = new MessageBoxes())
            // Still open after OK: closed by the user, it answers Cancel.
            using (Answer(" ", false, f => f.Close()))
            {
                // The blank destination " " counts as empty, so OK is refused and only the close
                // in the Answer callback ends the dialog.
                Assert.Equal(DialogResult.Cancel, new TemplateSelect().ShowDialog());
                Assert.Single(boxes.Shown, s => s.EndsWith(Text(Messages.MessageCode.ERROR_SELECT_OTHER_FILE)));
            }
        }

        [Fact]
        public void OnlyAverageIsRoundedToDevicePrecision()
        {
            // With precision 1, Min 1.111 and Max 1.5 stay as given, while the average 3.845 / 3 =
            // 1.2816... is rounded to one digit, giving 1.3.
            Measurement m = Meas("1", 1, "mm", 1.234, 1.111, 1.5);
            Assert.Equal(1.111, m.Min);
            Assert.Equal(1.5, m.Max);
            Assert.Equal(1.3, m.Avg);
        }
    }
}
