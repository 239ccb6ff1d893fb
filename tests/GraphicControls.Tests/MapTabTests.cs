using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls.MapToolbar;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    [TestFixture]
    public class MapTabTests
    {
        // Job 1.10: the map toolbar's selected tab keeps its selection (the checked state its skin highlights) when the
        // pointer leaves it, and the tab panel finds it again by IsSelected.
        [Test]
        public void SelectedTabStaysSelectedWhenThePointerLeaves()
        {
            var fontName = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            var globalEvents = Mock.Of<IGlobalEvents>();
            ServiceLocator.RegisterInstance(globalEvents);
            try
            {
                var tab = (MapTab)new UIControlsFactory().CreateMapTab(MapSelectorView.MAP_TAB_SKIN_ID, Guid.NewGuid(), "Ground floor", null);

                tab.IsSelected = true;
                tab.ProcessMouseLeave();

                Assert.IsTrue(tab.IsSelected);
                Assert.IsTrue(tab.IsChecked);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
                ServiceLocator.UnregisterInstance(globalEvents);
            }
        }
    }
}
