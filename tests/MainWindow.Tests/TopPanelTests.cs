using System;
using DRAREREX.Application.Common.Controllers;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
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
    }
}
