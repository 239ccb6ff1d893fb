using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // 135's factory, through which the client's main window makes its controls.
    [TestFixture]
    public class UIControlsFactoryTests
    {
        [Test]
        public void MenuBodyIsMadeWithTheGivenStyle()
        {
            // The menu items' labels read the current theme's fonts; the items follow the global mouse moves.
            var fontName = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            var globalEvents = Mock.Of<IGlobalEvents>();
            ServiceLocator.RegisterInstance(globalEvents);
            try
            {
                var factory = new UIControlsFactory();
                var items = Enumerable.Range(0, 3).Select(i => factory.CreateDropDownMenuItem(string.Empty, string.Empty, "item " + i)).ToList();

                var body = factory.CreateMenuBody(items, new ContextMenuStyle { NormalMenuItemHeight = 20, SelectedMenuItemHeight = 30 });

                Assert.IsInstanceOf<MenuBody>(body);
                // Two normal rows and the selected one, at the heights of the style given.
                Assert.AreEqual(2 * 20 + 30, body.MaxHeight);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
                ServiceLocator.UnregisterInstance(globalEvents);
            }
        }
    }
}
