using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.ObjectTree;
using DRAREREX.Framework.UI.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // The main window's side toolbar: panels keyed by type, at most one shown, each back at the width it came with.
    [TestFixture]
    public class SideToolbarTests
    {
        [Test]
        public void ShowingAPanelHidesTheOthersAndRestoresItsWidth()
        {
            var toolbar = new SideToolbar(string.Empty, null, null) { Bounds = new Rectangle(0, 0, 300, 500) };
            var archive = new Widget(string.Empty, null, null) { Size = new Size(120, 10) };
            var telemetry = new Widget(string.Empty, null, null) { Size = new Size(80, 10) };
            toolbar.AddPanel(SidePanelsType.ArchivePanel, archive);
            toolbar.AddPanel(SidePanelsType.TelemetryPanel, telemetry);
            var hidden = new List<SidePanelsType>();
            toolbar.PanelHide += (s, e) => hidden.Add(e.Data);

            // Added panels start hidden.
            Assert.IsFalse(toolbar.IsAnyPanelVisible());
            Assert.AreEqual(0, toolbar.CurrentPanelWidth);

            toolbar.ShowPanel(SidePanelsType.ArchivePanel);
            Assert.IsTrue(toolbar.IsPanelVisible(SidePanelsType.ArchivePanel));
            Assert.AreEqual(new Size(120, 500), archive.Size);
            // The telemetry panel was hidden already: no hide is reported for it.
            CollectionAssert.IsEmpty(hidden);

            // The toolbar asks for the shown panel's width, not its own.
            Assert.AreEqual(120, toolbar.PreferredSize.Width);

            toolbar.ShowPanel(SidePanelsType.PTZPanel);
            Assert.IsFalse(toolbar.IsPanelVisible(SidePanelsType.ArchivePanel));
            Assert.AreEqual(80, toolbar.CurrentPanelWidth);
            CollectionAssert.AreEqual(new[] { SidePanelsType.ArchivePanel }, hidden);

            toolbar.Hide();
            toolbar.Hide();
            Assert.IsFalse(toolbar.IsAnyPanelVisible());
            CollectionAssert.AreEqual(new[] { SidePanelsType.ArchivePanel, SidePanelsType.TelemetryPanel }, hidden);
        }

        // The object tree's view tabs under the side panel: two columns, each half the panel wide, the tabs at
        // their own height.
        [Test]
        public void ObjectTreeTabsSplitThePanelInTwoColumns()
        {
            var fontName = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            try
            {
                var panel = new ObjectTreeTabPanel(string.Empty, new UIControlsFactory(), Mock.Of<IGraphicControlRenderer>()) { Bounds = new Rectangle(0, 0, 200, 100) };
                // Servers, ACFA components, layouts, UI options, programming, each at the size its skin gives.
                var tabs = panel.Controls.Cast<IGraphicControl>().ToArray();
                tabs.ToList().ForEach(tab => tab.Size = new Size(50, 24));

                panel.ValidateLayout();

                Assert.AreEqual(new Rectangle(0, 0, 101, 24), tabs[0].Bounds);
                Assert.AreEqual(new Rectangle(0, 24, 101, 24), tabs[1].Bounds);
                Assert.AreEqual(new Rectangle(101, 0, 99, 24), tabs[2].Bounds);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
            }
        }

        // The object tree side panel in Control Center mode shows its Control Center tab (the tab control's
        // Programming tab) in the Layouts tab's place. (Only the panel's tabs and tree are given: building its
        // tree view would fix the process's skin image source before SkinImageTests gives its own.)
        [Test]
        public void ControlCenterModeShowsTheControlCenterTab()
        {
            var panel = (ObjectTreeSidePanel)FormatterServices.GetUninitializedObject(typeof(ObjectTreeSidePanel));
            var tabs = new Mock<IObjectTreeTabControl>();
            typeof(ObjectTreeSidePanel).GetField("_tabControl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, tabs.Object);
            typeof(ObjectTreeSidePanel).GetField("_treeView", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, Mock.Of<IObjectTreeView>());

            panel.SetMonitoringMode(MonitoringModeType.ControlCenter, false);

            tabs.Verify(t => t.SetTabVisibility(ViewType.Programming, true));
            tabs.Verify(t => t.SetTabVisibility(ViewType.Layout, false));
        }
    }
}
