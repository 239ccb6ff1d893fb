using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // Linked channels stitched into one picture: each frame warped by its camera transform onto one sphere.
    [TestFixture]
    public class VideoStitchingTests
    {
        private const float FOCAL = 500;
        private static readonly Size TEXTURE = new Size(640, 480);

        private static Mock<IVideoChannel> NewChannel(VideoStitchingParameters parameters)
        {
            var model = new VideoFrameStitchingModel();
            model.SetParameters(parameters);
            var frame = new Mock<IMonitorVideoFrame> { DefaultValue = DefaultValue.Mock };
            frame.SetupGet(f => f.StitchingModel).Returns(model);
            var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
            channel.SetupGet(c => c.View.VideoFrame).Returns(frame.Object);
            return channel;
        }

        private static VideoStitchingParameters Parameters(double yaw, RectangleF crop, bool configured = true)
        {
            float c = (float)Math.Cos(yaw), s = (float)Math.Sin(yaw);
            var intrinsic = new[] { FOCAL, 0, TEXTURE.Width / 2f, 0, FOCAL, TEXTURE.Height / 2f, 0, 0, 1 };
            var rotation = new[] { c, 0, s, 0, 1, 0, -s, 0, c };
            return new VideoStitchingParameters(crop, new VideoStitchingTransform(TEXTURE, intrinsic, rotation, 1, WarpType.WarpSpherical), configured);
        }

        private static VideoStitching NewStitching(params Mock<IVideoChannel>[] channels)
        {
            var stitching = new VideoStitching(new Mock<IStitchedVideoUnderlay>().Object,
                new Mock<IGraphicControlsFactory> { DefaultValue = DefaultValue.Mock }.Object);
            stitching.StitchedChannels = new List<IVideoChannel> { channels[0].Object, channels[1].Object };
            return stitching;
        }

        [Test]
        public void TwoCamerasTurnedApartSpanTheirPicturesPlusTheTurnOnTheSphere()
        {
            var whole = new RectangleF(0, 0, 1, 1);
            var stitching = NewStitching(NewChannel(Parameters(0, whole)), NewChannel(Parameters(0.5, whole)));
            var statusChanges = 0;
            stitching.StitchingStatusChanged += (s, e) => statusChanges++;

            stitching.InitializeModel();

            Assert.That(stitching.IsInitialized, Is.True);
            Assert.That(stitching.IsInvalidated, Is.False);
            Assert.That(statusChanges, Is.EqualTo(1));
            // One picture spans 2 * atan(320 / 500) of azimuth; the second is turned 0.5 rad further.
            var oneWidth = FOCAL * 2 * Math.Atan(TEXTURE.Width / 2.0 / FOCAL);
            Assert.That(stitching.StitchingAreaBounds.Width, Is.EqualTo(oneWidth + FOCAL * 0.5).Within(0.5));
            Assert.That(stitching.StitchingAreaBounds.Left, Is.EqualTo(-oneWidth / 2).Within(0.5));
        }

        [Test]
        public void TheCropIsShownOutsideLayoutEditingAndTheWholeAreaWhileEditing()
        {
            var crop = new RectangleF(0.25f, 0, 0.5f, 1);
            var first = NewChannel(Parameters(0, crop));
            var stitching = NewStitching(first, NewChannel(Parameters(0.5, crop)));
            stitching.InitializeModel();
            var area = stitching.StitchingAreaBounds;

            Assert.That(stitching.DisplayRect.Left, Is.EqualTo(area.Left + area.Width / 4).Within(0.01));
            Assert.That(stitching.DisplayRect.Width, Is.EqualTo(area.Width / 2).Within(0.01));

            first.SetupGet(c => c.MonitoringModeType).Returns(MonitoringModeType.LayoutEditing);
            first.Raise(c => c.MonitoringModeTypeChanged += null, EventArgs.Empty);

            Assert.That(stitching.IsEditing, Is.True);
            Assert.That(stitching.DisplayRect, Is.EqualTo(area));
        }

        [Test]
        public void AFrameWithoutConfiguredStitchingLeavesTheModelInvalidated()
        {
            var whole = new RectangleF(0, 0, 1, 1);
            var stitching = NewStitching(NewChannel(Parameters(0, whole)), NewChannel(Parameters(0.5, whole, configured: false)));

            stitching.InitializeModel();

            Assert.That(stitching.IsInitialized, Is.False);
            Assert.That(stitching.IsInvalidated, Is.True);
        }
    }
}
