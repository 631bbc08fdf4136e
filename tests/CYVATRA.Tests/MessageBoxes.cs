using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

// The tests share the Settings and LEInterfaceBase singletons, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CYVATRA.Tests
{
    /// <summary>
    /// Closes every message box the code under test shows and keeps its text, so a test does not
    /// wait for a click. Mono shows a message box as a modal form whose timers keep ticking.
    /// </summary>
    public sealed class MessageBoxes : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        private readonly Timer timer = new Timer { Interval = 50 };

        public MessageBoxes()
        {
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    // Mono keeps the message in a private field and paints it.
                    var text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Shown.Add(f.Text + ": " + (text == null ? "" : text.GetValue(f)));
                    f.Close();
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
