using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures;
using DRAREREX.Framework.Utility.Geometry;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // A rectangle drawn over the video (mask, detection zone) as the figure editor works it: what the
    // cursor would do at a point, and dragging a corner.
    [TestFixture]
    public class FigureTests
    {
        private static readonly Vertex THRESHOLD = new Vertex(0.05, 0.05);

        [TestCase(0, 0, MoveDirection.UP_LEFT)]
        [TestCase(1, 0, MoveDirection.UP_RIGHT)]
        [TestCase(0.5, 1, MoveDirection.UP_DOWN)]
        [TestCase(0, 0.5, MoveDirection.LEFT_RIGHT)] // the side that closes the contour
        [TestCase(0.5, 0.5, MoveDirection.ALL)]
        [TestCase(1.5, 0.5, MoveDirection.NONE)]
        public void PointOnTheRectangleGivesItsMoveDirection(double x, double y, MoveDirection expected)
        {
            Assert.AreEqual(expected, new RectangleFigure().GetMoveDirection(new Vertex(x, y), THRESHOLD));
        }

        [Test]
        public void DraggingACornerMovesOnlyThatCornerAndCancelRestoresTheBox()
        {
            var figure = new RectangleFigure();
            figure.BeginChange(new Vertex(1, 1), THRESHOLD);
            figure.Change(new Vertex(0.8, 0.6));
            figure.EndChange(true);
            Assert.AreEqual(new Vertex(0, 0), figure.State.First);
            Assert.AreEqual(new Vertex(0.8, 0.6), figure.State.Second);

            figure.BeginChange(new Vertex(0.4, 0.3), THRESHOLD);
            figure.Change(new Vertex(0.5, 0.4));
            figure.EndChange(false);
            Assert.AreEqual(new Vertex(0.8, 0.6), figure.State.Second);
        }
    }
}
