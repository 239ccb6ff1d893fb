using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers.Monitor;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // A rectangle drawn on a live PTZ channel asks its camera to zoom to that area, given as fractions
    // of the picture; a rectangle under 20 pixels asks nothing.
    public class AreaZoomTests
    {
        private static T identityCoordinates<T>(Mock<T> mock) where T : class, IMouseSupport
        {
            mock.Setup(m => m.ClientPointToParent(It.IsAny<Point>())).Returns<Point>(p => p);
            mock.Setup(m => m.ParentPointToClient(It.IsAny<Point>())).Returns<Point>(p => p);
            return mock.Object;
        }

        private static (Mock<IVideoChannelElementsView> Elements, ICameraAdapter Camera, AreaZoomController Controller) liveChannel()
        {
            var zoomView = new Mock<ITelemetryAreaZoomView>();
            zoomView.SetupProperty(v => v.Center).SetupProperty(v => v.CornerPoint).SetupProperty(v => v.IsZoomValueIncorrect);
            zoomView.Setup(v => v.ResetArea()).Callback(() => zoomView.Object.CornerPoint = zoomView.Object.Center);
            zoomView.Setup(v => v.GetZoomedArea()).Returns(() =>
            {
                Point center = zoomView.Object.Center, corner = zoomView.Object.CornerPoint;
                int halfWidth = Math.Abs(corner.X - center.X), halfHeight = Math.Abs(corner.Y - center.Y);
                return new Rectangle(center.X - halfWidth, center.Y - halfHeight, 2 * halfWidth, 2 * halfHeight);
            });

            var elements = new Mock<IVideoChannelElementsView>();
            identityCoordinates(elements);
            var frame = new Mock<IMonitorVideoFrame>();
            identityCoordinates(frame);
            frame.Setup(f => f.DrawingArea.GetVideoRectangle()).Returns(new Rectangle(0, 0, 400, 200));
            frame.Setup(f => f.StitchingModel.VideoStitching).Returns((IVideoStitching)null);
            var channelView = new Mock<IVideoChannelView>();
            channelView.SetupGet(v => v.LeftChannels).Returns((System.Collections.Generic.IEnumerable<int>)null);
            channelView.SetupGet(v => v.LinkedMessageBoard).Returns(-1);
            channelView.SetupGet(v => v.CurrentAspectRatio).Returns(2f);
            channelView.SetupGet(v => v.Elements.View).Returns(elements.Object);
            channelView.SetupGet(v => v.VideoFrame).Returns(frame.Object);
            channelView.Setup(v => v.ContainsPoint(It.IsAny<Point>())).Returns(true);

            var camera = Mock.Of<ICameraAdapter>();
            var channel = new Mock<IVideoChannel>();
            channel.SetupGet(c => c.View).Returns(channelView.Object);
            channel.SetupGet(c => c.State).Returns(VideoChannelStateType.Live);
            channel.SetupGet(c => c.IsContentReceived).Returns(true);
            channel.SetupGet(c => c.Camera).Returns(camera);
            channel.Setup(c => c.VideoZoomController.IsAreaZoomCommandAvailable()).Returns(true);

            var container = new Mock<IChannelContainer>();
            identityCoordinates(container);
            container.SetupGet(c => c.SelectableControls).Returns(new ISelectableControl[] { channelView.Object });
            var monitor = new Mock<IVideoMonitorView>();
            monitor.SetupGet(m => m.ChannelContainer).Returns(container.Object);
            monitor.Setup(m => m.GetChannelByCellIndex(It.IsAny<int>())).Returns(channel.Object);
            monitor.Setup(m => m.ChannelCollection.SelectedChannel).Returns(channel.Object);
            monitor.Setup(m => m.ChannelCollection.GetChannelBy(channelView.Object)).Returns(channel.Object);

            var controller = new AreaZoomController(zoomView.Object);
            controller.Start(monitor.Object);
            return (elements, camera, controller);
        }

        private static ZoomToAreaRequestedEventArgs draw(Point from, Point to)
        {
            var (elements, _, controller) = liveChannel();
            ZoomToAreaRequestedEventArgs request = null;
            controller.ZoomToAreaRequested += (sender, e) => request = e;
            elements.Raise(v => v.MouseDown += null, new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            elements.Raise(v => v.MouseUp += null, new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
            return request;
        }

        [Test]
        public void ADrawnRectangleZoomsTheCameraToThatPartOfThePicture()
        {
            var request = draw(new Point(200, 100), new Point(300, 150));

            Assert.That(request, Is.Not.Null);
            Assert.That(request.Camera, Is.Not.Null);
            Assert.That(request.ZoomedArea, Is.EqualTo(new RectangleF(0.25f, 0.25f, 0.5f, 0.5f)));
        }

        [Test]
        public void ARectangleUnderTwentyPixelsAsksNothing()
        {
            Assert.That(draw(new Point(200, 100), new Point(205, 103)), Is.Null);
        }
    }
}
