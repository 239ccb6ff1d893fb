/*
 * Converts between a list of layout cells, each with a position, sibling positions and fractional
 * dimensions, and a grid of integers in which every slot holds the number of the cell covering it,
 * so a spanning cell repeats its number. Public operations build a grid with ConvertLayoutToMap,
 * reshape it (split a spanning cell, strip or add border rows and columns) and rebuild cells with
 * convertMapToLayout. Each reshaping helper returns a dictionary from old grid numbers to new
 * ones, which the rebuild uses to carry camera, board and video settings to the matching new cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    /// <summary>
    /// Class LayoutTransformerHelper performs easy transformations of layouts.
    /// </summary>
    public class LayoutTransformerHelper
    {
        /// <summary>
        /// Shared logger, written to when a grid is too small to strip its border and when two
        /// index dictionaries cannot be composed.
        /// </summary>
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<LayoutTransformerHelper>();

        /// <summary>
        /// Gets the new layout index map without rows and columns.
        /// </summary>
        /// <param name="map">The index map.</param>
        /// <param name="rowsToRemove">The rows to remove.</param>
        /// <param name="columnsToRemove">The columns to remove.</param>
        /// <returns>New index map.</returns>
        public static int[,] GetsNewLayoutMapWithoutRowsAndColumns(int[,] map, IList<int> rowsToRemove, IList<int> columnsToRemove)
        {
            // The result shrinks by the list counts, so both lists must hold distinct indexes that
            // lie inside the map, or the copy below runs past the result.
            var result = new int[map.GetLength(0) - rowsToRemove.Count, map.GetLength(1) - columnsToRemove.Count];
            // row and column start at -1 and advance only for kept lines, so they are the
            // compacted target coordinates; e.g. removing row 1 of 4 sends source rows 0, 2, 3 to
            // rows 0, 1, 2.
            int row = -1;
            for (var i = 0; i < map.GetLength(0); i++)
            {
                if (rowsToRemove.Contains(i))
                    continue;
                row++;
                int column = -1;
                for (var j = 0; j < map.GetLength(1); j++)
                {
                    if (columnsToRemove.Contains(j))
                        continue;
                    column++;
                    // Cell numbers are copied unchanged, so the result can have gaps;
                    // ConvertMapWithoutRowsAndColumnsToMapWithContinuousIndexes closes them.
                    result[row, column] = map[i, j];
                }
            }

            return result;
        }

        /// <summary>
        /// Converts index map with no used rows and columns to index map with continuous indexes.
        /// </summary>
        /// <param name="map">The map.</param>
        public static int[,] ConvertMapWithoutRowsAndColumnsToMapWithContinuousIndexes(int[,] map)
        {
            // Renumbers cells 0, 1, 2… in the row-major order they first appear, keeping which
            // slots share a cell and the grid's shape; e.g. [[5,5],[2,7]] becomes [[0,0],[1,2]].
            var result = new int[map.GetLength(0), map.GetLength(1)];
            int index = 0;
            IDictionary<int, int> indexes = new Dictionary<int, int>();

            for (var i = 0; i < map.GetLength(0); i++)
            {
                for (var j = 0; j < map.GetLength(1); j++)
                {
                    int n = map[i, j];

                    // A number already seen reuses its assigned index, so a spanning cell keeps a
                    // single number.
                    if (indexes.Keys.Contains(n))
                        result[i, j] = indexes[n];
                    else
                    {
                        indexes.Add(n, index);
                        result[i, j] = index;
                        index++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the fractional size of the cell numbered cellIndex, where each slot is 1/columns
        /// wide and 1/rows high. Height counts the rows the cell touches; width is the slot count
        /// in the last such row. E.g. a 2-row, 4-column map where the cell fills two slots in both
        /// rows gives (0.25·2, 0.5·2) = (0.5, 1). An absent number gives (0, 0).
        /// </summary>
        public static SizeF GetSize(int[,] map, int cellIndex)
        {
            var widthStep = 1 / (float)Convert.ToDouble(map.GetLength(1));
            var heightStep = 1 / (float)Convert.ToDouble(map.GetLength(0));

            var spannedHeight = 0;
            var spannedWidth = 0;

            for (var i = 0; i < map.GetLength(0); i++)
            {
                var cellCountInRow = 0;

                for (var j = 0; j < map.GetLength(1); j++)
                {
                    if (map[i, j] == cellIndex)
                        cellCountInRow += 1;
                }

                if (cellCountInRow > 0)
                {
                    spannedWidth = cellCountInRow;
                    spannedHeight ++;
                }
            }

            return new SizeF(widthStep * spannedWidth, heightStep * spannedHeight);
        }

        /// <summary>
        /// Determines whether column is empty.
        /// </summary>
        /// <param name="cells">The cells.</param>
        /// <param name="map">The map.</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <returns><c>true</c> if empty; otherwise, <c>false</c>.</returns>
        public static bool IsColumnEmpty(IList<ICell> cells, int[,] map, int columnIndex)
        {
            // A map with three or fewer columns is never reported as having an empty column.
            if (map.GetLength(1) <= 3)
            {
                return false;
            }
            var result = true;
            for (var i = 0; i < map.GetLength(0); i++)
            {
                // Map values index straight into cells, so the map must number cells by their
                // place in the list. The column counts as empty only when every slot's cell has
                // neither a camera nor board settings.
                var index = map[i, columnIndex];
                result = result && (cells[index].CameraAdapter.Camera == null && cells[index].BoardSettings == null);
            }
            return result;
        }

        /// <summary>
        /// Determines whether row is empty.
        /// </summary>
        /// <param name="cells">The cells.</param>
        /// <param name="map">The map.</param>
        /// <param name="rowIndex">Index of the row.</param>
        /// <returns><c>true</c> if empty; otherwise, <c>false</c>.</returns>
        public static bool IsRowEmpty(IList<ICell> cells, int[,] map, int rowIndex)
        {
            // Same rule as IsColumnEmpty applied to a row: three or fewer rows always give false,
            // and each slot's cell must lack both camera and board settings.
            if (map.GetLength(0) <= 3)
            {
                return false;
            }
            var result = true;
            for (var i = 0; i < map.GetLength(1); i++)
            {
                var index = map[rowIndex, i];
                result = result && (cells[index].CameraAdapter.Camera == null && cells[index].BoardSettings == null);
            }
            return result;
        }

        /// <summary>
        /// True when the cell's position covers more than one slot in the grid built from cells,
        /// i.e. it spans several grid units.
        /// </summary>
        public bool IsCellConstituent(ICell cell, IList<ICell> cells)
        {
            return isCellConstituent(ConvertLayoutToMap(cells), cell.Position);
        }

        /// <summary>
        /// Splits a spanning cell: removeCompositeCell gives each of its slots its own new number,
        /// and convertMapToLayout turns those into new empty cells while every other cell keeps its
        /// settings through the index dictionary.
        /// </summary>
        public IList<ICell> BreakUpCell(ICell cell, IList<ICell> cells)
        {
            IDictionary<int, int> indexes;
            return convertMapToLayout(removeCompositeCell(ConvertLayoutToMap(cells), cell.Position, out indexes), indexes, cells);
        }

        /// <summary>
        /// Strips the outer ring of grid slots and rebuilds the inner cells; indexes returns each
        /// kept old position with its new number. Grids smaller than 3×3 give an empty list.
        /// </summary>
        public IList<ICell> RemoveSideCells(IList<ICell> cells, out IDictionary<int, int> indexes)
        {
            return convertMapToLayout(removeSideCells(ConvertLayoutToMap(cells), out indexes), indexes, cells);
        }

        /// <summary>
        /// Adds a row or column of new one-slot cells on each side where cell has no sibling
        /// position, in the order top, right, bottom, left. Each step renumbers the grid, so its
        /// dictionary is composed with the running one to keep mapping original positions to the
        /// latest numbers. cellTransforms maps each old position to its rebuilt cell.
        /// </summary>
        private IList<ICell> addSideEmptyCellsFor(ICell cell, IList<ICell> cells, out IDictionary<int, ICell> cellTransforms)
        {
            IDictionary<int, int> indexes;
            IDictionary<int, int> additionalIndexes;
            var map = tryAddRightColumn(tryAddTopRow(ConvertLayoutToMap(cells), out indexes, cell), out additionalIndexes, cell);
            indexes = combineIndexes(indexes, additionalIndexes);
            map = tryAddBottomRow(map, out additionalIndexes, cell);
            indexes = combineIndexes(indexes, additionalIndexes);
            map = tryAddLeftColumn(map, out additionalIndexes, cell);
            indexes = combineIndexes(indexes, additionalIndexes);

            return convertMapToLayout(map, indexes, cells, out cellTransforms);
        }

        /// <summary>
        /// newCellPosition is worked out from the grid before any side is added; the layout is then
        /// rebuilt from cells again inside addSideEmptyCellsFor.
        /// </summary>
        public IList<ICell> AddSideEmptyCellsFor(ICell cell, IList<ICell> cells, out int newCellPosition, out IDictionary<int, ICell> cellTransforms)
        {
            var map = ConvertLayoutToMap(cells);
            newCellPosition = getNewCellPositionAfterEmptyCellsAdded(map, cell);
            return addSideEmptyCellsFor(cell, cells, out cellTransforms);
        }

        /// <summary>
        /// Predicts where oldCell's number lands after the additions. cellRow is one more than the
        /// cell's row, since getRowIndexForCell already gives the row below the top sibling. A
        /// missing top adds one row's worth of numbers (plus one if a side column is also added); a
        /// missing left adds cellRow, a missing right adds cellRow - 1. E.g. 3 columns, cell 4 in
        /// row 1 with only the left side missing: 4 + 2 = 6.
        /// </summary>
        private static int getNewCellPositionAfterEmptyCellsAdded(int[,] oldMap, ICell oldCell)
        {
            var newPosition = oldCell.Position;

            var cellRow = getRowIndexForCell(oldMap, oldCell.TopSiblingPosition) + 1;
            var addedLeft = !oldCell.HasLeftSibling;
            var addedRight = !oldCell.HasRightSibling;

            if (!oldCell.HasTopSibling)
            {
                newPosition += oldMap.GetLength(1);

                if (addedLeft || addedRight)
                    ++newPosition;
            }
            if (addedLeft)
            {
                newPosition += cellRow;
            }
            if (addedRight)
            {
                newPosition += cellRow - 1;
            }

            return newPosition;
        }

        /// <summary>
        /// Surrounds the whole grid with a one-slot-wide ring of new empty cells; indexes maps each
        /// old position to its new number.
        /// </summary>
        public IList<ICell> AddSideEmptyCells(IList<ICell> cells, out IDictionary<int, int> indexes)
        {
            return convertMapToLayout(addSideEmptyCells(ConvertLayoutToMap(cells), out indexes), indexes, cells);
        }

        /// <summary>
        /// Decides whether the layout needs border cells and, if so, grows it around one side cell.
        /// isChanged stays false and cellTransforms empty when no side is flagged or no side cell
        /// matches.
        /// </summary>
        public IList<ICell> AddSideEmtyCellsIfNeeded(IList<ICell> cells, out bool isChanged, out IDictionary<int, ICell> cellTransforms)
        {
            bool isLeft;
            bool isRight;
            bool isTop;
            bool isBottom;

            isChanged = false;
            cellTransforms = new Dictionary<int, ICell>();

            // With no side flagged, the input list is returned as is.
            if (!getSidesForNewEmptyCells(cells, out isLeft, out isRight, out isTop, out isBottom))
                return cells;

            // разворачиваем ячейку с той стороны для которой не хватает ячеек (если таковая имеется)
            var cell = cells.FirstOrDefault(cl => this.IsCellSide(cl) &&
                                                  isLeft == !cl.HasLeftSibling &&
                                                  isRight == !cl.HasRightSibling &&
                                                  isTop == !cl.HasTopSibling &&
                                                  isBottom == !cl.HasBottomSibling);

            // The chosen cell must be a side cell whose missing-sibling pattern equals the flags
            // exactly; if none matches, the input list is returned unchanged.
            if (cell == null)
                return cells;

            isChanged = true;
            int cellPosition;
            // The predicted new position is discarded here; only the rebuilt list and
            // cellTransforms are returned.
            return AddSideEmptyCellsFor(cell, cells, out cellPosition, out cellTransforms);
        }

        /// <summary>
        /// A side cell has -1 in at least one sibling position, which convertMapToLayout sets when
        /// the cell touches that grid edge.
        /// </summary>
        public bool IsCellSide(ICell cell)
        {
            return cell.TopSiblingPosition == -1 ||
                      cell.RightSiblingPosition == -1 ||
                      cell.BottomSiblingPosition == -1 ||
                      cell.LeftSiblingPosition == -1;
        }

        /// <summary>
        /// Returns true once the cell value is seen in a second slot.
        /// </summary>
        private static bool isCellConstituent(int[,] map, int cellIndex)
        {
            // Scans row-major and stops at the second match, so an absent or single-slot number
            // gives false.
            var cellCount = 0;

            for (var i = 0; i < map.GetLength(0); i++)
            {
                for (var j = 0; j < map.GetLength(1); j++)
                {
                    if (cellIndex == map[i, j])
                    {
                        if (cellCount > 0)
                            return true;
                        cellCount++;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the grid's shape but gives every slot of removeIndex its own fresh number, while
        /// other cells are renumbered by first appearance. Only the other cells go into indexes, so
        /// the split slots become new empty cells on rebuild. E.g. [[3,3],[1,1]] with removeIndex 3
        /// gives [[0,1],[2,2]] and indexes {1→2}.
        /// </summary>
        private static int[,] removeCompositeCell(int[,] map, int removeIndex, out IDictionary<int, int> indexes)
        {
            indexes = new Dictionary<int, int>();
            var result = new int[map.GetLength(0), map.GetLength(1)];
            int index = -1;

            for (var i = 0; i < map.GetLength(0); i++)
            {
                for (var j = 0; j < map.GetLength(1); j++)
                {
                    var cellIndex = map[i, j];

                    if (cellIndex == removeIndex)
                    {
                        index++;
                        result[i, j] = index;
                    }
                    else
                    {
                        if (indexes.Keys.Contains(cellIndex))
                            result[i, j] = indexes[cellIndex];
                        else
                        {
                            index++;
                            result[i, j] = index;
                            indexes.Add(cellIndex, index);
                        }
                    }
                }
            }

            return result;
        }

        private static int[,] removeSideCells(int[,] map, out IDictionary<int, int> indexes)
        {
            int rowCount = map.GetLength(0);
            int columnCount = map.GetLength(1);

            indexes = new Dictionary<int, int>();

            // Stripping needs at least one interior row and column, so a smaller map logs an error
            // and returns a 0×0 grid with empty indexes.
            if (rowCount < 3 || columnCount < 3)
            {
                Log.Error("RemoveSideCells is not possible, too small input map");
                return new int[0, 0];
            }


            // Copies the interior shifted up and left by one, renumbering by first appearance; a
            // cell that also reached the border keeps its inner part under one number.
            var map1 = new int[rowCount - 2, columnCount - 2];
            var index = -1;

            for (var i = 1; i < rowCount - 1; i++)
            {
                for (var j = 1; j < columnCount - 1; j++)
                {
                    var n = map[i, j];

                    if (indexes.Keys.Contains(n))
                        map1[i - 1, j - 1] = indexes[n];
                    else
                    {
                        index ++;
                        map1[i - 1, j - 1] = index;
                        indexes.Add(n, index);
                    }
                }
            }

            return map1;
        }

        /// <summary>
        /// Appends a column whose slots each get their own fresh number, so each becomes a separate
        /// cell, and the whole grid is renumbered in row-major first-appearance order. E.g.
        /// [[0],[1]] gives [[0,1],[2,3]] with indexes {0→0, 1→2}.
        /// </summary>
        private static int[,] addRightColumn(int[,] map, out IDictionary<int, int> indexes)
        {
            indexes = new Dictionary<int, int>();
            var result = new int[map.GetLength(0), map.GetLength(1) + 1];
            int index = -1;

            for (var i = 0; i < result.GetLength(0); i++)
            {
                for (var j = 0; j < result.GetLength(1); j++)
                {
                    if (j == map.GetLength(1))
                    {
                        index++;
                        result[i, j] = index;
                    }
                    else
                    {
                        var n = map[i, j];

                        if (indexes.Keys.Contains(n))
                            result[i, j] = indexes[n];
                        else
                        {
                            index++;
                            result[i, j] = index;
                            indexes.Add(n, index);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Mirror of addRightColumn with the new column at index 0, so existing slots are read from
        /// j - 1. E.g. [[0],[1]] gives [[0,1],[2,3]] with indexes {0→1, 1→3}.
        /// </summary>
        private static int[,] addLeftColumn(int[,] map, out IDictionary<int, int> indexes)
        {
            indexes = new Dictionary<int, int>();
            var result = new int[map.GetLength(0), map.GetLength(1) + 1];
            int index = -1;

            for (var i = 0; i < result.GetLength(0); i++)
            {
                for (var j = 0; j < result.GetLength(1); j++)
                {
                    if (j == 0)
                    {
                        index++;
                        result[i, j] = index;
                    }
                    else
                    {
                        var n = map[i, j - 1];

                        if (indexes.Keys.Contains(n))
                            result[i, j] = indexes[n];
                        else
                        {
                            index++;
                            result[i, j] = index;
                            indexes.Add(n, index);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike the other add helpers, keeps every existing number as is (indexes maps each to
        /// itself) and numbers the new bottom slots upward from the largest existing number. Max on
        /// an empty key set throws, so the map needs at least one slot. E.g. [[0,1]] gives
        /// [[0,1],[2,3]].
        /// </summary>
        private static int[,] addBottomRow(int[,] map, out IDictionary<int, int> indexes)
        {
            indexes = new Dictionary<int, int>();
            var result = new int[map.GetLength(0) + 1, map.GetLength(1)];

            for (var i = 0; i < map.GetLength(0); i++)
            {
                for (var j = 0; j < map.GetLength(1); j++)
                {
                    var n = map[i, j];

                    if (!indexes.Keys.Contains(n))
                        indexes.Add(n, n);

                    result[i, j] = n;
                }
            }

            var maxIndex = indexes.Keys.Max();

            for (var j = 0; j < map.GetLength(1); j++)
            {
                maxIndex++;
                result[map.GetLength(0), j] = maxIndex;
            }

            return result;
        }

        /// <summary>
        /// The new top row takes numbers 0 to columns - 1, and existing cells are renumbered from
        /// there by first appearance. E.g. [[0,0]] gives [[0,1],[2,2]] with indexes {0→2}.
        /// </summary>
        private static int[,] addTopRow(int[,] map, out IDictionary<int, int> indexes)
        {
            indexes = new Dictionary<int, int>();
            var result = new int[map.GetLength(0) + 1, map.GetLength(1)];

            for (var j = 0; j < result.GetLength(1); j++)
                result[0, j] = j;

            var index = result.GetLength(1) - 1;

            for (var i = 0; i < map.GetLength(0); i++)
            {
                for (var j = 0; j < result.GetLength(1); j++)
                {
                    var n = map[i, j];

                    if (indexes.Keys.Contains(n))
                        result[i + 1, j] = indexes[n];
                    else
                    {
                        index++;
                        result[i + 1, j] = index;
                        indexes.Add(n, index);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adds a one-slot ring on all four sides: the top row is numbered 0 to width - 1, each
        /// inner row gets a fresh number at both ends around the renumbered original slots, and the
        /// bottom row continues the count. E.g. [[0]] gives [[0,1,2],[3,4,5],[6,7,8]] with indexes
        /// {0→4}.
        /// </summary>
        private static int[,] addSideEmptyCells(int[,] map, out IDictionary<int, int> indexes)
        {
            var result = new int[map.GetLength(0) + 2, map.GetLength(1) + 2];

            for (var j = 0; j < result.GetLength(1); j++)
                result[0, j] = j;

            var index = result.GetLength(1) - 1;
            indexes = new Dictionary<int, int>();

            for (var i = 0; i < map.GetLength(0); i++)
            {
                for (var j = 0; j < result.GetLength(1); j++)
                {
                    if (j == 0 || j == result.GetLength(1) - 1)
                    {
                        index++;
                        result[i + 1, j] = index;
                    }
                    else
                    {
                        var n = map[i, j - 1];

                        if (indexes.Keys.Contains(n))
                            result[i + 1, j] = indexes[n];
                        else
                        {
                            index++;
                            result[i + 1, j] = index;
                            indexes.Add(n, index);
                        }
                    }
                }
            }

            for (var j = 0; j < result.GetLength(1); j++)
            {
                index++;
                result[map.GetLength(0) + 1, j] = index;
            }
            return result;
        }

        /// <summary>
        /// Tracks where old cells went by comparing the two grids slot by slot, so newIndexMap must
        /// be at least as large as oldIndexMap in both dimensions. Returns the distinct new numbers
        /// found under any slot holding one of oldIndexes, in row-major order.
        /// </summary>
        public static IList<int> GetsNewIndexes(int[,] oldIndexMap, int[,] newIndexMap, IList<int> oldIndexes)
        {
            IList<int> result = new List<int>();

            for (var i = 0; i < oldIndexMap.GetLength(0); i++)
            {
                for (var j = 0; j < oldIndexMap.GetLength(1); j++)
                {
                    if (oldIndexes.Contains(oldIndexMap[i, j]) && !result.Contains(newIndexMap[i, j]))
                    {
                        result.Add(newIndexMap[i, j]);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuild that does not report which old cell became which new one.
        /// </summary>
        private static IList<ICell> convertMapToLayout(int[,] map, IDictionary<int, int> indexes, IList<ICell> oldCellCollection)
        {
            IDictionary<int, ICell> cellTransforms;
            return convertMapToLayout(map, indexes, oldCellCollection, out cellTransforms);
        }

        /// <summary>
        /// Walks the grid row-major and builds one Cell per distinct number the first time it is
        /// seen, with Position equal to the count built so far. Siblings and size come from the
        /// grid, so when the grid numbers cells 0, 1, 2… in first-appearance order, as the
        /// renumbering helpers do, sibling numbers equal new positions.
        /// </summary>
        private static IList<ICell> convertMapToLayout(int[,] map, IDictionary<int, int> indexes, IList<ICell> oldCellCollection, out IDictionary<int, ICell> cellTransforms)
        {
            IList<ICell> result = new List<ICell>();
            IList<int> addedIndexes = new List<int>();

            cellTransforms = new Dictionary<int, ICell>();

            for (var i = 0; i < map.GetLength(0); i++)
            {
                for (var j = 0; j < map.GetLength(1); j++)
                {
                    var videoParameters = CellVideoParameters.Empty;
                    var oldPosition = -1;
                    if (!addedIndexes.Contains(map[i, j]))
                    {
                        ICameraAdapter cameraAdapter = NullCameraAdapter.Instance;
                        var cameraName = cameraAdapter.Name;
                        IFullBoardSettings boardSettings = null;
                        IList<int> linkedIndexes = null;
                        VideoStitchingParameters videoStitchingParameters = null;
                        float rightTopCellSpring = 0, bottomTopCellSpring = 0;
                        // indexes maps old position to new number; the reverse lookup finds the
                        // old cell whose settings move over. Numbers with no old position become
                        // empty cells with NullCameraAdapter.Instance and no board settings.
                        if (indexes.Values.Contains(map[i, j]))
                        {
                            var cellPosition = indexes.FirstOrDefault(pair => pair.Value == map[i, j]).Key;
                            var oldCell = oldCellCollection.FirstOrDefault(cl => cl.Position == cellPosition);
                            
                            if (oldCell != null)
                            {
                                cameraAdapter = oldCell.CameraAdapter;
                                cameraName = oldCell.CameraAdapterNameForResolve;
                                videoParameters = oldCell.VideoParameters;
                                boardSettings = oldCell.BoardSettings;
                                // Linked siblings are translated through the same dictionary, and
                                // links to cells with no new number are dropped.
                                linkedIndexes = recalculateLinkedIndexes(indexes, oldCell.LinkedSiblingsPositions);
                                rightTopCellSpring = oldCell.RightSpring;
                                bottomTopCellSpring = oldCell.BottomSpring;
                                videoStitchingParameters = oldCell.VideoStitchingParameters;
                                oldPosition = oldCell.Position;
                            }
                        }

                        var leftSibling = GetLeftSibling(map, map[i, j]);
                        var rightSibling = GetRightSibling(map, map[i, j]);
                        var topSibling = GetTopSibling(map, map[i, j]);
                        var bottomSibling = GetBottomSibling(map, map[i, j]);
                        var width = getCellWidth(map, map[i, j]);
                        var height = getCellHeight(map, map[i, j]);

                        var cell = new Cell(result.Count, leftSibling, rightSibling, topSibling, bottomSibling
                                            , new SizeF(width, height)
                                            , rightTopCellSpring, bottomTopCellSpring
                                            , cameraAdapter
                                            , cameraName
                                            , videoParameters
                                            , boardSettings, linkedIndexes, videoStitchingParameters);

                        addedIndexes.Add(map[i, j]);
                        result.Add(cell);

                        // Only cells carried over from an old cell are recorded, keyed by their
                        // old position.
                        if (oldPosition != -1)
                        {
                            cellTransforms.Add(oldPosition, cell);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Looks at the leftmost column the cell occupies, takes its lowest slot there and returns
        /// the number below it, or -1 at the bottom edge; -2 means the number is not in the map.
        /// </summary>
        internal static int GetBottomSibling(int[,] map, int cellValue)
        {
            var n = -2;
            for (var j = 0; j < map.GetLength(1); j++)
            {
                for (var i = map.GetLength(0) - 1; i >= 0; i--)
                {
                    if (map[i, j] == cellValue)
                    {
                        if (i == map.GetLength(0) - 1)
                            n = -1;
                        else
                            n = map[i + 1, j];
                        break;
                    }
                }
                if (n > -2)
                    break;
            }
            return n;
        }

        /// <summary>
        /// Uses the topmost row holding the cell and its rightmost slot in that row: -1 at the
        /// right edge, -2 if absent. A tall cell is judged only by its top row.
        /// </summary>
        internal static int GetRightSibling(int[,] map, int cellValue)
        {
            var n = -2;
            for (var i = 0; i < map.GetLength(0); i++)
            {
                for (var j = map.GetLength(1) - 1; j >= 0; j--)
                {
                    if (map[i, j] == cellValue)
                    {
                        if (j == map.GetLength(1) - 1)
                            n = -1;
                        else
                            n = map[i, j + 1];
                        break;
                    }
                }
                if (n > -2)
                    break;
            }
            return n;
        }

        /// <summary>
        /// Uses the leftmost column holding the cell and its topmost slot there: -1 at the top
        /// edge, -2 if absent.
        /// </summary>
        internal static int GetTopSibling(int[,] map, int cellValue)
        {
            var n = -2;
            for (var j = 0; j < map.GetLength(1); j++)
            {
                for (var i = 0; i < map.GetLength(0); i++)
                {
                    if (map[i, j] == cellValue)
                    {
                        if (i == 0)
                            n = -1;
                        else
                            n = map[i - 1, j];
                        break;
                    }
                }
                if (n > -2)
                    break;
            }
            return n;
        }

        /// <summary>
        /// Uses the first slot in row-major order: -1 at the left edge, -2 if absent.
        /// </summary>
        internal static int GetLeftSibling(int[,] map, int cellValue)
        {
            var n = -2;
            for (var i = 0; i < map.GetLength(0); i++)
            {
                for (var j = 0; j < map.GetLength(1); j++)
                {
                    if (map[i, j] == cellValue)
                    {
                        if (j == 0)
                            n = -1;
                        else
                            n = map[i, j - 1];
                        break;
                    }
                }
                if (n > -2)
                    break;
            }
            return n;
        }

        /// <summary>
        /// Counts the cell's slots in the leftmost column it occupies and divides by the row count;
        /// e.g. 2 of 4 rows gives 0.5. An absent number gives 0.
        /// </summary>
        private static float getCellHeight(int[,] map, int cellValue)
        {
            var n = 0;
            for (var j = 0; j < map.GetLength(1); j++)
            {
                for (var i = 0; i < map.GetLength(0); i++)
                {
                    if (map[i, j] == cellValue)
                        n++;
                }
                if (n > 0)
                    break;
            }
            return (float)n / map.GetLength(0);
        }

        /// <summary>
        /// Counts the cell's slots in the topmost row it occupies and divides by the column count;
        /// e.g. 3 of 6 columns gives 0.5.
        /// </summary>
        private static float getCellWidth(int[,] map, int cellValue)
        {
            var n = 0;
            for (var i = 0; i < map.GetLength(0); i++)
            {
                for (var j = 0; j < map.GetLength(1); j++)
                {
                    if (map[i, j] == cellValue)
                    {
                        n++;
                    }
                }
                if (n > 0)
                    break;
            }
            return (float)n / map.GetLength(1);
        }

        /// <summary>
        /// The smallest width and height set the slot size, so 1/min gives the counts (min width
        /// 0.25 gives 4 columns). Each cell goes below the lowest row of its top sibling and right
        /// of the rightmost column of its left sibling, as found in the partly filled grid, so
        /// siblings must come earlier in the list; a sibling not yet placed gives row or column 1.
        /// Uncovered slots stay -1 and writes outside the grid are skipped.
        /// </summary>
        internal static int[,] ConvertLayoutToMap(IList<ICell> cells)
        {
            var minDimension = getMinCellDimension(cells);

            if (minDimension.IsEmpty)
                return new int[0, 0];

            int columnCount = getCellCount(minDimension.Width);
            int rowCount = getCellCount(minDimension.Height);
            var map = initializeMap(rowCount, columnCount);

            foreach (var cell in cells)
            {
                int rowIndex = getRowIndexForCell(map, cell.TopSiblingPosition);
                int columnIndex = getColumnIndexForCell(map, cell.LeftSiblingPosition);
                // Span in slots is the cell size over the slot size, rounded by MathHelper.Round;
                // e.g. width 0.5 over 0.25 gives 2 columns.
                int stepCountForWidth = MathHelper.Round(cell.Dimensions.Width / minDimension.Width);
                int stepCountForHeight = MathHelper.Round(cell.Dimensions.Height / minDimension.Height);

                for (int step = 0; step < stepCountForWidth; step++)
                {
                    for (int height = 0; height < stepCountForHeight; height++)
                    {
                        if (rowIndex + height >= 0 && rowIndex + height < rowCount &&
                            columnIndex + step >= 0 && columnIndex + step < columnCount)
                        map[rowIndex + height, columnIndex + step] = cell.Position;
                    }
                }
            }

            return map;
        }

        /// <summary>
        /// Size.Empty converts to an empty SizeF, which ConvertLayoutToMap treats as no cells. The
        /// width and height minima may come from different cells.
        /// </summary>
        private static SizeF getMinCellDimension(IList<ICell> cells)
        {
            if (cells.Count == 0)
                return Size.Empty;
            return new SizeF(cells.Min(cell => cell.Dimensions.Width), cells.Min(cell => cell.Dimensions.Height));
        }

        /// <summary>
        /// Returns one past the rightmost column holding leftSibling; -1 means the cell starts at
        /// column 0, and a number not yet in the grid gives 1.
        /// </summary>
        private static int getColumnIndexForCell(int[,] map, int leftSibling)
        {
            if (leftSibling == -1)
                return 0;
            int columnIndex = 0;

            for (var j = 0; j < map.GetLength(1); j++)
            {
                for (var i = 0; i < map.GetLength(0); i++)
                {
                    if (map[i, j] == leftSibling)
                        columnIndex = j;
                }
            }

            return columnIndex + 1;
        }

        /// <summary>
        /// Same as getColumnIndexForCell for rows: one past the lowest row holding the top sibling,
        /// 0 for -1, and 1 for a number not yet in the grid.
        /// </summary>
        private static int getRowIndexForCell(int[,] map, int topSiblingIndex)
        {
            if (topSiblingIndex == -1)
                return 0;
            int rowIndex = 0;

            for (var i = 0; i < map.GetLength(0); i++)
            {
                for (int j = 0; j < map.GetLength(1); j++)
                {
                    if (map[i, j] == topSiblingIndex)
                        rowIndex = i;
                }
            }

            return rowIndex + 1;
        }

        /// <summary>
        /// Translates old positions through indexesMap, keeping their order and dropping any with
        /// no entry.
        /// </summary>
        private static IList<int> recalculateLinkedIndexes(IDictionary<int, int> indexesMap, IList<int> oldIndexes)
        {
            var result = new List<int>();
            foreach (var oldIndex in oldIndexes)
            {
                int newIndex;
                if (indexesMap.TryGetValue(oldIndex, out newIndex))
                    result.Add(newIndex);
            }

            return result;
        }

        /// <summary>
        /// oldCellIndexCollection holds, at each new position i, an old position; it is inverted to
        /// old → i, skipping -1 entries. An empty oldIndexes is returned as the same instance, and
        /// a repeated old position makes Dictionary.Add throw.
        /// </summary>
        internal static IList<int> RecalculateLinkedIndexes(IList<int> oldCellIndexCollection, IList<int> oldIndexes)
        {
            if (oldIndexes.Count == 0)
                return oldIndexes;

            var indexMap = new Dictionary<int, int>();

            for (var i = 0; i < oldCellIndexCollection.Count; i++)
            {
                if (oldCellIndexCollection[i] != -1)
                    indexMap.Add(oldCellIndexCollection[i], i);
            }

            return recalculateLinkedIndexes(indexMap, oldIndexes);
        }

        /// <summary>
        /// One over the smallest slot fraction, rounded by MathHelper.Round to a whole count.
        /// </summary>
        private static int getCellCount(float minCellDimension)
        {
            return MathHelper.Round(1 / minCellDimension);
        }

        /// <summary>
        /// Fills with -1 so uncovered slots cannot be mistaken for cell position 0.
        /// </summary>
        private static int[,] initializeMap(int countOfRows, int countOfColumn)
        {
            var result = new int[countOfRows, countOfColumn];

            for (var i = 0; i < countOfRows; i++)
            {
                for (var j = 0; j < countOfColumn; j++)
                {
                    result[i, j] = -1;
                }
            }

            return result;
        }

        /// <summary>
        /// Composes two renumberings: for each old → mid pair in first, looks up mid in second to
        /// get old → new; e.g. {5→2} and {2→3} give {5→3}. An empty side means that step was
        /// skipped, so the other is returned. At the first mid missing from second it logs and
        /// stops, returning the pairs built so far, or first if none.
        /// </summary>
        private static IDictionary<int, int> combineIndexes(IDictionary<int, int> first, IDictionary<int, int> second)
        {
            if (second.Count == 0)
                return first;

            if (first.Count == 0)
                return second;

            var result = new Dictionary<int, int>();

            foreach (var pair in first)
            {
                if (second.Keys.Contains(pair.Value))
                    result.Add(pair.Key, second[pair.Value]);
                else
                {
                    Log.Error("Dictionaries Indexes do not meet each other.");
                    break;
                }
            }

            return result.Count > 0 ? result : first;
        }

        /// <summary>
        /// Adds a left column only when the cell's left sibling position is -1 or less; otherwise
        /// returns the same map with an empty dictionary, which combineIndexes treats as no change.
        /// </summary>
        private static int[,] tryAddLeftColumn(int[,] map, out IDictionary<int, int> indexes, ICell cell)
        {
            indexes = new Dictionary<int, int>();
            return cell.LeftSiblingPosition <= -1 ? addLeftColumn(map, out indexes) : map;
        }

        /// <summary>
        /// Same pattern as tryAddLeftColumn, keyed on the bottom sibling position.
        /// </summary>
        private static int[,] tryAddBottomRow(int[,] map, out IDictionary<int, int> indexes, ICell cell)
        {
            indexes = new Dictionary<int, int>();
            return cell.BottomSiblingPosition <= -1 ? addBottomRow(map, out indexes) : map;
        }

        /// <summary>
        /// Same pattern as tryAddLeftColumn, keyed on the right sibling position.
        /// </summary>
        private static int[,] tryAddRightColumn(int[,] map, out IDictionary<int, int> indexes, ICell cell)
        {
            indexes = new Dictionary<int, int>();
            return cell.RightSiblingPosition <= -1 ? addRightColumn(map, out indexes) : map;
        }

        /// <summary>
        /// Same pattern as tryAddLeftColumn, keyed on the top sibling position.
        /// </summary>
        private static int[,] tryAddTopRow(int[,] map, out IDictionary<int, int> indexes, ICell cell)
        {
            indexes = new Dictionary<int, int>();
            return cell.TopSiblingPosition <= -1 ? addTopRow(map, out indexes) : map;
        }

        /// <summary>
        /// Sets a flag for each side on which some side cell's Has…Sibling is false, ignoring side
        /// cells that are no larger than the smallest dimensions in both directions and have no
        /// camera. Returns true if any flag is set.
        /// </summary>
        private bool getSidesForNewEmptyCells(IList<ICell> cells, out bool isLeft, out bool isRight, out bool isTop, out bool isBottom)
        {
            var minDimension = getMinCellDimension(cells);
            isLeft = isRight = isTop = isBottom = false;

            foreach (var cell in cells)
            {
                if (!IsCellSide(cell))
                    continue;

                // CameraAdapter?.Camera treats a null adapter the same as an adapter without a
                // camera.
                if (cell.Dimensions.Height <= minDimension.Height && cell.Dimensions.Width <= minDimension.Width && cell.CameraAdapter?.Camera == null)
                    continue;
                isBottom = isBottom || !cell.HasBottomSibling;
                isTop = isTop || !cell.HasTopSibling;
                isRight = isRight || !cell.HasRightSibling;
                isLeft = isLeft || !cell.HasLeftSibling;
            }

            return isLeft || isRight || isTop || isBottom;
        }
    }
}
