using System.Drawing;
using DRAREREX.Framework.Utility;
using NUnit.Framework;

namespace Utility.Tests
{
    [TestFixture]
    public class EllipseTests
    {
        [Test]
        public void ContainsPoint_InsideOnAndOutsideTheCurve()
        {
            var ellipse = new Ellipse(new Point(10, 10), 4, 2);

            Assert.That(ellipse.ContainsPoint(new Point(10, 10)), Is.True);
            Assert.That(ellipse.ContainsPoint(new Point(14, 10)), Is.True, "end of the x radius");
            Assert.That(ellipse.ContainsPoint(new Point(13, 12)), Is.False, "inside the bounds, outside the curve");
            Assert.That(new Ellipse().ContainsPoint(Point.Empty), Is.False, "no area without radii");
        }

        [Test]
        public void PointsToDraw_ClosedOutlineFollowsTheCentre()
        {
            var ellipse = new Ellipse(new Point(10, 10), 4, 2);
            ellipse.IsCallListShouldBeUpdated = false;

            ellipse.Center = new Point(20, 30);

            var points = ellipse.PointsToDraw;
            Assert.That(points[0], Is.EqualTo(new PointF(24, 30)));
            Assert.That(points[points.Count - 1].X, Is.EqualTo(24).Within(0.001));
            Assert.That(points[points.Count - 1].Y, Is.EqualTo(30).Within(0.001));
            Assert.That(ellipse.IsCallListShouldBeUpdated, Is.True);
        }
    }
}
