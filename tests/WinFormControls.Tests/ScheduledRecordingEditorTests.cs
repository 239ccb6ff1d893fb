using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// The domain's scheduled recording page (111 ScheduledRecordingConfigurableObject.GetEditor): its editor, with the week
    /// view of its time range editor, lists the time zones bound to it by name and draws their rows.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ScheduledRecordingEditorTests
    {
        [Test]
        public void TheScheduledRecordingPageListsAndDrawsTheBoundZones()
        {
            // The week's day names follow the client's calendar setting, the fonts and look the program's theme.
            var settings = new Mock<IConfigurationStorage>().Object;
            var fontName = new ThemeFontName("Tahoma", "DejaVu Sans");
            var themeManager = new ThemeManager();
            themeManager.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            var appearanceSetter = new DRAREREX.Framework.UI.Component.WinFormControlAppearanceSetter(themeManager, "{00000000-0000-0000-0000-000000000001}");
            ServiceLocator.RegisterInstance(settings);
            ServiceLocator.RegisterInstance<IThemeManager>(themeManager);
            ServiceLocator.RegisterInstance<IWinFormControlAppearanceSetter>(appearanceSetter);
            try
            {
                using (var zones = new SourceCache<IScheduledRecordingZone, string>(zone => zone.Id))
                using (var editor = new ScheduledRecordingEditor())
                {
                    editor.Bind(zones.Connect().Sort(SortExpressionComparer<IScheduledRecordingZone>.Ascending(zone => zone.DisplayName)));
                    zones.AddOrUpdate(new ScheduledRecordingZone(false, "z1", "Night"));
                    var grid = all(editor).OfType<DataGridView>().Single(g => g.Rows.Count > 0);
                    Assert.That(grid.Rows.Cast<DataGridViewRow>().Select(row => ((IScheduledRecordingZone)row.Tag).DisplayName), Is.EqualTo(new[] { "Night" }));
                    // The row is drawn with its remove button's cell.
                    grid.Size = new Size(200, 100);
                    using (var bitmap = new Bitmap(200, 100))
                        Assert.DoesNotThrow(() => grid.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 100)));
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance(settings);
                ServiceLocator.UnregisterInstance(themeManager);
                ServiceLocator.UnregisterInstance(appearanceSetter);
            }
        }

        private static IEnumerable<Control> all(Control control) =>
            control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(all(child)));
    }
}
