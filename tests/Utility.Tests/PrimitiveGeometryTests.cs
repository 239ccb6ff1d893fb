using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using NUnit.Framework;

namespace Utility.Tests
{
    [TestFixture]
    public class PrimitiveGeometryTests
    {
        [Test]
        public void Triangulate_ConcavePolygonIsCoveredAndCrossedOneRefused()
        {
            // An L shape, clockwise on the screen; its reflex corner is (1, 1).
            var lShape = new List<PointF> { new PointF(0, 0), new PointF(2, 0), new PointF(2, 1), new PointF(1, 1), new PointF(1, 2), new PointF(0, 2) };

            var triangles = Triangulation2D.Triangulate(new SimplePolygon(lShape));

            Assert.That(triangles.Count, Is.EqualTo(4));
            Assert.That(triangles.Sum(triangle => new Polygon(triangle).CalcArea()), Is.EqualTo(3).Within(0.0001));
            Assert.That(triangles.All(triangle => new SimplePolygon(lShape).IsPointInPolygon(triangle.Aggregate(PointF.Empty, (sum, p) => new PointF(sum.X + p.X / 3, sum.Y + p.Y / 3)))), Is.True, "no triangle lies outside the L");

            var crossed = new List<PointF> { new PointF(0, 0), new PointF(1, 1), new PointF(1, 0), new PointF(0, 1) };
            Assert.Throws<ApplicationException>(() => Triangulation2D.Triangulate(crossed));
            Assert.Throws<ApplicationException>(() => Triangulation2D.Triangulate(lShape.Take(2).ToList()));
        }

        [Test]
        public void DirectionArrow_StandsOnTheMiddleAndTurnsWithTheSegment()
        {
            var drawingArea = new Size(1000, 500);

            PrimitiveCalculation.CalculateArrowStartAndEndPointsFromAbs(drawingArea, new PointF(0, 0), new PointF(100, 0), out var start, out var end);
            Assert.That(start, Is.EqualTo(new PointF(50, 0)));
            Assert.That(end, Is.EqualTo(new PointF(50, -100)), "a tenth of the width, to the (dy, -dx) side");

            PrimitiveCalculation.CalculateArrowStartAndEndPointsFromAbs(drawingArea, new PointF(100, 0), new PointF(0, 0), out _, out end);
            Assert.That(end, Is.EqualTo(new PointF(50, 100)));

            Assert.That(PrimitiveCalculation.GetAbsoluteCoordinateOfArrowCenter(drawingArea, new Point(0, 0), new Point(100, 0)), Is.EqualTo(new Point(50, -50)));
        }

        [Test]
        public void CheckSegmentIntersection_CrossingCountsSharedEndDoesNot()
        {
            var diagonal = new Pair<PointF, PointF>(new PointF(0, 0), new PointF(1, 1));

            Assert.That(PrimitiveCalculation.CheckSegmentIntersection(diagonal, new Pair<PointF, PointF>(new PointF(0, 1), new PointF(1, 0))), Is.True);
            Assert.That(PrimitiveCalculation.CheckSegmentIntersection(diagonal, new Pair<PointF, PointF>(new PointF(1, 1), new PointF(2, 0))), Is.False, "neighbouring edges");
            var nearby = new Pair<PointF, PointF>(new PointF(0.5f, 0.505f), new PointF(0, 1));
            Assert.That(PrimitiveCalculation.CheckSegmentIntersection(diagonal, nearby), Is.False);
            Assert.That(PrimitiveCalculation.CheckSegmentIntersection(diagonal, nearby, true), Is.True, "within the safety space");
        }
    }
}
