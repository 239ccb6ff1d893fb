using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts.XKrator;
using DRAREREX.Framework.UI.Layouts.XKrator.BoundsCalculator;
using DRAREREX.Framework.Utility;
using NUnit.Framework;

namespace UI.Layouts.Tests
{
    public class CellBoundsTests
    {
        private static readonly Rectangle Container = new Rectangle(0, 0, 1000, 500);

        private static readonly RectangleF[] TwoCells = { new RectangleF(0, 0, 0.5f, 1), new RectangleF(0.5f, 0, 0.5f, 1) };

        // The end-layout step of the monitor's layout: hidden cells are resolved, then the
        // calculator of the view mode places the relative cells in the container.
        [Test]
        public void MonitorLayoutPlacesCellsWithHiddenCellGivenToItsNeighbour()
        {
            var relative = new XKratorLayoutHideCellsHelper().GetLayoutWithHiddenCells(
                TwoCells, new[] { 1 }, new List<Pair<int, int>> { new Pair<int, int>(0, 1) });
            var calculator = new BoundsCalculatorBuilder().Build(default(MonitorViewMode), false);

            var bounds = calculator.CalculateCellBounds(relative, Container, -1);

            Assert.That(bounds, Is.EqualTo(new[] { new RectangleF(0, 0, 1000, 500), new RectangleF(750, 250, 0, 0) }));
        }

        [Test]
        public void NormalModeInsetsTheSelectionOnlyWhileTheMouseMoves()
        {
            var builder = new BoundsCalculatorBuilder { SubstrateOffset = new Padding(4) };

            var moving = builder.Build(default(MonitorViewMode), false).CalculateCellBounds(TwoCells, Container, 1);
            var idle = builder.Build(default(MonitorViewMode), true).CalculateCellBounds(TwoCells, Container, 1);
            // A group of substrate cells: only the rightmost keeps its right inset.
            var group = builder.Build(default(MonitorViewMode), false).CalculateCellBounds(TwoCells, Container, 0, new[] { 0, 1 });

            Assert.That(moving, Is.EqualTo(new[] { new RectangleF(0, 0, 500, 500), new RectangleF(504, 4, 492, 492) }));
            Assert.That(idle[1], Is.EqualTo(new RectangleF(500, 0, 500, 500)));
            Assert.That(group, Is.EqualTo(new[] { new RectangleF(4, 4, 496, 492), new RectangleF(504, 4, 492, 492) }));
        }

        [Test]
        public void SearchModeKeepsRoomBelowTheSelectedCell()
        {
            var calculator = new BoundsCalculatorBuilder().Build(MonitorViewMode.Searching, true);

            var bounds = calculator.CalculateCellBounds(new[] { new RectangleF(0, 0, 1, 1) }, Container, 0);

            Assert.That(bounds[0], Is.EqualTo(new RectangleF(0, 0, 1000, 435)));
        }
    }
}
