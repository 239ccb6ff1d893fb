using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using NUnit.Framework;

namespace UI.Layouts.Tests
{
    public class ItemLayoutTests
    {
        private static Separator Item(int width, int height)
        {
            return new Separator { FixedSize = new Size(width, height) };
        }

        [Test]
        public void VerticalBoxStacksItemsWithPaddingBetweenThem()
        {
            var items = new[] { Item(100, 20), Item(100, 20), Item(100, 20) };
            var box = BoxLayout.Vertical;
            box.Padding = new Padding(0, 0, 0, 5);
            box.Items.AddRange(items);

            box.BoundsF = new RectangleF(0, 0, 100, 200);
            box.ValidateLayout();

            Assert.That(new[] { items[0].BoundsF.Y, items[1].BoundsF.Y, items[2].BoundsF.Y }, Is.EqualTo(new[] { 0f, 25f, 50f }));
            Assert.That(box.BoundsF.Height, Is.EqualTo(70));
        }

        // The search panel's saved-queries box (a label over a row) in its vertical layout: a third of 380
        // is no float, and the nested box came back a float step short of it, so the outer box spun forever.
        [Test, Timeout(10000)]
        public void NestedBoxGivenAThirdOfTheHeightKeepsItAndTheOuterBoxSettles()
        {
            var nested = BoxLayout.Vertical;
            nested.Items.AddRange(new[] { Item(100, 14), new Separator() });
            var box = BoxLayout.Vertical;
            box.Items.AddRange(new ILayoutItem[] { nested, new Separator(), new Separator() });

            box.BoundsF = new RectangleF(5, 5, 582, 380);
            box.ValidateLayout();

            Assert.That(nested.BoundsF.Height, Is.EqualTo((float)(380 / 3.0)));
        }

        [Test]
        public void TableItemSpanningColumnsAlsoGetsThePaddingBetweenThem()
        {
            var wide = new Separator();
            var left = new Separator();
            var right = new Separator();
            var table = new TableLayout { Padding = new Padding(10, 0, 0, 0) };
            table.Add(wide, 0, 0, 2, 1);
            table.Add(left, 0, 1);
            table.Add(right, 1, 1);

            table.BoundsF = new RectangleF(0, 0, 200, 100);
            table.ValidateLayout();

            Assert.That(wide.BoundsF, Is.EqualTo(new RectangleF(0, 0, 200, 50)));
            Assert.That(right.BoundsF, Is.EqualTo(new RectangleF(105, 50, 95, 50)));
        }

        [Test]
        public void ZoomedImageKeepsItsAspectAndIsCentred()
        {
            var fit = LayoutUtils.CalculateImageRectangle(new Rectangle(0, 0, 200, 100), new Size(100, 100), ImageLayoutType.Zoom);
            var unfit = LayoutUtils.CalculateImageRectangle(new Rectangle(0, 0, 100, 200), new Size(100, 100), ImageLayoutType.Zoom, false);

            Assert.That(fit, Is.EqualTo(new Rectangle(50, 0, 100, 100)));
            Assert.That(unfit, Is.EqualTo(new Rectangle(-50, 0, 200, 200)));
        }

        // 133's archive search colour swatches lay out in a WrapLayout with padding.
        [Test]
        public void WrapLayoutFillsARowUpToItsRightPadding()
        {
            var items = new[] { Item(40, 20), Item(40, 20) };
            var wrap = new WrapLayout { Padding = new Padding(10, 0, 0, 0) };
            wrap.Items.AddRange(items);

            wrap.BoundsF = new RectangleF(0, 0, 100, 100);
            wrap.ValidateLayout();

            Assert.That(items[1].BoundsF.Location, Is.EqualTo(new PointF(60, 0)));
        }

        // 133's rule views drop their parameter rows with RemoveLastRow and lay out new ones.
        [Test]
        public void RemovingATablesLastRowRemovesItsItems()
        {
            var kept = Item(10, 10);
            var table = new TableLayout();
            table.Add(kept, 0, 0);
            table.Add(Item(10, 10), 0, 1);

            table.RemoveLastRow();

            Assert.That(table.Items, Is.EqualTo(new[] { kept }));
        }
    }
}
