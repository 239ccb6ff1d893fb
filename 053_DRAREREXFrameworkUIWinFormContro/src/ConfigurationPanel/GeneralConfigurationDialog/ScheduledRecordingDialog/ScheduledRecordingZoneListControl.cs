/*
 * A WinForms user control that lists scheduled recording zones in a three-column grid (status
 * image, editable name, remove button) above a text box and button for requesting a new zone. Bind
 * subscribes to a sorted DynamicData change stream and mirrors each add, update, move and remove
 * into grid rows, keeping the zone object in each row's Tag. User actions write back to the zones:
 * a name edit sets DisplayName, and a remove click sets IsDeleted after a role check on
 * CurrentUser. The add button raises NewTimeZoneRequested and arms a flag so the next added row
 * becomes current. The grid height is recomputed from its row heights after each change set and
 * whenever the inner panel resizes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog
{
    public class ScheduledRecordingZoneListControl : UserControl, IScheduleRecordingListView
    {
        /// <summary>
        /// Holds the grid's own cursor, captured the first time the mouse enters a cell, so it can
        /// be restored after the hand cursor is shown over the remove column.
        /// </summary>
        private Cursor _currentCursor;
        /// <summary>
        /// Holds the current Bind subscription; assigning a new one disposes the previous one, so
        /// only the latest source drives the grid.
        /// </summary>
        private readonly SerialDisposable _boundSource = new SerialDisposable();

        /// <summary>
        /// Set by the add button and cleared by the next Add change, whichever zone it carries,
        /// which then becomes the current cell.
        /// </summary>
        private bool _waitingForNewZone;

        private IContainer components;
        private DataGridView _zoneListDataGrid;
        private DataGridViewImageColumn _statusColumn;
        private DataGridViewTextBoxColumn _zoneNameColumn;
        private ButtonStyleImageColumn _removeColumn;
        private GroupBoxWithHeader _groupBox1;
        private NonFlickerTableLayoutPanel _addNewZonePanel;
        private System.Windows.Forms.TextBox _newZoneTextBox;
        private System.Windows.Forms.Button _addNewZoneButton;

        public event EventHandler<NewTimeZoneEventArgs> NewTimeZoneRequested;

        public ScheduledRecordingZoneListControl()
        {
            InitializeComponent();

            _zoneListDataGrid.SetDoubleBuffer();
            _groupBox1.InnerPanel.SetDoubleBuffer();
            setupControls();
            updateGridSize();

            _addNewZoneButton.Click += addNewZoneButton_Click;
            // The add button stays disabled while the text box is empty, including after the click
            // handler clears it.
            _newZoneTextBox.TextChanged += (s, e) => _addNewZoneButton.Enabled = !string.IsNullOrEmpty(_newZoneTextBox.Text);

            // Keeps the inner panel's colour equal to the grid background, so the space under the
            // last row matches the grid.
            _zoneListDataGrid.BackgroundColorChanged += (s, e) => _groupBox1.InnerPanel.BackColor = _zoneListDataGrid.BackgroundColor;
        }

        private void setupControls()
        {
            // In the designer the placeholder header text and font are kept.
            if (this.IsDesignMode())
                return;

            _groupBox1.HeaderTextFont = FontFactory.MakeShortSpaceFont(8.25f, FontStyle.Regular, GraphicsUnit.Point, 1);
            _groupBox1.HeaderText = StringResources.ScheduledRecordingZone_ZoneList;
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public IUser CurrentUser { get; set; }

        public Image RemoveImage
        {
            get => _removeColumn.Image;
            set => _removeColumn.Image = value;
        }

        public Image InvalidStateImage { get; set; }
        public Image ModifiedStateImage { get; set; }
        public Image CreateNewImage { get; set; }

        public Image AddNewZoneImage
        {
            get => _addNewZoneButton.Image;
            set => _addNewZoneButton.Image = value;
        }


        [Category("Focus")]
        [Description("Occurs when currently selected zone was changed.")]
        public event EventHandler SelectedItemChanged;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IScheduledRecordingZone SelectedItem
        {
            // MultiSelect is off and selection is by full row, so at most one row is selected, and
            // its Tag holds the zone.
            get => _zoneListDataGrid.SelectedRows.Count > 0
                ? (IScheduledRecordingZone)_zoneListDataGrid.SelectedRows[0].Tag
                : null;
            set
            {
                // A null value or an id with no row clears the selection; SelectedItemChanged is
                // raised in every case, even when nothing changed.
                var row = getRowByZoneId(value?.Id);
                if (row == null)
                    _zoneListDataGrid.ClearSelection();
                else
                    row.Selected = true;
                onSelectedItemChanged();
            }
        }

        public void Bind(IObservable<ISortedChangeSet<IScheduledRecordingZone, string>> source)
        {
            // Each change set is applied as one batch with layout suspended. Indices in a sorted
            // change set are used directly as grid row positions, so grid rows must stay in the
            // same order as the source and no other code may insert or remove rows.
            _boundSource.Disposable = source.Subscribe(
                changes =>
                {
                    SuspendLayout();
                    _zoneListDataGrid.SuspendLayout();
                    // Captured before any row is rebuilt, so the selected zone can be made current
                    // again after an update or move recreates its row.
                    var selectedItemId = SelectedItem?.Id;

                    foreach (var change in changes)
                    {
                        switch (change.Reason)
                        {
                            case ChangeReason.Add:
                            {
                                var timeZone = change.Current;
                                // Inserting at CurrentIndex keeps the sorted order; for example,
                                // adding at index 0 to rows [A, B] gives [new, A, B].
                                _zoneListDataGrid.Rows.Insert(change.CurrentIndex);
                                var row = _zoneListDataGrid.Rows[change.CurrentIndex];
                                row.Cells[_zoneNameColumn.Name].Value = timeZone.DisplayName;
                                row.Tag = timeZone;
                                updateStatus(timeZone, row);
                                // Lets the status icon refresh when the zone's editing status
                                // changes without a change set.
                                timeZone.EditingStatusChanged += timeZone_EditingStatusChanged;
                                if (_waitingForNewZone)
                                {
                                    _waitingForNewZone = false;
                                    _zoneListDataGrid.CurrentCell = row.Cells[_zoneNameColumn.Index];
                                }
                                break;
                            }
                            case ChangeReason.Update:
                            case ChangeReason.Moved:
                            {
                                DataGridViewRow row;
                                // Update and Moved are handled alike: the row is removed at its
                                // old index and a new one inserted at the new index. The handler
                                // is moved from the previous instance to the current one.
                                change.Previous.IfHasValue(prev => prev.EditingStatusChanged -= timeZone_EditingStatusChanged);
                                _zoneListDataGrid.Rows.RemoveAt(change.PreviousIndex);
                                _zoneListDataGrid.Rows.Insert(change.CurrentIndex);
                                row = _zoneListDataGrid.Rows[change.CurrentIndex];
                                row.Cells[_zoneNameColumn.Name].Value = change.Current.DisplayName;
                                row.Tag = change.Current;

                                updateStatus(change.Current, row);

                                // Cells[1] is the zone name column, the second column added in
                                // InitializeComponent.
                                if (change.Current.Id == selectedItemId)
                                    _zoneListDataGrid.CurrentCell = _zoneListDataGrid.Rows[change.CurrentIndex].Cells[1];
                                // Unsubscribing first avoids a double subscription when Previous
                                // and Current are the same object.
                                change.Current.EditingStatusChanged -= timeZone_EditingStatusChanged;
                                change.Current.EditingStatusChanged += timeZone_EditingStatusChanged;
                                break;
                            }
                            case ChangeReason.Remove:
                            {
                                var timeZone = change.Current;
                                timeZone.EditingStatusChanged -= timeZone_EditingStatusChanged;
                                _zoneListDataGrid.Rows.RemoveAt(change.CurrentIndex);
                                break;
                            }
                        }
                    }
                    onSelectedItemChanged();
                    updateGridSize();

                    _zoneListDataGrid.ResumeLayout();
                    ResumeLayout();
                });
        }

        /// <summary>
        /// Scans the rows one by one, and returns null without scanning for a null or empty id.
        /// Every row's Tag must be a zone, or the cast throws.
        /// </summary>
        private DataGridViewRow getRowByZoneId(string zoneId) =>
            !zoneId.IsNullOrEmpty()
                ? _zoneListDataGrid.Rows.Cast<DataGridViewRow>().FirstOrDefault(row => ((IScheduledRecordingZone)row.Tag).Id == zoneId)
                : null;

        /// <summary>
        /// The row is found by the zone's Id; if the zone has no row any more, nothing is
        /// repainted.
        /// </summary>
        private void timeZone_EditingStatusChanged(object sender, EventArgs e)
        {
            var timeZone = (IScheduledRecordingZone)sender;
            var row = getRowByZoneId(timeZone.Id);
            if (row != null)
                updateStatus(timeZone, row);
        }

        private void draw3Dtext(Graphics graphics, RectangleF drawRect, string text, Color textColor)
        {
            using (var textBrush = new SolidBrush(textColor))
            {
                // Left-aligned, vertically centred, on one line, in the grid's default cell font.
                var stringFormat = new StringFormat
                {
                    Alignment = StringAlignment.Near,
                    LineAlignment = StringAlignment.Center,
                    FormatFlags = StringFormatFlags.NoWrap
                };

                graphics.DrawString(text, _zoneListDataGrid.DefaultCellStyle.Font, textBrush, drawRect, stringFormat);
            }
        }

        /// <summary>
        /// Paints the whole name cell itself: the selection or normal background, the right and
        /// bottom grid lines, then the value inset by 3 pixels.
        /// </summary>
        private void cellPaintingHandled(DataGridViewTextBoxColumn column, DataGridViewCellPaintingEventArgs e)
        {
            Color backColorBrush, foreColor;
            if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            {
                backColorBrush = _zoneListDataGrid.DefaultCellStyle.SelectionBackColor;
                foreColor = _zoneListDataGrid.DefaultCellStyle.SelectionForeColor;
            }
            else
            {
                backColorBrush = _zoneListDataGrid.DefaultCellStyle.BackColor;
                foreColor = _zoneListDataGrid.DefaultCellStyle.ForeColor;
            }

            var backRect = new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height);

            using (var brush = new SolidBrush(backColorBrush))
            {
                e.Graphics.FillRectangle(brush, backRect);

                using (var pen = new Pen(new SolidBrush(column.DataGridView.GridColor)))
                {
                    // Right and Bottom lie just outside the cell, so the lines are drawn one pixel
                    // inside them.
                    e.Graphics.DrawLine(pen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
                    e.Graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);

                    if (e.Value != null)
                    {
                        var drawRect = new Rectangle(e.CellBounds.X + 3, e.CellBounds.Y, e.CellBounds.Width - 3, e.CellBounds.Height);
                        draw3Dtext(e.Graphics, drawRect, e.Value.ToString(), foreColor);
                    }
                }
            }
        }

        private void onSelectedItemChanged() => SelectedItemChanged.Call(this);

        private void updateStatus(IScheduledRecordingZone zone, DataGridViewRow row)
        {
            // Invalid shows the invalid image, Changed shows the modified image, and any other
            // status clears the cell. The row is invalidated because status cells are painted by
            // custom code.
            if (zone.EditingStatus == EditingStatus.Invalid)
                row.Cells[_statusColumn.Name].Value = InvalidStateImage;
            else if (zone.EditingStatus == EditingStatus.Changed)
                row.Cells[_statusColumn.Name].Value = ModifiedStateImage;
            else
                row.Cells[_statusColumn.Name].Value = null;

            _zoneListDataGrid.InvalidateRow(row.Index);
        }

        private void dataGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            onSelectedItemChanged();
        }

        private void zoneListDataGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The click only marks the zone deleted; the grid changes only when the bound source
            // reports a change.
            if (e.ColumnIndex == _removeColumn.Index)
            {
                var zone = _zoneListDataGrid.Rows[e.RowIndex].Tag as IScheduledRecordingZone;
                if (zone != null && checkUserPermissions(zone.Id))
                {
                    zone.IsDeleted = true;
                    updateGridSize();
                }
            }
        }

        private bool checkUserPermissions(string timeZoneId)
        {
            // Deletion is refused when any of the current user's roles references this zone id.
            // CurrentUser must be set before a remove click reaches this check.
            if (CurrentUser.Roles.Any(r => r.TimeZone == timeZoneId))
            {
                ExtendedMessageBox.ShowError(FindForm(), StringResources.ScheduledRecordingZone_UnableDelete);
                return false;
            }
            return true;
        }

        private void dataGrid_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (_currentCursor == null)
                _currentCursor = _zoneListDataGrid.Cursor;

            // A row index below zero means a header cell, which gets the normal cursor, as do all
            // columns except the remove column.
            if (e.RowIndex < 0 || e.ColumnIndex != _removeColumn.Index)
                _zoneListDataGrid.Cursor = _currentCursor;
            else
                _zoneListDataGrid.Cursor = Cursors.Hand;
        }

        private void dataGrid_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            _zoneListDataGrid.Cursor = _currentCursor;
        }

        private void dataGrid_MouseUp(object sender, MouseEventArgs e)
        {
            // Releases the remove button's pressed look wherever on the grid the mouse button is
            // released.
            _removeColumn.ReleasePressedState();
        }

        private void dataGrid_MouseEnter(object sender, EventArgs e)
        {
            // Focus on hover lets wheel events reach the grid without a click first.
            _zoneListDataGrid.Focus();
        }

        private void dataGrid_MouseWheel(object sender, MouseEventArgs e)
        {
            // The grid has no scroll bars, so the wheel scrolls here by the system's
            // lines-per-notch setting, taken as a row count.
            if (_zoneListDataGrid.Rows.Count == 0)
                return;

            var currenRowIndex = _zoneListDataGrid.FirstDisplayedScrollingRowIndex;
            var rowsToScroll = SystemInformation.MouseWheelScrollLines;

            // With 3 lines per notch and row 5 first: scrolling up shows row 2 first, and from row
            // 1 it stops at 0. Scrolling down in 10 rows shows row 8 first (10 > 8), and from row
            // 8 it does nothing, since 10 is not above 11.
            if (e.Delta > 0)
                _zoneListDataGrid.FirstDisplayedScrollingRowIndex = Math.Max(0, currenRowIndex - rowsToScroll);
            else if (e.Delta < 0)
            {
                if (_zoneListDataGrid.Rows.Count > currenRowIndex + rowsToScroll)
                    _zoneListDataGrid.FirstDisplayedScrollingRowIndex = currenRowIndex + rowsToScroll;
            }
        }

        private void dataGrid_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // A new row starts with the invalid image and an empty name.
            e.Row.Cells[_statusColumn.Name].Value = InvalidStateImage;
            e.Row.Cells[_zoneNameColumn.Name].Value = string.Empty;
        }

        private void dataGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits as soon as the cell becomes dirty, so CellValueChanged fires during editing
            // and not only when the cell is left.
            if (_zoneListDataGrid.IsCurrentCellDirty)
                _zoneListDataGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void zoneListDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && _zoneListDataGrid.Columns[e.ColumnIndex] == _zoneNameColumn)
            {
                var zone = _zoneListDataGrid.Rows[e.RowIndex].Tag as IScheduledRecordingZone;
                if (zone != null)
                {
                    // The name is read from CurrentCell rather than from the cell in e; a null
                    // value becomes an empty string.
                    zone.DisplayName = _zoneListDataGrid.CurrentCell.Value?.ToString() ?? string.Empty;
                    onSelectedItemChanged();
                }
            }
        }

        private void dataGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only the status and name columns (indices 0 and 1) of data rows are painted here;
            // the remove column and headers are painted by the grid.
            if (e.ColumnIndex < 0 || e.RowIndex < 0 || e.ColumnIndex > 1)
                return;

            var column = _zoneListDataGrid.Columns[e.ColumnIndex];
            if (column == _statusColumn)
                ScheduledRecordingStateColumnStrategy.CellPaintingHandled(_statusColumn, e);
            if (column == _zoneNameColumn)
                cellPaintingHandled(_zoneNameColumn, e);
            // Marking the event handled stops the grid's default painting of these cells.
            e.Handled = true;
        }

        private void addNewZoneButton_Click(object sender, EventArgs e)
        {
            // The new zone gets a fresh GUID id. The flag is set before the event is raised, so a
            // zone added synchronously by a handler is already caught.
            var id = Guid.NewGuid().ToString();
            _waitingForNewZone = true;
            CallHelper.Call(this, NewTimeZoneRequested, new NewTimeZoneEventArgs(id, _newZoneTextBox.Text));
            // Clearing the text also disables the add button through the TextChanged handler.
            _newZoneTextBox.Text = string.Empty;
        }

        private void groupBox_UpdateGridSize(object sender, EventArgs e)
        {
            updateGridSize();
        }

        private void updateGridSize()
        {
            _zoneListDataGrid.Size = new Size(_zoneListDataGrid.Width, getGridPreferredHeight());
        }

        /// <summary>
        /// MaximumSize.IsEmpty means no limit. The minimum is twice the control's padding height
        /// plus 2, plus the header height if headers show, and the rows' height is added to it.
        /// </summary>
        private int getGridPreferredHeight()
        {
            var maximumSizeHeight = _zoneListDataGrid.MaximumSize.IsEmpty
                                        ? int.MaxValue
                                        : _zoneListDataGrid.MaximumSize.Height;

            var minimumHeight = 2 * Padding.Size.Height + 2;

            if (_zoneListDataGrid.ColumnHeadersVisible)
                minimumHeight += _zoneListDataGrid.ColumnHeadersHeight;

            var preferredHeight = minimumHeight + _zoneListDataGrid.Rows.GetRowsHeight(DataGridViewElementStates.Visible);

            var height = Math.Min(preferredHeight, maximumSizeHeight);
            if (height < minimumHeight)
                height = minimumHeight;

            // The result is also capped by the inner panel height minus the add panel height plus
            // 3. With the designer sizes 434 and 30 the cap is 407. With zero padding, hidden
            // headers and five 22-pixel rows the height is 2 + 110 = 112, which is below the cap.
            return Math.Min(_groupBox1.InnerPanel.Height - _addNewZonePanel.Size.Height + 3, height);
        }

        private void zoneListDataGrid_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Return ends the edit, so the typed name is committed.
            if (e.KeyCode == Keys.Return)
            {
                _zoneListDataGrid.EndEdit();
            }
        }

        private void zoneListDataGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The handler is removed before it is added, so showing the editor again does not
            // attach it twice.
            if (_zoneListDataGrid.EditingControl != null)
            {
                _zoneListDataGrid.EditingControl.PreviewKeyDown -= zoneListDataGrid_PreviewKeyDown;
                _zoneListDataGrid.EditingControl.PreviewKeyDown += zoneListDataGrid_PreviewKeyDown;
            }

            // Once any cell is edited, all rows' default colours change from the designer's light
            // grey to the system control colours.
            _zoneListDataGrid.RowsDefaultCellStyle.BackColor = SystemColors.Control;
            _zoneListDataGrid.RowsDefaultCellStyle.ForeColor = SystemColors.ControlText;

            var tb = e.Control as System.Windows.Forms.TextBox;
            if (tb != null)
            {
                // The editing text box takes the current cell's inherited colours, or the grid
                // defaults when there is no current cell.
                var style = _zoneListDataGrid.CurrentCell?.InheritedStyle ?? _zoneListDataGrid.DefaultCellStyle;
                tb.BackColor = style.BackColor;
                tb.ForeColor = style.ForeColor;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The subscription is disposed whatever the value of disposing, so no further change
            // sets reach a disposed grid.
            _boundSource.Dispose();

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var headerCellStyle = new DataGridViewCellStyle();
            var defaultCellStyle = new DataGridViewCellStyle();
            var rowsCellStyle = new DataGridViewCellStyle();
            var zoneNameCellStyle = new DataGridViewCellStyle();
            _zoneListDataGrid = new DataGridView();
            _statusColumn = new DataGridViewImageColumn();
            _zoneNameColumn = new DataGridViewTextBoxColumn();
            _removeColumn = new ButtonStyleImageColumn();
            _groupBox1 = new GroupBoxWithHeader();
            _addNewZonePanel = new NonFlickerTableLayoutPanel();
            _addNewZoneButton = new System.Windows.Forms.Button();
            _newZoneTextBox = new System.Windows.Forms.TextBox();
            ((ISupportInitialize)_zoneListDataGrid).BeginInit();
            _groupBox1.InnerPanel.SuspendLayout();
            _addNewZonePanel.SuspendLayout();
            SuspendLayout();
            // 
            // _zoneListDataGrid
            // 
            _zoneListDataGrid.AllowUserToAddRows = false;
            _zoneListDataGrid.AllowUserToDeleteRows = false;
            _zoneListDataGrid.AllowUserToResizeColumns = false;
            _zoneListDataGrid.AllowUserToResizeRows = false;
            _zoneListDataGrid.BorderStyle = BorderStyle.None;
            _zoneListDataGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = SystemColors.Control;
            headerCellStyle.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            _zoneListDataGrid.ColumnHeadersDefaultCellStyle = headerCellStyle;
            _zoneListDataGrid.ColumnHeadersHeight = 26;
            _zoneListDataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            _zoneListDataGrid.ColumnHeadersVisible = false;
            _zoneListDataGrid.Columns.AddRange(new DataGridViewColumn[] { _statusColumn, _zoneNameColumn, _removeColumn });
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            _zoneListDataGrid.DefaultCellStyle = defaultCellStyle;
            _zoneListDataGrid.Dock = DockStyle.Top;
            _zoneListDataGrid.Location = new Point(0, 0);
            _zoneListDataGrid.Margin = new Padding(0, 0, 0, 1);
            _zoneListDataGrid.MultiSelect = false;
            _zoneListDataGrid.Name = "_zoneListDataGrid";
            _zoneListDataGrid.RowHeadersVisible = false;
            _zoneListDataGrid.RowHeadersWidth = 24;
            _zoneListDataGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            rowsCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowsCellStyle.BackColor = Color.LightGray;
            rowsCellStyle.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            rowsCellStyle.WrapMode = DataGridViewTriState.False;
            _zoneListDataGrid.RowsDefaultCellStyle = rowsCellStyle;
            _zoneListDataGrid.ScrollBars = ScrollBars.None;
            _zoneListDataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _zoneListDataGrid.Size = new Size(169, 150);
            _zoneListDataGrid.TabIndex = 5;
            _zoneListDataGrid.CellMouseClick += zoneListDataGrid_CellMouseClick;
            _zoneListDataGrid.CellMouseEnter += dataGrid_CellMouseEnter;
            _zoneListDataGrid.CellMouseLeave += dataGrid_CellMouseLeave;
            _zoneListDataGrid.CellPainting += dataGrid_CellPainting;
            _zoneListDataGrid.CellValueChanged += zoneListDataGrid_CellValueChanged;
            _zoneListDataGrid.CurrentCellDirtyStateChanged += dataGrid_CurrentCellDirtyStateChanged;
            _zoneListDataGrid.DefaultValuesNeeded += dataGrid_DefaultValuesNeeded;
            _zoneListDataGrid.RowEnter += dataGrid_RowEnter;
            _zoneListDataGrid.MouseEnter += dataGrid_MouseEnter;
            _zoneListDataGrid.MouseUp += dataGrid_MouseUp;
            _zoneListDataGrid.MouseWheel += dataGrid_MouseWheel;
            _zoneListDataGrid.EditingControlShowing += zoneListDataGrid_EditingControlShowing;
            // 
            // _statusColumn
            // 
            _statusColumn.Frozen = true;
            _statusColumn.HeaderText = "";
            _statusColumn.MinimumWidth = 6;
            _statusColumn.Name = "_statusColumn";
            _statusColumn.Width = 21;
            // 
            // _zoneNameColumn
            // 
            _zoneNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            zoneNameCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            _zoneNameColumn.DefaultCellStyle = zoneNameCellStyle;
            _zoneNameColumn.HeaderText = "Zones";
            _zoneNameColumn.MinimumWidth = 6;
            _zoneNameColumn.Name = "_zoneNameColumn";
            _zoneNameColumn.Resizable = DataGridViewTriState.False;
            // 
            // _removeColumn
            // 
            _removeColumn.FillWeight = 24f;
            _removeColumn.HeaderText = "";
            _removeColumn.MinimumWidth = 6;
            _removeColumn.Name = "_removeColumn";
            _removeColumn.Resizable = DataGridViewTriState.True;
            _removeColumn.Width = 24;
            // 
            // _groupBox1
            // 
            _groupBox1.BorderStyle = BorderStyle.FixedSingle;
            _groupBox1.Dock = DockStyle.Fill;
            _groupBox1.HeaderText = "[group]";
            _groupBox1.HeaderTextFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            _groupBox1.InnerPanel.Controls.Add(_addNewZonePanel);
            _groupBox1.InnerPanel.Controls.Add(_zoneListDataGrid);
            _groupBox1.InnerPanel.Dock = DockStyle.Fill;
            _groupBox1.InnerPanel.Level = 1;
            _groupBox1.InnerPanel.Location = new Point(0, 0);
            _groupBox1.InnerPanel.Name = "InnerPanel";
            _groupBox1.InnerPanel.Size = new Size(169, 434);
            _groupBox1.InnerPanel.TabIndex = 0;
            _groupBox1.InnerPanel.SizeChanged += groupBox_UpdateGridSize;
            _groupBox1.KeepHeaderTextColor = true;
            _groupBox1.Location = new Point(0, 0);
            _groupBox1.Margin = new Padding(2, 0, 0, 0);
            _groupBox1.Name = "_groupBox1";
            _groupBox1.Size = new Size(171, 454);
            _groupBox1.TabIndex = 12;
            _groupBox1.TabStop = false;
            // 
            // _addNewZonePanel
            // 
            _addNewZonePanel.ColumnCount = 2;
            _addNewZonePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _addNewZonePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 25f));
            _addNewZonePanel.Controls.Add(_addNewZoneButton, 1, 0);
            _addNewZonePanel.Controls.Add(_newZoneTextBox, 0, 0);
            _addNewZonePanel.Dock = DockStyle.Top;
            _addNewZonePanel.Level = 1;
            _addNewZonePanel.Location = new Point(0, 150);
            _addNewZonePanel.Margin = new Padding(0);
            _addNewZonePanel.Name = "_addNewZonePanel";
            _addNewZonePanel.RowCount = 1;
            _addNewZonePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
            _addNewZonePanel.Size = new Size(169, 30);
            _addNewZonePanel.TabIndex = 2;
            // 
            // _addNewZoneButton
            // 
            _addNewZoneButton.AutoSize = true;
            _addNewZoneButton.BackColor = Color.Transparent;
            _addNewZoneButton.Dock = DockStyle.Right;
            _addNewZoneButton.Enabled = false;
            _addNewZoneButton.FlatAppearance.BorderSize = 0;
            _addNewZoneButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
            _addNewZoneButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
            _addNewZoneButton.FlatStyle = FlatStyle.Flat;
            _addNewZoneButton.Location = new Point(144, 0);
            _addNewZoneButton.Margin = new Padding(0);
            _addNewZoneButton.Name = "_addNewZoneButton";
            _addNewZoneButton.Size = new Size(25, 30);
            _addNewZoneButton.TabIndex = 0;
            _addNewZoneButton.UseVisualStyleBackColor = false;
            // 
            // _newZoneTextBox
            // 
            _newZoneTextBox.Anchor = AnchorStyles.Left;
            _newZoneTextBox.Font = new Font("Microsoft Sans Serif", 7.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            _newZoneTextBox.Location = new Point(3, 6);
            _newZoneTextBox.Name = "_newZoneTextBox";
            _newZoneTextBox.Size = new Size(138, 18);
            _newZoneTextBox.TabIndex = 0;
            // 
            // ScheduledRecordingZoneListControl
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_groupBox1);
            Margin = new Padding(4);
            Name = "ScheduledRecordingZoneListControl";
            Size = new Size(171, 454);
            ((ISupportInitialize)_zoneListDataGrid).EndInit();
            _groupBox1.InnerPanel.ResumeLayout(false);
            _addNewZonePanel.ResumeLayout(false);
            _addNewZonePanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
