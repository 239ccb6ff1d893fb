using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // Widgets as the client's views build them: a container with children, a spring layout, hit tests.
    [TestFixture]
    public class WidgetTests
    {
        private static Widget NewWidget(int x, int y, int width, int height)
        {
            return new Widget(string.Empty, null, null) { Bounds = new Rectangle(x, y, width, height) };
        }

        [Test]
        public void DockedChildFillsTheWidgetOnceItsLayoutIsValidated()
        {
            var parent = NewWidget(0, 0, 200, 100);
            var child = NewWidget(0, 0, 10, 10);
            var layout = new SpringLayout();
            parent.Layout = layout;
            parent.Controls.Add(child);
            layout.Dock(child, parent);

            parent.ValidateLayout();

            Assert.AreSame(parent, child.Parent);
            Assert.AreEqual(new Rectangle(0, 0, 200, 100), child.Bounds);
        }

        // A row anchored to its right edge (the video channel's time-box row) lines its children up to that edge,
        // the last one rightmost, each the spacing apart.
        [Test]
        public void RowAnchoredRightStacksItsChildrenSpacedUpToItsRightEdge()
        {
            var row = new HorizontalWidget(string.Empty, null, null, 5) { Bounds = new Rectangle(0, 0, 100, 10) };
            row.InnerAnchorAlongMainDirection = Edge.Right;
            row.OrthogonalInnerAligment = Edge.Top;
            var first = NewWidget(0, 0, 20, 10);
            var second = NewWidget(0, 0, 20, 10);
            row.AddChildCollection(new[] { first, second });

            row.ValidateLayout();

            Assert.AreEqual(new Rectangle(55, 0, 20, 10), first.Bounds);
            Assert.AreEqual(new Rectangle(80, 0, 20, 10), second.Bounds);
        }

        // A column (the video channel's north-east on-screen area) stacks its children top to bottom.
        [Test]
        public void ColumnStacksItsChildrenSpacedDownFromItsTop()
        {
            var column = new VerticalWidget(string.Empty, null, null, 5) { Bounds = new Rectangle(0, 0, 20, 100) };
            var first = NewWidget(0, 0, 20, 10);
            var second = NewWidget(0, 0, 20, 10);
            column.AddChildCollection(new[] { first, second });

            column.ValidateLayout();

            Assert.AreEqual(new Rectangle(0, 0, 20, 10), first.Bounds);
            Assert.AreEqual(new Rectangle(0, 15, 20, 10), second.Bounds);
        }

        [Test]
        public void HiddenParentHidesItsChildrenAndHitTestsSkipHiddenOnes()
        {
            var parent = NewWidget(0, 0, 100, 100);
            var back = NewWidget(0, 0, 50, 50);
            var front = NewWidget(25, 25, 50, 50);
            parent.Controls.Add(back);
            parent.Controls.Add(front);

            // The last added child is drawn on top, so it is hit first.
            CollectionAssert.AreEqual(new[] { front, back }, parent.GetDirectChildren(new Point(30, 30), null).ToArray());

            front.IsVisible = false;
            CollectionAssert.AreEqual(new[] { back }, parent.GetDirectChildren(new Point(30, 30), null).ToArray());

            parent.IsVisible = false;
            Assert.IsFalse(back.IsVisible);
            parent.IsVisible = true;
            Assert.IsTrue(back.IsVisible);
            // A child hidden on its own stays hidden when its parent shows again.
            Assert.IsFalse(front.IsVisible);

            parent.Controls.Remove(back);
            Assert.IsNull(back.Parent);
            Assert.AreEqual(1, parent.Controls.Count);
        }
    }
}
