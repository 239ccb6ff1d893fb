using System.Drawing;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using NUnit.Framework;

namespace Utility.Tests
{
    [TestFixture]
    public class GeometryHelperTests
    {
        [Test]
        public void RelativeAndAbsolutePointsConvertBothWaysAndFitKeepsInsideTheFrame()
        {
            var frame = new Size(640, 480);
            var absolute = MathHelper.RelativePointToAbsolute(frame, new PointF(0.5f, 0.25f), false);
            Assert.That(absolute, Is.EqualTo(new Point(320, 120)));
            Assert.That(MathHelper.AbsolutePointToRelative(frame, absolute, false), Is.EqualTo(new PointF(0.5f, 0.25f)));
            Assert.That(MathHelper.RelativePointToAbsolute(frame, new PointF(1.5f, -0.2f), true), Is.EqualTo(new Point(640, 0)));
            Assert.That(MathHelper.AbsolutePointToRelative(frame, new Point(700, -10), true), Is.EqualTo(new PointF(1, 0)));
        }

        [Test]
        public void KeepInMovesABoxInsideTheAreaWithoutResizingIt()
        {
            RectangleF kept = Box.KeepIn(Box.FromCenterAndSize(new Vertex(1, 0.2), new Vertex(0.4, 0.2)), Box.NORMALIZED);
            Assert.That(kept.X, Is.EqualTo(0.6f).Within(1e-6));
            Assert.That(kept.Y, Is.EqualTo(0.1f).Within(1e-6));
            Assert.That(kept.Size.Width, Is.EqualTo(0.4f).Within(1e-6));
        }

        [Test]
        public void TextSplitsIntoWordsThatKeepTheirSeparators()
        {
            Assert.That(StringHelper.SplitAndKeepSeparators("ab cd\n", @"[\n\s]"), Is.EqualTo(new[] { "ab ", "cd\n" }));
        }
    }
}
