/*
 * A WinForms grid that shows a matrix of bitmaps. Row 0 serves as the archive header row and
 * column 0 as the camera header column; both are frozen, and the built-in grid headers are hidden.
 * FillWith rebuilds the columns and rows from scratch and can restore the previous selection.
 * While the mouse is over a cell, that cell and the two header cells of its row and column get the
 * highlight color. The header cells of the selected crossing get the selection color. Selection is
 * redirected away from the header row and column, so a real crossing cell stays selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class CrossMappingGridView : DataGridView, ICrossMappingGridView
    {
        #region Fields and consts

        /// <summary>
        /// Name given to column 0 by createColumns; makeCameraColumnFrozen looks the column up by
        /// this name to freeze it.
        /// </summary>
        private static String CAMERA_COLUMN_NAME = "CAMERA_COLUMN_NAME";
        /// <summary>
        /// Floor for the camera column's minimum width, used when the data gives no bitmap wider
        /// than this.
        /// </summary>
        private static Int32 MINIMUM_COLUMN_WIDTH = 2;

        /// <summary>
        /// Cell under the mouse, or null; OnCellFormatting reads it to paint the hover crossing.
        /// </summary>
        private DataGridViewCell _highlightingCell;
        /// <summary>
        /// Last selection after correction, stored by OnSelectionChanged; correctSelectedCell uses
        /// it to keep one index when a header cell is clicked.
        /// </summary>
        private CrossMappingCellLocation _previousSelectedCellLocation = CrossMappingCellLocation.Empty;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossMappingGridView"/> class.
        /// </summary>
        public CrossMappingGridView()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeColumns = false;
            AllowUserToResizeRows = false;
            // Grid headers are hidden because row 0 and column 0 of the data already act as
            // headers.
            ColumnHeadersVisible = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            GridColor = SystemColors.ActiveCaption;
            MultiSelect = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.CellSelect;
            TabIndex = 0;

            CellCrossingHighlightBackColor = Color.Silver;
            CellCrossingSelectionBackColor = Color.DarkGray;

            // Each hover or selection change invalidates three cells at a time, so double
            // buffering keeps the repaints smooth.
            DoubleBuffered = true;
        }

        /// <summary>
        /// Gets or sets the back color of the highlighted cell crossing.
        /// </summary>
        /// <value>The back color of the highlighted cell crossing.</value>
        public Color CellCrossingHighlightBackColor { get; set; }

        /// <summary>
        /// Gets or sets the cell with selected archive and camera crossing back color.
        /// </summary>
        /// <value>The cell with selected archive and camera crossing back color.</value>
        public Color CellCrossingSelectionBackColor { get; set; }

        /// <summary>
        /// Fills this grid with specified data.
        /// </summary>
        /// <param name="columnCount">The column count.</param>
        /// <param name="data">The data.</param>
        /// <param name="toPreserveCurrentSelection">if set to <c>true</c> [to preserve current selection].</param>
        /// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
        public void FillWith(Int32 columnCount, IEnumerable<Bitmap[]> data, Boolean toPreserveCurrentSelection)
        {
            Guard.ArgumentNotNull(data, "data");

            // The location is taken before clearPreviousData, because clearing drops the
            // selection; it is Empty unless preservation is requested and a cell is selected.
            CrossMappingCellLocation currentSelectedCellLocation = tryGetSelectedCellLocation(toPreserveCurrentSelection);

            clearPreviousData();

            // There are columnCount + 1 columns in all: the camera column at index 0 is sized from
            // the widest first bitmap across the rows, followed by the archive columns.
            Columns.AddRange(createColumns(columnCount, getMinimumCameraColumnWidth(data)));

            // Each array supplies one row's values in column order, with element 0 going to the
            // camera column; data is enumerated again here after the width scan.
            foreach (var item in data)
            {
                // ReSharper disable RedundantEnumerableCastCall
                Rows.Add(item.Cast<Object>().ToArray());
                // ReSharper restore RedundantEnumerableCastCall
            }

            // Freezing comes after the rows are added, because makeArchivesRowHeaderFrozen does
            // nothing while the grid has no rows.
            makeArchivesRowHeaderFrozen();
            makeCameraColumnFrozen();

            // trySetSelectedCell drops the old location if the new grid is too small for it.
            if (!currentSelectedCellLocation.IsEmpty)
            {
                trySetSelectedCell(currentSelectedCellLocation);
            }
        }

        /// <summary>
        /// Updates the image in cell with specified index.
        /// </summary>
        /// <param name="specifiedCellLocation">The specified cell location.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>If <paramref name="specifiedCellLocation"/> corresspond to empty or to header cells, the image will not assigning</remarks>
        public void UpdateImageInSpecifiedIndex(CrossMappingCellLocation specifiedCellLocation, Bitmap newValue)
        {
            Guard.ArgumentNotNull(newValue, "newValue");

            // Indices must be at least 1, so the header row and column are never overwritten; a
            // location out of range is ignored without error.
            if (specifiedCellLocation.CameraRowIndex > 0 && specifiedCellLocation.CameraRowIndex < Rows.Count &&
                specifiedCellLocation.ArchiveColumnIndex > 0 &&
                specifiedCellLocation.ArchiveColumnIndex < Rows[specifiedCellLocation.CameraRowIndex].Cells.Count)
            {
                Rows[specifiedCellLocation.CameraRowIndex].Cells[specifiedCellLocation.ArchiveColumnIndex].Value = newValue;
            }
        }

        /// <summary>
        /// Handles the <see cref="E:CellFormatting" /> event.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellFormattingEventArgs"/> instance containing the event data.</param>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);

            // The selection check runs first, so a header cell that belongs to both the selected
            // crossing and the hovered crossing takes the selection color.
            if (isHeaderCellOfSelectedCellCrossing(e.ColumnIndex, e.RowIndex))
            {
                e.CellStyle.BackColor = CellCrossingSelectionBackColor;
                return;
            }

            if (isHighlightingCellOrHeaderCell(e.ColumnIndex, e.RowIndex))
            {
                e.CellStyle.BackColor = CellCrossingHighlightBackColor;
                return;
            }

            // Every other cell is set back to the default color, so cells that leave a crossing
            // lose their earlier color on the next repaint.
            e.CellStyle.BackColor = DefaultCellStyle.BackColor;
        }

        /// <summary>
        /// Handles the <see cref="E:CellStateChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellStateChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnCellStateChanged(DataGridViewCellStateChangedEventArgs e)
        {
            base.OnCellStateChanged(e);

            // Only a change of the Selected state matters here, because it moves the selection
            // crossing and its header cells must repaint.
            if (e.Cell != null && e.StateChanged == DataGridViewElementStates.Selected)
            {
                invalidateCellCrossing(e.Cell);
            }
        }
            
        private void makeArchivesRowHeaderFrozen()
        {
            if (Rows.Count > 0)
            {
                Rows[0].Frozen = true;
            }
        }

        private void makeCameraColumnFrozen()
        {
            if (Columns.Contains(CAMERA_COLUMN_NAME))
            {
                Columns[CAMERA_COLUMN_NAME].Frozen = true;
            }
        }

        private static Int32 getMinimumCameraColumnWidth(IEnumerable<Bitmap[]> data)
        {
            // With no rows there are no bitmaps to measure, so the floor is returned.
            if (data.Count() == 0)
            {
                return MINIMUM_COLUMN_WIDTH;
            }

            // Rows with an empty array count as width 0; for first bitmaps of widths 40, 64 and an
            // empty row the result is 64.
            var maxWidth = data
                .Select(bitmaps => bitmaps.Any() ? bitmaps[0].Width : 0)
                .Max();

            // For example, if every row is empty the maximum is 0, so 2 is returned.
            return maxWidth <= MINIMUM_COLUMN_WIDTH ? MINIMUM_COLUMN_WIDTH : maxWidth;
        }

        private Boolean isHighlightingCellOrHeaderCell(Int32 columnIndex, Int32 rowIndex)
        {
            // When the mouse is over cell (3,2), this is true for (3,2), for (3,0) in the header
            // row and for (0,2) in the camera column.
            return _highlightingCell != null &&
            ((columnIndex == _highlightingCell.ColumnIndex && rowIndex == _highlightingCell.RowIndex) ||
             (columnIndex == _highlightingCell.ColumnIndex && rowIndex == 0) || 
             (rowIndex == _highlightingCell.RowIndex && columnIndex == 0));
        }

        private Boolean isHeaderCellOfSelectedCellCrossing(Int32 columnIndex, Int32 rowIndex)
        {
            // MultiSelect is off, so the first selected cell stands for the whole selection.
            var selectedCell = SelectedCells.Count > 0 ? SelectedCells[0] : null;

            return selectedCell != null &&
                ((selectedCell.ColumnIndex == columnIndex && rowIndex == 0) ||
                (selectedCell.RowIndex == rowIndex && columnIndex == 0));
        }

        private CrossMappingCellLocation tryGetSelectedCellLocation(Boolean toPreserveCurrentSelection)
        {
            // CreateSpecifiedCellIndex takes the row first and the column second, which is the
            // reverse of the grid's indexer order.
            return (toPreserveCurrentSelection && SelectedCells.Count > 0) ?
                CrossMappingCellLocation.CreateSpecifiedCellIndex(SelectedCells[0].RowIndex, SelectedCells[0].ColumnIndex) :
                CrossMappingCellLocation.Empty;
        }

        private void trySetSelectedCell(CrossMappingCellLocation selectedCellLocation)
        {
            // Only the upper bounds are checked; the stored location comes from a selected cell,
            // so its indices are not negative.
            if (!selectedCellLocation.IsEmpty &&
                selectedCellLocation.CameraRowIndex < RowCount &&
                selectedCellLocation.ArchiveColumnIndex < ColumnCount)
            {
                // SetSelectedCellCore takes the column first and the row second.
                SetSelectedCellCore(selectedCellLocation.ArchiveColumnIndex, selectedCellLocation.CameraRowIndex, true);
            }
        }

        private void clearPreviousData()
        {
            Columns.Clear();
            Rows.Clear();
        }

        private DataGridViewCell getCorrectedSelectingCell(Int32 columnIndex, Int32 rowIndex, CrossMappingCellLocation selectedCellLocation)
        {
            // A header index (0) is replaced by the matching index of the selected location. For
            // example, hovering over (0,4) while (2,5) is selected gives column 2 and row 4.
            var column = columnIndex == 0 && !selectedCellLocation.IsEmpty ? selectedCellLocation.ArchiveColumnIndex : columnIndex;
            var row = rowIndex == 0 && !selectedCellLocation.IsEmpty ? selectedCellLocation.CameraRowIndex : rowIndex;
            
            //Запрет выбора столбца/строки с заголовками - если пользователь почему-то дотронулся до них
            column = column == 0 ? 1 : column;
            // With no selection to borrow from, header indices fall to 1; the corner (0,0) becomes
            // (1,1).
            row = row == 0 ? 1 : row;

            //Если пользователь выбрал что-то лишнее(в пустом пространстве дотронулся)
            if (column > ColumnCount - 1 || row > RowCount - 1)
            {
                // This also covers a grid that has only the camera column, where column 1 does not
                // exist.
                return null;
            }

            return this[column, row];
        }

        #region Overriding

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);

            // Correction runs before the location is stored, so _previousSelectedCellLocation
            // never records a header cell chosen by the user.
            correctSelectedCell();

            _previousSelectedCellLocation = tryGetSelectedCellLocation(true);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // The old cell is kept so that its crossing can be repainted without the highlight
            // after the field is cleared.
            var lowlightingCell = _highlightingCell;
            _highlightingCell = null;

            // updateHighlighting treats its two arguments alike, so their order makes no
            // difference here.
            updateHighlighting(_highlightingCell, lowlightingCell);
        }

        protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
        {
            base.OnCellMouseEnter(e);
            
            var lowlightingCell = _highlightingCell;
            // Hovering over a header cell highlights the crossing of that header with the selected
            // cell's other index, matching the cell a click would select.
            var selectedCellLocation = tryGetSelectedCellLocation(true);

            // This is null when the pointer is past the last column or row, which removes the
            // highlight.
            _highlightingCell = getCorrectedSelectingCell(e.ColumnIndex, e.RowIndex, selectedCellLocation);

            updateHighlighting(lowlightingCell, _highlightingCell);
        }

        private void updateHighlighting(DataGridViewCell highlightCell, DataGridViewCell lowlightCell)
        {
            // Each cell that is not null has its crossing repainted: the cell itself and its two
            // header cells.
            if (lowlightCell != null)
            {
                invalidateCellCrossing(lowlightCell);
            }

            if (highlightCell != null)
            {
                invalidateCellCrossing(highlightCell);
            }
        }

        #endregion

        private void correctSelectedCell()
        {
            // With nothing selected, the hover highlight is cleared as well.
            if (SelectedCells.Count == 0)
            {
                _highlightingCell = null;
                return;
            }

            var selectedCell = SelectedCells[0];
            
            //Если выбрали левый верхний угол, то оставляем, как было раньше
            if (selectedCell.RowIndex == 0 && selectedCell.ColumnIndex == 0)
            {
                // The corner cell is deselected, and nothing else is selected in its place.
                selectedCell.Selected = false;
                return;
            }

            if (selectedCell.RowIndex == 0 || selectedCell.ColumnIndex == 0)
            {
                // A click on a header cell borrows the other index from the previous selection.
                // For example, with (3,2) selected before, a click on (5,0) selects (5,2), and a
                // click on (0,4) selects (3,4).
                var newSelectedCell = getCorrectedSelectingCell(selectedCell.ColumnIndex, selectedCell.RowIndex, _previousSelectedCellLocation);

                selectedCell.Selected = false;

                //Если наступили на какой-то незанятый участок
                if (newSelectedCell == null)
                {
                    // The header cell has already been deselected, so a click past the data leaves
                    // nothing selected.
                    return;
                }
                newSelectedCell.Selected = true;
            }
        }

        private void invalidateCellCrossing(DataGridViewCell cell)
        {
            // A cell kept from rows removed by FillWith, such as an old _highlightingCell, no
            // longer belongs to this grid, so it is logged and skipped. The check scans every
            // cell.
            if (!Rows.Cast<DataGridViewRow>().SelectMany(row => row.Cells.Cast<DataGridViewCell>()).Contains(cell))
            {
                Log.Debug("[CrossMappingGridView] Cell with value '{0}' is not contained in this grid", cell.Value);
                return;
            }
            
            // The cell and the header cells of its row and column are repainted together, so the
            // whole crossing updates at once.
            InvalidateCell(cell);
            InvalidateCell(0, cell.RowIndex);
            InvalidateCell(cell.ColumnIndex, 0);
        }

        private static DataGridViewColumn[] createColumns(Int32 columnCount, Int32 minimumCameraColumnWidth)
        {
            var columns = new List<DataGridViewColumn>();

            // The camera column fills the remaining width, overriding the grid's AllCells
            // auto-size mode, but never gets narrower than the measured bitmap width.
            var cameraColumn = new DataGridViewImageColumn
            {
                Name = CAMERA_COLUMN_NAME,
                ValuesAreIcons = false,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleLeft },
                MinimumWidth = minimumCameraColumnWidth
            };

            columns.Add(cameraColumn);

            // Archive columns are left unnamed and use the grid's default sizing.
            for (Int32 colIndex = 0; colIndex < columnCount; colIndex++)
            {
                var archiveColumn = new DataGridViewImageColumn
                {
                    ValuesAreIcons = false
                };

                columns.Add(archiveColumn);
            }

            return columns.ToArray();
        }
    }
}
