using System.Drawing;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.Layouts.XKrator.Zoom;
using NUnit.Framework;

namespace UI.Layouts.Tests
{
    public class ZoomTests
    {
        private static readonly RectangleF[] Quad =
        {
            new RectangleF(0, 0, 0.5f, 0.5f), new RectangleF(0.5f, 0, 0.5f, 0.5f),
            new RectangleF(0, 0.5f, 0.5f, 0.5f), new RectangleF(0.5f, 0.5f, 0.5f, 0.5f)
        };

        [Test]
        public void SmallestCellComesFromTheRowsOfTheGrid()
        {
            Assert.That(ZoomHelper.GetSmallestAreaByWidth(Quad), Is.EqualTo(new SizeF(0.5f, 0.5f)));
            Assert.That(ZoomHelper.GetSmallestAreaByWidth(new RectangleF[0]), Is.EqualTo(SizeF.Empty));
        }

        [Test]
        public void CellFixingMovesOneEdgeBySmallestCellOnlyWhileEditing()
        {
            var smallest = new SizeF(0.5f, 0.5f);

            var grown = ZoomHelper.CalcFixingCellEndBounds(MonitorViewMode.LayoutEditing, CellFixingDirection.FixingLeftTop, Quad[3], smallest);
            var shrunk = ZoomHelper.CalcFixingCellEndBounds(MonitorViewMode.LayoutEditing, CellFixingDirection.FixingRightFromRight, new RectangleF(0, 0, 1, 0.5f), smallest);
            var normal = ZoomHelper.CalcFixingCellEndBounds(default(MonitorViewMode), CellFixingDirection.FixingLeftTop, Quad[3], smallest);

            Assert.That(grown, Is.EqualTo(new RectangleF(0, 0, 1, 1)));
            Assert.That(shrunk, Is.EqualTo(new RectangleF(0.5f, 0, 0.5f, 0.5f)));
            Assert.That(normal, Is.EqualTo(Quad[3]));
        }

        [Test]
        public void HorizontalSiblingNeedsRoomAboveOrBelow()
        {
            var column = new[] { new RectangleF(0, 0, 1, 0.5f), new RectangleF(0, 0.5f, 1, 0.5f) };
            var single = new[] { new RectangleF(0, 0, 1, 1) };

            Assert.That(ZoomHelper.HasHorizontalSibling(column, 0), Is.True);
            Assert.That(ZoomHelper.HasHorizontalSibling(single, 0), Is.False);
        }
    }
}
