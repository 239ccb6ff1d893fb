using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tools.Tests
{
    /// <summary>
    /// Drives a form under test: reads its private controls and clicks a button while answering
    /// the modal windows (message boxes, file dialogs) that the click opens.
    /// </summary>
    internal static class Windows
    {
        public static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        public static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }

        /// <summary>
        /// Clicks the button; each other window that opens meanwhile is handed to answer. Returns
        /// how many were opened.
        /// </summary>
        public static int Click(Button button, Action<Form> answer)
        {
            var opened = 0;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var window in Application.OpenForms.Cast<Form>().Where(f => f != button.FindForm()).ToList())
                    {
                        opened++;
                        answer(window);
                    }
                };
                timer.Start();
                button.PerformClick();
            }
            return opened;
        }
    }
}
