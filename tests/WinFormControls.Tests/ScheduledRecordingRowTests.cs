using System;
using System.Reflection;
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// A weekday's row of the scheduled recording page: the day runs from 00:00 at the left edge to 24:00 at the
    /// right, a click on a range's cell reports that range, and removing an interval's piece drops it with its selection.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ScheduledRecordingRowTests
    {
        [Test]
        public void AClickOnARangesCellReportsItAndRemovingItDropsTheSelection()
        {
            using (var row = new DailyTimeRangeViewControl { Width = 240, Height = 20 })
            {
                var night = new ScheduledRecordingRangeItem("i1", "d1", new DateTime(1, 1, 1, 2, 0, 0), new DateTime(1, 1, 1, 4, 0, 0));
                row.AddRange(night);
                ScheduledRecordingRangeItem clicked = null;
                row.RangeClicked += (s, e) => clicked = e.Data;

                Click(row, 100);
                Assert.That(clicked, Is.Null);
                Click(row, 30);
                Assert.That(clicked, Is.SameAs(night));

                row.HighlightRange("i1", "d1");
                Assert.That(row.SelectedRange, Is.SameAs(night));
                row.RemoveRange("i1", "d1");
                Assert.That(row.GetRange("i1", "d1"), Is.Null);
                Assert.That(row.SelectedRange, Is.Null);
            }
        }

        private static void Click(Control control, int x) =>
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 10, 0) });
    }
}
