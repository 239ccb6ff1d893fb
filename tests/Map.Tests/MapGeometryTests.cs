using System.Drawing;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts;
using NUnit.Framework;

namespace Map.Tests
{
    [TestFixture]
    public class MapGeometryTests
    {
        [Test]
        public void CameraFieldOfViewConvertsToSceneConeAndBack()
        {
            var stored = new VideoCameraFieldOfView { Angle = 90, Direction = new PointF(0.5f, 1) };

            var cone = FieldOfView.FromFieldOfView(stored);
            Assert.That(cone.Angle, Is.EqualTo(global::System.Math.PI / 2).Within(1e-6));
            Assert.That(cone.Direction, Is.EqualTo(new Vector3(0.5f, 1, 0)));

            var back = cone.ToFieldOfView();
            Assert.That(back.Angle, Is.EqualTo(90).Within(1e-4));
            Assert.That(back.Direction, Is.EqualTo(stored.Direction));
        }

        [TestCase(-1.5f, 0.5f, true)]   // first triangle (0, 2, 1)
        [TestCase(1.5f, -0.5f, true)]   // second triangle (3, 2, 1), tried after the first misses
        [TestCase(3f, 0f, false)]       // beside the rectangle
        public void RayHitsOrientedRectangleOnlyInsideIt(float x, float y, bool hit)
        {
            var rectangle = new OrientedRectangle { Position = Vector3.Zero, Size = new SizeF(4, 2), Normal = Vector3.UnitZ };

            var result = rectangle.IntersectsWith(new Ray(new Vector3(x, y, 5), new Vector3(0, 0, -1)));

            Assert.That(result.Hit, Is.EqualTo(hit));
            if (hit)
                Assert.That((double)result.Distance, Is.EqualTo(5).Within(1e-6));
        }
    }
}
