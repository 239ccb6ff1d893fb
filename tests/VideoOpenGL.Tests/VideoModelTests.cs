using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.ArchiveIterator;
using DRAREREX.System.Video.OpenGL.Model;
using Moq;
using NUnit.Framework;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace VideoOpenGL.Tests
{
    /// <summary>The video model connects a channel's viewport to its camera live, and archive playback
    /// commands reach the viewport's archive connection.</summary>
    public class VideoModelTests
    {
        private const string Address = "hosts/Node1/DeviceIpint.1/SourceEndpoint.video:0:0";

        private static Mock<ICameraAdapter> camera()
        {
            var channel = new Mock<IGrabberChannel>();
            channel.SetupGet(c => c.LiveAddress).Returns(Address);
            channel.SetupGet(c => c.ChannelAccessPoint).Returns(Address);
            var camera = new Mock<ICameraAdapter> { DefaultValue = DefaultValue.Mock };
            camera.SetupGet(c => c.Root).Returns((IRootContainer)null);
            camera.SetupGet(c => c.Identity.DisplayId).Returns(new DisplayId("1"));
            camera.SetupGet(c => c.DefaultVideoChannel).Returns(channel.Object);
            camera.Setup(c => c.GetVideoChannel(Address)).Returns(channel.Object);
            camera.SetupGet(c => c.BufferEnabled).Returns(true);
            camera.SetupGet(c => c.BufferSize).Returns(200);
            return camera;
        }

        [Test]
        public void ALiveViewportShowsItsCameraStreamInItsOwnTexture()
        {
            var texture = new Mock<IVideoTexture> { DefaultValue = DefaultValue.Mock };
            texture.SetupGet(t => t.IsInitialized).Returns(true);
            texture.SetupGet(t => t.Id).Returns(7);
            var textures = new Mock<ITextureManager>();
            textures.Setup(m => m.CreateVideoTexture(It.IsAny<IComponentIdentity>())).Returns(texture.Object);
            ServiceLocator.RegisterInstance(textures.Object);
            ServiceLocator.RegisterInstance(new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock }.Object);
            var monitor = new Mock<IMonitorContainer> { DefaultValue = DefaultValue.Mock };
            monitor.Setup(m => m.GetNextViewportId()).Returns(5);

            var model = new VideoMonitorModel(new Mock<IFrameTimer>().Object, monitor.Object);
            var viewport = model.RegisterSource(camera().Object, new Size(640, 480), out _, false);
            model.ConnectToDisplayStream(viewport, new Size(640, 480), CameraStreamResolution.High);

            monitor.Verify(m => m.ConnectLive(It.IsAny<Guid>(), 5, Address, It.IsAny<int>(), 200,
                It.Is<VideoRenderToTextureParams>(p => p.Texture == 7 && p.Width == 640)));
            Assert.That(model.IsLiveVideo(viewport), Is.True);
            Assert.That(model.GetNgpViewportId(viewport), Is.EqualTo(5));
        }

        [Test]
        public void ArchiveSeekSpeedPauseAndFrameStepGoToTheViewportsArchiveConnection()
        {
            var data = new VideoData(camera().Object, Size.Empty, true, false);
            var connection = new Mock<IArchiveConnection>();
            data.ArchiveConnection = connection.Object;
            data.Archives = new[] { new Mock<IArchiveDataSource>().Object };
            var model = new Mock<IVideoMonitorModel>();
            model.Setup(m => m.GetVideoData(3)).Returns(data);
            var adapter = new ArchiveIteratorAdapter(model.Object);
            var position = new DateTime(2026, 1, 1, 12, 0, 0);

            adapter.ChangeArchivePosition(3, position, SeekPosition.Begin);
            adapter.ChangeArchivePlaySpeed(3, new PlaySpeed(2), true);
            adapter.ChangeArchivePlaySpeed(3, new PlaySpeed(2).ToPause(), true);
            adapter.ArchiveMoveToNextFrame(new[] { 3 });
            adapter.ArchiveMoveToPreviousFrame(new[] { 3 });

            connection.Verify(c => c.SetArchivePosition(position));
            connection.Verify(c => c.SetArchivePlaySpeed(2, 1, It.IsAny<DateTime>()));
            connection.Verify(c => c.SetArchivePlaySpeed(0, 1, It.IsAny<DateTime>()));
            connection.Verify(c => c.AdvanceFrame(false));
            connection.Verify(c => c.AdvanceFrame(true));

            // A viewport with no archive attached takes no archive command.
            data.Archives = null;
            adapter.ArchiveMoveToNextFrame(new[] { 3 });
            connection.Verify(c => c.AdvanceFrame(false), Times.Once());
        }
    }
}
