using System;
using System.Xml.Linq;
using DRAREREX.Application.Common.JoysticService;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.Contracts.Joystick.ComponentState;
using DRAREREX.Framework.Joystick.Configuration;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using Moq;
using NUnit.Framework;

namespace MainWindow.Tests
{
    // The joystick service manager each form controller makes (046, on an additional form without a top panel): with no
    // joystick found it has no service and stays inactive; a service (015) over a discovery that reports one joystick
    // starts with the form's executor only once the form's root pane holds focus, and a mapped button then reaches the
    // form's telemetry. A service whose start found no joystick starts with the same executor once one is plugged in.
    [TestFixture]
    public class JoystickServiceTests
    {
        [Test]
        public void AJoystickServiceStartsWithTheFormsTelemetryOnlyOnceTheRootPaneHoldsFocus()
        {
            var rootPane = new Mock<IWidget>();
            var telemetry = new Mock<ITelemetryServiceProxy>();
            var manager = new JoysticServiceManager(rootPane.Object, telemetry.Object, Mock.Of<IVideoMonitorView>(),
                new Mock<IArchiveController> { DefaultValue = DefaultValue.Mock }.Object, Mock.Of<IMonitorController>(), null, Mock.Of<IBusinessLayerProvider>());
            rootPane.SetupGet(p => p.ContainsFocus).Returns(true);
            manager.Initialize(null);
            rootPane.Raise(p => p.ContainsFocusChanged += null, EventArgs.Empty);

            var joystick = new Mock<IJoystickDevice>();
            var discovery = new Mock<IJoystickDiscoveryService>();
            discovery.SetupGet(d => d.Joysticks).Returns(new[] { joystick.Object });
            var mapping = new JoystickConfigurationParser().Parse(XDocument.Parse(
                "<telemetryJoystickMapping><command name='RecallPreset'><param name='Button' value='2'/><param name='Preset' value='5'/></command></telemetryJoystickMapping>"));
            rootPane.SetupGet(p => p.ContainsFocus).Returns(false);
            manager.Initialize(new JoystickService(discovery.Object, mapping));
            discovery.Verify(d => d.Start(), Times.Never);

            rootPane.SetupGet(p => p.ContainsFocus).Returns(true);
            rootPane.Raise(p => p.ContainsFocusChanged += null, EventArgs.Empty);
            joystick.Raise(j => j.StateChanged += null, joystick.Object, new DataEventArgs<JoystickState>(new JoystickState(0,
                new[] { new JoystickButtonState(0, false, false), new JoystickButtonState(1, true, true) }, new JoystickAxisState[0])));

            discovery.Verify(d => d.Start(), Times.Once);
            telemetry.Verify(t => t.RecallPreset(5), Times.Once);
            manager.Dispose();
        }

        [Test]
        public void AStartThatFoundNoJoystickCanBeRepeatedWithTheSameExecutorOnceOneIsPluggedIn()
        {
            var telemetry = new Mock<ITelemetryServiceProxy>();
            var executor = new Mock<IJoysticCommandExecutor>();
            executor.SetupGet(e => e.TelemetryServiceProxy).Returns(telemetry.Object);
            var joysticks = new IJoystickDevice[0];
            var discovery = new Mock<IJoystickDiscoveryService>();
            discovery.SetupGet(d => d.Joysticks).Returns(() => joysticks);
            var mapping = new JoystickConfigurationParser().Parse(XDocument.Parse(
                "<telemetryJoystickMapping><command name='RecallPreset'><param name='Button' value='2'/><param name='Preset' value='5'/></command></telemetryJoystickMapping>"));
            var service = new JoystickService(discovery.Object, mapping);

            Assert.That(() => service.Start(executor.Object), Throws.ArgumentException);
            var joystick = new Mock<IJoystickDevice>();
            joysticks = new[] { joystick.Object };
            service.Start(executor.Object);
            joystick.Raise(j => j.StateChanged += null, joystick.Object, new DataEventArgs<JoystickState>(new JoystickState(0,
                new[] { new JoystickButtonState(0, false, false), new JoystickButtonState(1, true, true) }, new JoystickAxisState[0])));

            telemetry.Verify(t => t.RecallPreset(5), Times.Once);
            service.Dispose();
        }
    }
}
