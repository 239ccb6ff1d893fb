using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers.Monitor;
using DRAREREX.System.Video.Factories.Contracts;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // Editing cancelled after the layout menu's FreeAllCells lays the kept layout out again in channels
    // made anew (no edited cell still showed its cameras); the monitor controller (119 SwitchOffEditingMode) asked for
    // no stream for them, as ApplyLayout does, so they stayed black.
    [TestFixture]
    public class CancelEditStreamsTests
    {
        [Test]
        public void CancelledEditingConnectsTheRestoredChannelsStreams()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            CallHelper.InitializeMainTaskScheduler();
            var businessLayer = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            var registered = new List<object>();
            void register<T>(T service) where T : class { ServiceLocator.RegisterInstance(service); registered.Add(service); }
            register(businessLayer.Object);
            register(new Mock<ILayoutManager> { DefaultValue = DefaultValue.Mock }.Object);
            register(Mock.Of<IGlobalEvents>());
            register(Mock.Of<IHotKeysInputManager>());
            register(Mock.Of<IAudioSwitcherManager>());
            register(Mock.Of<IApplicationEnvironment>());
            try
            {
                var camera = new Mock<ICameraAdapter> { DefaultValue = DefaultValue.Mock };
                camera.Setup(c => c.Name).Returns("hosts/Node1/DeviceIpint.1/SourceEndpoint.video:0:0");
                var layout = Layout.CreateNormalLayout(Guid.NewGuid(), "Overview", "Overview");
                layout.AddCell(0, -1, -1, -1, -1, new SizeF(1, 1));
                layout.Cells.Single().CameraAdapter = camera.Object;

                var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
                channel.Setup(c => c.Camera).Returns(camera.Object);
                channel.Setup(c => c.IsMonitoringState()).Returns(true);
                channel.Setup(c => c.IsVisible).Returns(true);
                channel.Setup(c => c.VideoSourceSize).Returns(new Size(640, 480));
                var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
                view.Setup(v => v.IsVisible).Returns(true);
                view.Setup(v => v.ChannelCollection.Channels).Returns(new[] { channel.Object });
                var modelProxy = new Mock<IVideoMonitorModelProxy> { DefaultValue = DefaultValue.Mock };
                var model = Mock.Get(modelProxy.Object.Model);
                var resolution = CameraStreamResolution.High;
                model.Setup(m => m.GetGrabberChannelByViewportId(It.IsAny<int>(), out resolution)).Returns((IGrabberChannel)null);
                var connected = new ManualResetEventSlim();
                model.Setup(m => m.ConnectToDisplayStream(It.IsAny<int>(), It.IsAny<VideoStreamParams>(), It.IsAny<bool>()))
                    .Callback(() => connected.Set());
                var controller = new MonitorController(modelProxy.Object,
                    new Mock<IArchiveController> { DefaultValue = DefaultValue.Mock }.Object, view.Object,
                    new Mock<IUIControlsFactory> { DefaultValue = DefaultValue.Mock }.Object, Mock.Of<IBoardFactory>());
                controller.Start(businessLayer.Object);
                controller.SwitchOnEditingModeIfNeed(layout, false, true, false);

                controller.SwitchOffEditingMode(false);

                Assert.That(connected.Wait(TimeSpan.FromSeconds(5)), Is.True);
            }
            finally
            {
                registered.ForEach(s => ServiceLocator.UnregisterInstance(s));
            }
        }
    }
}
