using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Application.WatermarkCheck;
using DRAREREX.Framework.UI.LocalizableResources;
using NUnit.Framework;

namespace Tools.Tests
{
    [TestFixture, Apartment(ApartmentState.STA)]
    public class WatermarkCheckerTests
    {
        [Test]
        public void ChosenFileIsCheckedThroughCmdTool()
        {
            var file = Path.Combine(Path.GetTempPath(), "watermark-check.mp4");
            File.WriteAllText(file, "no watermark");
            using (var form = new WatermarkCheckerForm())
            {
                form.Show();
                // The open-file dialog gets the file name typed in and its Open button pressed.
                Windows.Click(Windows.Field<Button>(form, "_selectFileButton"), dialog =>
                {
                    Windows.Descendants(dialog).OfType<ComboBox>()
                        .First(box => box.GetType() == typeof(ComboBox) && box.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    Windows.Descendants(dialog).OfType<Button>().First(button => button.Text.Contains("Open")).PerformClick();
                });

                // The check runs CmdTool off the UI thread; its result comes back through the message loop.
                var result = Windows.Field<Label>(form, "_resultLabel");
                for (var waited = 0; result.Text == string.Empty && waited < 30000; waited += 50)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                Assert.That(Windows.Field<TextBox>(form, "_filepathTextBox").Text, Is.EqualTo(file));
                // CmdTool (part 002) is not built yet, so the check fails as a failed run does.
                Assert.That(result.Text, Is.EqualTo(StringResources.WatermarkChecker_CheckResult_Wrong));
                Assert.That(result.ForeColor, Is.EqualTo(Color.Red));
            }
            File.Delete(file);
        }
    }
}
