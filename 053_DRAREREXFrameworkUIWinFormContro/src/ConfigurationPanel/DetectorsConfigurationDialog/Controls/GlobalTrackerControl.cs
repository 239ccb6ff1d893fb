/*
 * Shows a grid of map, camera and detector rows next to the property grid that GridControl
 * provides, and reports when the user ticks or unticks a detector's add checkbox.
 * AddRowsToGridView rebuilds every row while the grid events are detached, ordering rows by
 * status. Cell Tags hold ids, access points and enum values, while cell Values hold the display
 * text. The Tags then drive the edit-icon painting, status sorting, row colouring and the row
 * filter that follows the selected property. Checkbox edits are committed at once, so
 * CellValueChanged raises DetectorSelectionChanged with the detector's access point and its new
 * state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.Utility;
using Action = System.Action;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.Controls
{
    public partial class GlobalTrackerControl : GridControl, IGlobalTrackerControl, IGridControl
    {
        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because the columns and panels it creates are used
        /// by every later step. The display indexes are read only after it, so they hold the
        /// designer's order: edit, add, map, camera, detector, status.
        /// </summary>
        public GlobalTrackerControl()
        {
            InitializeComponent();
            this.SetDoubleBuffer();
            setupControls();
            subscribeToEvents();

            // resetGridView uses this snapshot to undo any column reordering, since
            // AllowUserToOrderColumns is on.
            _initialColumnOrder = new Dictionary<DataGridViewColumn, int>
            {
                { _editColumn, _editColumn.DisplayIndex },
                { _addColumn, _addColumn.DisplayIndex },
                { _mapColumn, _mapColumn.DisplayIndex },
                { _cameraColumn, _cameraColumn.DisplayIndex },
                { _detectorColumn, _detectorColumn.DisplayIndex },
                { _statusColumn, _statusColumn.DisplayIndex }
            };
        }

        #endregion

        #region Events

        /// <summary>
        /// The payload pairs the add cell's Tag text (the detector access point) with the
        /// checkbox's new value.
        /// </summary>
        public event DataEventHandler<Pair<string, bool>> DetectorSelectionChanged;

        #endregion

        #region Public methods

        /// <summary>
        /// The Tag on the current row's edit cell is the flag that CellPainting reads to draw or
        /// hide the icon. With no current row, nothing changes.
        /// </summary>
        public void UpdateEditingStatusInCurrentRow(bool isEdit)
        {
            if (_selectedMapsGridView.CurrentRow == null)
                return;

            var rowIndex = _selectedMapsGridView.CurrentRow.Index;
            // Captured before the update and set to -1 when there is no current cell, so the later
            // reselect can be skipped.
            var columnIndex = _selectedMapsGridView.CurrentCell?.ColumnIndex ?? -1;
            _selectedMapsGridView.CurrentRow.Cells[_editColumn.Index].Tag = isEdit;
            _selectedMapsGridView.InvalidateCell(_editColumn.Index, rowIndex);

            // Sets the current cell back to the one that was current before the update.
            if (columnIndex >= 0 && rowIndex >= 0)
                _selectedMapsGridView.CurrentCell = _selectedMapsGridView[columnIndex, rowIndex];
        }

        /// <summary>
        /// Replaces all rows with rowsData, sorted ascending by the Status enum's order.
        /// </summary>
        public void AddRowsToGridView(IEnumerable<GlobalTrackerRowData> rowsData)
        {
            // Detaching the events keeps the fill from raising CellValueChanged on add cells, and
            // so from raising DetectorSelectionChanged for every loaded row. They are reattached
            // below, so exactly one subscription remains.
            unsubscribeFromEvents();
            _selectedMapsGridView.SuspendLayout();
            _selectedMapsGridView.CurrentCell = null;

            while (_selectedMapsGridView.Rows.Count > 0)
                _selectedMapsGridView.Rows.RemoveAt(0);

            foreach (var rowData in rowsData.OrderBy(r => r.Status))
            {
                var index = _selectedMapsGridView.Rows.Add();
                var row = _selectedMapsGridView.Rows[index];
                row.Cells[_editColumn.Index].Tag = rowData.IsEdited;

                row.Cells[_mapColumn.Index].Value = rowData.MapName;
                row.Cells[_mapColumn.Index].Tag = rowData.MapId;

                // When a row has no camera name, its camera cells stay empty with no Tag.
                if (rowData.CameraName != null)
                {
                    row.Cells[_cameraColumn.Index].Value = rowData.CameraName;
                    row.Cells[_cameraColumn.Index].Tag = rowData.CameraAccessPoint;
                }

                // The add checkbox is editable only on rows that have a detector, so a tick always
                // has an access point Tag to report. Other rows get a read-only, empty checkbox.
                if (rowData.DetectorName != null)
                {
                    row.Cells[_addColumn.Index].Value = rowData.IsDetectorAdded;
                    row.Cells[_addColumn.Index].Tag = rowData.DetectorAccessPoint;
                    row.Cells[_addColumn.Index].ReadOnly = false;

                    row.Cells[_detectorColumn.Index].Value = rowData.DetectorName;
                }
                else
                    row.Cells[_addColumn.Index].ReadOnly = true;

                // The Tag keeps the enum for sorting and colouring, and the Value keeps the
                // localized text that is shown.
                row.Cells[_statusColumn.Index].Tag = rowData.Status;
                row.Cells[_statusColumn.Index].Value = rowData.Status.EnumToLocalizedString();
            }

            subscribeToEvents();
            // Restores the designer's column order and resizes the columns to fit the new content.
            resetGridView();

            _selectedMapsGridView.ResumeLayout();
        }

        #endregion

        #region Overrided methods

        protected override void RealignControls()
        {
            // Does nothing until both styles are assigned.
            if (BaseStyle == null || Style == null)
                return;

            _mainTableLayoutPanel.BackColor = Color.Transparent;
            _rightTableLayoutPanel.BackColor = WinFormControlAppearanceSetter.Style.GridPrimaryBackColor;
            _separator.BackColor = WinFormControlAppearanceSetter.Style.BorderColor;
            _rightTableLayoutPanel.BackColor = WinFormControlAppearanceSetter.Style.GridPrimaryBackColor;
            _detectorsSelectorLabel.BackColor = WinFormControlAppearanceSetter.Style.PanelBackColor;
        }

        /// <summary>
        /// Appends a lowercased loading note in parentheses to the header while the object is
        /// loading. For example, the header text plus " (loading)".
        /// </summary>
        public void UpdateHeaders(IDisplayableObject displayableObject)
        {
            SetHeaderText(displayableObject);
            _detectorsSelectorLabel.Text = StringResources.GlobalTrackerControl_GlobalTrackerDetectorsHeader +
                                           (displayableObject.IsLoading
                                               ? $" ({StringResources.Global_Loading.ToLowerInvariant()})"
                                               : string.Empty);
        }

        #endregion

        #region Private methods

        private void resetGridView()
        {  
            // Each column goes back to the DisplayIndex captured in the constructor before the
            // columns are auto-sized and the grid repainted.
            _initialColumnOrder.ForEach(kv => kv.Key.DisplayIndex = kv.Value);
            _selectedMapsGridView.AutoResizeColumns();
            _selectedMapsGridView.Refresh();
        }

        private void setupControls()
        {
            _detectorsSelectorLabel.Text = StringResources.GlobalTrackerControl_GlobalTrackerDetectorsHeader;
            _mapColumn.HeaderText = StringResources.GlobalTrackerControl_MapColumnHeader;
            _cameraColumn.HeaderText = StringResources.GlobalTrackerControl_CameraColumnHeader;
            _detectorColumn.HeaderText = StringResources.GlobalTrackerControl_DetectorColumnHeader;
            _statusColumn.HeaderText = StringResources.GlobalTrackerControl_StatusColumnHeader;
        }

        /// <summary>
        /// Must stay paired with unsubscribeFromEvents. Calling it twice without unsubscribing
        /// would make every handler run twice.
        /// </summary>
        private void subscribeToEvents()
        {
            _selectedMapsGridView.CellValueChanged += selectedMapsGridView_CellValueChanged;
            _selectedMapsGridView.CellPainting += selectedMapsGridView_CellPainting;
            _selectedMapsGridView.CurrentCellDirtyStateChanged += selectedMapsGridView_CurrentCellDirtyStateChanged;
            _selectedMapsGridView.SortCompare += selectedMapsGridView_SortCompare;
            _selectedMapsGridView.CellFormatting += selectedMapsGridView_CellFormatting;
        }

        private void unsubscribeFromEvents()
        {
            _selectedMapsGridView.CellValueChanged -= selectedMapsGridView_CellValueChanged;
            _selectedMapsGridView.CellPainting -= selectedMapsGridView_CellPainting;
            _selectedMapsGridView.CurrentCellDirtyStateChanged -= selectedMapsGridView_CurrentCellDirtyStateChanged;
            _selectedMapsGridView.SortCompare -= selectedMapsGridView_SortCompare;
            _selectedMapsGridView.CellFormatting -= selectedMapsGridView_CellFormatting;
        }

        /// <summary>
        /// Check box edits otherwise stay pending until the cell loses focus. Committing here makes
        /// CellValueChanged fire as soon as the box is clicked.
        /// </summary>
        private void selectedMapsGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_selectedMapsGridView.IsCurrentCellDirty)
                _selectedMapsGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// The status column compares the enum values in the Tags instead of the localized text. If
        /// either Tag is null, e.Handled stays false and the grid's default comparison is used.
        /// Other columns are left to the default comparison.
        /// </summary>
        private void selectedMapsGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            if (e.Column.Index == _statusColumn.Index)
            {
                var cell1 = _selectedMapsGridView.Rows[e.RowIndex1].Cells[e.Column.Index];
                var cell2 = _selectedMapsGridView.Rows[e.RowIndex2].Cells[e.Column.Index];
                if (cell1.Tag == null || cell2.Tag == null)
                {
                    e.Handled = false;
                    return;
                }

                var status1 = (GlobalTrackerSourceStatus) cell1.Tag;
                var status2 = (GlobalTrackerSourceStatus) cell2.Tag;

                e.SortResult = status1.CompareTo(status2);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Filters rows by the selected property's name, matched against each row's map Tag (the
        /// MapId) as a string. A null or empty name, or a name that no row matches, shows all rows.
        /// For example, selecting a property named "7" leaves visible only the rows whose MapId
        /// prints as "7".
        /// </summary>
        protected override void PropertiesGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            base.PropertiesGrid_SelectedGridItemChanged(sender, e);            

            var filterValue = e.NewSelection?.PropertyDescriptor?.Name;
            if (filterValue.IsNullOrEmpty())
            {
                _selectedMapsGridView.Rows.OfType<DataGridViewRow>().ForEach(row => row.Visible = true);
                return;
            }

            if (!_selectedMapsGridView.Rows.Cast<DataGridViewRow>().Any(row =>
                row.Cells[_mapColumn.Index].Tag != null && row.Cells[_mapColumn.Index].Tag.ToString().Equals(filterValue)))
            {
                _selectedMapsGridView.Rows.OfType<DataGridViewRow>().ForEach(row => row.Visible = true);
                return;   
            }
                
            foreach (DataGridViewRow row in _selectedMapsGridView.Rows)
            {
                var value = row.Cells[_mapColumn.Index].Tag;
                row.Visible = value != null && value.ToString().Equals(filterValue);
            }          
        }

        /// <summary>
        /// Edit cells are drawn by hand: background and border first, then the icon only when the
        /// cell's Tag is true. A missing or non-bool Tag counts as false.
        /// </summary>
        private void selectedMapsGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex == _editColumn.Index && e.RowIndex >= 0)
            {
                e.PaintBackground(e.CellBounds, true);
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border);

                var value = _selectedMapsGridView.Rows[e.RowIndex].Cells[_editColumn.Index].Tag;
                bool isEdit;
                if (value is bool val)
                    isEdit = val;
                else
                    isEdit = false;

                //Draw "edit" icon in case if map configuration isn't default
                if (isEdit)
                {
                    var icon = Style.EditStatusIcon;
                    var width = icon.Width;
                    // Centres a square of the icon's width in the cell. For a 40x22 cell and a
                    // 16-pixel icon, x is Left + 12 and y is Top + 3.
                    var x = e.CellBounds.Left + (e.CellBounds.Width - width)/2;
                    var y = e.CellBounds.Top + (e.CellBounds.Height - width)/2;
                    e.Graphics.DrawImage(icon, new Rectangle(x, y, width, width));
                }
                // Marking the event handled stops the default image-cell painting from drawing
                // over the custom content.
                e.Handled = true;
            }
        }

        private void selectedMapsGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Reads the current cell, which is the checkbox the user just toggled because the
            // dirty-state handler commits it right away.
            if (e.ColumnIndex == _addColumn.Index)
            {
                var cell = _selectedMapsGridView.CurrentCell;
                DetectorSelectionChanged.Call(this,
                    new Pair<string, bool>(cell.Tag.ToString(), (bool) cell.Value));
            }
        }

        /// <summary>
        /// Colours the whole row by its status Tag: Ok is light green, Missing is light coral, and
        /// any other status is light gray. Header cells and rows without a status Tag keep their
        /// current style.
        /// </summary>
        private void selectedMapsGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            var row = _selectedMapsGridView.Rows[e.RowIndex];
            GlobalTrackerSourceStatus status;
            var value = row.Cells[_statusColumn.Index].Tag;
            if (value is GlobalTrackerSourceStatus val)
                status = val;
            else 
                return;
            
            var cellColor = status switch
            {
                GlobalTrackerSourceStatus.Ok => Color.LightGreen,
                GlobalTrackerSourceStatus.Missing => Color.LightCoral,
                _ => Color.LightGray
            };
            
            row.DefaultCellStyle.BackColor = cellColor;
        }

        #endregion
    }
}
