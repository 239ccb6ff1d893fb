/*
 * Computes the end layout for fixing a zoomed cell in a new place. The zoomed cell takes bounds
 * from ZoomHelper.CalcFixingCellEndBounds, and partly covered cells shrink to a minimal-size cell
 * in a corner away from the covered area. Fully covered cells are moved into the minimal-cell gaps
 * this leaves. The computation runs once, in the constructor, on two sources. The zoom-step
 * modified layout becomes EndLayout, while the result for the unmodified start layout is handed
 * out by GetInformationForLayoutTransformedEvent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Layouts.XKrator.Zoom
{
	public class CellFixingMode: AbstractMode
	{
		/// <summary>
		/// Result for the unmodified start layout, reported for the layout transformed event.
		/// </summary>
		RectangleF[] _endLayoutFittedToScreen;
		SizeF _smallestCellSizeFittedToScreen;

		/// <summary>
		/// Minimal cell size used by breakCellOnMinimalCells and addGaps; calculateFixedLayout
		/// overwrites it through its out parameter for the layout being processed.
		/// </summary>
		private SizeF _smallestCellSize;
		private readonly CellFixingDirection _direction;
		private readonly ILayoutModifier _layoutModifier;

		public CellFixingMode(CellFixingDirection direction, RectangleF[] startLayout, Int32 zoomInIndex, ILayoutModifierBuilder layoutModifierBuilder)
            : base(startLayout, zoomInIndex, layoutModifierBuilder)
		{
			_smallestCellSize = ZoomHelper.GetSmallestAreaByWidth(startLayout);
			
			_layoutModifier = LayoutModifierBuilder.CreateLayoutEditingZoomStepLayoutModifier();
			_direction = direction;
			setupEndLayout();
		}

		/// <summary>
		/// Empty, so a change of zoom index does not recompute the fixed layout.
		/// </summary>
		protected override void OnZoomIndexChanged() { }

		private void setupEndLayout()
		{
			var standardLayout = _layoutModifier.GetModifiedLayout(StartLayout, ZoomInIndex, out _);
			
			_endLayoutFittedToScreen = calculateFixedLayout(StartLayout, ZoomInIndex, _direction, out _smallestCellSizeFittedToScreen);

			// Passing the field as out makes calculateFixedLayout update _smallestCellSize as soon
			// as it assigns smallestCellSize, so its helpers split cells by this layout's minimal
			// size. The first call leaves the field at the constructor value, taken from the same
			// StartLayout.
			var newEndLayout = calculateFixedLayout(standardLayout, ZoomInIndex, _direction, out _smallestCellSize);

			EndLayout = newEndLayout;
			// Raised inside the constructor, before any outside handler can subscribe.
			OnEndLayoutChanged();
		}

		public override void GetInformationForLayoutTransformedEvent(out RectangleF[] relativeLayout, out SizeF smallestCellSize)
		{
			relativeLayout = _endLayoutFittedToScreen;
			smallestCellSize = _smallestCellSizeFittedToScreen;
		}

		private RectangleF[] calculateFixedLayout(RectangleF[] sourceLayout, Int32 zoomedIndex, CellFixingDirection direction, out SizeF smallestCellSize)
		{			
			var resultLayout = new RectangleF[sourceLayout.Length];
			smallestCellSize = ZoomHelper.GetSmallestAreaByWidth(sourceLayout);

			var zoomedBounds = ZoomHelper.CalcFixingCellEndBounds(MonitorViewMode.LayoutEditing, direction, sourceLayout[zoomedIndex], smallestCellSize);

			var gaps = new List<RectangleF>();
			var overlappedIndexes = new List<Int32>();
			// Each cell falls into one of four cases. It may be the zoomed cell or untouched by
			// it. It may be fully covered, kept for now and moved into a gap later. Or it may be
			// partly covered, in which case it shrinks and its freed places become gaps.
			for (var i = 0; i < sourceLayout.Length; i++)
			{
				var initialBounds = sourceLayout[i];
				if (i == zoomedIndex)
				{
					resultLayout[i] = zoomedBounds;
					continue;
				}
				var overlap = RectangleF.Intersect(initialBounds, zoomedBounds);
				if (overlap.IsRectangleEmpty())
				{
					resultLayout[i] = initialBounds;
					continue;
				}
				if (overlap.RectangleEquals(initialBounds))
				{
					resultLayout[i] = initialBounds;
					overlappedIndexes.Add(i);
					continue;
				}
				var endCellBounds = calcOverlappedCellEndBounds(initialBounds, overlap);
				resultLayout[i] = endCellBounds;
				addGaps(gaps, endCellBounds, initialBounds, overlap);
			}

            // Fully covered cells take gaps in the order found; once the gaps run out, the rest
            // keep their original, covered bounds.
            foreach (var overlappedIndex in overlappedIndexes)
            {
                if (gaps.Count <= 0)
                {
                    break;
                }
                var place = gaps[0];
                gaps.RemoveAt(0);
                resultLayout[overlappedIndex] = place;
            }

            return resultLayout;
		}

        private RectangleF calcOverlappedCellEndBounds(RectangleF initialCellBounds, RectangleF overlap)
        {
            // The cell is cut into minimal cells, and those inside the overlap are removed by
            // exact equality; the first one left gives the result size, or an empty rectangle if
            // none remain.
            var breakOfInitialCell = breakCellOnMinimalCells(initialCellBounds);

            foreach (var minimalCell in breakCellOnMinimalCells(overlap))
            {
                breakOfInitialCell.Remove(minimalCell);
            }
            var result = breakOfInitialCell.FirstOrDefault();

            // The candidate is tried at the top-left, top-right, bottom-right and bottom-left
            // corners, and at the first one that intersects the overlap it jumps to the opposite
            // corner. Example: a 2x2 cell at (0,0) with minimal size 1x1 and an overlap covering
            // the left column. Its top-left candidate intersects, so it moves by (1,1) to
            // (1,1,1,1).
            result.Location = initialCellBounds.Location;
			if (!result.IsRectangleIntersectEmpty(overlap))
			{
				result.Offset(initialCellBounds.Width - result.Width, initialCellBounds.Height - result.Height);
				return result;
			}
			result.Offset(initialCellBounds.Width - result.Width, 0);

			if (!result.IsRectangleIntersectEmpty(overlap))
			{
				result.Offset(-(initialCellBounds.Width - result.Width), initialCellBounds.Height - result.Height);
				return result;
			}
			result.Offset(0, initialCellBounds.Height - result.Height);

			if (!result.IsRectangleIntersectEmpty(overlap))
			{
				result.Offset(-(initialCellBounds.Width - result.Width), -(initialCellBounds.Height - result.Height));
				return result;
			}
			result.Offset(-(initialCellBounds.Width - result.Width), 0);

			if (!result.IsRectangleIntersectEmpty(overlap))
			{
				result.Offset(initialCellBounds.Width - result.Width, -(initialCellBounds.Height - result.Height));
				return result;
			}
            // No corner intersected the overlap, so the bottom-left candidate is kept.
            return result;
        }
        

        private IList<RectangleF> breakCellOnMinimalCells(RectangleF initialCellBounds)
        {
            var cellBounds = new List<RectangleF>();
            // The casts truncate, so a leftover fraction of a minimal cell at the right or bottom
            // is not produced. Example: a 2x1 cell with minimal size 1x1 gives cells at (X,Y) and
            // (X+1,Y).
            var rowCount = (Int32)(initialCellBounds.Width / _smallestCellSize.Width);
            var columnCount = (Int32)(initialCellBounds.Height / _smallestCellSize.Height);

            for (var columnIndex = 0; columnIndex < rowCount; columnIndex++)
            {
                for (var rowIndex = 0; rowIndex < columnCount; rowIndex++)
                {
                    var cellX = initialCellBounds.X + (columnIndex * _smallestCellSize.Width);
                    var cellY = initialCellBounds.Y + (rowIndex * _smallestCellSize.Height);

                    cellBounds.Add(new RectangleF(cellX,
                        cellY,
                        _smallestCellSize.Width,
                        _smallestCellSize.Height));
                }
            }

            return cellBounds;
        }
        
        private void addGaps(ICollection<RectangleF> gaps, RectangleF endCellBounds, RectangleF initialCellBounds, RectangleF overlap)
        {
            // Walks minimal-size places across the initial cell with MoveRect until it returns
            // false, and each place clear of both the overlap and the new bounds becomes a gap.
            // The do-while checks the top-left place first.
            var placeBounds = new RectangleF(initialCellBounds.Location, _smallestCellSize);
            do
            {
	            if (placeBounds.IsRectangleIntersectEmpty(overlap) &&
	                placeBounds.IsRectangleIntersectEmpty(endCellBounds))
	            {
                    gaps.Add(placeBounds);
                }
            }
            while (initialCellBounds.MoveRect(ref placeBounds));
        }
    }
}
