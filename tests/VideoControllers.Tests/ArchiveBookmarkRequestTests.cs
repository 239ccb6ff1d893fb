using System;
using System.Reflection;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers.Monitor;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The archive panel's bookmark button (133 ArchiveTimeline, raised through 119 ArchiveController) reaches
    // 119 MonitorController, which opens the bookmark dialog of the selected camera's channel when it plays the archive.
    public class ArchiveBookmarkRequestTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        [Test]
        public void BookmarkRequestOpensTheDialogOfTheChannelPlayingTheArchive()
        {
            var controller = (MonitorController)FormatterServices.GetUninitializedObject(typeof(MonitorController));
            var camera = new Mock<ICameraAdapter>();
            camera.SetupGet(c => c.Name).Returns("hosts/Node1/DeviceIpint.1/SourceEndpoint.video:0:0");
            var model = new Mock<IArchiveModel>();
            model.SetupGet(m => m.ViewportIdCollection).Returns(new[] { 1 });
            model.SetupGet(m => m.SelectedViewportId).Returns(1);
            model.Setup(m => m.GetCameraAdapter(1)).Returns(camera.Object);
            var selection = new TimeRange(new DateTime(2026, 12, 14, 20, 0, 0), new DateTime(2026, 12, 14, 20, 5, 0));
            var archive = new Mock<IArchiveController>();
            archive.SetupGet(a => a.ArchiveModel).Returns(model.Object);
            archive.SetupGet(a => a.CurrentSelection).Returns(selection);
            var bookmarks = new Mock<IBookmarkController>();
            var channel = new Mock<IVideoChannel>();
            channel.SetupGet(c => c.Camera).Returns(camera.Object);
            channel.SetupGet(c => c.State).Returns(VideoChannelStateType.Archive);
            channel.SetupGet(c => c.BookmarkController).Returns(bookmarks.Object);
            var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
            view.Setup(v => v.ChannelCollection.Channels).Returns(new[] { channel.Object });
            typeof(LayoutMonitorController).GetField("<View>k__BackingField", Any).SetValue(controller, view.Object);
            typeof(MonitorController).GetField("_archiveController", Any).SetValue(controller, archive.Object);

            typeof(MonitorController).GetMethod("archiveController_AddBookmarkRequest", Any).Invoke(controller, new object[] { archive.Object, EventArgs.Empty });

            bookmarks.Verify(b => b.ShowBookmarkDialog(selection, new[] { camera.Object.Name }), Times.Once);
        }
    }
}
