using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers.Monitor;
using DRAREREX.System.Video.Factories.Contracts;
using Moq;
using NUnit.Framework;
using DragEventArgs = DRAREREX.Framework.UI.Contracts.GraphicControls.DragEventArgs;

namespace VideoControllers.Tests
{
    // A cell freed in the layout (the channel menu's Free cell, the layout menu's FreeAllCells: 034
    // ChannelContainer asks to replace its camera by the empty one) is saved empty. The cell kept the name of the
    // camera it held (131 Cell keeps it for an empty adapter), so Save wrote that camera back into it.
    [TestFixture]
    public class FreedCellSaveTests
    {
        [Test]
        public void AFreedCellIsSavedWithoutItsFormerCamera()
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
            try
            {
                var camera = new Mock<ICameraAdapter> { DefaultValue = DefaultValue.Mock };
                camera.Setup(c => c.Name).Returns("hosts/Node1/DeviceIpint.3/SourceEndpoint.video:0:0");
                var layout = Layout.CreateNormalLayout(Guid.NewGuid(), "Overview", "Overview");
                layout.AddCell(0, -1, -1, -1, -1, new SizeF(1, 1));
                layout.Cells.Single().CameraAdapter = camera.Object;

                var channelView = new Mock<IVideoChannelView> { DefaultValue = DefaultValue.Mock };
                var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
                channel.Setup(c => c.Camera).Returns(camera.Object);
                channel.Setup(c => c.EquipmentMonitorController.GetEquipmentInfo()).Returns(new EquipmentInfo());
                var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
                view.Setup(v => v.ChannelContainer.SelectableControls).Returns(new ISelectableControl[] { channelView.Object });
                view.Setup(v => v.ChannelContainer.GetControlBy(0)).Returns(channelView.Object);
                view.Setup(v => v.ChannelCollection.GetChannelBy(channelView.Object)).Returns(channel.Object);
                var controller = new MonitorController(new Mock<IVideoMonitorModelProxy> { DefaultValue = DefaultValue.Mock }.Object,
                    new Mock<IArchiveController> { DefaultValue = DefaultValue.Mock }.Object, view.Object,
                    new Mock<IUIControlsFactory> { DefaultValue = DefaultValue.Mock }.Object, Mock.Of<IBoardFactory>());
                controller.Start(businessLayer.Object);
                controller.CurrentLayout = layout;

                view.Raise(v => v.ChannelContainer.ControlReplaceRequest += null, view.Object.ChannelContainer,
                    new DataEventArgs<Pair<int, object>>(new Pair<int, object>(0, new DragEventArgs(Point.Empty, NullCameraAdapter.Instance, null))));

                Assert.That(layout.Cells.Single().CameraAdapter, Is.SameAs(NullCameraAdapter.Instance));
                Assert.That(layout.Cells.Single().CameraAdapterNameForResolve, Is.Empty);
            }
            finally
            {
                registered.ForEach(s => ServiceLocator.UnregisterInstance(s));
            }
        }
    }
}
