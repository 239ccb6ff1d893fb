using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView;
using DRAREREX.Framework.UI.GraphicControls.AreaZoomView;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    [TestFixture]
    public class DigitalAreaZoomViewTests
    {
        // A zoom area dragged wide but only a few pixels high is too small to zoom into, and is flagged so.
        [Test]
        public void WideButVeryShortAreaIsFlaggedIncorrect()
        {
            var view = new DigitalAreaZoomView(string.Empty, Mock.Of<IAreaZoomViewRenderer>(),
                new Mock<IGraphicControlLayerFactory> { DefaultValue = DefaultValue.Mock }.Object)
            {
                Bounds = new Rectangle(0, 0, 640, 480),
                FirstCornerPoint = new Point(100, 100)
            };

            view.SetCornerPointToView(new Point(400, 105));

            Assert.IsTrue(view.IsZoomValueIncorrect);
        }
    }
}
