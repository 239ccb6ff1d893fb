/*
 * Collapses hidden cells of a rectangle layout and grows visible neighbouring cells into the freed
 * space. GetLayoutWithHiddenCells stores its inputs in fields. fillNearHiddenCellsDict then maps
 * each visible neighbour of a hidden cell to the hidden rectangles beside it, merged into column
 * blocks and row blocks. collapseHiddenCells builds the result: hidden cells shrink to zero size,
 * and each neighbour widens across a column block or heightens across a row block that spans it.
 * correctExpandedCells then settles overlaps between grown cells by splitting or handing over the
 * shared area. Each call replaces the previous call's state in the fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Layouts.XKrator
{
    public class XKratorLayoutHideCellsHelper
    {
        private RectangleF[] _sourceLayout = null;
        private RectangleF[] _resultLayout = null;
        private IEnumerable<int> _hiddenIndexes = null;
        /// <summary>
        /// Adjacency as unordered index pairs; a pair counts in both directions.
        /// </summary>
        private IList<Pair<int, int>> _nearIndexes = null;
        /// <summary>
        /// Keyed by a visible neighbour's index. First holds its hidden neighbours merged
        /// vertically into columns, and Second holds them merged horizontally into rows.
        /// </summary>
        private IDictionary<int, Pair<IList<RectangleF>, IList<RectangleF>>> _nearHiddenRectangles = null;

        /// <summary>
        /// With no hidden indexes the source array itself is returned, not a copy. Otherwise the
        /// result is a new array and sourceLayout keeps its values. Every index in hiddenIndexes
        /// and nearIndexes must be valid for sourceLayout.
        /// </summary>
        public RectangleF[] GetLayoutWithHiddenCells(RectangleF[] sourceLayout, IEnumerable<int> hiddenIndexes, IList<Pair<int, int>> nearIndexes)
        {
            if (hiddenIndexes == null || hiddenIndexes.Count() == 0)
                return sourceLayout;

            _sourceLayout = sourceLayout;
            _hiddenIndexes = hiddenIndexes;
            _nearIndexes = nearIndexes;
            _nearHiddenRectangles = new Dictionary<int, Pair<IList<RectangleF>, IList<RectangleF>>>();

            fillNearHiddenCellsDict();
            collapseHiddenCells();

            return _resultLayout;
        }

        /// <summary>
        /// Returns the cells paired with index in either order, dropping any partner that is
        /// hidden, so hidden cells never grow. A pair listed twice yields its partner twice.
        /// </summary>
        private IEnumerable<int> getNearCellsFor(int index)
        {
            return _nearIndexes
                .Where(pair => (pair.First == index && !_hiddenIndexes.Contains(pair.Second)) ||
                    (pair.Second == index && !_hiddenIndexes.Contains(pair.First)))
                .Select(nearPair => nearPair.First == index ? nearPair.Second : nearPair.First);
        }

        private void fillNearHiddenCellsDict()
        {
            Dictionary<int, IList<int>> nearCells = new Dictionary<int, IList<int>>();
            // Inverts the relation so each visible neighbour gets the distinct hidden cells next
            // to it. A neighbour touching several hidden cells is then handled once, with all of
            // them.
            foreach (int hiddenIndex in _hiddenIndexes)
                foreach (int nearIndex in getNearCellsFor(hiddenIndex))
                {
                    IList<int> hiddenIndexes;
                    if (nearCells.TryGetValue(nearIndex, out hiddenIndexes))
                    {
                        if (!hiddenIndexes.Contains(hiddenIndex))
                            hiddenIndexes.Add(hiddenIndex);
                    }
                    else
                        nearCells.Add(nearIndex, new List<int> { hiddenIndex });
                }

            foreach (KeyValuePair<int, IList<int>> pair in nearCells)
            {
                _nearHiddenRectangles.Add(pair.Key,
                    new Pair<IList<RectangleF>, IList<RectangleF>>(
                        getRectanglesByIndexesMerged(pair.Value, getVerticalMergedRectangles),
                        getRectanglesByIndexesMerged(pair.Value, getHorizontalMergedRectangles)));
            }
        }

        /// <summary>
        /// Greedy pairwise merge over the rectangles of the given indexes, where i is the live
        /// count. When j absorbs k, k is removed and k steps back to retest that slot. j also steps
        /// back when k was before it, because the removal shifts j down one. A merged rectangle is
        /// not retested against partners already passed in the k loop.
        /// </summary>
        private IList<RectangleF> getRectanglesByIndexesMerged(IList<int> indexes, global::System.Func<RectangleF, RectangleF, RectangleF> mergeFunc)
        {
            List<RectangleF> resultList = indexes.Select(index => _sourceLayout[index]).ToList();

            for (int i = resultList.Count, j = 0; j < i; j++)
            {
                for (int k = 0; k < i; k++)
                {
                    if (j != k)
                    {
                        var mergeResult = mergeFunc(resultList[j], resultList[k]);
                        // A merge function signals no merge with an empty rectangle.
                        // RectangleF.IsEmpty is also true for zero width or height, so rectangles
                        // whose common range is a single point do not merge.
                        if (!mergeResult.IsEmpty)
                        {
                            resultList[j] = mergeResult;
                            if (k < j)
                                j--;
                            resultList.RemoveAt(k);
                            k--;
                            i--;
                        }
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// Stacks two rectangles that share a horizontal edge into one column over their common X
        /// range, with summed height. For example, (0,0,100,50) and (20,50,60,30) give
        /// (20,0,60,80). No shared edge, or no common range, gives Empty.
        /// </summary>
        private RectangleF getVerticalMergedRectangles(RectangleF first, RectangleF second)
        {
            var result = RectangleF.Empty;

            if (MathHelper.FloatEqual(first.Top, second.Bottom) || MathHelper.FloatEqual(first.Bottom, second.Top))
            {
                var newPoints = getIntersect(first.Left, first.Right, second.Left, second.Right);
                if (newPoints != null)
                    result = new RectangleF(newPoints.First, Math.Min(first.Top, second.Top),
                        newPoints.Second - newPoints.First, first.Height + second.Height);
            }

            return result;
        }

        /// <summary>
        /// The vertical case rotated: rectangles sharing a vertical edge join side by side over
        /// their common Y range, with summed width.
        /// </summary>
        private RectangleF getHorizontalMergedRectangles(RectangleF first, RectangleF second)
        {
            var result = RectangleF.Empty;

            if (MathHelper.FloatEqual(first.Left, second.Right) || MathHelper.FloatEqual(first.Right, second.Left))
            {
                var newPoints = getIntersect(first.Top, first.Bottom, second.Top, second.Bottom);
                if (newPoints != null)
                    result = new RectangleF(Math.Min(first.Left, second.Left), newPoints.First,
                        first.Width + second.Width, newPoints.Second - newPoints.First);
            }

            return result;
        }

        /// <summary>
        /// Overlap of two intervals where touching ends still count, e.g. [0,50] and [50,80] give
        /// (50,50); returns null when they are apart. Comparisons go through
        /// MathHelper.FloatCompare with 4 as its last argument.
        /// </summary>
        private Pair<float, float> getIntersect(float firstMin, float firstMax, float secondMin, float secondMax)
        {
            if (MathHelper.FloatCompare(firstMax, secondMin, 4) >= 0 && MathHelper.FloatCompare(firstMin, secondMax, 4) <= 0)
                return new Pair<float, float>(Math.Max(firstMin, secondMin), Math.Min(firstMax, secondMax));
            return null;
        }

        /// <summary>
        /// Strict version: intervals that only touch give null, so cells sharing just an edge are
        /// not treated as overlapping.
        /// </summary>
        private Pair<float, float> getStrongIntersect(float firstMin, float firstMax, float secondMin, float secondMax)
        {
            if (MathHelper.FloatCompare(firstMax, secondMin, 4) > 0 && MathHelper.FloatCompare(firstMin, secondMax, 4) < 0)
                return new Pair<float, float>(Math.Max(firstMin, secondMin), Math.Min(firstMax, secondMax));
            return null;
        }

        private void collapseHiddenCells()
        {
            // Works on a copy so that _sourceLayout keeps the original rectangles, which the
            // expansion and getRestOfIntersect read.
            _resultLayout = _sourceLayout.Clone() as RectangleF[];

            foreach (int index in _hiddenIndexes)
                _resultLayout[index] = new RectangleF(VideoHelper.GetCenterPointOfRectangleF(_resultLayout[index]), SizeF.Empty);

            if (_nearHiddenRectangles.Count <= 0)
                return;

            Dictionary<int, Pair<RectangleF, bool[]>> expandedCells = new Dictionary<int, Pair<RectangleF, bool[]>>();
            foreach (KeyValuePair<int, Pair<IList<RectangleF>, IList<RectangleF>>> hiddenPair in _nearHiddenRectangles)
            {
                RectangleF newRect = _sourceLayout[hiddenPair.Key];
                bool isRawExpanded = false;
                // A column block whose vertical span contains the cell's span makes the cell wider
                // by the block's width. The cell also shifts left when the block lies to its left,
                // e.g. cell (100,0,100,50) and block (0,0,100,80) give (0,0,200,50). The test uses
                // the already widened rectangle, so later blocks see earlier growth.
                foreach (RectangleF rect in hiddenPair.Value.First)
                {
                    if (MathHelper.FloatCompare(newRect.Top, rect.Top, 4) >= 0 &&
                        MathHelper.FloatCompare(newRect.Bottom, rect.Bottom, 4) <= 0)
                    {
                        newRect.Width += rect.Width;
                        if (MathHelper.FloatCompare(newRect.Left, rect.Left, 4) > 0)
                            newRect.Offset(-rect.Width, 0);
                        isRawExpanded = true;
                    }
                }

                // Row blocks whose horizontal span contains the cell's span make it taller in the
                // same way, shifting it up for a block above.
                foreach (RectangleF rect in hiddenPair.Value.Second)
                {
                    if (MathHelper.FloatCompare(newRect.Left, rect.Left, 4) >= 0 &&
                        MathHelper.FloatCompare(newRect.Right, rect.Right, 4) <= 0)
                    {
                        newRect.Height += rect.Height;
                        if (MathHelper.FloatCompare(newRect.Top, rect.Top, 4) > 0)
                            newRect.Offset(0, -rect.Height);
                        isRawExpanded = true;
                    }
                }

                // Only cells that actually grew are kept. The four flags record which of their
                // sides (0 left, 1 right, 2 top, 3 bottom) have already been settled against
                // another grown cell.
                if (isRawExpanded)
                    expandedCells.Add(hiddenPair.Key, new Pair<RectangleF, bool[]>(newRect,
                        new bool[] { false, false, false, false }));
            }

            // Overlaps are settled before anything is written, so the result only ever holds the
            // corrected rectangles.
            correctExpandedCells(expandedCells);
            foreach (KeyValuePair<int, Pair<RectangleF, bool[]>> expandedCell in expandedCells)
                _resultLayout[expandedCell.Key] = expandedCell.Value.First;
        }

        /// <summary>
        /// Each pair of grown cells is checked once, in key order. The Pair objects and flag arrays
        /// are shared with the dictionary, so changes to First and to the flags carry over to later
        /// pairs.
        /// </summary>
        private void correctExpandedCells(IDictionary<int, Pair<RectangleF, bool[]>> expandedCells)
        {
            List<int> indexCollection = expandedCells.Keys.ToList();
            for (int i = 0; i < indexCollection.Count; i++)
                for (int j = i + 1; j < indexCollection.Count; j++)
                {
                    RectangleF firstElement = expandedCells[indexCollection[i]].First;
                    RectangleF secondElement = expandedCells[indexCollection[j]].First;
                    bool[] firstChanged = expandedCells[indexCollection[i]].Second;
                    bool[] secondChanged = expandedCells[indexCollection[j]].Second;

                    Pair<float, float> verticalPair = getStrongIntersect(firstElement.Top, firstElement.Bottom,
                        secondElement.Top, secondElement.Bottom);
                    Pair<float, float> horizontalPair = getStrongIntersect(firstElement.Left, firstElement.Right,
                        secondElement.Left, secondElement.Right);

                    // Only a real overlap in both axes counts; cells that merely share an edge are
                    // left alone.
                    if (verticalPair != null && horizontalPair != null)
                    {
                        RectangleF intersect = new RectangleF(horizontalPair.First, verticalPair.First,
                            horizontalPair.Second - horizontalPair.First,
                            verticalPair.Second - verticalPair.First);

                        PointF intersectCenter = VideoHelper.GetCenterPointOfRectangleF(intersect);
                        // Rest strips are the parts of each grown cell beside the overlap that
                        // still contain its original rectangle, or Empty when no such part exists.
                        RectangleF firstRestOfIntersect = getRestOfIntersect(firstElement, intersect,
                            _sourceLayout[indexCollection[i]]);
                        RectangleF secondRestOfIntersect = getRestOfIntersect(secondElement, intersect,
                            _sourceLayout[indexCollection[j]]);

                        bool expandCorrected = false;

                        // When neither rest strip spans the overlap centre's X, the overlap width
                        // is split: the cell whose rest lies on the left gets the left half and
                        // the other cell gets the right half. For example, take grown (0,0,200,50)
                        // and (150,0,150,50) with originals (0,0,100,50) and (200,0,100,50). The
                        // overlap is (150,0,50,50) and the rests are (0,0,150,50) and
                        // (200,0,100,50). With 175 outside both, they become (0,0,175,50) and
                        // (175,0,125,50).
                        if (!VideoHelper.HasPointToInterval(firstRestOfIntersect.Left, firstRestOfIntersect.Right, intersectCenter.X) &&
                            !VideoHelper.HasPointToInterval(secondRestOfIntersect.Left, secondRestOfIntersect.Right, intersectCenter.X))
                        {
                            float middleWidth = intersect.Width / 2;
                            if (MathHelper.FloatCompare(firstRestOfIntersect.Left, intersect.Left, 4) < 0)
                            {
                                // If one of the facing sides was settled by an earlier pair,
                                // nothing is split. The cell flagged on that side keeps its full
                                // grown rectangle, and the other keeps only its rest strip.
                                if (firstChanged[1])
                                    firstRestOfIntersect = firstElement;
                                else if (secondChanged[0])
                                    secondRestOfIntersect = secondElement;
                                else
                                {
                                    firstRestOfIntersect.Width += middleWidth;
                                    secondRestOfIntersect.Width += middleWidth;
                                    secondRestOfIntersect.Offset(-middleWidth, 0);
                                }
                                firstChanged[1] = true;
                                secondChanged[0] = true;
                            }
                            else
                            {
                                if (firstChanged[0])
                                    firstRestOfIntersect = firstElement;
                                else if (secondChanged[1])
                                    secondRestOfIntersect = secondElement;
                                else
                                {
                                    secondRestOfIntersect.Width += middleWidth;
                                    firstRestOfIntersect.Width += middleWidth;
                                    firstRestOfIntersect.Offset(-middleWidth, 0);
                                }
                                firstChanged[0] = true;
                                secondChanged[1] = true;
                            }
                            expandCorrected = true;
                        }

                        // The same split is done in Y when neither rest spans the centre's Y,
                        // using flags 2 (top) and 3 (bottom).
                        if (!VideoHelper.HasPointToInterval(firstRestOfIntersect.Top, firstRestOfIntersect.Bottom, intersectCenter.Y) &&
                            !VideoHelper.HasPointToInterval(secondRestOfIntersect.Top, secondRestOfIntersect.Bottom, intersectCenter.Y))
                        {
                            float middleHeight = intersect.Height / 2;
                            if (MathHelper.FloatCompare(firstRestOfIntersect.Top, intersect.Top, 4) < 0)
                            {
                                if (firstChanged[3])
                                    firstRestOfIntersect = firstElement;
                                else if (secondChanged[2])
                                    secondRestOfIntersect = secondElement;
                                else
                                {
                                    firstRestOfIntersect.Height += middleHeight;
                                    secondRestOfIntersect.Height += middleHeight;
                                    secondRestOfIntersect.Offset(0, -middleHeight);
                                }
                                firstChanged[3] = true;
                                secondChanged[2] = true;
                            }
                            else
                            {
                                if (firstChanged[2])
                                    firstRestOfIntersect = firstElement;
                                else if (secondChanged[3])
                                    secondRestOfIntersect = secondElement;
                                else
                                {
                                    secondRestOfIntersect.Height += middleHeight;
                                    firstRestOfIntersect.Height += middleHeight;
                                    firstRestOfIntersect.Offset(0, -middleHeight);
                                }
                                firstChanged[2] = true;
                                secondChanged[3] = true;
                            }
                            expandCorrected = true;
                        }

                        // When no split happened, the whole overlap goes to one cell. If the first
                        // cell's rest lies beside the overlap horizontally, the first cell keeps
                        // its full grown rectangle and the second keeps its rest. Otherwise the
                        // second cell keeps its full rectangle.
                        if (!expandCorrected)
                        {
                            if (MathHelper.FloatEqual(firstRestOfIntersect.Left, intersect.Right) ||
                                MathHelper.FloatEqual(firstRestOfIntersect.Right, intersect.Left))
                                firstRestOfIntersect = firstElement;
                            else
                                secondRestOfIntersect = secondElement;
                        }

                        // Both entries are written back, so a cell that did not keep its full
                        // rectangle is reduced to its rest strip here.
                        expandedCells[indexCollection[i]].First = firstRestOfIntersect;
                        expandedCells[indexCollection[j]].First = secondRestOfIntersect;
                    }
                }
        }

        /// <summary>
        /// Containment test in which each edge is compared through MathHelper.FloatCompare with the
        /// same argument 4 used elsewhere.
        /// </summary>
        private bool isContainRectangle(RectangleF main, RectangleF part)
        {
            return MathHelper.FloatCompare(main.Left, part.Left, 4) <= 0 &&
                MathHelper.FloatCompare(main.Right, part.Right, 4) >= 0 &&
                MathHelper.FloatCompare(main.Top, part.Top, 4) <= 0 &&
                MathHelper.FloatCompare(main.Bottom, part.Bottom, 4) >= 0;
        }

        /// <summary>
        /// Tries four strips in order: left, right, top, bottom. Each strip is the band between
        /// main's edge and the overlap's matching edge, across main's full other extent, and the
        /// first one that contains original is returned. For example, main (0,0,200,50), overlap
        /// (150,0,50,50) and original (0,0,100,50) give the left strip (0,0,150,50). Returns Empty
        /// when no strip qualifies.
        /// </summary>
        private RectangleF getRestOfIntersect(RectangleF main, RectangleF intersect, RectangleF original)
        {
            if (!MathHelper.FloatEqual(main.Left, intersect.Left))
            {
                float left = Math.Min(main.Left, intersect.Left);
                float right = Math.Max(main.Left, intersect.Left);
                RectangleF horizResult = new RectangleF(left, main.Top, right - left, main.Bottom - main.Top);
                if (isContainRectangle(horizResult, original))
                    return horizResult;
            }

            if (!MathHelper.FloatEqual(main.Right, intersect.Right))
            {
                float left = Math.Min(main.Right, intersect.Right);
                float right = Math.Max(main.Right, intersect.Right);
                RectangleF horizResult = new RectangleF(left, main.Top, right - left, main.Bottom - main.Top);
                if (isContainRectangle(horizResult, original))
                    return horizResult;
            }

            if (!MathHelper.FloatEqual(main.Top, intersect.Top))
            {
                float top = Math.Min(main.Top, intersect.Top);
                float bottom = Math.Max(main.Top, intersect.Top);
                RectangleF vertResult = new RectangleF(main.Left, top, main.Right - main.Left, bottom - top);
                if (isContainRectangle(vertResult, original))
                    return vertResult;
            }

            if (!MathHelper.FloatEqual(main.Bottom, intersect.Bottom))
            {
                float top = Math.Min(main.Bottom, intersect.Bottom);
                float bottom = Math.Max(main.Bottom, intersect.Bottom);
                RectangleF vertResult = new RectangleF(main.Left, top, main.Right - main.Left, bottom - top);
                if (isContainRectangle(vertResult, original))
                    return vertResult;
            }

            return RectangleF.Empty;
        }
    }
}
