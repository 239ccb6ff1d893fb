using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.ArchiveIterator;
using DRAREREX.System.Video.OpenGL.Model;
using Moq;
using NUnit.Framework;

namespace VideoOpenGL.Tests
{
    /// <summary>The frame shows its 'no archive' state only while its video data is in archive mode; the archive
    /// panel's playback (083 ArchiveModel) connects the viewport through the multi-archive path.</summary>
    public class ArchivePlaybackModeTests
    {
        [Test]
        public void AViewportConnectedToTheArchivePanelsPlaybackIsInArchiveMode()
        {
            ServiceLocator.RegisterInstance(new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock }.Object);
            var videoData = new VideoData(new Mock<ICameraAdapter> { DefaultValue = DefaultValue.Mock }.Object, new Size(640, 480), true, false);
            videoData.ArchiveConnection = new Mock<IArchiveConnection> { DefaultValue = DefaultValue.Mock }.Object;
            var model = new Mock<IVideoMonitorModel> { DefaultValue = DefaultValue.Mock };
            model.Setup(m => m.GetVideoData(2)).Returns(videoData);

            new ArchiveIteratorAdapter(model.Object).ConnectViewportToMultiArchive(2, new[] { new Mock<IArchiveDataSource>().Object }, new Mock<IMediaSource>().Object);

            Assert.That(videoData.InArchiveMode, Is.True);
        }
    }
}
