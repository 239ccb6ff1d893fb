/*
 * A control that lists the cameras linked to a device, with a picker to add one and a
 * remove-button column. It never edits the list itself. Picking a camera raises LinkedCameraAdded
 * and clicking remove raises LinkedCameraRemoved. The list changes only when the owner's sorted
 * change sets arrive through BindLinkedCameras. Each change set is mirrored into a BindingSource,
 * the picker is re-filtered to hide linked cameras, and the grid is resized and its selection
 * restored. BindLinkedCameras must run before the picker filter, SelectedCamera or any grid event,
 * because they all read _linkedCameraSource.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reactive.Concurrency;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.UI.WinFormControls.Pickers;
using System.Reactive.Linq;
using DRAREREX.Framework.UI.GraphicControls;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public partial class TelemetryToCameraLink : UserControl, ITelemetryToCameraLink
    {
        /// <summary>
        /// Raised by every setSelectedRowIndex call, even when the index did not change.
        /// </summary>
        public event EventHandler? CameraSelected;
        /// <summary>
        /// The argument is the value string picked in the picker, before any link exists.
        /// </summary>
        public event DataEventHandler<string>? LinkedCameraAdded;
        /// <summary>
        /// The argument is the Value of the row whose remove cell was clicked.
        /// </summary>
        public event DataEventHandler<string>? LinkedCameraRemoved;

        /// <summary>
        /// Row index into _linkedCameraSource, or -1 for none. After rows are removed it may point
        /// past the end, so readers check its range.
        /// </summary>
        private int _selectedRowIndex;
        /// <summary>
        /// Saved on every cell enter and restored only when leaving a remove cell.
        /// </summary>
        private Cursor? _lastCursor;

        /// <summary>
        /// Collects the undo step for BindAvailableCameras, which is run in Dispose.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new();
        
        Control IWinFormsControl.Control => this;
        /// <summary>
        /// The getter returns the Value at _selectedRowIndex, or null. The setter ignores null,
        /// empty or unlisted values. Otherwise it moves the current cell to the name column of that
        /// row, redraws the previously selected row, then records the index and raises
        /// CameraSelected.
        /// </summary>
        public string? SelectedCamera
        {
            get { return getSelectedCamera(); }
            set
            {
                int index = indexOf(value!);
                if (index == -1)
                {
                    return;
                }
                _dataGridView.Select();
                _dataGridView.Invalidate();
                _dataGridView.CurrentCell = _dataGridView[_columnName.Index, index];
                if(_selectedRowIndex>=0)
                {
                    _dataGridView.InvalidateRow(_selectedRowIndex);
                }
                setSelectedRowIndex(index);
            }
        }

        public TelemetryToCameraLink()
        {
            InitializeComponent();
            // Start with no selection until a change set restores one.
            _selectedRowIndex = -1;
            _labelDescription.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.TelemetryToCameraLink_Info;
            _columnName.HeaderText = DRAREREX.Framework.UI.LocalizableResources.StringResources.TelemetryToCameraLink_ColumnName;
            _groupBox.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.TagAndTrackGroupText;
            
            // CellMouseClick is wired in InitializeComponent; the rest are wired here.
            _dataGridView.SelectionChanged += dataGridView_SelectionChanged;
            _dataGridView.MouseUp += dataGridView_MouseUp;
            _dataGridView.CellMouseLeave += dataGridView_CellMouseLeave;
            _dataGridView.CellMouseEnter += dataGridView_CellMouseEnter;
        }

        public void BindAvailableCameras(ICameraDataSource availableCameras)
        {
            _cameraPicker.DataSource = availableCameras;
            // The picker hides a camera when the linked list already holds the same kind of
            // DisplayNameValue built from it, with the camera Name as its value.
            _cameraPicker.Filter =
                camera => !_linkedCameraSource.Contains(new DisplayNameValue<string>(((garvito.ngp.BusinessLayer.ICamera)camera).DisplayIdWithName,
                                                                                     ((garvito.ngp.BusinessLayer.ICamera)camera).Name));
            // Each change set processed by BindLinkedCameras fires this subject, and the picker
            // then re-runs the filter.
            _cameraPicker.ReapplyFilter = _reapplyCameraFilter;
            _cameraPicker.ValueChanged += cameraPicker_ValueChanged;
            // On Dispose this detaches the handler and clears the picker's data source.
            var clean = Disposable.Create(() =>
            {
                _cameraPicker.ValueChanged -= cameraPicker_ValueChanged;
                _cameraPicker.DataSource = null;
            });
            _cleanup.Add(clean);
        }

        /// <summary>
        /// Emits one Unit for each change set processed.
        /// </summary>
        private readonly Subject<System.Reactive.Unit> _reapplyCameraFilter = new();

        /// <summary>
        /// Replaces the binding source on each call. The caller owns the returned subscription and
        /// ends updates by disposing it.
        /// </summary>
        public IDisposable BindLinkedCameras(IObservable<DynamicData.ISortedChangeSet<DisplayNameValue<string>, string>> linkedCameras)
        { 
            _linkedCameraSource = new BindingSource();
            _linkedCameraSource.DataSource = new List<DisplayNameValue<string>>();
            _dataGridView.DataSource = _linkedCameraSource;
            // Hidden until a change set leaves at least one row.
            _dataGridView.Visible = false;

            return linkedCameras.ObserveOnMain().Subscribe(changes =>
                {
                    // Captured before editing so the same camera can be reselected after rows
                    // shift.
                    var selectedCamera = getSelectedCamera();
                    _dataGridView.SuspendLayout();
                    _groupBox.InnerPanel.SuspendLayout();
                    try
                    {
                        var reason = changes.SortedItems.SortReason;
                        switch (reason)
                        {
                            case DynamicData.SortReason.InitialLoad:
                            case DynamicData.SortReason.ComparerChanged:
                            case DynamicData.SortReason.Reset:
                                // Full rebuild: clear the rows, then copy all sorted items in
                                // order.
                                _linkedCameraSource.Clear();
                                foreach (var camera in changes.SortedItems.Select(kv => kv.Value))
                                {
                                    _linkedCameraSource.Add(camera);
                                }
                                break;
                            case DynamicData.SortReason.DataChanged:
                            case DynamicData.SortReason.Reorder:
                                // Incremental changes are applied at their indexes. A move from
                                // index 3 to 1 becomes RemoveAt(3) then Insert(1). An update at an
                                // unchanged index replaces the row in place.
                                foreach (var change in changes)
                                {
                                    switch (change.Reason)
                                    {
                                        case DynamicData.ChangeReason.Add:
                                            _linkedCameraSource.Insert(change.CurrentIndex, change.Current);
                                            break;
                                        case DynamicData.ChangeReason.Update:
                                        case DynamicData.ChangeReason.Moved:
                                            if (change.PreviousIndex != change.CurrentIndex)
                                            {
                                                _linkedCameraSource.RemoveAt(change.PreviousIndex);
                                                _linkedCameraSource.Insert(change.CurrentIndex, change.Current);
                                            }
                                            else
                                            {
                                                _linkedCameraSource[change.CurrentIndex] = change.Current;
                                            }
                                            break;
                                        case DynamicData.ChangeReason.Remove:
                                            _linkedCameraSource.RemoveAt(change.CurrentIndex);
                                            break;
                                    }
                                }
                                break;
                            default:
                                // An unknown reason throws into the catch below. The re-filter,
                                // resize, layout resume and selection restore still run
                                // afterwards.
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged, not rethrown, so the subscription keeps receiving
                        // later change sets.
                        Log.Error(ex,"");
                    }

                    // Newly linked cameras drop out of the picker and removed ones come back.
                    _reapplyCameraFilter.OnNext(System.Reactive.Unit.Default);

                    updateDataGridViewVisibilityAndSize();

                    _dataGridView.ResumeLayout();
                    _groupBox.InnerPanel.ResumeLayout();

                    restoreSelectedCamera(selectedCamera);
                });
        }

        private void updateDataGridViewVisibilityAndSize()
        {
            // Height is row height times row count plus 7; for example, 3 rows of 22 px give 73
            // px. It is capped at the space the inner panel has left after its padding, the picker
            // and the label. Rows[0] is read only when rows exist.
            bool visible = _linkedCameraSource.Count > 0;
            if (visible)
            {
                _dataGridView.Height = _dataGridView.Rows[0].Height * _dataGridView.RowCount + 7;
                _dataGridView.MaximumSize = new Size(Int32.MaxValue,
                                                     _groupBox.InnerPanel.Height - _groupBox.InnerPanel.Padding.Vertical - _cameraPicker.Height - _labelDescription.Height);
            }
            _dataGridView.Visible = visible;
        }

        private void restoreSelectedCamera(string? selectedCamera)
        {
            // If the camera is gone or none was selected and rows remain, select the current row,
            // or row 0 if none. If it is still present at a new index, select that index. An empty
            // list leaves _selectedRowIndex as it was.
            var index = indexOf(selectedCamera!);
            if (index == -1)
            {
                if (_linkedCameraSource.Count > 0)
                {
                    index = _dataGridView.CurrentRow?.Index ?? 0;
                    selectDataGridRow(index);
                    setSelectedRowIndex(_dataGridView.CurrentRow?.Index ?? 0);
                }
            }
            else if (_selectedRowIndex != index)
            {
                selectDataGridRow(index);
                setSelectedRowIndex(index);
            }
        }

        private void selectDataGridRow(int selectedIndex)
        {
            // Guards against an index past the last row.
            if (_dataGridView.Rows.Count > selectedIndex)
            {
                _dataGridView.Rows[selectedIndex].Selected = true;
            }
        }

        private void cameraPicker_ValueChanged(object? sender, EventArgs e)
        {
            // The picked value is read first. The picker is then cleared with this handler
            // detached, so clearing does not raise a second add. No row is added here; it appears
            // when the owner pushes the change set.
            var camera = _cameraPicker.Value!;
            using (suppressValueChangedEvent())
            {
                _cameraPicker.Value = "";
            }
            onLinkedCameraAdded(camera);
        }

        /// <summary>
        /// Detaches the handler now; disposing the result reattaches it, including when the using
        /// block exits by an exception.
        /// </summary>
        private IDisposable suppressValueChangedEvent()
        {
            _cameraPicker.ValueChanged -= cameraPicker_ValueChanged;
            return Disposable.Create(() => { _cameraPicker.ValueChanged += cameraPicker_ValueChanged; });
        }

        private int indexOf(string camera)
        {
            // Null or empty gives -1. Otherwise the lookup uses a DisplayNameValue with an empty
            // display name.
            return camera.IsNullOrEmpty() ? -1 : _linkedCameraSource!.IndexOf(new DisplayNameValue<string>("", camera));
        }

        private void dataGridView_SelectionChanged(object? sender, EventArgs e)
        {
            // With no current row, index 0 is recorded.
            setSelectedRowIndex(_dataGridView.CurrentRow?.Index ?? 0);
        }

        private void dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header clicks have row -1 and are ignored.
            if (isRemoveButtonCell(e.ColumnIndex, e.RowIndex))
            {
                onLinkedCameraRemoved(((DisplayNameValue<string>)_linkedCameraSource![e.RowIndex]!).Value);
            }
        }

        private void dataGridView_MouseUp(object? sender, MouseEventArgs e)
        {
            // Any mouse release clears the remove button's pressed look, even outside a cell.
            _columnRemove.ReleasePressedState();
        }

        private void dataGridView_CellMouseEnter(object? sender, DataGridViewCellEventArgs e)
        {
            _lastCursor = _dataGridView.Cursor;
            if (isRemoveButtonCell(e.ColumnIndex, e.RowIndex))
            {
                _dataGridView.Cursor = Cursors.Hand;
            }
        }

        private void dataGridView_CellMouseLeave(object? sender, DataGridViewCellEventArgs e)
        {
            if (isRemoveButtonCell(e.ColumnIndex, e.RowIndex))
            {
                _dataGridView.Cursor = _lastCursor;
            }
        }

        private bool isRemoveButtonCell(int columnIndex, int rowIndex) =>
            rowIndex >= 0 && columnIndex == _columnRemove.Index;

        /// <summary>
        /// Returns null when nothing is selected, or when the index fell out of range after rows
        /// were removed.
        /// </summary>
        private string? getSelectedCamera()
        {
            if (_selectedRowIndex >= 0 && _selectedRowIndex <= _linkedCameraSource!.Count - 1)
            {
                return ((DisplayNameValue<string>)_linkedCameraSource[_selectedRowIndex]!).Value;
            }
            return null;
        }

        private void setSelectedRowIndex(int index)
        {
            _selectedRowIndex = index;
            onSelectedItemChanged();
        }

        private void onSelectedItemChanged()
        {
            CameraSelected.Call(this);
        }

        private void onLinkedCameraAdded(string camera)
        {
            LinkedCameraAdded.Call(this, camera);
        }

        private void onLinkedCameraRemoved(string camera)
        {
            LinkedCameraRemoved.Call(this, camera);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Undoes the picker binding before the designer components are disposed.
                _cleanup.Dispose();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
