using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Application.Common.Controllers;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.TopPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace MainWindow.Tests
{
    /// <summary>
    /// The main window's top panel (046 TopPanelController): unpinned, it is hidden in monitoring
    /// mode and shown while a dependent drop-down panel is open or outside monitoring mode; the
    /// pin and unpin buttons set its pinned state.
    /// </summary>
    [TestFixture]
    public class TopPanelTests
    {
        [Test]
        public void UnpinnedPanelHidesInMonitoringAndStaysForDropDownOrSystemPage()
        {
            ServiceLocator.RegisterInstance(Mock.Of<IGlobalEvents>());
            var pinButton = new Mock<ISimpleButton>();
            var unPinButton = new Mock<ISimpleButton>();
            var panel = new Mock<ITopPanel>();
            panel.SetupAllProperties();
            panel.Setup(p => p.PinButton).Returns(pinButton.Object);
            panel.Setup(p => p.UnPinButton).Returns(unPinButton.Object);
            panel.Object.Pinned = true;
            panel.Object.IsVisible = true;
            var dropDown = new Mock<IDropDownPanelController>();

            var controller = new TopPanelController(null, panel.Object, false);
            controller.AddDependedDropDownPanel(dropDown.Object);
            controller.IsMonitoringMode = true;
            Assert.That(panel.Object.IsVisible, Is.True, "pinned");

            unPinButton.Raise(b => b.Click += null, EventArgs.Empty);
            Assert.That(panel.Object.Pinned, Is.False);
            panel.Raise(p => p.PinnedStateChanged += null, EventArgs.Empty);
            Assert.That(panel.Object.IsVisible, Is.False, "unpinned, monitoring");

            dropDown.Raise(d => d.DropDownPanelVisibleChanged += null, dropDown.Object, new DataEventArgs<bool>(true));
            Assert.That(panel.Object.IsVisible, Is.True, "drop-down open");
            dropDown.Raise(d => d.DropDownPanelVisibleChanged += null, dropDown.Object, new DataEventArgs<bool>(false));
            Assert.That(panel.Object.IsVisible, Is.False, "drop-down closed");

            controller.IsMonitoringMode = false;
            Assert.That(panel.Object.IsVisible, Is.True, "system page or layout editing");
            Assert.That(panel.Object.IsMonitoringState, Is.False);

            controller.IsMonitoringMode = true;
            pinButton.Raise(b => b.Click += null, EventArgs.Empty);
            Assert.That(panel.Object.Pinned, Is.True);
            controller.Dispose();
        }

        // The layouts tab is reached through the panel: hidden (unpinned, monitoring), it comes back with the pointer
        // at the top of its parent, above the host view that starts below the panel.
        [Test]
        public void HiddenPanelComesBackWithThePointerAtTheTopOfItsParent()
        {
            var globalEvents = new Mock<IGlobalEvents>();
            ServiceLocator.RegisterInstance(globalEvents.Object);
            var host = new Mock<IWidget>();
            host.Setup(h => h.ClientPointToScreen(Point.Empty)).Returns(new Point(0, 35));
            host.Setup(h => h.Width).Returns(1000);
            var parent = new Mock<IWidget>();
            parent.Setup(p => p.ClientPointToScreen(Point.Empty)).Returns(Point.Empty);
            var panel = new Mock<ITopPanel>();
            panel.SetupAllProperties();
            panel.Setup(p => p.PinButton).Returns(Mock.Of<ISimpleButton>());
            panel.Setup(p => p.UnPinButton).Returns(Mock.Of<ISimpleButton>());
            panel.Setup(p => p.Parent).Returns(parent.Object);

            var controller = new TopPanelController(host.Object, panel.Object, false);
            controller.IsMonitoringMode = true;
            Assert.That(panel.Object.IsVisible, Is.False);

            Cursor.Position = new Point(100, 1);
            globalEvents.Raise(g => g.GlobalMouseMove += null, new GlobalMouseEventArgs(null, MouseButtons.None, 0, 100, 1, 0));
            Assert.That(panel.Object.IsVisible, Is.True, "pointer at the top");

            Cursor.Position = new Point(100, 500);
            globalEvents.Raise(g => g.GlobalMouseMove += null, new GlobalMouseEventArgs(null, MouseButtons.None, 0, 100, 500, 0));
            Assert.That(panel.Object.IsVisible, Is.False, "pointer away");
            controller.Dispose();
        }

        // The system menu's button sits at the shown panel's right end, past the host view (the side panel is beside
        // it): the panel stays while the pointer goes there.
        [Test]
        public void ShownPanelStaysWithThePointerOverItsRightEndPastTheHost()
        {
            var globalEvents = new Mock<IGlobalEvents>();
            ServiceLocator.RegisterInstance(globalEvents.Object);
            var host = new Mock<IWidget>();
            host.Setup(h => h.ClientPointToScreen(Point.Empty)).Returns(new Point(0, 35));
            host.Setup(h => h.Width).Returns(1000);
            var parent = new Mock<IWidget>();
            parent.Setup(p => p.ClientPointToScreen(Point.Empty)).Returns(Point.Empty);
            var panel = new Mock<ITopPanel>();
            panel.SetupAllProperties();
            panel.Setup(p => p.PinButton).Returns(Mock.Of<ISimpleButton>());
            panel.Setup(p => p.UnPinButton).Returns(Mock.Of<ISimpleButton>());
            panel.Setup(p => p.Parent).Returns(parent.Object);
            panel.Setup(p => p.ClientPointToScreen(Point.Empty)).Returns(Point.Empty);
            panel.Setup(p => p.Width).Returns(1030);
            panel.Setup(p => p.Height).Returns(35);

            var controller = new TopPanelController(host.Object, panel.Object, false);
            controller.IsMonitoringMode = true;
            Cursor.Position = new Point(100, 1);
            globalEvents.Raise(g => g.GlobalMouseMove += null, new GlobalMouseEventArgs(null, MouseButtons.None, 0, 100, 1, 0));
            Assert.That(panel.Object.IsVisible, Is.True, "pointer at the top");

            Cursor.Position = new Point(1015, 20);
            globalEvents.Raise(g => g.GlobalMouseMove += null, new GlobalMouseEventArgs(null, MouseButtons.None, 0, 1015, 20, 0));
            Assert.That(panel.Object.IsVisible, Is.True, "pointer over the system menu's button");
            controller.Dispose();
        }
    }
}
