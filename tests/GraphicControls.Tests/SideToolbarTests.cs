using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.GraphicControls.Widget;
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
    }
}
