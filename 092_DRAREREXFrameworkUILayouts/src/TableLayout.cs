using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.Layouts
{
    /// <summary>
    ///     Represents a simple table layout panel that resizes cells to fit their contents.
    /// </summary>
    public partial class TableLayout : Layout
    {
        /// <summary>
        /// Column-major grid; indices outside the current size throw unless AutoSize grows it on
        /// write.
        /// </summary>
        public class Array2d<T> : IEnumerable<T>
        {
            private int _columns;
            private int _rows;
            private T[,] _data = new T[0, 0];

            /// <summary>
            ///     Gets/sets the number of columns the table has cells for.
            /// </summary>
            public int Columns
            {
                get => _columns;
                set => SetSize(value, _rows);
            }

            /// <summary>
            ///     Gets/sets the number of rows the table has cells for.
            /// </summary>
            public int Rows
            {
                get => _rows;
                set => SetSize(_columns, value);
            }

            /// <summary>
            ///     Gets/sets whether the table will automatically expand the number of rows/columns as items are added.
            /// </summary>
            public bool AutoSize { get; set; }

            /// <summary>
            ///     Gets/sets the item at a cell in the table.
            /// </summary>
            public T this[int column, int row]
            {
                get => _data[column, row];
                set
                {
                    // Growing only on write; reading past the edge still throws.
                    if (AutoSize)
                        SetSize(Math.Max(Columns, column + 1), Math.Max(Rows, row + 1));
                    _data[column, row] = value;
                }
            }

            /// <summary>
            ///     Clears all cells in the table and resets its size to zero.
            /// </summary>
            public void Clear()
            {
                _data = new T[0, 0];
                _columns = 0;
                _rows = 0;
            }

            /// <summary>
            ///     Sets the specified number of columns and rows in the table, ignoring AutoSize.
            /// </summary>
            public void SetSize(int columns, int rows)
            {
                // Resizing keeps the overlapping top-left block; cells outside the new size are
                // dropped.
                if (columns == _columns && rows == _rows)
                    return;

                var temp = _data;
                var minColumns = Math.Min(columns, _columns);
                var minRows = Math.Min(rows, _rows);
                _data = new T[columns, rows];
                _columns = columns;
                _rows = rows;
                for (var i = 0; i < minRows; i++)
                for (var j = 0; j < minColumns; j++)
                    _data[j, i] = temp[j, i];
            }

            /// <summary>
            ///     Clears a region of cells in the table's column and row indexing.
            ///     Returns the list of items cleared. If the selection expands the
            ///     table and AutoSize is set, the table will be resized to match
            ///     the selection.
            /// </summary>
            public List<T> ClearCells(int column, int row, int columnSpan = 1, int rowSpan = 1)
            {
                // End indices are exclusive; column 2 with span 3 clears columns 2 to 4.
                var columnEnd = column + columnSpan;
                var rowEnd = row + rowSpan;

                // Without AutoSize, a region past the edge throws partway through, after some
                // cells are already cleared.
                if (AutoSize)
                    SetSize(Math.Max(Columns, columnEnd), Math.Max(Rows, rowEnd));

                var result = new List<T>();

                for (var row2 = row; row2 < rowEnd; row2++)
                for (var column2 = column; column2 < columnEnd; column2++)
                {
                    var item = _data[column2, row2];
                    if (item != null)
                        result.Add(item);
                    _data[column2, row2] = default(T);
                }
                return result;
            }

            /// <summary>
            /// Yields row by row, including empty cells as default values.
            /// </summary>
            public IEnumerator<T> GetEnumerator()
            {
                for (var row = 0; row < _rows; row++)
                for (var column = 0; column < _columns; column++)
                    yield return _data[column, row];
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        private class ItemData
        {
            public ILayoutItem Item;
            public Vertex Span;
            public Alignment Alignment;
            public Vertex Index;
        }

        private class SortItemData
        {
            public ILayoutItem Item;
            public int Span;
            public int Index;
        }

        /// <summary>
        /// Only the top-left cell of a spanned item holds its data; spanned cells are cleared but
        /// stay empty.
        /// </summary>
        private readonly Array2d<ItemData> _items = new Array2d<ItemData> { AutoSize = true };

        /// <summary>
        ///     Adds/replaces a child item in the table.
        /// </summary>
        public void Add(ILayoutItem item, int column, int row, Alignment alignment = null)
        {
            Add(item, column, row, 1, 1, alignment);
        }

        /// <summary>
        ///     Adds/replaces a child item in the table.
        /// </summary>
        public void Add(ILayoutItem item, int column, int row, int columnSpan, int rowSpan, Alignment alignment = null)
        {
            if (item != null)
            {
                // An item already placed elsewhere is moved: its old cell is cleared so it lives
                // in one cell only.
                var existingData = _items.FirstOrDefault(x => x?.Item == item);

                if (existingData != null
                    && (existingData.Index.X != column || existingData.Index.Y != row))
                {
                    _items.ClearCells(DRAREREX.Framework.Utility.MathHelper.Round(existingData.Index.X),
                                      DRAREREX.Framework.Utility.MathHelper.Round(existingData.Index.Y), 1, 1)
                          .Where(x => x.Item != item)
                          .ForEach(x => { Items.Remove(x.Item); });
                }
            }

            // Items displaced by the new region are removed from the child list, but the item
            // being placed is kept.
            _items.ClearCells(column, row, columnSpan, rowSpan).Where(x => x.Item != item).ForEach(x => { Items.Remove(x.Item); });
            _items[column, row] = new ItemData
                                      {
                                          Item = item,
                                          Span = new Vertex(
                                              columnSpan,
                                              rowSpan),
                                          Alignment = alignment ?? Alignment.CENTER,
                                          Index = new Vertex(
                                              column,
                                              row)
                                      };

            // Checked so re-adding the same item does not add it to the children twice.
            if (item != null && !Items.Contains(item))
            {
                Items.Add(item);
            }

            InvalidateLayout();
        }

        /// <summary>
        ///     Removes the last row of the table.
        /// </summary>
        public void RemoveLastRow()
        {
            // Items in the removed row are also removed from the child list.
            _items.ClearCells(0, Rows - 1, Columns, 1).ForEach(x => { Items.Remove(x.Item); });
            _items.SetSize(Columns, Rows - 1);
            InvalidateLayout();
        }

        /// <summary>
        ///     Clears all items from the table and resets its size to zero.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
            _items.Clear();
        }

        /// <summary>
        ///     Returns whether a cell in the table is empty.
        /// </summary>
        public bool IsEmpty(int col, int row)
        {
            // Out-of-range coordinates count as empty instead of throwing.
            return col < 0 || col >= Columns || row < 0 || row >= Rows || _items[col, row] == null;
        }

        /// <summary>
        ///     Gets the current number of columns in the table.
        /// </summary>
        public int Columns
        {
            get { return _items.Columns; }
        }

        /// <summary>
        ///     Gets the current number of rows in the table.
        /// </summary>
        public int Rows
        {
            get { return _items.Rows; }
        }

        public override void ValidateLayout()
        {
            if (!IsLayoutDirty)
                return;

            var rowData = calcRowData();
            var itemPos = (Vertex)BoundsF.Location;

            for (var row = 0; row < _items.Rows; row++)
            {
                itemPos.X = BoundsF.Left;
                for (var column = 0; column < _items.Columns; column++)
                {
                    var data = _items[column, row];
                    if (data?.Item != null && ItemIsVisible(data.Item))
                    {
                        // Cell position advances by column widths and padding even through empty
                        // or hidden cells, so columns stay aligned.
                        var box = Box.FromPointAndSize(itemPos.Copy, itemSize(rowData, column, row));
                        data.Item.BoundsF = (RectangleF)LayoutUtils.GetBounds(box, (Vertex)data.Item.MaximumSize, data.Alignment, data.Item.Margin);
                        data.Item.ValidateLayout();
                    }
                    // Uses the resolved width of this column, not the item's span, so spanned
                    // items do not shift later cells.
                    itemPos.X += rowData[0][column].Value + Padding.Horizontal;
                }
                itemPos.Y += rowData[1][row].Value + Padding.Vertical;
            }

            IsLayoutDirty = false;
        }

        #region Protected/Private Methods

        private Vertex itemSize(List<RowData>[] rowData, int column, int row)
        {
            var data = _items[column, row];
            // A spanning item also gets the padding between the tracks it covers: span 3 adds two
            // paddings.
            var span = Vertex.MultiplyCoords(data.Span - new Vertex(1, 1), VertexPadding);
            var indices = new[] { column, row };
            for (var i = 0; i < 2; i++)
                for (var j = 0; j < data.Span[i]; j++)
                    span[i] += rowData[i][indices[i] + j].Value;
            return span;
        }

        private List<RowData>[] calcRowData()
        {
            // Space left for tracks after all inter-cell padding is subtracted.
            Vertex left = (Vertex)BoundsF.Size - paddingSum;

            var rowData = initRowData();

            //adjust the rows and columns so their average size is correct
            for (var dim = 0; dim < 2; dim++)
            {
                // All tracks of one dimension are set to the same resolved size within their min
                // and max limits.
                var targetSize = FindMeanItemSize(left[dim], new List<RowData>(rowData[dim]), true, true);
                rowData[dim].ForEach(d => d.Value = targetSize);
            }

            return rowData;
        }

        /// <summary>
        /// A track with a max of 0 has had no maximum set yet, so it is allowed to grow by raising
        /// its max force.
        /// </summary>
        private void unlockRowData(RowData data)
        {
            if (data.Max == 0)
            {
                data.MaxForce = 1000000;
            }
        }

        /// <summary>
        /// Builds min and max for every column and row from visible items, single-span items first
        /// so wider spans see their limits.
        /// </summary>
        private List<RowData>[] initRowData()
        {
            //list of row data for each dimension in the table (columns and rows)
            var result = new List<RowData>[2];

            // visible items in the table
            var itemData = _items.Where(item => item != null && ItemIsVisible(item.Item)).ToList();

            //indices to loop for each dimension
            for (int dim = 0; dim < 2; dim++)
            {
                int maxIndex = dim == 0 ? _items.Columns : _items.Rows;

                //initialize empty list of row data of correct size
                result[dim] = new List<RowData>(maxIndex);
                for (var i = 0; i < maxIndex; i++)
                {
                    result[dim].Add(new RowData(0.0, 0.0));
                }

                //loop items sorted by increasing range
                itemData.OrderBy(item => item.Span[dim]).Select(item => new SortItemData
                                                                            {
                                                                                Item = item.Item,
                                                                                Index = DRAREREX.Framework.Utility.MathHelper.Round(item.Index[dim]),
                                                                                Span = DRAREREX.Framework.Utility.MathHelper.Round(item.Span[dim])
                                                                            })
                        .ForEach(item =>
                                     {
                                         var padding = GetPaddingSum(item.Span, dim);

                                         //if only one span of row data, modify minimum value
                                         var minTargetSize = GetMinCellSize(item.Item)[dim] - padding;
                                         // A single-span item sets its track's minimum directly.
                                         if (item.Span == 1)
                                         {
                                             unlockRowData(result[dim][item.Index]);
                                             result[dim][item.Index].Min = minTargetSize;
                                         }
                                         else
                                         {
                                             //loop through rows in this range, determine and set adjusted target size
                                             var subset = result[dim].GetRange(item.Index, item.Span);
                                             //some of the row data may be auto!
                                             subset.ForEach(unlockRowData);
                                             minTargetSize = FindMeanItemSize(minTargetSize, subset, true, true);
                                             //this sets minimum target size if its possible according to the subset
                                             if (subset.Count > 0)
                                             {
                                                 // Spanned items raise the minimum without force, so
                                                 // it yields to tracks already locked.
                                                 subset.ForEach(data => data.MinNoForce = minTargetSize);
                                             }
                                             else
                                             {
                                                 //if not possible, ignore any locks
                                                 subset = result[dim].GetRange(item.Index, item.Span);
                                                 // Fallback spreads the minimum over the range
                                                 // ignoring locks and sets it forcibly.
                                                 minTargetSize = FindMeanItemSize(minTargetSize, subset, true, false);
                                                 for (var i = item.Index; i < item.Index + item.Span; i++)
                                                 {
                                                     result[dim][i].Min = minTargetSize;
                                                 }
                                             }
                                         }

                                         //determine maximum adjusted target size
                                         var maxTargetSize = GetMaxCellSize(item.Item)[dim] - padding;
                                         // The item's maximum is shared out over its spanned
                                         // tracks and overwrites their max, so the last item
                                         // processed for a track wins.
                                         var adjustedMax = FindMeanItemSize(
                                             maxTargetSize, result[dim].GetRange(item.Index, item.Span), true, true);
                                         for (var i = item.Index; i < item.Index + item.Span; i++)
                                         {
                                             result[dim][i].Max = adjustedMax;
                                         }
                                     });
            }
            return result;
        }

        private Vertex paddingSum => new Vertex(GetPaddingSum(_items.Columns, 0), GetPaddingSum(_items.Rows, 1));

        #endregion

        #region ILayoutItem Interface Members

        public override Size MinimumSize
        {
            get
            {
                var rowData = initRowData();
                // Sum of track minimums plus all padding between cells.
                return (Size)(new Vertex(rowData[0].Sum(data => data.Min), rowData[1].Sum(data => data.Min)) + paddingSum);
            }
            // Sizes are derived from the cells, so assigned values are ignored.
            set
            {
            }
        }

        public override Size MaximumSize
        {
            get
            {
                var rowData = initRowData();
                return (Size)(new Vertex(rowData[0].Sum(data => data.Max), rowData[1].Sum(data => data.Max)) + paddingSum);
            }
            set
            {}
        }

        #endregion
    }
}
