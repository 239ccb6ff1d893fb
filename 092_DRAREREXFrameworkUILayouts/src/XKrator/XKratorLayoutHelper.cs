/*
 * Static helpers for rectangle layouts given as arrays indexed by cell. PrepareNewLayout sweeps a
 * probe of the smallest cell size across the bounding box of a target layout and collects, in
 * sweep order, which target cells the probe meets. It skips cells lying wholly inside the zoomed
 * cell and fills uncovered spots with the probe's own bounds. GetLayoutGrid turns a logical cell
 * description with sibling links, dimensions and springs into absolute rectangles, using the
 * recursive position helpers. It pushes each new cell clear of the cells already placed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Layouts.XKrator
{
    public static class XKratorLayoutHelper
    {
        /// <summary>
        /// The outputs run in parallel. Entry n of oldCellIndexCollection is a cell index, or -1
        /// for a probe spot that no usable cell covers. Entry n of newCellBoundsCollection is that
        /// cell's bounds from endLayout, or the probe rectangle for -1. An empty endLayout makes
        /// the Min calls throw InvalidOperationException.
        /// </summary>
        public static void PrepareNewLayout(RectangleF[] endLayout, SizeF smallestCellSize, int zoomedCellIndex,
            out IList<int> oldCellIndexCollection, out IList<RectangleF> newCellBoundsCollection)
        {
            float left = endLayout.Min(rect => rect.X);
            float top = endLayout.Min(rect => rect.Y);
            float right = endLayout.Max(rect => rect.Right);
            float bottom = endLayout.Max(rect => rect.Bottom);

            float layoutWidth = right - left;
            float layoutHeight = bottom - top;

            RectangleF layoutBounds = new RectangleF(left, top, layoutWidth, layoutHeight);

            RectangleF smallestCellBounds = new RectangleF(layoutBounds.Location, smallestCellSize);

            oldCellIndexCollection = new List<int>();
            newCellBoundsCollection = new List<RectangleF>();

            do
            {
                int oldCellIndex = GetCellIndexOverlappingSmallestCellBounds(endLayout, zoomedCellIndex, smallestCellBounds);
                // A cell index is recorded once, at the first probe spot that meets it, while -1
                // is recorded again for each uncovered spot so that each such spot gets its own
                // bounds.
                if (oldCellIndex == -1 || !oldCellIndexCollection.Contains(oldCellIndex))
                {
                    oldCellIndexCollection.Add(oldCellIndex);
                    AddNewCellBounds(endLayout, smallestCellBounds, oldCellIndex, newCellBoundsCollection);
                }

            } while (LayoutUtils.MoveRect(layoutBounds, ref smallestCellBounds));
        }

        private static void AddNewCellBounds(RectangleF[] endLayout, RectangleF smallestCellBounds, int index,
            IList<RectangleF> newCellBoundsCollection)
        {
            if (index != -1 && index < endLayout.Length)
            {
                newCellBoundsCollection.Add(endLayout[index]);
            }
            else
            {
                newCellBoundsCollection.Add(smallestCellBounds);
            }
        }

        /// <summary>
        /// Returns the lowest index whose rectangle touches the probe, or -1 if none qualifies.
        /// Cells whose intersection with the zoomed cell equals the cell itself (cells hidden under
        /// it) are ignored, but the zoomed cell is always eligible.
        /// </summary>
        private static int GetCellIndexOverlappingSmallestCellBounds(RectangleF[] endLayout, int zoomedCellIndex, RectangleF smallestCellBounds)
        {
            int index = -1;

            for (int i = 0; i < endLayout.Length; i++)
            {
                RectangleF overlap = RectangleF.Intersect(endLayout[i], endLayout[zoomedCellIndex]);

                if (i == zoomedCellIndex || !LayoutUtils.RectangleEquals(overlap, endLayout[i]))
                {
                    if (!LayoutUtils.IsRectangleIntersectEmpty(endLayout[i], smallestCellBounds))
                    {
                        index = i;
                        break;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Sum of the widths along the chain of left siblings. For example, two cells of widths 100
        /// and 80 to the left give 180, and a cell with no left sibling gives 0.
        /// </summary>
        private static float getCellPositionX(ILayout layoutInfo, ICell cell)
        {
            if (!cell.HasLeftSibling)
                return 0;
            else
            {
                var leftCell = layoutInfo.GetCellAtPosition(cell.LeftSiblingPosition);
                return leftCell.Dimensions.Width +
                    getCellPositionX(layoutInfo, leftCell);
            }
        }

        /// <summary>
        /// Same sum over the heights of the top-sibling chain.
        /// </summary>
        private static float getCellPositionY(ILayout layoutInfo, ICell cell)
        {
            if (!cell.HasTopSibling)
                return 0;
            else
            {
                var topCell = layoutInfo.GetCellAtPosition(cell.TopSiblingPosition);
                return topCell.Dimensions.Height +
                    getCellPositionY(layoutInfo, topCell);
            }
        }

        /// <summary>
        /// Cells are processed in the order of layoutInfo.Cells and stored by Position. The
        /// returned array is sorted by Position, so entry n belongs to the n-th smallest position.
        /// </summary>
        public static RectangleF[] GetLayoutGrid(ILayout layoutInfo, bool useSprings = true)
        {
            var grid = new Dictionary<int, RectangleF>();

            layoutInfo.Cells.ForEach(cell =>
            {
                var x = getCellPositionX(layoutInfo, cell);
                var y = getCellPositionY(layoutInfo, cell);
                var rightSpring = 0f;
                var bottomSpring = 0f;

                // A left neighbour that is already placed supplies the start X directly, so its
                // springs and earlier adjustments carry over. Its RightSpring is also subtracted
                // from this cell's width below.
                if (cell.HasLeftSibling)
                {
                    var cellOnTheLeft = layoutInfo.GetCellAtPosition(cell.LeftSiblingPosition);

                    if (grid.TryGetValue(cell.LeftSiblingPosition, out var leftRect))
                    {
                        x = leftRect.Right;
                    }
                    rightSpring = cellOnTheLeft.RightSpring;
                }

                if (cell.HasTopSibling)
                {
                    var cellOnTheTop = layoutInfo.GetCellAtPosition(cell.TopSiblingPosition);

                    if (grid.TryGetValue(cell.TopSiblingPosition, out var topRect))
                    {
                        y = topRect.Bottom;
                    }
                    bottomSpring = cellOnTheTop.BottomSpring;
                }

                // With springs, width is Width plus this cell's RightSpring minus the left
                // neighbour's, e.g. 100 + 10 - 4 = 106. Height works the same way with
                // BottomSpring.
                var cellRect = new RectangleF(x, y,
                    cell.Dimensions.Width + (useSprings ? cell.RightSpring - rightSpring : 0f),
                    cell.Dimensions.Height + (useSprings ? cell.BottomSpring - bottomSpring : 0f));

                // A right sibling with a lower position has already been placed. If it starts
                // inside this cell, the width is cut to end at that sibling's chain X, provided
                // that X lies before the current right edge.
                if (cell.HasRightSibling && cell.RightSiblingPosition < cell.Position &&
                    grid.TryGetValue(cell.RightSiblingPosition, out var rightRect) &&
                    rightRect.Left < cellRect.Right)
                {
                    var positionOnTheRight = getCellPositionX(layoutInfo, layoutInfo.GetCellAtPosition(cell.RightSiblingPosition));
                    cellRect.Width = positionOnTheRight < cellRect.Right ? 
                        positionOnTheRight - cellRect.X : cellRect.Width;
                }

                // The list of overlapping placed cells is taken once, before any change. For each
                // one, the cell is cut to the part below it (rb) or the part to its right (rr),
                // whichever has the larger area. For example, cell (0,0,100,100) against placed
                // (0,0,60,40) gives rb (0,40,100,60), area 6000, which beats rr (60,0,40,100),
                // area 4000.
                grid.Values.Where(o => !LayoutUtils.IsRectangleIntersectEmpty(o, cellRect)).ToList().ForEach(oo =>
                {
                    var right = cellRect.Right;
                    var bottom = cellRect.Bottom;
                    var rb = new RectangleF
                    {
                        X = cellRect.X,
                        Y = oo.Bottom
                    };

                    rb.Width = right - rb.X;
                    rb.Height = bottom - rb.Y;

                    var rr = new RectangleF
                    {
                        X = oo.Right,
                        Y = cellRect.Y
                    };

                    rr.Width = right - rr.X;
                    rr.Height = bottom - rr.Y;

                    cellRect = rb.Width * rb.Height > rr.Width * rr.Height ? rb : rr;
                });

                grid[cell.Position] = cellRect;
            });

            return grid.OrderBy(p => p.Key).Select(p => p.Value).ToArray();
        }
    }
}
