using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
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
        // The map toolbar's selected tab keeps its selection (the checked state its skin highlights) when the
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

        // A map tab dragged into the empty room right of the last tab goes to the end of the row.
        [Test]
        public void TabDraggedPastTheLastTabMovesToTheEnd()
        {
            var globalEvents = new Mock<IGlobalEvents>();
            ServiceLocator.RegisterInstance(globalEvents.Object);
            try
            {
                var tabs = new List<IMapTab>();
                for (int i = 0; i < 2; i++)
                {
                    var tab = new Mock<IMapTab>();
                    tab.SetupAllProperties();
                    tab.Setup(t => t.PreferredSize).Returns(new Size(80, 20));
                    tab.Setup(t => t.ClientPointToParent(It.IsAny<Point>())).Returns<Point>(p => p);
                    tabs.Add(tab.Object);
                }
                var panel = new Mock<IMapTabPanel>();
                panel.Setup(p => p.Tabs).Returns(tabs);
                panel.Setup(p => p.Width).Returns(400);
                panel.Setup(p => p.GetVisibleIndexes()).Returns(new[] { 0, 1 });
                panel.Setup(p => p.ParentPointToClient(It.IsAny<Point>())).Returns<Point>(p => p);
                var strategy = new MapTabPanelRepositionStrategy(panel.Object);

                strategy.StartRepositionFor(tabs[0], new Point(10, 10));
                globalEvents.Raise(g => g.GlobalMouseMove += null, new GlobalMouseEventArgs(null, MouseButtons.Left, 0, 250, 10, 0));

                panel.Verify(p => p.MoveTab(1, tabs[0]));
                Assert.IsTrue(strategy.TabsOrderChanged);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(globalEvents.Object);
            }
        }
    }
}
