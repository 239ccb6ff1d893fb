/*
 * Rebuilds an ILayout's cell collection in place for several transitions: moving cells to new
 * bounds, dropping empty rows and columns, switching between editing, monitoring and immersion
 * layouts, and adding empty side cells around a side cell. Most public methods first snapshot the
 * current cells and grid through initOldCellCollection, then Clear the layout, then refill it from
 * that snapshot, so the snapshot must come before Clear. _oldCellCollection and _oldCellGrid hold
 * the latest snapshot and are reused by later steps of the same call. _reallyOldCells persists
 * across calls, so a cell dropped by one TransformLayout can get its content back in a later one.
 * Sibling lookups treat bounds as fractions of a unit square, as their checks against 0 and 1
 * assume.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Layouts.XKrator;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public class LayoutTransformer
    {
        /// <summary>
        /// Receives RemoveChannelData for channels whose cells vanish in TransformLayout.
        /// </summary>
        private readonly IMonitorController _monitorController;
        /// <summary>
        /// Copy of the layout's cells taken before the layout is cleared; old indices passed by
        /// callers refer to this list.
        /// </summary>
        private IList<ICell> _oldCellCollection;
        private readonly LayoutTransformerHelper _layoutTransformerHelper;
        private readonly IVideoMonitorView _view;
        /// <summary>
        /// Old cell rectangles from XKratorLayoutHelper; removeAbsentChannelData reads it with the
        /// same index as _oldCellCollection.
        /// </summary>
        private IList<RectangleF> _oldCellGrid;
        /// <summary>
        /// Cells dropped by a transform, keyed by their old rectangle, so a later transform that
        /// recreates exactly those bounds restores the camera, board and video settings. An entry
        /// is consumed on reuse.
        /// </summary>
        private readonly IDictionary<RectangleF, ICell> _reallyOldCells = new Dictionary<RectangleF, ICell>();

        public LayoutTransformer(IMonitorController monitorController, IVideoMonitorView view)
        {
            _monitorController = Guard.ArgumentNotNull(monitorController, "monitorController");
            _view = Guard.ArgumentNotNull(view, "view");
            _layoutTransformerHelper = new LayoutTransformerHelper();
        }

        /// <summary>
        /// For each i, newCellBoundsCollection[i] is the rectangle of new cell i and
        /// oldCellIndexCollection[i] names the old cell whose content it takes, or -1 for none.
        /// positionTransforms maps old index to new position for every carried-over cell.
        /// </summary>
        public void TransformLayout(ILayout currentLayout, IList<int> oldCellIndexCollection, IList<RectangleF> newCellBoundsCollection, 
            IEnumerable<ISelectableControl> oldSelectableControls, out IDictionary<int, int> positionTransforms)
        {
            initOldCellCollection(currentLayout);
            currentLayout.Clear();

            updateCurrentLayoutByNewCellPosition(currentLayout, newCellBoundsCollection, oldCellIndexCollection, out positionTransforms);

            // Runs after the rebuild, so cells stashed here in _reallyOldCells can only be
            // restored by a later TransformLayout call, not by this one.
            removeAbsentChannelData(oldCellIndexCollection, oldSelectableControls);
        }

        /// <summary>
        /// Returns every (row, column) grid slot whose map entry equals position; a cell spanning
        /// two rows and one column yields two pairs, and an unknown position yields an empty list.
        /// </summary>
        public static IList<Pair<int, int>> CellPositionToRemove(ILayout layout, int position)
        {
            List<Pair<int, int>> positions = new List<Pair<int, int>>();

            List<ICell> oldCells = layout.Cells.ToList();
            int[,] layoutMap = LayoutTransformerHelper.ConvertLayoutToMap(oldCells);
            for (int i = 0; i < layoutMap.GetLength(0); i++)
            {
                for (int j = 0; j < layoutMap.GetLength(1); j++)
                {
                    if (layoutMap[i, j] == position)
                    {
                        positions.Add(new Pair<int, int>(i, j));
                    }
                }
            }
            return positions;
        }

        /// <summary>
        /// Returns false and leaves the layout untouched when no row or column can be dropped;
        /// otherwise the layout is replaced by a renumbered, smaller grid.
        /// </summary>
        public bool TryRemoveRowAndColumnFromLayout(ILayout layout, IList<Pair<int, int>> positionToRemove)
        {

            List<ICell> oldCells = layout.Cells.ToList();
            int[,] layoutMap = LayoutTransformerHelper.ConvertLayoutToMap(oldCells);
            IList<int> rowsToRemove;
            IList<int> columnsToRemove;

            // True here means both removal lists ended up empty, not that an exception occurred.
            bool toRemoveFailed
                = fillRowsAnColumnsToRemove(layoutMap, oldCells, positionToRemove, out rowsToRemove, out columnsToRemove);

            if (toRemoveFailed)
            {
                return false;
            }

            IList<ICell> newCellCollection = getNewCellCollection(layoutMap, oldCells, rowsToRemove, columnsToRemove);

            layout.Clear();
            layout.AddCellRange(newCellCollection);
            return true;
        }

        /// <summary>
        /// Builds one Cell per distinct new position. newLayoutMap still holds old cell indices
        /// after the rows and columns are cut; mapWithContinuousIndexes renumbers the same shape,
        /// and siblings and size are taken from the renumbered map.
        /// </summary>
        private IList<ICell> getNewCellCollection(int[,] layoutMap, IList<ICell> oldCells,
                                                  IList<int> rowsToRemove, IList<int> columnsToRemove)
        {
            int[,] newLayoutMap = LayoutTransformerHelper.GetsNewLayoutMapWithoutRowsAndColumns(layoutMap, rowsToRemove,
                                                                                                columnsToRemove);
            int[,] mapWithContinuousIndexes =
                LayoutTransformerHelper.ConvertMapWithoutRowsAndColumnsToMapWithContinuousIndexes(newLayoutMap);
            List<ICell> newCellCollection = new List<ICell>();

            List<int> usedPositions = new List<int>();

            // A cell spanning several slots appears several times in the map; usedPositions makes
            // only its first slot in row-major order create a Cell.
            for (int row = 0; row < newLayoutMap.GetLength(0); row++)
            {
                for (int column = 0; column < newLayoutMap.GetLength(1); column++)
                {
                    var position = mapWithContinuousIndexes[row, column];
                    var oldIndex = newLayoutMap[row, column];
                    if (!usedPositions.Contains(position))
                    {
                        usedPositions.Add(position);
                        int leftSibling = LayoutTransformerHelper.GetLeftSibling(mapWithContinuousIndexes, position);
                        int rightSibling = LayoutTransformerHelper.GetRightSibling(mapWithContinuousIndexes, position);
                        int topSibling = LayoutTransformerHelper.GetTopSibling(mapWithContinuousIndexes, position);
                        int bottomSibling = LayoutTransformerHelper.GetBottomSibling(mapWithContinuousIndexes, position);
                        // Relies on old map values being valid indices into oldCells, which holds
                        // the layout's cells in their original order.
                        var oldCell = oldCells[oldIndex];
                        var boardParameters = oldCell.BoardSettings;
                        var videoParameters = oldCell.VideoParameters;
                        var rightSpring = oldCell.RightSpring;
                        var bottomSpring = oldCell.BottomSpring;
                        var cameraAdapterName = oldCell.CameraAdapterNameForResolve;
                        var cameraAdapter = oldCell.CameraAdapter;
                        var oldStitchingParameters = oldCell.VideoStitchingParameters;
                        var newSize = LayoutTransformerHelper.GetSize(mapWithContinuousIndexes, position);
                        IList<int> positions = new List<int>();
                        // A cell without linked siblings gets an empty list, never null.
                        if (oldCell.LinkedSiblingsPositions != null && oldCell.LinkedSiblingsPositions.Count > 0)
                        {
                            // Translates the old linked positions into the new numbering.
                            positions = LayoutTransformerHelper.GetsNewIndexes(newLayoutMap, mapWithContinuousIndexes, oldCell.LinkedSiblingsPositions);
                        }
                        newCellCollection.Add(new Cell(position, leftSibling, rightSibling, topSibling, bottomSibling,
                                                       newSize, rightSpring, bottomSpring, cameraAdapter,
                                                       cameraAdapterName, videoParameters, boardParameters, positions, oldStitchingParameters));
                    }
                }
            }
            return newCellCollection;
        }

        /// <summary>
        /// Queues a row or column only when the helper reports it empty, and only once even if
        /// several requested slots share it.
        /// </summary>
        private bool fillRowsAnColumnsToRemove(int[,] layoutMap, IList<ICell> oldCells,
                                               IEnumerable<Pair<int, int>> positionToRemove, out IList<int> rowsToRemove, out IList<int> columnsToRemove)
        {
            rowsToRemove = new List<int>();
            columnsToRemove = new List<int>();

            foreach (Pair<int, int> position in positionToRemove)
            {
                int row = position.First;
                bool isRowEmpty = LayoutTransformerHelper.IsRowEmpty(oldCells, layoutMap, row);
                if (isRowEmpty && !rowsToRemove.Contains(row))
                {
                    rowsToRemove.Add(row);
                }

                int column = position.Second;
                bool isColumnEmpty = LayoutTransformerHelper.IsColumnEmpty(oldCells, layoutMap, column);
                if (isColumnEmpty && !columnsToRemove.Contains(column))
                {
                    columnsToRemove.Add(column);
                }
            }

            // Keeps at least three rows by un-queueing the earliest entries. With 4 rows and rows
            // 1 and 3 queued, 4-2=2 drops row 1, then 4-1=3 stops. With fewer than three rows the
            // list empties and the break ends the loop.
            while (layoutMap.GetLength(0) - rowsToRemove.Count < 3)
            {
                if (rowsToRemove.Count <= 0)
                {
                    break;
                }
                rowsToRemove.RemoveAt(0);
            }

            // Same three-line minimum, applied to columns.
            while (layoutMap.GetLength(1) - columnsToRemove.Count < 3)
            {
                if (columnsToRemove.Count <= 0)
                {
                    break;
                }
                columnsToRemove.RemoveAt(0);
            }

            // Reports failure only when nothing is left to remove in either direction.
            return rowsToRemove.Count <= 0 && columnsToRemove.Count <= 0;
        }

        /// <summary>
        /// Replaces the layout with the helper's version of the old cells with empty side cells
        /// added; indexes is whatever mapping the helper returns.
        /// </summary>
        public void ChangeToEditingLayout(ILayout currentLayout, out IDictionary<int, int> indexes)
        {
            initOldCellCollection(currentLayout);
            currentLayout.Clear();

            currentLayout.AddCellRange(_layoutTransformerHelper.AddSideEmptyCells(_oldCellCollection, out indexes));
        }

        /// <summary>
        /// Opposite of ChangeToEditingLayout: the helper strips side cells and supplies the index
        /// mapping.
        /// </summary>
        public void ChangeToMonitoringLayout(ILayout currentLayout, out IDictionary<int, int> indexes)
        {
            initOldCellCollection(currentLayout);
            currentLayout.Clear();

            currentLayout.AddCellRange(_layoutTransformerHelper.RemoveSideCells(_oldCellCollection, out indexes));
        }

        /// <summary>
        /// Replaces every cell with one full-size cell at position 0 with no siblings and no
        /// springs. No snapshot is taken, so the previous snapshot stays in the fields.
        /// </summary>
        public void ChangeToImmersionLayout(ILayout currentLayout)
        {
            currentLayout.Clear();
            currentLayout.AddCell(0, -1, -1, -1, -1, new SizeF(1, 1), 0f, 0f, (IFullBoardSettings)null, (IList<int>)null, (VideoStitchingParameters)null);
        }

        /// <summary>
        /// Handles only the first non-empty side cell found; returns -1 when there is none or when
        /// that cell is not expanded.
        /// </summary>
        public int GetLayoutIfChannelIndexChanged(ILayout currentLayout)
        {
            int newCellPosition =- 1;
            foreach (ICell cell in currentLayout.Cells)
            {
                if (isSideCellNotEmpty(cell))
                {
                    newCellPosition = getLayoutIfSideCellCameraAdapterChanged(currentLayout, cell);
                    break;
                }
            }
            return newCellPosition;
        }

        /// <summary>
        /// Leaves the layout untouched and returns false when the cell has a camera or the helper
        /// finds it not to be part of a composite. Otherwise the helper splits the composite into
        /// its parts.
        /// </summary>
        public bool GetLayoutIfCompositeCellCameraAdapterChanged(ILayout currentLayout, ICell cell)
        {
            // Reads CameraAdapter.Camera directly; empty cells elsewhere carry
            // NullCameraAdapter.Instance rather than a null adapter.
            if (cell.CameraAdapter.Camera != null)
            {
                return false;
            }

            initOldCellCollection(currentLayout);
            if (!_layoutTransformerHelper.IsCellConstituent(cell, _oldCellCollection))
            {
                return false;
            }

            currentLayout.Clear();
            currentLayout.AddCellRange(_layoutTransformerHelper.BreakUpCell(cell, _oldCellCollection));
            return true;
        }

        private bool isSideCellNotEmpty(ICell cell)
        {
            return !IsCellEmpty(cell) && isCellSide(cell);
        }

        /// <summary>
        /// Empty means no camera and no board params. A cell with a camera but null BoardSettings
        /// is not empty, and neither is a camera-less cell whose BoardSettings has BoardParams set.
        /// </summary>
        public static bool IsCellEmpty(ICell cell)
        {
            bool cameraAdapterIsEmpty = cell.CameraAdapter.Camera == null;
            bool boardSettingsIsEmpty = cell.BoardSettings == null || cell.BoardSettings.BoardParams == null;
            return cameraAdapterIsEmpty && boardSettingsIsEmpty;
        }

        private int getLayoutIfSideCellCameraAdapterChanged(ILayout currentLayout, ICell cell)
        {
            // True when the cell is empty (same test as IsCellEmpty) or is not a side cell, so
            // only non-empty side cells reach the rebuild below.
            bool cellNotEmptyOrNotSide
                = cell.CameraAdapter.Camera == null && (cell.BoardSettings == null || cell.BoardSettings.BoardParams == null) || !isCellSide(cell);
            if (cellNotEmptyOrNotSide)
            {
                return -1;
            }

            initOldCellCollection(currentLayout);
            currentLayout.Clear();
            int newCellPosition;
            IDictionary<int, ICell> cellTransforms;
            // newCellPosition comes from the helper; the cell transforms it reports are discarded
            // here.
            currentLayout.AddCellRange(_layoutTransformerHelper.AddSideEmptyCellsFor(cell, _oldCellCollection, out newCellPosition, out cellTransforms));
            return newCellPosition;
        }

        /// <summary>
        /// Always rebuilds the layout, even when nothing is added; the return value tells whether
        /// the helper actually added side cells.
        /// </summary>
        public bool GetLayoutIfSideCellTransformed(ILayout currentLayout, out IDictionary<int, ICell> cellTransforms)
        {
            initOldCellCollection(currentLayout);
            currentLayout.Clear();

            bool sideEmtyCellsWasAdded;
            currentLayout.AddCellRange(_layoutTransformerHelper.AddSideEmtyCellsIfNeeded(_oldCellCollection, out sideEmtyCellsWasAdded, out cellTransforms));
            return sideEmtyCellsWasAdded;
        }

        /// <summary>
        /// A null or non-side cell returns false with the layout untouched and newCellPosition left
        /// at -1.
        /// </summary>
        public bool GetLayoutWithAddedSideCellsIfSideCellSelected(ILayout currentLayout, ICell cell, out int newCellPosition)
        {
            newCellPosition = -1;

            if (cell == null || !isCellSide(cell))
            {
                return false;
            }

            initOldCellCollection(currentLayout);
            currentLayout.Clear();
            IDictionary<int, ICell> cellTransforms;
            currentLayout.AddCellRange(_layoutTransformerHelper.AddSideEmptyCellsFor(cell, _oldCellCollection, out newCellPosition, out cellTransforms));
            return true;
        }

        private bool isCellSide(ICell cell)
        {
            return _layoutTransformerHelper.IsCellSide(cell);
        }

        /// <summary>
        /// new List copies the enumeration, so the snapshot survives the currentLayout.Clear() that
        /// every caller performs next.
        /// </summary>
        private void initOldCellCollection(ILayout currentLayout)
        {
            _oldCellCollection = new List<ICell>(currentLayout.Cells);
            _oldCellGrid = XKratorLayoutHelper.GetLayoutGrid(currentLayout, true);
        }

        /// <summary>
        /// New cell i always gets position i and size newBounds.Size. Content comes from the
        /// indexed old cell, else from a stashed cell with identical bounds, else the cell is
        /// blank.
        /// </summary>
        private void updateCurrentLayoutByNewCellPosition(ILayout currentLayout, IList<RectangleF> newCellBoundsCollection,
                                                          IList<int> oldCellIndexCollection, out IDictionary<int, int> positionTransforms)
        {
            positionTransforms = new Dictionary<int, int>() ;
            for (int i = 0; i < newCellBoundsCollection.Count; i++)
            {
                RectangleF newBounds = newCellBoundsCollection[i];

                int topSibling = getTopSibling(i, newCellBoundsCollection, newBounds);
                int leftSibling = getLeftSibling(i, newCellBoundsCollection, newBounds);
                int rightSibling = getRightSibling(i, newCellBoundsCollection, newBounds);
                int bottomSibling = getBottomSibling(i, newCellBoundsCollection, newBounds);

                int oldCellIndex = oldCellIndexCollection[i];

                // An index at or past the snapshot's count is treated like -1.
                if (oldCellIndex != -1 && oldCellIndex < _oldCellCollection.Count)
                {
                    ICell cell
                        = currentLayout.AddCell(i, leftSibling, rightSibling, topSibling, bottomSibling,
                                                newBounds.Size, _oldCellCollection[oldCellIndex].RightSpring,
                                                _oldCellCollection[oldCellIndex].BottomSpring,
                                                _oldCellCollection[oldCellIndex].CameraAdapter,
                                                _oldCellCollection[oldCellIndex].VideoParameters,
                                                _oldCellCollection[oldCellIndex].CameraAdapterNameForResolve,
                                                _oldCellCollection[oldCellIndex].BoardSettings,
                                                LayoutTransformerHelper.RecalculateLinkedIndexes(oldCellIndexCollection, _oldCellCollection[oldCellIndex].LinkedSiblingsPositions),
                                                _oldCellCollection[oldCellIndex].VideoStitchingParameters);
                    // Dictionary.Add throws if the same old index appears twice in
                    // oldCellIndexCollection.
                    positionTransforms.Add(oldCellIndex, cell.Position);
                }
                else
                {
                    ICell oldCell;
                    // The key matches only exactly equal RectangleF values; bounds that differ by
                    // float rounding miss the stash and fall through to a blank cell.
                    if (_reallyOldCells.TryGetValue(newBounds, out oldCell))
                    {
                        currentLayout.AddCell(i, leftSibling, rightSibling, topSibling, bottomSibling,
                                              newBounds.Size, oldCell.RightSpring,
                                              oldCell.BottomSpring, oldCell.CameraAdapter,
                                              oldCell.VideoParameters,
                                              oldCell.CameraAdapterNameForResolve,
                                              oldCell.BoardSettings,
                                              LayoutTransformerHelper.RecalculateLinkedIndexes(oldCellIndexCollection, oldCell.LinkedSiblingsPositions),
                                              oldCell.VideoStitchingParameters);
                        _reallyOldCells.Remove(newBounds);
                    }
                    else
                    {
                        // Blank cell: no springs, the null camera adapter, empty video parameters
                        // and no board, linked or stitching data.
                        currentLayout.AddCell(i, leftSibling, rightSibling, topSibling, bottomSibling, newBounds.Size, 0f, 0f,
                                          NullCameraAdapter.Instance, CellVideoParameters.Empty, null, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// i counts controls in enumeration order and is used as the old cell index, so the
        /// controls are expected in the same order as _oldCellCollection and _oldCellGrid.
        /// </summary>
        private void removeAbsentChannelData(IList<int> oldCellIndexCollection, IEnumerable<ISelectableControl> oldSelectableControls)
        {
            int i = 0;
            foreach (ISelectableControl selectableControl in oldSelectableControls)
            {
                // Only old cells that no new cell draws from are handled: their channel data is
                // removed and the cell is stashed.
                if (!oldCellIndexCollection.Contains(i))
                {
                    IVideoChannelView channelView = selectableControl as IVideoChannelView;
                    if (channelView != null)
                    {
                        // The channel found for the view is used without a null check.
                        IVideoChannel channel = _view.ChannelCollection.GetChannelBy(channelView);
                        _monitorController.RemoveChannelData(channel.ChannelId);
                    }

                    // The indexer overwrites any earlier stash for the same rectangle.
                    _reallyOldCells[_oldCellGrid[i]] = _oldCellCollection[i];
                }
                ++i;
            }
        }

        /// <summary>
        /// A cell at Top 0 has nothing above it. Otherwise any cell whose Bottom equals this Top
        /// (per MathHelper.FloatEqual) and which overlaps horizontally qualifies. maxX shrinks to
        /// each match's Left, so the leftmost one wins whatever the scan order: for a full-width
        /// cell with A at Left 0 and B at Left 0.5 above it, B then A gives A.
        /// </summary>
        private static int getTopSibling(int cellPosition, IList<RectangleF> cellBoundsCollection, RectangleF cellBounds)
        {
            int topSibling = -1;
            if (cellBounds.Top > 0f)
            {
                float maxX = cellBounds.Right;
                for (int i = 0; i < cellBoundsCollection.Count; i++)
                {
                    if (i != cellPosition)
                    {
                        RectangleF otherBounds = cellBoundsCollection[i];
                        if (MathHelper.FloatEqual(otherBounds.Bottom, cellBounds.Top, 3) &&
                            otherBounds.Left < cellBounds.Right && otherBounds.Right > cellBounds.Left &&
                            maxX > otherBounds.Left)
                        {
                            topSibling = i;
                            maxX = otherBounds.Left;
                        }
                    }
                }
            }
            return topSibling;
        }

        /// <summary>
        /// Mirror of getTopSibling for the lower edge; a cell reaching Bottom 1 has none, and the
        /// leftmost touching cell below wins.
        /// </summary>
        private static int getBottomSibling(int cellPosition, IList<RectangleF> cellBoundsCollection, RectangleF cellBounds)
        {
            int bottomSibling = -1;
            if (cellBounds.Bottom < 1f)
            {
                float maxX = cellBounds.Right;
                for (int i = 0; i < cellBoundsCollection.Count; i++)
                {
                    if (i != cellPosition)
                    {
                        RectangleF otherBounds = cellBoundsCollection[i];
                        if (MathHelper.FloatEqual(otherBounds.Top, cellBounds.Bottom, 3) &&
                            otherBounds.Left < cellBounds.Right && otherBounds.Right > cellBounds.Left &&
                            maxX > otherBounds.Left)
                        {
                            bottomSibling = i;
                            maxX = otherBounds.Left;
                        }
                    }
                }
            }
            return bottomSibling;
        }

        /// <summary>
        /// A cell at Left 0 has none. Among cells whose Right meets this Left and which overlap
        /// vertically, maxY shrinks to each match's Top, so the topmost one is returned.
        /// </summary>
        private static int getLeftSibling(int cellPosition, IList<RectangleF> cellBoundsCollection, RectangleF cellBounds)
        {
            int leftSibling = -1;
            if (cellBounds.Left > 0f)
            {
                float maxY = cellBounds.Bottom;
                for (int i = 0; i < cellBoundsCollection.Count; i++)
                {
                    if (i != cellPosition)
                    {
                        RectangleF otherBounds = cellBoundsCollection[i];
                        if (MathHelper.FloatEqual(otherBounds.Right, cellBounds.Left, 3) &&
                            otherBounds.Top < cellBounds.Bottom && otherBounds.Bottom > cellBounds.Top &&
                            maxY > otherBounds.Top)
                        {
                            leftSibling = i;
                            maxY = otherBounds.Top;
                        }
                    }
                }
            }
            return leftSibling;
        }

        /// <summary>
        /// The scan is skipped only for full-width cells; otherwise the topmost cell whose Left
        /// meets this Right and which overlaps vertically is returned, or -1.
        /// </summary>
        private static int getRightSibling(int cellPosition, IList<RectangleF> cellBoundsCollection, RectangleF cellBounds)
        {
            int rightSibling = -1;
            if (cellBounds.Width < 1f)
            {
                float maxY = cellBounds.Bottom;
                for (int i = 0; i < cellBoundsCollection.Count; i++)
                {
                    if (i != cellPosition)
                    {
                        RectangleF otherBounds = cellBoundsCollection[i];
                        if (MathHelper.FloatEqual(otherBounds.Left, cellBounds.Right, 3) &&
                            otherBounds.Top < cellBounds.Bottom && otherBounds.Bottom > cellBounds.Top &&
                            maxY > otherBounds.Top)
                        {
                            rightSibling = i;
                            maxY = otherBounds.Top;
                        }
                    }
                }
            }
            return rightSibling;
        }
    }
}
