using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Dialog;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;
using Bookmark = Norvivio.Bl.Bookmarks.Bookmark;

namespace VideoControllers.Tests
{
    // Bookmark list and delete: the channel's bookmark controller (133 BookmarkController, now made by the channel) puts a
    // bookmark the observer (017) announces for the channel's camera at the archive time it plays into the channel's
    // video data, from which its card is drawn, and takes it out again when its removal is announced.
    public class ChannelBookmarksTests
    {
        private const string CAMERA = "hosts/Node1/DeviceIpint.1/SourceEndpoint.video:0:0";

        [Test]
        public void AnAnnouncedBookmarkOnTheChannelsCameraAndTimeIsShownUntilItsRemoval()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            CallHelper.InitializeMainTaskScheduler();
            var observer = new Mock<IBookmarkObserver>();
            var businessLayer = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            ServiceLocator.RegisterInstance(observer.Object);
            ServiceLocator.RegisterInstance(businessLayer.Object);
            try
            {
                var camera = new Mock<ICameraAdapter> { DefaultValue = DefaultValue.Mock };
                camera.SetupGet(c => c.Name).Returns(CAMERA);
                var bookmarks = new Mock<IVideoDataBookmarks>();
                bookmarks.SetupProperty(b => b.Bookmarks);
                var videoData = new Mock<IVideoData> { DefaultValue = DefaultValue.Mock };
                videoData.SetupGet(d => d.CameraAdapter).Returns(camera.Object);
                videoData.SetupGet(d => d.BookmarkData).Returns(bookmarks.Object);
                var playing = new DateTime(2026, 12, 14, 22, 52, 40);
                var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
                channel.SetupGet(c => c.Camera).Returns(camera.Object);
                channel.SetupGet(c => c.VideoData).Returns(videoData.Object);
                channel.SetupGet(c => c.State).Returns(VideoChannelStateType.Archive);
                channel.SetupGet(c => c.ChannelTime).Returns(playing);
                var bookmark = new Bookmark { Id = "b1", Message = "Van at gate", LocalTimeRange = new TimeRange(playing.AddMinutes(-2), playing.AddMinutes(8)) };
                bookmark.SetCamera(CAMERA);
                var elsewhere = new Bookmark { Id = "b2", LocalTimeRange = new TimeRange(playing.AddMinutes(-2), playing.AddMinutes(8)) };
                elsewhere.SetCamera("hosts/Node1/DeviceIpint.2/SourceEndpoint.video:0:0");

                using (new BookmarkController(channel.Object, new Mock<IVideoChannelElementsView> { DefaultValue = DefaultValue.Mock }.Object,
                           new Mock<IGraphicControlsFactory> { DefaultValue = DefaultValue.Mock }.Object))
                {
                    channel.Raise(c => c.ChannelTimeChanged += null, EventArgs.Empty);
                    observer.Raise(o => o.BookmarkAdded += null, observer.Object, new DataEventArgs<Bookmark>(bookmark));
                    observer.Raise(o => o.BookmarkAdded += null, observer.Object, new DataEventArgs<Bookmark>(elsewhere));
                    Assert.That(bookmarks.Object.Bookmarks.Select(b => b.Id), Is.EqualTo(new[] { "b1" }));

                    observer.Raise(o => o.BookmarkRemoved += null, observer.Object, new DataEventArgs<string>("b1"));
                    Assert.That(bookmarks.Object.Bookmarks, Is.Empty);
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance(observer.Object);
                ServiceLocator.UnregisterInstance(businessLayer.Object);
            }
        }

        // Bookmark delete: a press on the remove dialog's Delete button (133 RemoveBookmarkDialog, a BaseContextDialog)
        // does not close it as a click away while the window is away from the screen's corner: the global mouse location
        // is on the screen, the dialog's bounds in its root pane.
        [Test]
        public void APressInsideTheRemoveDialogOfAWindowAwayFromTheScreensCornerKeepsItOpen()
        {
            var globalEvents = Mock.Of<IGlobalEvents>();
            var textures = Mock.Of<ITextureManager>();
            var themes = new ThemeManager { CurrentThemeName = "Client" };
            ServiceLocator.RegisterInstance(globalEvents);
            ServiceLocator.RegisterInstance(textures);
            var resources = new ResourceManager(themes);
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            ServiceLocator.RegisterInstance<IResourceManager>(resources);
            try
            {
                using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(200, 150), ClientSize = new Size(800, 600) })
                {
                    form.Show();
                    var rootPane = new RootPane(form, Mock.Of<IToolTipProcessor>(), null, null, new GraphicControlLayerFactory());
                    var dialog = (RemoveBookmarkDialog)new UIControlsFactory().CreateRemoveBookmarkDialog(new Bookmark { Id = "b1" });
                    rootPane.ShowDialog(dialog);
                    dialog.Bounds = new Rectangle(100, 100, 300, 200);

                    var press = form.PointToScreen(new Point(150, 290));
                    typeof(BaseContextDialog).GetMethod("globalEvents_GlobalMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(dialog, new object[] { globalEvents, new GlobalMouseEventArgs(dialog, MouseButtons.Left, 1, press.X, press.Y, 0) });

                    Assert.That(dialog.DialogResult, Is.EqualTo(DialogResult.None));
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance(globalEvents);
                ServiceLocator.UnregisterInstance(textures);
                ServiceLocator.UnregisterInstance(themes);
                ServiceLocator.UnregisterInstance(resources);
            }
        }
    }
}
