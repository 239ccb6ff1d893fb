using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.ArchiveQueries;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.ArchiveQueries;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Editable;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Editable;
using DRAREREX.Framework.Utility;
using Moq;
using System.Drawing;
using System.Linq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // Video channel helpers driven from plain channel states.
    [TestFixture]
    public class VideoChannelTests
    {
        [Test]
        public void ArchiveQueryPanelShowsForCameraWithoutQueryManager()
        {
            // A camera adapter without search (the base adapter) has no query manager.
            var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
            channel.Setup(c => c.Camera.QueryManager).Returns((IQueryManager)null);
            channel.Setup(c => c.IsArchiveAvailable).Returns(true);
            channel.Setup(c => c.MonitoringModeType).Returns(MonitoringModeType.Normal);
            channel.Setup(c => c.View.IsSelected).Returns(true);
            channel.Setup(c => c.State).Returns(VideoChannelStateType.SearchRequested);
            var view = new Mock<IArchiveQueryView>();

            new ArchiveQueryPresenter(view.Object, channel.Object);

            view.Verify(v => v.UpdateQueryTabs(It.IsAny<System.Collections.Generic.IEnumerable<IQuery>>(), null));
            view.VerifySet(v => v.IsVisible = true);
        }

        [Test]
        public void SoundLevelSelectedEmptyTileDrawsScene()
        {
            // A selected tile with no camera assigned still draws its scene.
            var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
            channel.Setup(c => c.Camera).Returns((ICameraAdapter)null);
            channel.Setup(c => c.View.IsSelected).Returns(true);
            new AudioSourceController(channel.Object);

            Mock.Get(channel.Object.View).Raise(v => v.SelectedChanged += null, System.EventArgs.Empty);

            Assert.DoesNotThrow(() => Mock.Get(channel.Object.View.VideoFrame).Raise(f => f.PrepareSceneExecuted += null, System.EventArgs.Empty));
        }

        [Test]
        public void CommentEllipsePathFollowsStillThenMovingKeyframes()
        {
            // The ellipse stays still for a second, then moves 100 px in the next second.
            var t0 = new System.DateTime(2024, 1, 1, 12, 0, 0);
            var points = new EllipsPoints();
            points.SaveDataByTime(t0, true, new Ellipse(new Point(0, 0), 10, 10));
            points.SaveDataByTime(t0.AddSeconds(1), true, new Ellipse(new Point(0, 0), 10, 10));
            points.SaveDataByTime(t0.AddSeconds(2), true, new Ellipse(new Point(100, 0), 10, 10));

            Assert.That(points.GetDataByTime(t0.AddMilliseconds(1500)).Center.X, Is.EqualTo(50).Within(5));
        }

        private delegate PointF ToRelative(Point abs, out bool success, bool fit, bool useCameraTransform);
        private delegate Point ToAbsolute(PointF rel, out bool success, bool fit, bool useCameraTransform);

        [Test]
        public void BookmarkRectangleHandlesFollowMovedRectangle()
        {
            // A 100 x 100 video frame with no zoom.
            var area = new Mock<IVideoFrameDrawingArea>();
            area.Setup(a => a.IsPointValid(It.IsAny<int>(), It.IsAny<int>())).Returns(true);
            bool ok;
            area.Setup(a => a.GetInputRelativeCoord(It.IsAny<Point>(), out ok, false, false))
                .Returns(new ToRelative((Point p, out bool s, bool f, bool u) => { s = true; return new PointF(p.X / 100f, p.Y / 100f); }));
            area.Setup(a => a.GetZoomedAbsoluteCoord(It.IsAny<PointF>(), out ok, false, false))
                .Returns(new ToAbsolute((PointF p, out bool s, bool f, bool u) => { s = true; return new Point((int)System.Math.Round(p.X * 100), (int)System.Math.Round(p.Y * 100)); }));
            var factory = new Mock<IGraphicControlsFactory>();
            factory.Setup(f => f.CreateSimpleButton(It.IsAny<string>())).Returns(() => new Mock<ISimpleButton>().SetupAllProperties().Object);
            var rectangle = new EditableRectangleBookmarkPrimitive(factory.Object, Mock.Of<IBookmarkRectanglePrimitiveRenderer>(), new Rectangle(10, 10, 20, 20), area.Object);

            rectangle.RectangleToDraw = new Rectangle(40, 30, 20, 20);

            Assert.That(rectangle.Buttons.Select(v => v.Location), Is.EqualTo(new[] { new Point(40, 30), new Point(60, 30), new Point(60, 50), new Point(40, 50) }));
        }
    }
}
