/*
 * Shows map provider descriptors as rows of a grid and keeps that grid in step with a sorted
 * DynamicData change stream passed to Bind. Each change batch inserts, moves or removes rows at
 * the indices the batch carries, subscribes each row's descriptor to EditingStatusChanged for the
 * status image, restores the selection by Id, resizes the grid and rebuilds the add combo box. The
 * combo box offers only supported providers not yet in the grid, and the add button publishes the
 * chosen provider on AddMapProviderRequested. _selectedRowIndex is the shared state behind
 * SelectedItem and SelectedItemChanged, and is written by Bind, grid selection and the add button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Norvivio.Bl.Maps;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

#pragma warning disable 3021

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public class MapProviderListView : UserControl, IThemeable
    {
        public const string SKIN_ID = "{69177116-38C4-42EA-AB55-207062088C5F}";

        /// <summary>
        /// Holds the subscription made by Bind; assigning a new one disposes the previous one, so
        /// rebinding never leaves two streams writing into the same grid.
        /// </summary>
        private readonly SerialDisposable _boundSource = new SerialDisposable();
        /// <summary>
        /// OnNext runs subscribers synchronously inside the add button click, so a subscriber that
        /// adds the provider to the bound source does so before the click handler looks for the new
        /// row.
        /// </summary>
        private readonly Subject<MapProvider> _addMapProviderRequest = new Subject<MapProvider>();
        /// <summary>
        /// -1 means no selection. The value can also outlive the row it pointed at, which is why
        /// SelectedItem checks the range.
        /// </summary>
        private int _selectedRowIndex;
        /// <summary>
        /// Overwritten on every cell enter and put back when the mouse leaves a remove cell.
        /// </summary>
        private Cursor _lastCursor;
        /// <summary>
        /// Must be assigned before the first change batch arrives, because the combo rebuild after
        /// each batch filters this list.
        /// </summary>
        private IReadOnlyList<MapProvider> _supportedMapProviders;

        private IContainer components;
        private DataGridView _providerListDataGrid;
        private DataGridViewImageColumn _statusColumn;
        private DataGridViewTextBoxColumn _nameColumn;
        private ButtonStyleImageColumn _removeColumn;
        private NonFlickerTableLayoutPanel _addMapProviderPanel;
        private ComboBox _addMapProviderComboBox;
        private System.Windows.Forms.Button _addMapProviderButton;

        /// <summary>
        /// InitializeComponent must run first: setControls and the handler below both use the
        /// controls it creates.
        /// </summary>
        public MapProviderListView()
        {
            InitializeComponent();
            setControls();
            _selectedRowIndex = -1;
            _addMapProviderButton.Click += addMapProviderButton_Click;
        }

        /// <summary>
        /// Cell styles are replaced here after designer setup. The grid's DefaultCellStyle supplies
        /// the font and the normal and selected colors that the custom name cell painting reads.
        /// </summary>
        private void setControls()
        {
            _providerListDataGrid.ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleLeft,
                BackColor = OemUiTuning.PropertyGridLineColor,
                Font = FontFactory.MakeShortSpaceFont(8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte) 1),
                ForeColor = Color.Black,
                SelectionBackColor = OemUiTuning.PropertyGridSelectedItemWithFocusBackColor,
                SelectionForeColor = OemUiTuning.PropertyGridSelectedItemWithFocusForeColor,
                WrapMode = DataGridViewTriState.True
            };

            _nameColumn.DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleLeft,
                BackColor = OemUiTuning.ControlBackColor
            };

            _providerListDataGrid.DefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleLeft,
                BackColor = OemUiTuning.ControlBackColor,
                Font = FontFactory.MakeShortSpaceFont(8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte) 1),
                ForeColor = SystemColors.ControlText,
                SelectionBackColor = SystemColors.Highlight,
                SelectionForeColor = SystemColors.HighlightText,
                WrapMode = DataGridViewTriState.False
            };

            _providerListDataGrid.RowsDefaultCellStyle = new DataGridViewCellStyle
            {
                Alignment = DataGridViewContentAlignment.MiddleLeft,
                BackColor = OemUiTuning.ControlBackColor,
                Font = FontFactory.MakeShortSpaceFont(8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte) 1),
                WrapMode = DataGridViewTriState.False
            };
        }

        /// <summary>
        /// Write-only; rebuilding with no current items lists every supported provider until the
        /// next Bind batch filters out those already in the grid.
        /// </summary>
        public IReadOnlyList<MapProvider> SupportedMapProviders
        {
            set
            {
                _supportedMapProviders = value;
                setAddMapProviderComboBoxItems();
            }
        }

        public Image RemoveImage
        {
            get { return _removeColumn.Image; }
            set { _removeColumn.Image = value; }
        }

        public Image InvalidStateImage { get; set; }

        public Image ModifiedStateImage { get; set; }

        public Image CreateNewImage { get; set; }

        public Image AddNewImage
        {
            get { return _addMapProviderButton.Image; }
            set { _addMapProviderButton.Image = value; }
        }

        public string SkinId
        {
            get { return SKIN_ID; }
        }

        /// <summary>
        /// Returns the descriptor kept in the row Tag. Example: with 3 rows, an index of -1 or 3
        /// yields null instead of throwing.
        /// </summary>
        public IMapProviderTypeDescriptor SelectedItem
        {
            get
            {
                return _selectedRowIndex >= 0 && _selectedRowIndex <= _providerListDataGrid.Rows.Count - 1
            ? (IMapProviderTypeDescriptor)_providerListDataGrid.Rows[_selectedRowIndex].Tag
            : null;
            }
        }

        /// <summary>
        /// Raised by setSelectedRowIndex even when the index does not change, and after every Bind
        /// batch that keeps the same selected row.
        /// </summary>
        public event EventHandler SelectedItemChanged;

        public IObservable<MapProvider> AddMapProviderRequested
        {
            get { return _addMapProviderRequest; }
        }

        /// <summary>
        /// Linear scan that compares the Id of each row's Tag. A null or empty Id returns null
        /// without scanning; Bind relies on this when nothing was selected. Every row gets its Tag
        /// from addRow.
        /// </summary>
        private DataGridViewRow getRowById(string providerId)
        {
            if (!providerId.IsNullOrEmpty())
                return _providerListDataGrid.Rows.Cast<DataGridViewRow>()
                    .FirstOrDefault(row => ((IMapProviderTypeDescriptor) row.Tag).Id == providerId);

            else
                return null;
        }

        #region Override events handlers

        /// <summary>
        /// Skipped in design mode, so the designer never resolves IThemeManager through the service
        /// locator.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!DesignMode)
                DependencyInjector.ServiceLocator.GetInstance<IThemeManager>().Apply(this);
        }

        #endregion

        #region List logic


        /// <summary>
        /// Each batch is applied inside SuspendLayout/ResumeLayout. Changes are applied in the
        /// order given, at the sorted indices they carry, so row order follows the source's sort.
        /// </summary>
        public void Bind(IObservable<ISortedChangeSet<IMapProviderTypeDescriptor, string>> source)
        {
            _boundSource.Disposable = source.Subscribe(changes =>
            {
                SuspendLayout();
                _providerListDataGrid.SuspendLayout();
                // Captured as an Id before any row moves, because the changes below shift row
                // indices; the row is found again by Id afterwards.
                var lastSelectedItemId = SelectedItem?.Id;

                foreach (var change in changes)
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                            addRow(change);
                            break;
                        // Update and Moved are both handled by taking the row out at PreviousIndex
                        // and inserting it again at CurrentIndex. Example: moving from 0 to 2
                        // among 3 rows removes row 0, leaving 2 rows, and then inserts at 2, which
                        // is the end.
                        case ChangeReason.Update:
                        case ChangeReason.Moved:
                            var previous = change.Previous;
                            // Previous is optional, so the old handler is detached only when it
                            // carries a value; addRow then subscribes the current item.
                            previous.IfHasValue(prev =>
                            {
                                prev.EditingStatusChanged -= mapProvider_EditingStatusChanged;
                            });
                        
                            _providerListDataGrid.Rows.RemoveAt(change.PreviousIndex);
                            addRow(change);
                            break;
                        case ChangeReason.Remove:
                            // Detached so a removed descriptor can no longer update a row that has
                            // gone.
                            change.Current.EditingStatusChanged -= mapProvider_EditingStatusChanged;
                            _providerListDataGrid.Rows.RemoveAt(change.CurrentIndex);
                            break;
                    }

                // If the previously selected item is gone, the current row is selected, or row 0
                // when there is none. If the item is still present, its row is reselected. When
                // its index is unchanged, only the event is raised so listeners can read the
                // updated item.
                var row = getRowById(lastSelectedItemId);

                if (row == null)
                {
                    // With zero rows nothing is set, and the stale index makes SelectedItem return
                    // null.
                    if (_providerListDataGrid.Rows.Count > 0)
                        setSelectedRowIndex(_providerListDataGrid.CurrentRow?.Index ?? 0);
                }
                else
                {
                    if (_selectedRowIndex != row.Index)
                    {
                        row.Selected = true;
                        setSelectedRowIndex(row.Index);
                    }
                    else
                        onSelectedItemChanged();
                }
                
                // Height is recomputed from the new row count before layout resumes.
                updateGridSize();
                _providerListDataGrid.ResumeLayout();
                ResumeLayout();
                // Passing the sorted items removes providers already in the grid from the combo
                // box.
                setAddMapProviderComboBoxItems(changes.SortedItems);
            });
        }

        /// <summary>
        /// Inserts at CurrentIndex and then fetches that row. The remove cell is read-only for
        /// providers that cannot be removed. The Tag holds the descriptor that getRowById and
        /// SelectedItem read back. The status image is not set here; updateStatus sets it.
        /// </summary>
        private void addRow(Change<IMapProviderTypeDescriptor, string> change)
        {
            var mapProvider = change.Current;
            _providerListDataGrid.Rows.Insert(change.CurrentIndex);
            var row = _providerListDataGrid.Rows[change.CurrentIndex];
            row.Cells[_nameColumn.Name].Value = mapProvider.Name;
            row.Cells[_removeColumn.Name].ReadOnly = !mapProvider.CanRemove;
            row.Tag = mapProvider;

            mapProvider.EditingStatusChanged += mapProvider_EditingStatusChanged;
        }

        /// <summary>
        /// Rebuilds the combo box list while keeping the selection by Id. If that selection is no
        /// longer offered, the first item is selected, and the button is enabled only while
        /// something is selected. Example: if A, B and C are supported and the grid holds B, the
        /// combo lists A and C; a previous selection of B falls back to A.
        /// </summary>
        private void setAddMapProviderComboBoxItems(IKeyValueCollection<IMapProviderTypeDescriptor, string> currentItems = null)
        {
            var selectedItem = _addMapProviderComboBox.SelectedItem as MapProvider;
            List<MapProvider> items;

            if (currentItems!=null)
            {
                // pair.Value is the descriptor; only Ids are compared against the supported list.
                var currentItemsHashSet = new HashSet<string>(currentItems.Select(pair => pair.Value.Id));

                items = _supportedMapProviders
                    .Where(p => !currentItemsHashSet.Contains(p.Id))
                    .ToList();
            }
            else
            {
                items = _supportedMapProviders.ToList();
            }

            _addMapProviderComboBox.DataSource = null;
            _addMapProviderComboBox.DataSource = items;
            _addMapProviderComboBox.DisplayMember = "Name";
            _addMapProviderComboBox.Refresh();

            // The match is by Id. If the previous choice was filtered out, FirstOrDefault yields
            // null and the fallback below picks index 0.
            if (selectedItem != null)
                _addMapProviderComboBox.SelectedItem = items
                    .FirstOrDefault(provider => provider.Id == selectedItem.Id);

            if (_addMapProviderComboBox.Items.Count > 0 && _addMapProviderComboBox.SelectedItem == null)
                _addMapProviderComboBox.SelectedIndex = 0;

            _addMapProviderButton.Enabled = _addMapProviderComboBox.SelectedItem != null;
        }

        /// <summary>
        /// The row is found by Id rather than by stored index because rows shift. Events for a
        /// descriptor whose row is gone are ignored.
        /// </summary>
        private void mapProvider_EditingStatusChanged(object sender, EventArgs e)
        {
            var provider = (IMapProviderTypeDescriptor)sender;
            var row = getRowById(provider.Id);

            if (row != null)
                updateStatus(provider, row);
        }

        #endregion

        #region Rendering helpers


        /// <summary>
        /// Draws a single left-aligned, vertically centred line with the grid's default font; text
        /// that does not fit is not wrapped.
        /// </summary>
        private void draw3DText(Graphics graphics, RectangleF drawRect, string text, Color textColor)
        {
            using (var sb = new SolidBrush(textColor))
            {
                var sF = new StringFormat
                {
                    Alignment = StringAlignment.Near,
                    LineAlignment = StringAlignment.Center,
                    FormatFlags = StringFormatFlags.NoWrap
                };

                graphics.DrawString(text, _providerListDataGrid.DefaultCellStyle.Font, sb, drawRect, sF);
            }
        }

        /// <summary>
        /// Paints the whole name cell. It fills the cell with the grid-level normal or selected
        /// color, draws the right and bottom grid lines, then draws the text inset by 3 px.
        /// Example: cell bounds (21,0,100,22) give a text rectangle of (24,0,97,22).
        /// </summary>
        private void cellPaintingHandled(DataGridViewTextBoxColumn column, DataGridViewCellPaintingEventArgs e)
        {
            Color backColor;
            Color textColor;

            if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            {
                backColor = _providerListDataGrid.DefaultCellStyle.SelectionBackColor;
                textColor = _providerListDataGrid.DefaultCellStyle.SelectionForeColor;
            }
            else
            {
                backColor = _providerListDataGrid.DefaultCellStyle.BackColor;
                textColor = _providerListDataGrid.DefaultCellStyle.ForeColor;
            }

            var cellRect = new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height);

            using (var sb = new SolidBrush(backColor))
                e.Graphics.FillRectangle(sb, cellRect);

            // Lines are drawn at Right-1 and Bottom-1 because a rectangle's right and bottom
            // coordinates lie just outside the cell.
            using (var pen = new Pen(new SolidBrush(column.DataGridView.GridColor)))
            {
                e.Graphics.DrawLine(pen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
                e.Graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
            }

            var textRect = new Rectangle(e.CellBounds.X + 3, e.CellBounds.Y, e.CellBounds.Width - 3, e.CellBounds.Height);

            if (e.Value != null)
                draw3DText(e.Graphics, textRect, e.Value.ToString(), textColor);
        }

        /// <summary>
        /// SelectedItemChanged is raised only through this method.
        /// </summary>
        private void onSelectedItemChanged()
        {
            CallHelper.Call(this, SelectedItemChanged);
        }
        #endregion

        #region Status column handling

        /// <summary>
        /// Invalid shows InvalidStateImage, Changed shows ModifiedStateImage, and any other status
        /// clears the cell. Invalidating the row makes the custom cell painting pick up the new
        /// image.
        /// </summary>
        private void updateStatus(IMapProviderTypeDescriptor provider, DataGridViewRow row)
        {
            if (provider.EditingStatus == EditingStatus.Invalid)
                row.Cells[_statusColumn.Name].Value = InvalidStateImage;

            else if (provider.EditingStatus == EditingStatus.Changed)
                row.Cells[_statusColumn.Name].Value = ModifiedStateImage;

            else
                row.Cells[_statusColumn.Name].Value = null;

            _providerListDataGrid.InvalidateRow(row.Index);
        }

        #endregion

        #region Data grid event handlers

        /// <summary>
        /// Falls back to index 0 when the grid has no current row.
        /// </summary>
        private void providerListDataGrid_SelectionChanged(object sender, EventArgs e)
        {
            setSelectedRowIndex(_providerListDataGrid.CurrentRow?.Index ?? 0);
        }

        /// <summary>
        /// Acts only on remove cells whose provider can be removed, so read-only remove cells
        /// ignore clicks.
        /// </summary>
        private void providerListDataGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (isRemoveButtonCell(e.ColumnIndex, e.RowIndex))
                removeMapProvider((IMapProviderTypeDescriptor) _providerListDataGrid.Rows[e.RowIndex].Tag);
        }

        /// <summary>
        /// Only sets the flag; rows leave the grid only in Bind, so the row stays until the bound
        /// source reports a Remove change.
        /// </summary>
        private void removeMapProvider(IMapProviderTypeDescriptor provider)
        {
            provider.IsRemoving = true;
            updateGridSize();
        }

        /// <summary>
        /// The hand cursor appears only over active remove cells.
        /// </summary>
        private void dataGrid_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            _lastCursor = _providerListDataGrid.Cursor;

            if (isRemoveButtonCell(e.ColumnIndex, e.RowIndex))
                _providerListDataGrid.Cursor = Cursors.Hand;
        }

        private void dataGrid_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (isRemoveButtonCell(e.ColumnIndex, e.RowIndex))
                _providerListDataGrid.Cursor = _lastCursor;
        }

        /// <summary>
        /// A rowIndex of -1 is the header row and is excluded. The as-cast with ?? false treats a
        /// row without a descriptor Tag as not removable.
        /// </summary>
        private bool isRemoveButtonCell(int columnIndex, int rowIndex)
        {
            if (rowIndex >= 0 && columnIndex == _removeColumn.Index)
                return (_providerListDataGrid.Rows[rowIndex].Tag as IMapProviderTypeDescriptor)?.CanRemove ?? false;

            return false;
        }

        /// <summary>
        /// Any mouse-up on the grid clears the pressed look of the remove column.
        /// </summary>
        private void dataGrid_MouseUp(object sender, MouseEventArgs e)
        {
            _removeColumn.ReleasePressedState();
        }

        /// <summary>
        /// Gives the grid focus as the mouse enters, so WinForms delivers wheel events to it; with
        /// ScrollBars set to None, the handler below does the scrolling.
        /// </summary>
        private void dataGrid_MouseEnter(object sender, EventArgs e)
        {
            _providerListDataGrid.Focus();
        }

        /// <summary>
        /// Moves the first visible row by the system's wheel-scroll line count. Example: with first
        /// row 5 and 3 lines, scrolling up gives 2. Scrolling down gives 8 only when there are more
        /// than 8 rows. Scrolling up from row 1 stops at 0.
        /// </summary>
        private void dataGrid_MouseWheel(object sender, MouseEventArgs e)
        {
            var firstIndex = _providerListDataGrid.FirstDisplayedScrollingRowIndex;
            var scrollLines = SystemInformation.MouseWheelScrollLines;

            if (e.Delta > 0)
            {
                _providerListDataGrid.FirstDisplayedScrollingRowIndex = Math.Max(0, firstIndex - scrollLines);
            }
            else if (e.Delta < 0)
            {
                if (_providerListDataGrid.Rows.Count > firstIndex + scrollLines)
                    _providerListDataGrid.FirstDisplayedScrollingRowIndex = firstIndex + scrollLines;
            }
        }

        private void dataGrid_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            e.Row.Cells[_statusColumn.Name].Value = InvalidStateImage;
            e.Row.Cells[_nameColumn.Name].Value = string.Empty;
            e.Row.Cells[_removeColumn.Name].Value = InvalidStateImage;
        }

        /// <summary>
        /// Commits a dirty cell at once instead of waiting for the cell to lose focus.
        /// </summary>
        private void dataGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_providerListDataGrid.IsCurrentCellDirty)
                _providerListDataGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Only columns 0 and 1, which are status and name in AddRange order, get custom painting.
        /// Header cells and the remove column at index 2 keep default painting. Setting Handled
        /// stops the default painting of the cells handled here.
        /// </summary>
        private void dataGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0 || e.ColumnIndex > 1)
                return;

            var column = _providerListDataGrid.Columns[e.ColumnIndex];

            if (column == _statusColumn)
                ScheduledRecordingDialog.ScheduledRecordingStateColumnStrategy.CellPaintingHandled(_statusColumn, e);

            if (column == _nameColumn)
                cellPaintingHandled(_nameColumn, e);

            e.Handled = true;
        }

        #endregion

        #region Buttons event handlers

        /// <summary>
        /// Publishes the chosen provider. If a subscriber added it synchronously, its row now
        /// exists: the grid is resized and focused, the current cell moves to that row, and the row
        /// becomes the selection. Otherwise the handler stops after publishing.
        /// </summary>
        private void addMapProviderButton_Click(object sender, EventArgs e)
        {
            var provider = _addMapProviderComboBox.SelectedItem as MapProvider;

            if (provider == null)
                return;

            _addMapProviderRequest.OnNext(provider);

            var row = getRowById(provider.Id);
            
            if (row == null)
                return;

            var cell = row.Cells[_nameColumn.Index];

            updateGridSize();
            _providerListDataGrid.Select();
            _providerListDataGrid.Invalidate();
            _providerListDataGrid.CurrentCell = cell;

            // The previously selected row is repainted before _selectedRowIndex moves, so it loses
            // its selection look.
            if (_selectedRowIndex >= 0)
                _providerListDataGrid.InvalidateRow(_selectedRowIndex);

            // The new row gets its status image here because addRow does not set one.
            updateStatus(row.Tag.As<IMapProviderTypeDescriptor>(), row);
            setSelectedRowIndex(row.Index);
        }

        #endregion

        #region Grid size logic

        /// <summary>
        /// Raises the event on every call, even when the index is the same.
        /// </summary>
        private void setSelectedRowIndex(int index)
        {
            _selectedRowIndex = index;
            onSelectedItemChanged();
        }

        /// <summary>
        /// Keeps the grid width and applies the height from getGridPreferredHeight;
        /// InitializeComponent also calls it.
        /// </summary>
        private void updateGridSize()
        {
            _providerListDataGrid.Size = new Size(_providerListDataGrid.Width, getGridPreferredHeight());
        }

        /// <summary>
        /// Height is 2*Padding height + 2, plus the header height when headers show, plus all
        /// visible rows, capped by MaximumSize and by the space above the add panel. Example:
        /// padding 0, hidden headers and 4 rows of 22 px give 90. In a 454 px control with a 30 px
        /// panel the cap is 427.
        /// </summary>
        private int getGridPreferredHeight()
        {
            var max = _providerListDataGrid.MaximumSize.IsEmpty
        ? int.MaxValue
        : _providerListDataGrid.MaximumSize.Height;

            var minHeightWithoutRows = 2*Padding.Size.Height + 2;

            if (_providerListDataGrid.ColumnHeadersVisible)
                minHeightWithoutRows += _providerListDataGrid.ColumnHeadersHeight;

            var rowsHeight = Math.Min(minHeightWithoutRows + _providerListDataGrid.Rows
                .GetRowsHeight(DataGridViewElementStates.Visible), max);

            // When MaximumSize is smaller than the minimum, the minimum wins.
            if (rowsHeight < minHeightWithoutRows)
                rowsHeight = minHeightWithoutRows;

            return Math.Min(Height - _addMapProviderPanel.Size.Height + 3, rowsHeight);
        }

        #endregion

        #region UIComponent implementation
        /// <summary>
        /// The grid is resized before base raises SizeChanged.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            updateGridSize();
            base.OnSizeChanged(e);
        }
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Ends the Bind subscription so no further change batch reaches the grid while the
        /// designer components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _boundSource.Dispose();

                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Column order sets indices 0, 1 and 2, which dataGrid_CellPainting depends on. Both
        /// controls dock to Top, and the grid, added last, takes the top edge with the add panel
        /// docked under it; getGridPreferredHeight leaves room for that panel.
        /// </summary>
        private void InitializeComponent()
        {
            _providerListDataGrid = new DataGridView();
            _statusColumn = new DataGridViewImageColumn();
            _nameColumn = new DataGridViewTextBoxColumn();
            _removeColumn = new ButtonStyleImageColumn();
            _addMapProviderButton = new System.Windows.Forms.Button();
            _addMapProviderComboBox = new ComboBox();
            _addMapProviderPanel = new NonFlickerTableLayoutPanel();
            ((ISupportInitialize) _providerListDataGrid).BeginInit();
            _addMapProviderPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _providerListDataGrid
            // 
            _providerListDataGrid.AllowUserToDeleteRows = false;
            _providerListDataGrid.AllowUserToResizeColumns = false;
            _providerListDataGrid.AllowUserToResizeRows = false;
            _providerListDataGrid.BorderStyle = BorderStyle.None;
            _providerListDataGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            _providerListDataGrid.ColumnHeadersHeight = 26;
            _providerListDataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            _providerListDataGrid.ColumnHeadersVisible = false;
            _providerListDataGrid.Columns.AddRange(new DataGridViewColumn[]
            {
                _statusColumn,
                _nameColumn,
                _removeColumn
            });
            _providerListDataGrid.Dock = DockStyle.Top;
            _providerListDataGrid.Location = new Point(0, 0);
            _providerListDataGrid.Margin = new Padding(0, 0, 0, 1);
            _providerListDataGrid.MultiSelect = false;
            _providerListDataGrid.Name = "_providerListDataGrid";
            _providerListDataGrid.RowHeadersVisible = false;
            _providerListDataGrid.RowHeadersWidth = 24;
            _providerListDataGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            _providerListDataGrid.ScrollBars = ScrollBars.None;
            _providerListDataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _providerListDataGrid.TabIndex = 5;
            _providerListDataGrid.AllowUserToAddRows = false;
            updateGridSize();
            _providerListDataGrid.CellMouseClick += providerListDataGrid_CellMouseClick;
            _providerListDataGrid.CellMouseEnter += dataGrid_CellMouseEnter;
            _providerListDataGrid.CellMouseLeave += dataGrid_CellMouseLeave;
            _providerListDataGrid.CellPainting += dataGrid_CellPainting;
            _providerListDataGrid.CurrentCellDirtyStateChanged += dataGrid_CurrentCellDirtyStateChanged;
            _providerListDataGrid.DefaultValuesNeeded += dataGrid_DefaultValuesNeeded;
            _providerListDataGrid.MouseUp += dataGrid_MouseUp;
            _providerListDataGrid.MouseWheel += dataGrid_MouseWheel;
            _providerListDataGrid.MouseEnter += dataGrid_MouseEnter;
            _providerListDataGrid.SelectionChanged += providerListDataGrid_SelectionChanged;
            // 
            // _statusColumn
            // 
            _statusColumn.Frozen = true;
            _statusColumn.HeaderText = "";
            _statusColumn.Name = "_statusColumn";
            _statusColumn.Width = 21;
            // 
            // _nameColumn
            // 
            _nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _nameColumn.HeaderText = "Zones";
            _nameColumn.Name = "_nameColumn";
            _nameColumn.Resizable = DataGridViewTriState.False;
            _nameColumn.ReadOnly = true;
            // 
            // _removeColumn
            // 
            _removeColumn.FillWeight = 24f;
            _removeColumn.HeaderText = "";
            _removeColumn.Name = "_removeColumn";
            _removeColumn.Resizable = DataGridViewTriState.False;
            _removeColumn.Width = 24;
            _addMapProviderButton.AutoSize = true;
            _addMapProviderButton.BackColor = Color.Transparent;
            _addMapProviderButton.Dock = DockStyle.Right;
            _addMapProviderButton.FlatAppearance.BorderSize = 0;
            _addMapProviderButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
            _addMapProviderButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
            _addMapProviderButton.FlatStyle = FlatStyle.Flat;
            _addMapProviderButton.Location = new Point(191, 0);
            _addMapProviderButton.Margin = new Padding(0);
            _addMapProviderButton.Name = "_addMapProviderButton";
            _addMapProviderButton.Size = new Size(25, 30);
            _addMapProviderButton.TabIndex = 0;
            _addMapProviderButton.UseVisualStyleBackColor = false;
            _addMapProviderButton.Enabled = false;
            // 
            // _addMapProviderComboBox
            // 
            _addMapProviderComboBox.Dock = DockStyle.Fill;
            _addMapProviderComboBox.FlatStyle = FlatStyle.Flat;
            _addMapProviderComboBox.Font = FontFactory.MakeShortSpaceFont(7.25F, FontStyle.Regular, GraphicsUnit.Point, (byte) 1);
            _addMapProviderComboBox.FormattingEnabled = true;
            _addMapProviderComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _addMapProviderComboBox.Location = new Point(3, 3);
            _addMapProviderComboBox.Margin = new Padding(0);
            _addMapProviderComboBox.Name = "_addMapProviderComboBox";
            _addMapProviderComboBox.Sorted = false;
            _addMapProviderComboBox.TabIndex = 0;
            // 
            // _addMapProviderPanel
            // 
            _addMapProviderPanel.AutoSize = false;
            _addMapProviderPanel.ColumnCount = 2;
            _addMapProviderPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _addMapProviderPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 25F));
            _addMapProviderPanel.Controls.Add(_addMapProviderButton, 1, 0);
            _addMapProviderPanel.Controls.Add(_addMapProviderComboBox, 0, 0);
            _addMapProviderPanel.Dock = DockStyle.Top;
            _addMapProviderPanel.Margin = new Padding(0);
            _addMapProviderPanel.Name = "MapProvider";
            _addMapProviderPanel.RowCount = 1;
            _addMapProviderPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            _addMapProviderPanel.Size = new Size(216, 30);
            _addMapProviderPanel.TabIndex = 2;
            // 
            // ScheduledRecordingZoneListControl
            //            
            _addMapProviderPanel.BackColor = SystemColors.Control;
            Controls.Add(_addMapProviderPanel);
            Controls.Add(_providerListDataGrid);
            Name = "ScheduledRecordingZoneListControl";
            Size = new Size(250, 454);
            ((ISupportInitialize) _providerListDataGrid).EndInit();
            _addMapProviderPanel.ResumeLayout(false);
            _addMapProviderPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
