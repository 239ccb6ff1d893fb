using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // What a channel draws over its video (status label, title, buttons) is gathered for the video-elements layer,
    // the layer the main window's drawer blends over the video layer.
    [TestFixture]
    public class LayerTests
    {
        [Test]
        public void ChildrenOfAVideoLayerControlAreDrawnOnTheVideoElementsLayer()
        {
            var layers = new GraphicControlLayerFactory();
            var channel = new Widget(string.Empty, null, layers) { Bounds = new Rectangle(0, 500, 600, 480) };
            var frame = new Widget(string.Empty, null, layers) { Bounds = new Rectangle(0, 20, 600, 460) };
            var status = new Widget(string.Empty, null, layers) { Bounds = new Rectangle(200, 440, 160, 20) };
            channel.Controls.Add(frame);
            frame.Controls.Add(status);

            // As the channel view sets its frame's layer once both are built.
            frame.Layer = layers.GetVideoLayer();

            var video = new List<DrawData>();
            var overVideo = new List<DrawData>();
            channel.CollectDrawData(layers.GetVideoLayer(), video, Point.Empty, new Rectangle(0, 0, 1280, 1024));
            channel.CollectDrawData(layers.GetVideoElementsLayer(), overVideo, Point.Empty, new Rectangle(0, 0, 1280, 1024));

            CollectionAssert.AreEqual(new[] { frame }, video.Select(d => d.Control).ToArray());
            Assert.AreSame(status, overVideo.Single().Control);
            Assert.AreEqual(new Point(200, 960), overVideo.Single().AbsoluteOffset);
        }

        // A dialog on the top layer, moved (as its caption is dragged) without a change of size: its own layer, which
        // its parent's layout does not touch, is drawn again.
        [Test]
        public void MovingAControlRedrawsItsLayer()
        {
            var layers = new GraphicControlLayerFactory();
            var desktop = new Widget(string.Empty, null, layers) { Bounds = new Rectangle(0, 0, 1280, 1024) };
            var dialog = new Widget(string.Empty, null, layers) { Bounds = new Rectangle(100, 100, 300, 200) };
            desktop.Controls.Add(dialog);
            dialog.Layer = layers.GetTopLayer();
            layers.GetTopLayer().Validate();

            dialog.Location = new Point(150, 120);

            Assert.IsTrue(layers.GetTopLayer().IsInvalidated);
        }

        // A button disabled while its toolbar is disabled stays disabled when the toolbar is enabled again.
        [Test]
        public void AChildDisabledUnderADisabledParentStaysDisabled()
        {
            var layers = new GraphicControlLayerFactory();
            var toolbar = new Widget(string.Empty, null, layers);
            var button = new Widget(string.Empty, null, layers);
            toolbar.Controls.Add(button);
            toolbar.IsEnabled = false;
            button.IsEnabled = false;

            toolbar.IsEnabled = true;

            Assert.IsFalse(button.IsEnabled);
        }
    }
}
