using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.RegionalSettings;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// Pages of the client's settings (111's general tab): the domain's bookmark page and the regional page.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class GeneralSettingsPagesTests
    {
        private Mock<IConfigurationStorage> _settings;
        private ThemeManager _themeManager;
        private DRAREREX.Framework.UI.Component.WinFormControlAppearanceSetter _appearanceSetter;

        [SetUp]
        public void SetUp()
        {
            _settings = new Mock<IConfigurationStorage>();
            var fontName = new ThemeFontName("Tahoma", "DejaVu Sans");
            _themeManager = new ThemeManager();
            _themeManager.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            _appearanceSetter = new DRAREREX.Framework.UI.Component.WinFormControlAppearanceSetter(_themeManager, "{00000000-0000-0000-0000-000000000001}");
            ServiceLocator.RegisterInstance(_settings.Object);
            ServiceLocator.RegisterInstance<IThemeManager>(_themeManager);
            ServiceLocator.RegisterInstance<IWinFormControlAppearanceSetter>(_appearanceSetter);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance(_settings.Object);
            ServiceLocator.UnregisterInstance(_themeManager);
            ServiceLocator.UnregisterInstance(_appearanceSetter);
        }

        [Test]
        public void TheBookmarkPageShowsItsGeneralSettings()
        {
            using (var editor = new DomainBookmarkSettingsEditor())
            {
                Assert.That(all(editor).Select(c => c.Name), Is.SupersetOf(new[] { "_generalParametersLabel", "_maxDurationHoursNumeric" }));
            }
        }

        [Test]
        public void TheRegionalPageOpensWithAStoredPersianCalendar()
        {
            _settings.SetupGet(s => s.CultureName).Returns("en-US");
            _settings.SetupGet(s => s.CalendarType).Returns(CalendarType.Persian);
            using (var editor = new RegionalSettingsEditor())
            {
                var calendar = all(editor).OfType<ComboBox>().Single(c => c.Name == "_calendarComboBox");
                Assert.That(((CalendarTypeWrapper)calendar.SelectedItem).CurrentType, Is.EqualTo(CalendarType.Persian));
            }
        }

        [Test]
        public void AServerEntryKeepsTheUrlItsNodeWasMadeWith()
        {
            var node = new ConnectionNode("server", "10.0.0.1:8000", 8000) { Endpoints = "10.0.0.2:8000" };
            Assert.That(new ServerForConnection(node).Url, Is.EqualTo("10.0.0.1:8000"));
        }

        private static IEnumerable<Control> all(Control control) =>
            control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(all(child)));
    }
}
