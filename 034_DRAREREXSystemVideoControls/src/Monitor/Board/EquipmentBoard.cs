/*
 * Shows a table of equipment items, built from the Acfa components of every business-layer root
 * plus the enabled rays and relays of cameras and common devices, with cascading multi-select
 * filters, a search box, a map filter and sortable name and status columns. The first load comes
 * from ApplyBoardParams, and until it finishes requestUpdateDevicesAsync ignores every request. A
 * full update reloads the devices and rebuilds the DeviceHead and DeviceFilterValue lists that
 * feed the combo boxes. It then filters and sorts _allDevices into _displayDevices, whose order is
 * the table's row order. Collection and device state changes go through a sampled rebind subject,
 * while cell redraws go through a queue that a WinForms timer drains while the view is visible.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvivio.Bl.Acfa;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
using ComboBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.ComboBox;
using TextBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.TextBox;
using CheckBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.CheckBox;
using Timer = System.Windows.Forms.Timer;
using Int2 = DRAREREX.Framework.Utility.Geometry.Int2;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    /// <summary>
    /// A UniversalWidget whose Layout is the TableLayout built in the constructor. Of the
    /// IBaseBoard members, only the params methods carry state: the view state is always Maximized,
    /// closing is always allowed and the title and state events keep no handlers.
    /// </summary>
    public class EquipmentBoard : UniversalWidget, IBaseBoard
    {
        /// <summary>
        /// A single predicate over a board item. updateResultViewFilters builds a new list of these
        /// on each refresh, and isFiltersPassed requires every predicate to accept a device, so an
        /// empty list lets all devices through.
        /// </summary>
        private class DeviceNodeFilter
        {
            public Predicate<IEquipmentBoardItem> IsOk;
        }

        /// <summary>
        /// Describes a top-level device (one whose ParentName is empty) or an I/O parent.
        /// HeadDeviceAccessPoint is the device name followed by '/', and a child device is matched
        /// to its head by checking that its device name starts with that prefix; for example, a
        /// head "Panel1/" covers a device named "Panel1/Zone3".
        /// </summary>
        private class DeviceHead
        {
            /// <summary>
            /// Имя сервера
            /// </summary>
            public string NodeName { get; set; }

            /// <summary>
            /// Путь к устройству
            /// </summary>
            public string HeadDeviceAccessPoint { get; set; }

            /// <summary>
            /// Имя вендора
            /// </summary>
            public string VendorName { get; set; }

            /// <summary>
            /// Имя вендора для отображения
            /// </summary>
            public string VendorDisplayName { get; set; }
        }

        /// <summary>
        /// One model and state pair offered in the component type, model and state filters.
        /// TypeOfDeviceHead holds the vendor name of the owning head, so populateFilterBoxes can
        /// narrow the lists to the chosen nodes and vendors.
        /// </summary>
        private class DeviceFilterValue
        {
            public string TypeOfDeviceHead { get; set; }

            /// <summary>
            /// Компонент тип
            /// </summary>
            public string ComponentTypeName { get; set; }

            /// <summary>
            /// Компонент тип для отображения
            /// </summary>
            public string ComponentTypeDisplayName { get; set; }

            /// <summary>
            /// Device - интерфейс типа устройства
            /// </summary>
            public string ModelName { get; set; }

            /// <summary>
            /// Устройство для отображения
            /// </summary>
            public string ModelDisplayName { get; set; }

            /// <summary>
            /// id State
            /// </summary>
            public string StateId { get; set; }

            /// <summary>
            /// Состояние устройства
            /// </summary>
            public string StateName { get; set; }

            /// <summary>
            /// Hashing and equality look only at ModelName and StateId, so two values for the same
            /// model and state compare equal even when their display names or component types
            /// differ.
            /// </summary>
            public override int GetHashCode()
            {
                return HashCodeUtility.GetHashForObjects(ModelName, StateId);
            }

            public override bool Equals(object obj)
            {
                return obj is DeviceFilterValue d && ModelName == d.ModelName && StateId == d.StateId;
            }
        }

        /// <summary>
        /// A marker placed as item data in the map filter for "on any map". getMapFilters saves it
        /// through ToString as ID, and valueToSpecial turns that string back into the same shared
        /// instance.
        /// </summary>
        private class AnyValue
        {
            public const string ID = "Any";
            public static readonly object Value = new AnyValue();
            public override string ToString()
            {
                return ID;
            }
        }

        /// <summary>
        /// A marker for "not on any map", saved and restored through ID in the same way as
        /// AnyValue.
        /// </summary>
        private class NoneValue
        {
            public const string ID = "None";
            public static readonly object Value = new NoneValue();

            public override string ToString()
            {
                return ID;
            }
        }

        /// <summary>
        /// The same 500 ms is used for the delay in requestUpdateDevicesAsync, the sampling of
        /// rebind requests, the status-icon buffer and the redraw timer interval.
        /// </summary>
        private const int LATENCY_TIME_MILLISECOND = 500;
        /// <summary>
        /// Column indexes of the three-column table, where row 0 is the header band. The value of
        /// NAME_COLUMN (0) is also passed as the header dimension to GetHeader and SetHeader and
        /// compared with the dimension in bandWidthChanged.
        /// </summary>
        private const int NAME_COLUMN = 0;
        private const int STATUS_COLUMN = 1;
        private const int STATUS_ICONS_COLUMN = 2;
        private readonly List<Label> _labels = new List<Label>();
        /// <summary>
        /// _allDevices holds every loaded item, each attached and subscribed to. _displayDevices is
        /// the filtered and sorted subset, and a device's index in it plus one is its table row.
        /// </summary>
        private readonly List<IEquipmentBoardItem> _allDevices = new List<IEquipmentBoardItem>();
        private readonly List<IEquipmentBoardItem> _displayDevices = new List<IEquipmentBoardItem>();
        /// <summary>
        /// This field is not readonly because cleanupDevices replaces it with an empty queue
        /// instead of draining it. invalidateDevice enqueues items, possibly from background
        /// continuations, and timer_Tick dequeues them.
        /// </summary>
        private ConcurrentQueue<IEquipmentBoardItem> _invalidateDevices = new ConcurrentQueue<IEquipmentBoardItem>();
        private readonly Timer _timer;
        private readonly List<DeviceHead> _devicesHeads = new List<DeviceHead>();
        private readonly List<DeviceFilterValue> _devicesTypes = new List<DeviceFilterValue>();
        private readonly ComboBox _nodesFilter;
        private readonly ComboBox _vendorsFilter;
        private readonly ComboBox _componentTypesFilter;
        private readonly ComboBox _typesFilter;
        private readonly ComboBox _statesFilter;
        private readonly ComboBox _mapsFilter;
        /// <summary>
        /// Selections restored from board params are kept here. applyInitialFilters sets them only
        /// after populateFilterBoxes has filled the combo boxes within the same update.
        /// </summary>
        private string[] _initialNodesFilter;
        private string[] _initialVendorsFilter;
        private string[] _initialComponentTypesFilter;
        private string[] _initialTypesFilter;
        private string[] _initialStatesFilter;
        /// <summary>
        /// Map filters from saved params, kept when no maps were available at restore time.
        /// mapManager_MapCollectionUpdated applies them once and then clears this field.
        /// </summary>
        private string[] _mapFiltersForLazySet;
        /// <summary>
        /// updateResultViewFilters replaces this list as a whole and never modifies it in place.
        /// </summary>
        private List<DeviceNodeFilter> _filters = new List<DeviceNodeFilter>();
        private readonly TextBox _searchBox;
        private readonly CheckBox _hideFiltersBox;
        private readonly EquipmentBoardTableView _view;
        /// <summary>
        /// A value of -1 means unsorted. _lastNameSortDescending remembers the last direction of
        /// the name sort and sets the direction of the identity tie-break when sorting by status.
        /// </summary>
        private int _sortColumn = -1;
        private bool _sortDescending;
        private bool _lastNameSortDescending;
        /// <summary>
        /// Widths are stored as fractions of columnsBaseWidth and default to a total of 1.0. For
        /// example, with a view 615 px wide the base width is 600, so the name column gets 0.35 ×
        /// 600 = 210 px.
        /// </summary>
        private readonly double[] _columnWidths = { 0.35, 0.45, 0.20 };
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        /// <summary>
        /// Sets the device order by Identity, both for the name sort and for the tie-break in the
        /// status sort.
        /// </summary>
        private readonly ComponentIdentityComparer _componentComparer =
            new ComponentIdentityComparer();

        /// <summary>
        /// A cache keyed by the tuple's first item. In this class it is only cleared, in
        /// cleanupDevices.
        /// </summary>
        private readonly DynamicData.SourceCache<Tuple<string, IWidgetImage>, string> _stateImages =
            new DynamicData.SourceCache<Tuple<string, IWidgetImage>, string>(u => u.Item1);

        /// <summary>
        /// Emits a device, cell and header flag for each cell whose icons were not ready. The items
        /// are buffered for 500 ms, and Distinct removes repeats by comparing each element of the
        /// value tuples.
        /// </summary>
        private readonly global::System.Reactive.Subjects.Subject<(IEquipmentBoardItem, TableViewCell, bool)>
            _onStatusIconsInvalidated =
                new global::System.Reactive.Subjects.Subject<(IEquipmentBoardItem, TableViewCell, bool)>();

        /// <summary>
        /// Requests a full reload. Sampling turns a burst of requests into at most one reload per
        /// 500 ms window.
        /// </summary>
        private readonly global::System.Reactive.Subjects.Subject<Unit> _onDeviceRebindRequired =
            new global::System.Reactive.Subjects.Subject<Unit>();

        /// <summary>
        /// Disposing the previous token cancels an older popup-menu request when a new one starts.
        /// </summary>
        private CancellationDisposable _popupMenuToken;
        private readonly IMapManager _mapManager;

        /// <summary>
        /// Builds the layout and wires up the table view and the subscriptions, without loading any
        /// data. Layout row 0 holds four labelled combos at columns 0, 2, 4 and 6, with each label
        /// one column to the left of its combo. Row 1 holds the search box across columns 0 to 3,
        /// followed by the state and map combos. Row 3 holds the hide-filters box, added in edit
        /// mode only. Row 4 holds the table across all eight columns.
        /// </summary>
        public EquipmentBoard(IVideoMonitorView monitorView)
        {
            EditMode = monitorView.MonitoringMode.ModeType == MonitoringModeType.LayoutEditing;

            // Guard rejects a missing provider, so the board cannot be built without a business
            // layer.
            var blProvider = Guard.ArgumentNotNull(
                ServiceLocator.GetInstance<IBusinessLayerProvider>(), "blProvider");
            _mapManager = blProvider.MapManager;
            // This handler is removed again in Dispose.
            _mapManager.MapCollectionUpdated += mapManager_MapCollectionUpdated;

            var layout = new TableLayout { Padding = new Padding(2), Margin = new Padding(4) };

            _searchBox = new TextBox(true);
            _searchBox.SetImage("TextBox.TopBox");
            _searchBox.Padding = new Padding(23, 4, 3, 3);
            // Typing passes false as the first flag, so it repopulates the filter boxes and
            // refilters the rows without reloading devices.
            _searchBox.TextChanged += async (o, _) => await requestUpdateDevicesAsync(o, false, true).ConfigureAwait(false);

            _nodesFilter = addCombo(layout, 0, 0, StringResources.EquipmentPanel_Node + ":");
            _vendorsFilter = addCombo(layout, 2, 0, StringResources.EquipmentPanel_Vendor + ":");
            _componentTypesFilter = addCombo(layout, 4, 0, StringResources.EquipmentPanel_Type + ":");
            _typesFilter = addCombo(layout, 6, 0, StringResources.EquipmentPanel_Model + ":");
            layout.Add(_searchBox, 0, 1, 4, 1);

            _statesFilter = addCombo(layout, 4, 1, StringResources.EquipmentPanel_State + ":");
            _mapsFilter = addCombo(layout, 6, 1, StringResources.SlideButton_Map_Title_Text + ":");
            // The map list is filled right away, and mapManager_MapCollectionUpdated rebuilds it
            // whenever the map collection changes.
            bindMapFilters();

            _hideFiltersBox = new CheckBox("Button.CheckBox") { Text = StringResources.EquipmentPanel_HideFilters, Margin = new Padding(8, 0, 0, 0) };
            // Outside edit mode the checkbox is still created and read by GetBoardParams, but it
            // is never placed in the layout.
            if (EditMode)
            {
                layout.Add(_hideFiltersBox, 0, 3, 4, 1);
            }

            _view = new EquipmentBoardTableView();
            _view.OnContentInvalidated += view_OnContentInvalidated;
            _view.GetCellMenuAsync = getCellMenuAsync;
            _view.GetCellTooltip = getCellTooltip;
            _view.HeaderCellClick = headerCellClick;
            _view.CellDrag = cellDrag;
            _view.BandWidthChanged = bandWidthChanged;
            _view.SizeChanged += onViewSizeChanged;
            _view.VisibleChanged += view_VisibleChanged;
            _view.CellSize = new Int2(100, 32);
            // A count of (0, 1) gives no header column and one header row. This is why getNode and
            // isDeviceVisible offset device rows by one.
            _view.HeadersCount = new Int2(0, 1);
            layout.Add(_view, 0, 4, 8, 1);

            // Runs before Layout is assigned. The search box already sits in row 1 from the Add
            // call above.
            updateControlsVisibility();

            Layout = layout;

            // Sample emits the latest request at most once per window. The reload also repopulates
            // the filter boxes, but is skipped while the board is hidden; view_VisibleChanged asks
            // for a reload when the board becomes visible again.
            _cleanup.Add(
                _onDeviceRebindRequired.Sample(TimeSpan.FromMilliseconds(LATENCY_TIME_MILLISECOND))
                    .Subscribe(async _ =>
                    {
                        if (IsVisible)
                        {
                            await requestUpdateDevicesAsync(this, true, true);
                        }
                    }));

            // For each root, any change in its Acfa, camera, common-device or node collections is
            // throttled to one signal after a second of quiet and turned into a rebind request.
            // SubscribeMany disposes a root's subscription when that root is removed.
            _cleanup.Add(
                new CompositeDisposable(blProvider.RootCollection.Roots.Connect()
                    .SubscribeMany(r =>
                        Observable.Merge(
                                r.DomainComponentCollections.AcfaComponents.Connect()
                                    .Select(_ => Unit.Default),
                                r.DomainComponentCollections.Cameras.Connect()
                                    .Select(_ => Unit.Default),
                                r.DomainComponentCollections.CommonDevices.Connect()
                                    .Select(_ => Unit.Default),
                                r.DomainComponentCollections.Nodes.Connect()
                                    .Select(_ => Unit.Default))
                            .Throttle(TimeSpan.FromSeconds(1))
                            .Subscribe(_ =>
                            {
                                _onDeviceRebindRequired.OnNext(Unit.Default);
                            })).Subscribe()));

            // Buffered icon requests go to onStatusIconsInvalidatedAsync with duplicates removed,
            // and that method catches and logs its own errors.
            _cleanup.Add(
                _onStatusIconsInvalidated.BufferAsync((items, token) =>
                            onStatusIconsInvalidatedAsync(items.Distinct(), token),
                        TimeSpan.FromMilliseconds(LATENCY_TIME_MILLISECOND))
                   .Subscribe());

            // The timer is created stopped. view_VisibleChanged starts it only while the table is
            // visible.
            _timer = new Timer { Interval = LATENCY_TIME_MILLISECOND };
            _timer.Tick += timer_Tick;
        }

        public bool EditMode { get; }

        /// <summary>
        /// Captures the board state for saving. OfType&lt;string&gt; drops the null data of each
        /// "no filter" item, and map filters are saved as map id strings or marker IDs.
        /// ColumnsWidths receives the live array itself, not a copy.
        /// </summary>
        public IEquipmentBoardParams GetBoardParams()
        {
            return new EquipmentBoardParams
            {
                HideFilters = _hideFiltersBox.IsChecked,
                SortColumn = _sortColumn,
                SortDescending = _sortDescending,
                LastNameSortDescending = _lastNameSortDescending,
                SearchFilter = _searchBox.Text,
                NodeFilters = _nodesFilter.Items.MultipleSelectedData.OfType<string>().ToArray(),
                VendorFilters = _vendorsFilter.Items.MultipleSelectedData.OfType<string>().ToArray(),
                ComponentTypeFilters = _componentTypesFilter.Items.MultipleSelectedData.OfType<string>().ToArray(),
                TypeFilters = _typesFilter.Items.MultipleSelectedData.OfType<string>().ToArray(),
                StateFilters = _statesFilter.Items.MultipleSelectedData.OfType<string>().ToArray(),
                MapFilters = getMapFilters(),
                ColumnsWidths = _columnWidths
            };
        }

        public bool IsLoadingInProgress { get; set; }

        public bool AllowClose => true;

        public string BoardTitle
        {
            get => StringResources.EquipmentPanel_Title;
            set => throw new NotImplementedException();
        }

        public BoardViewState ViewState
        {
            get => BoardViewState.Maximized;
            set { }
        }

        public Size MinimalSizeToShowButtons => Size.Empty;

        public event DataEventHandler<BoardViewState> ViewStateChanged
        {
            add { }
            remove { }
        }

        public event EventHandler BoardTitleChanged
        {
            add { }
            remove { }
        }

        public IEnumerable<BoardViewState> GetAllowedBoardViewStates()
        {
            yield return ViewState;
        }

        public void SwitchState(BoardViewState newState)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Removes the map handler and stops the timer first. cleanupDevices then detaches every
        /// device and cancels any load in progress. Disposing _cleanup ends the subscriptions and
        /// makes later update requests return early.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            _mapManager.MapCollectionUpdated -= mapManager_MapCollectionUpdated;

            _timer.Stop();
            _timer.Dispose();
            cleanupDevices();
            _cleanup.Dispose();
            _popupMenuToken?.Dispose();
            _view.Dispose();
        }

        /// <summary>
        /// Restores the saved state and runs the first full load, which reloads devices, fills the
        /// combos and then applies the saved selections. Setting the search text here raises
        /// TextChanged, but that request is dropped on the first call because _boardParamsApplied
        /// is still false.
        /// </summary>
        public async Task ApplyBoardParams(IEquipmentBoardParams boardParams)
        {
            _hideFiltersBox.IsChecked = boardParams.HideFilters;
            _sortColumn = boardParams.SortColumn;
            _sortDescending = boardParams.SortDescending;
            _lastNameSortDescending = boardParams.LastNameSortDescending;
            _searchBox.Text = boardParams.SearchFilter;
            setMapFilter(boardParams.MapFilters);
            // Saved map filters are kept for later only if they exist while no maps are loaded
            // yet; otherwise setMapFilter above has already applied them.
            _mapFiltersForLazySet =
                !boardParams.MapFilters.IsNullOrEmpty() &&
                _mapManager.GetAvailableMaps().IsNullOrEmpty()
                    ? boardParams.MapFilters
                    : null;

            _initialNodesFilter = boardParams.NodeFilters;
            _initialVendorsFilter = boardParams.VendorFilters;
            _initialComponentTypesFilter = boardParams.ComponentTypeFilters;
            _initialTypesFilter = boardParams.TypeFilters;
            _initialStatesFilter = boardParams.StateFilters;
            if (boardParams.ColumnsWidths != null)
            {
                // Copies only as many widths as both arrays hold. For example, a saved array of
                // two values leaves the third column at its current fraction.
                for (var i = 0; i < Math.Min(_columnWidths.Length, boardParams.ColumnsWidths.Length); i++)
                {
                    _columnWidths[i] = boardParams.ColumnsWidths[i];
                }
            }

            updateControlsVisibility();
            updateHeaders();

            // _boardParamsApplied is set only after this load completes, so any request made while
            // it is running is ignored.
            await updateFiltersAndDevicesAsync(this, true, true, true).ConfigureAwait(false);

            _boardParamsApplied = true;
        }

        /// <summary>
        /// In this class _updateCount only ever holds 0 or 1: requestUpdateDevicesAsync sets it to
        /// 1 and its continuation resets it to 0.
        /// </summary>
        private int _updateCount;
        private bool _boardParamsApplied;
        private CancellationDisposable _updateToken;

        private bool isUpdating => _updateCount > 0;

        /// <summary>
        /// Loads status icons for all buffered devices in parallel, then queues each device for a
        /// redraw on the next timer tick. args is a deferred Distinct sequence, so each use
        /// enumerates it again. Errors are logged and not rethrown, so the buffered subscription
        /// keeps running.
        /// </summary>
        private async Task onStatusIconsInvalidatedAsync(
            IEnumerable<(IEquipmentBoardItem, TableViewCell, bool)> args, CancellationToken token)
        {
            if (token.IsCancellationRequested || !args.Any())
            {
                return;
            }

            try
            {
                await Task.WhenAll(args.Select(item => item.Item1.EnsureStatusIconsAsync(token)))
                          .ConfigureAwait(false);

                if (token.IsCancellationRequested)
                {
                    return;
                }

                foreach (var valueTuple in args)
                {
                    invalidateDevice(valueTuple.Item1);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(onStatusIconsInvalidatedAsync));
            }
        }

        /// <summary>
        /// The view reports cells that need content, each as a cell, its column and row index, and
        /// a header flag. Rows without a device, or outside the visible range, are skipped, and the
        /// column decides whether the cell gets the name, the status text or the icons.
        /// </summary>
        private void view_OnContentInvalidated(
            object sender, DataEventArgs<IEnumerable<(TableViewCell, Int2, bool)>> e)
        {
            e.Data.ForEach(cellItem =>
            {
                var node = getNode(cellItem.Item2);
                if (node != null && isDeviceVisible(node))
                {
                    switch (cellItem.Item2.X)
                    {
                        case NAME_COLUMN:
                            updatedContent(cellItem.Item1, cellItem.Item3, getName(node));
                            break;
                        case STATUS_COLUMN:
                            updatedContent(cellItem.Item1, cellItem.Item3, getStates(node));
                            break;
                        case STATUS_ICONS_COLUMN:
                            updateStatusIconsContent(node, cellItem.Item1, cellItem.Item3);
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// If the icons are not ready, the cell is cleared and a load is queued. When the load
        /// finishes, the timer invalidates the row, the view asks for content again, and
        /// TryGetStatusIcons then succeeds. Header cells never queue a load.
        /// </summary>
        private void updateStatusIconsContent(
            IEquipmentBoardItem device, TableViewCell cell, bool isHeader)
        {
            if (device.TryGetStatusIcons(out var icons))
            {
                updatedContent(cell, isHeader, icons);
            }
            else
            {
                if (!isHeader)
                {
                    cell.InvalidateContent();
                    _onStatusIconsInvalidated.OnNext((device, cell, false));
                }
            }
        }

        private void updatedContent(TableViewCell cell, bool isHeader, object content)
        {
            cell.SetContent(content, isHeader);
        }

        /// <summary>
        /// Drains every queued device. The rectangle starting at STATUS_COLUMN, two columns wide
        /// and one row high, redraws the status and icon cells of that row but leaves the name cell
        /// alone. Devices that are not displayed or are scrolled out of view are dropped without a
        /// redraw.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            var visible = _view.VisibleCells;
            while (_invalidateDevices.TryDequeue(out var device))
            {
                if (isDeviceVisible(device, visible, out var deviceIndex))
                {
                    _view.InvalidateCells(new Rectangle(STATUS_COLUMN, deviceIndex, 2, 1));
                }
            }
        }

        private bool isDeviceVisible(IEquipmentBoardItem device)
        {
            return isDeviceVisible(device, _view.VisibleCells, out _);
        }

        private bool isDeviceVisible(IEquipmentBoardItem device, Rectangle visibleCells, out int deviceIndex)
        {
            // Row 0 is the header band, so a device's table row is its list position plus one; a
            // device not in the list gets index 0, which is never treated as visible.
            deviceIndex = _displayDevices.IndexOf(device) + 1;
            // Bottom is exclusive: with Top 3 and Bottom 10, rows 3 to 9 count as visible and row
            // 10 does not.
            return deviceIndex > 0 && deviceIndex >= visibleCells.Top && deviceIndex < visibleCells.Bottom;
        }

        /// <summary>
        /// Keeps the current map selection across the rebuild. The saved lazy filters take its
        /// place only once, the first time maps arrive after a restore.
        /// </summary>
        private void mapManager_MapCollectionUpdated(object sender, EventArgs e)
        {
            var mapFilters = getMapFilters();
            if (_mapFiltersForLazySet != null)
            {
                mapFilters = _mapFiltersForLazySet;
                _mapFiltersForLazySet = null;
            }
            
            rebindMapFilters(mapFilters);
        }

        /// <summary>
        /// Places the label at the given column and the combo one column to its right. The first
        /// item is "no filter" with null data, which the filter code treats as no selection.
        /// Choosing an item refreshes the filter boxes and rows without reloading devices.
        /// </summary>
        private ComboBox addCombo(TableLayout table, int column, int row, string caption)
        {
            var c = new ComboBox { ReadOnly = true, NeedSelection = true, Name = caption };
            c.Items.Add(StringResources.EquipmentPanel_NoFilter, null);
            c.Items.MultiSelect = true;
            c.ItemSelected += async (o, _) => await requestUpdateDevicesAsync(o, false, true).ConfigureAwait(false);

            var label = new Label(caption);

            table.Add(label, column, row);
            table.Add(c, column + 1, row);
            _labels.Add(label);

            return c;
        }

        /// <summary>
        /// Turns a saved marker ID back into its shared instance. Any other string gives null.
        /// </summary>
        private object valueToSpecial(string value)
        {
            switch (value)
            {
                case AnyValue.ID:
                    return AnyValue.Value;
                case NoneValue.ID:
                    return NoneValue.Value;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Rebuilds the map list from the current maps and then reselects by id string, so the
        /// selection points at the new map objects.
        /// </summary>
        private void rebindMapFilters(string[] mapFilters)
        {
            _mapsFilter.Items.Clear();
            _mapsFilter.Items.Add(StringResources.EquipmentPanel_NoFilter, null);
            bindMapFilters();
            setMapFilter(mapFilters);
        }

        private void bindMapFilters()
        {
            _mapManager.GetAvailableMaps()
                .ForEach(map => _mapsFilter.Items.Add(new ItemDescription(map.Name, map) { Checkable = true }));
            // The "any map" and "not on map" entries are added only when at least one map follows
            // the "no filter" item.
            if (_mapsFilter.Items.Count > 1)
            {
                _mapsFilter.Items.Add(StringResources.EquipmentPanel_AnyMap, AnyValue.Value);
                _mapsFilter.Items.Add(StringResources.EquipmentPanel_NotOnMap, NoneValue.Value);
            }
        }

        /// <summary>
        /// Maps are saved by their Guid text and markers by ID ("Any" or "None"). The null "no
        /// filter" data is skipped.
        /// </summary>
        private string[] getMapFilters()
        {
            return _mapsFilter.Items.MultipleSelectedData
                              .Where(data => data != null)
                              .Select(data => data is IMap map ? map.Id.ToString() : data.ToString()).ToArray();
        }

        /// <summary>
        /// A null or empty array leaves the current selection untouched. A value with no match
        /// becomes null in the selection.
        /// </summary>
        private void setMapFilter(string[] mapFilters)
        {
            if (mapFilters.IsNullOrEmpty())
            {
                return;
            }

            var maps = _mapManager.GetAvailableMaps();

            _mapsFilter.Items.MultipleSelectedData = mapFilters.Select(
                value => valueToMap(value, maps));
        }

        private object valueToMap(string value, IEnumerable<IMap> maps)
        {
            // Guid parsing is tried first. "Any" and "None" do not parse as a Guid, so they fall
            // through to valueToSpecial.
            if (Guid.TryParse(value, out var mapId))
            {
                return maps.FirstOrDefault(map => map.Id == mapId);
            }

            return valueToSpecial(value);
        }

        /// <summary>
        /// Returns null for the header row or a row without a device.
        /// </summary>
        private async Task<IEnumerable<IItem>> getCellMenuAsync(Int2 index)
        {
            var node = getNode(index);
            if (node == null)
            {
                return null;
            }

            _popupMenuToken?.Dispose();
            _popupMenuToken = new CancellationDisposable();

            return await node.GetPopupMenuAsync(_popupMenuToken.Token).ConfigureAwait(false);
        }

        /// <summary>
        /// Only clicks on the name or status header sort the table. Sorting cycles ascending, then
        /// descending, then unsorted. Once the sort is descending, a click on either column resets
        /// it to unsorted. For example, clicking name three times gives name ascending, then name
        /// descending, then unsorted with the name direction reset to ascending.
        /// </summary>
        private void headerCellClick(Int2 index)
        {
            if (index.Y != 0 || !index.X.In(NAME_COLUMN, STATUS_COLUMN))
            {
                return;
            }

            if (_sortDescending)
            {
                _sortColumn = -1;
                _sortDescending = false;
                _lastNameSortDescending = false;
            }
            else if (index.X == _sortColumn)
            {
                _sortDescending = !_sortDescending;
            }
            else
            {
                _sortColumn = index.X;
                _sortDescending = false;
            }

            if (_sortColumn == NAME_COLUMN)
            {
                _lastNameSortDescending = _sortDescending;
            }

            updateHeaders();
            updateResultView();
        }

        /// <summary>
        /// Dragging a row starts drag and drop only in edit mode, and only over a device row.
        /// </summary>
        private void cellDrag(Int2 index)
        {
            if (EditMode)
            {
                var node = getNode(index);
                if (node != null)
                {
                    _view.DoDragDrop(node.DragDropData);
                }
            }
        }

        /// <summary>
        /// Stores the new width as a fraction of the base width, so it can be scaled again on
        /// resize. For example, 300 px on a 600 px base gives 0.5. Dimensions other than 0, and
        /// indexes past the array, are ignored.
        /// </summary>
        private void bandWidthChanged(int dimension, int index, int width)
        {
            if (dimension == NAME_COLUMN && index < _columnWidths.Length)
            {
                _columnWidths[index] = width / (double)columnsBaseWidth;
            }
        }

        private Tuple<string, string> getCellTooltip(Int2 index)
        {
            var node = getNode(index);
            if (node == null)
            {
                return null;
            }

            return Tuple.Create(getName(node), getStates(node));
        }

        /// <summary>
        /// A null device or null status text both become an empty string.
        /// </summary>
        private string getStates(IEquipmentBoardItem device)
        {
            return device?.StatusText ?? String.Empty;
        }

        private string getName(IEquipmentBoardItem device)
        {
            return device?.DisplayName ?? String.Empty;
        }

        /// <summary>
        /// Row 0 is the header and rows past the last device have none, so both give null. Row r
        /// maps to _displayDevices[r - 1].
        /// </summary>
        private IEquipmentBoardItem getNode(Int2 index)
        {
            if (index.Y <= 0 || index.Y > _displayDevices.Count)
            {
                return null;
            }

            return _displayDevices[index.Y - 1];
        }

        private void invalidateDevice(IEquipmentBoardItem device)
        {
            _invalidateDevices.Enqueue(device);
        }

        /// <summary>
        /// The first flag is passed to updateFiltersAndDevicesAsync as rebindDevices and the second
        /// as updateFilterBoxes. Requests are dropped until params are applied, after disposal, or
        /// while another update is pending. Only the caller that swaps _updateCount from 0 to 1
        /// schedules work; the continuation logs any fault and resets the count to 0. Requests made
        /// while one is pending are lost, not queued.
        /// </summary>
        private async Task requestUpdateDevicesAsync(
            object sender,
            bool updateFilterBoxes,
            bool buildFilters)
        {
            if (!_boardParamsApplied || isUpdating || _cleanup.IsDisposed)
            {
                return;
            }

            if (Interlocked.Exchange(ref _updateCount, 1) == 0)
            {
                await CallHelper
                      .Delay(LATENCY_TIME_MILLISECOND, async () => await updateFiltersAndDevicesAsync(
                            sender, updateFilterBoxes, buildFilters, false).ConfigureAwait(false))
                      .ContinueWith(
                          task =>
                          {
                              if (task.IsFaulted && task.Exception != null)
                              {
                                  Log.Error(task.Exception.InnerException, "updateDevices");
                              }
                              else if (task.IsFaulted)
                              {
                                  Log.Error("updateDevices");
                              }

                              _updateCount = 0;
                          })
                      .ConfigureAwait(false);
            }
        }

        private string getStatesNameForOrder(IEquipmentBoardItem device)
        {
            // Devices whose states have not loaded sort under an empty string, so they group
            // together at one end of the order.
            if (device == null || !device.StatesLoaded)
            {
                return String.Empty;
            }
            return device.StatusText ?? String.Empty;
        }

        /// <summary>
        /// The order matters: devices are reloaded first, then the combos are repopulated from the
        /// new lists, then the saved selections are applied to those items, and last the rows are
        /// filtered and sorted.
        /// </summary>
        private async Task updateFiltersAndDevicesAsync(
            object sender,
            bool rebindDevices,
            bool updateFilterBoxes,
            bool restoreInitialFilters = false)
        {
            if (_cleanup.IsDisposed)
            {
                return;
            }

            if (rebindDevices)
            {
                // ConfigureAwait(true) resumes on the captured context, so the combo and view
                // updates that follow run on the caller's context rather than a pool thread.
                await updateDevicesAsync(sender).ConfigureAwait(true);
            }

            if (updateFilterBoxes)
            {
                populateFilterBoxes(sender);
            }

            if (restoreInitialFilters)
            {
                applyInitialFilters();
            }

            updateResultView();
        }

        private void applyInitialFilters()
        {
            // Runs only when restoreInitialFilters is true, which ApplyBoardParams alone passes.
            _nodesFilter.Items.MultipleSelectedData = _initialNodesFilter;
            _vendorsFilter.Items.MultipleSelectedData = _initialVendorsFilter;
            _componentTypesFilter.Items.MultipleSelectedData = _initialComponentTypesFilter;
            _typesFilter.Items.MultipleSelectedData = _initialTypesFilter;
            _statesFilter.Items.MultipleSelectedData = _initialStatesFilter;
        }

        /// <summary>
        /// cleanupDevices first disposes the previous _updateToken, cancelling any earlier load
        /// before this one creates its own token. Each root's three searches are caught separately,
        /// so one failing source leaves only that source empty. After each await, a cancelled token
        /// stops the load before it touches the shared lists.
        /// </summary>
        private async Task updateDevicesAsync(object sender)
        {
            cleanupDevices();

            var blProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            if (blProvider == null)
            {
                return;
            }

            _updateToken = new CancellationDisposable();

            var rootsData = await Task.WhenAll(
                                          blProvider.RootCollection.Roots.Select(async root =>
                                          {
                                              var acfaAdapters = Enumerable.Empty<IAcfaComponentAdapter>();
                                              var cameras = Enumerable.Empty<ICameraAdapter>();
                                              var commonDevices = Enumerable.Empty<ICommonDeviceAdapter>();
                                              try
                                              {
                                                  acfaAdapters = await root.DomainComponentCollections.SearchAcfaComponentsAsync(false, true, _updateToken.Token)
                                                                    .ConfigureAwait(false);
                                              }
                                              catch (Exception e)
                                              {
                                                  Log.Error(e, "searchAcfaComponents");
                                              }

                                              try
                                              {
                                                  cameras = await root.DomainComponentCollections.GetAllCameraAdaptersAsync(_updateToken.Token).ConfigureAwait(false);
                                              }
                                              catch (Exception e)
                                              {
                                                  Log.Error(e, "searchCameras");
                                              }

                                              try
                                              {
                                                  commonDevices = await root
                                                      .DomainComponentCollections.SearchForCommonDeviceAdaptersAsync(
                                                          true, true, _updateToken.Token).ConfigureAwait(false);
                                              }
                                              catch (Exception e)
                                              {
                                                  Log.Error(e, "searchCommonDevices");
                                              }

                                              return (acfaAdapters, cameras, commonDevices);
                                          })).ConfigureAwait(false);

            if (_updateToken.Token.IsCancellationRequested)
            {
                return;
            }

            // Only the Acfa adapters go into the state query and into SetupCurrentStatesAsync.
            // Camera and common-device items are built separately in addIoItems.
            var adapters = rootsData.SelectMany(data => data.acfaAdapters).ToList();

            var statesByComponents =
                await blProvider.GetAllStatesAsync(adapters, _updateToken.Token).ConfigureAwait(false);
            if (_updateToken.Token.IsCancellationRequested)
            {
                return;
            }

            List<IEquipmentBoardItem> mappedDevices;
            var componentTypes = await getComponentTypesAsync(_updateToken.Token).ConfigureAwait(false);
            if (_updateToken.Token.IsCancellationRequested)
            {
                return;
            }

            mappedDevices = new List<IEquipmentBoardItem>();
            _devicesHeads.Clear();
            // Heads are built only from adapters with an empty ParentName. The I/O parents are
            // added to this list later by addIoParentHead.
            _devicesHeads.AddRange(statesByComponents.Keys.Where(x => x.ParentName.IsNullOrEmpty())
                                                     .Select(x => new DeviceHead
                                                     {
                                                         NodeName = x.NodeName,
                                                         HeadDeviceAccessPoint = $"{x.Name}/",
                                                         VendorName = x.DeviceType?.Name,
                                                         VendorDisplayName = x.DeviceType?.DisplayName ?? x.DeviceType?.Name,
                                                     }));

            foreach (var pair in statesByComponents)
            {
                var adapter = pair.Key;

                // A top-level adapter matches its own head. A child matches the first head whose
                // access point prefixes its device name. Without a match, the adapter's own device
                // type and "name/" are used.
                var typeOfDeviceHead = adapter.ParentName.IsNullOrEmpty()
                                           ? _devicesHeads.FirstOrDefault(x => x.HeadDeviceAccessPoint == $"{adapter.Name}/")
                                           : _devicesHeads.FirstOrDefault(x => adapter.Device.Name.StartsWith(x.HeadDeviceAccessPoint));
                componentTypes.TryGetValue(adapter.Component.ObjectType.Name,
                                           adapter.Component.ObjectType.Name,
                                           out var componentTypeDisplayName);

                mappedDevices.Add(new AcfaEquipmentBoardItem(
                                      adapter.Device,
                                      typeOfDeviceHead?.VendorName ?? adapter.DeviceType?.Name,
                                      typeOfDeviceHead?.VendorDisplayName ?? adapter.DeviceType?.DisplayName,
                                      typeOfDeviceHead?.HeadDeviceAccessPoint ?? $"{adapter.Name}/",
                                      componentTypeDisplayName,
                                      pair.Value));
            }

            _devicesTypes.Clear();
            // Each distinct DeviceType is represented by the first adapter of that type, which
            // supplies the component type, the head vendor and the list of states. Each of those
            // states becomes one filter value.
            _devicesTypes.AddRange(
                statesByComponents
                   .DistinctBy(item => item.Key.DeviceType)
                   .SelectMany(uniqueByType =>
                   {
                       componentTypes.TryGetValue(
                           uniqueByType.Key.Component.ObjectType.Name,
                           uniqueByType.Key.Component.ObjectType.Name,
                           out var componentTypeDisplayName);

                       var typeOfDeviceHead = uniqueByType.Key.ParentName.IsNullOrEmpty()
                                                  ? uniqueByType.Key.DeviceType.Name
                                                  : _devicesHeads
                                                     .FirstOrDefault(x => uniqueByType.Key.Device.Name.StartsWith(x.HeadDeviceAccessPoint))
                                                   ?.VendorName;
                       return uniqueByType.Value.Select(state => new DeviceFilterValue
                       {
                           TypeOfDeviceHead = typeOfDeviceHead,
                           ComponentTypeName = uniqueByType.Key.Component.ObjectType.Name,
                           ComponentTypeDisplayName = componentTypeDisplayName,
                           ModelName = uniqueByType.Key.DeviceType.Name,
                           ModelDisplayName = uniqueByType.Key.DeviceType.DisplayName,
                           StateId = state.Id,
                           StateName = state.Name,
                       });
                   }));

            // I/O items come after the Acfa items, so the unsorted row order is Acfa devices, then
            // camera rays and relays, then common-device rays and relays.
            addIoItems(
                mappedDevices,
                rootsData.SelectMany(data => data.cameras),
                rootsData.SelectMany(data => data.commonDevices));

            _allDevices.Clear();
            _allDevices.AddRange(mappedDevices);

            // Every item is attached and subscribed only after the list is complete.
            // cleanupDevices undoes both steps.
            _allDevices.ForEach(
                device =>
                {
                    device.Attach();
                    device.StatesChanged += device_StatesChanged;
                    device.IconsChanged += device_IconsChanged;
                });

            // The current states are set up after the handlers are attached, so any state change
            // this causes reaches device_StatesChanged.
            await blProvider.SetupCurrentStatesAsync(adapters, _updateToken.Token)
                            .AddTaskExceptionLogging().ConfigureAwait(false);
        }

        /// <summary>
        /// Cameras or common devices with a null inner object are skipped. Null ray or relay
        /// collections count as empty, and a common device without Equipment contributes only its
        /// head.
        /// </summary>
        private void addIoItems(
            List<IEquipmentBoardItem> items,
            IEnumerable<ICameraAdapter> cameras,
            IEnumerable<ICommonDeviceAdapter> commonDevices)
        {
            foreach (var camera in
                     cameras.Where(camera => camera?.Camera != null))
            {
                addIoParentHead(camera);
                var rays = camera.Rays ?? Enumerable.Empty<IRay>();
                var relays = camera.Relays ?? Enumerable.Empty<IRelay>();
                addEnabledIoComponents(items, camera, rays.Cast<IEquipmentComponent>().Concat(relays));
            }

            foreach (var device in
                     commonDevices.Where(device => device?.CommonDevice != null))
            {
                addIoParentHead(device);

                var equipment = device.Equipment;
                if (equipment != null)
                {
                    var rays = equipment.Rays ?? Enumerable.Empty<IRay>();
                    var relays = equipment.Relays ?? Enumerable.Empty<IRelay>();
                    addEnabledIoComponents(
                        items, device, rays.Cast<IEquipmentComponent>().Concat(relays));
                }
            }
        }

        /// <summary>
        /// The vendor comes from IDeviceIdentity when it is non-empty, and falls back to the parent
        /// name otherwise. For example, a parent "Cam7" with no vendor gives the head "Cam7/" with
        /// vendor "Cam7". A head with an existing access point is not added again, so the first
        /// head for that point wins.
        /// </summary>
        private void addIoParentHead(IComponentAdapter parent)
        {
            var vendor = (parent.Identity as IDeviceIdentity)?.Vendor;
            var vendorName = string.IsNullOrEmpty(vendor) ? (parent.Name ?? string.Empty) : vendor;
            var vendorDisplayName = vendorName;
            var accessPoint = (parent.Name ?? string.Empty) + "/";
            if (_devicesHeads.Any(head => head.HeadDeviceAccessPoint == accessPoint))
            {
                return;
            }

            _devicesHeads.Add(new DeviceHead
            {
                NodeName = parent.NodeName ?? string.Empty,
                HeadDeviceAccessPoint = accessPoint,
                VendorName = vendorName,
                VendorDisplayName = vendorDisplayName
            });
        }

        /// <summary>
        /// Only non-null, enabled components become rows. One filter value is added for each
        /// FilterStates entry without removing repeats, and populateFilterBoxes collapses
        /// duplicates with DistinctBy.
        /// </summary>
        private void addEnabledIoComponents(
            List<IEquipmentBoardItem> items,
            IComponentAdapter parent, IEnumerable<IEquipmentComponent> components)
        {
            var ioDevices = components.Where(component => component != null && component.Enabled);
            foreach (var node in ioDevices)
            {
                var item = new IoEquipmentBoardItem(node, parent);
                items.Add(item);
                foreach (var state in item.FilterStates)
                {
                    _devicesTypes.Add(new DeviceFilterValue
                    {
                        TypeOfDeviceHead = item.VendorName,
                        ComponentTypeName = item.ComponentTypeName,
                        ComponentTypeDisplayName = item.ComponentTypeDisplayName,
                        ModelName = item.ModelName,
                        ModelDisplayName = item.ModelDisplayName,
                        StateId = state.Id,
                        StateName = state.Name,
                    });
                }
            }
        }

        /// <summary>
        /// Without a sort column the filtered devices keep their load order. The table is resized
        /// to three columns and one row more than the device count, to allow for the header.
        /// </summary>
        private void updateResultView()
        {
            updateResultViewFilters();
            var results = _allDevices
                         .Where(isFiltersPassed);
            switch (_sortColumn)
            {
                case NAME_COLUMN:
                    results = _sortDescending
                                  ? results.OrderByDescending(device => device.Identity, _componentComparer)
                                  : results.OrderBy(device => device.Identity, _componentComparer);
                    break;
                case STATUS_COLUMN:
                    // The status text is ordered first, with _sortDescending passed to the
                    // ordering. Ties are then broken by identity, in the direction of the last
                    // name sort.
                    results = _lastNameSortDescending
                                  ? results.OrderBy(getStatesNameForOrder, _sortDescending)
                                           .ThenByDescending(device => device.Identity, _componentComparer)
                                  : results.OrderBy(getStatesNameForOrder, _sortDescending)
                                           .ThenBy(device => device.Identity, _componentComparer);
                    break;
            }

            _displayDevices.Clear();
            _displayDevices.AddRange(results);
            _view.SetTableSize(new Int2(3, _displayDevices.Count + 1),
                true);
        }

        /// <summary>
        /// Handlers are removed before Detach, so no event from a device being torn down reaches
        /// the board. Disposing _updateToken cancels a load still running in updateDevicesAsync.
        /// </summary>
        private void cleanupDevices()
        {
            _allDevices.ForEach(device =>
            {
                device.StatesChanged -= device_StatesChanged;
                device.IconsChanged -= device_IconsChanged;
                device.Detach();
            });

            _stateImages.Clear();
            _allDevices.Clear();
            _invalidateDevices = new ConcurrentQueue<IEquipmentBoardItem>();
            _devicesTypes.Clear();
            _devicesHeads.Clear();
            _displayDevices.Clear();
            _updateToken?.Dispose();
        }

        /// <summary>
        /// Adds one predicate for each active filter. The search predicate reads _searchBox.Text on
        /// every call and matches it as a substring of the name, ignoring case in the current
        /// culture. A combo filter is active only when at least one non-null item is selected.
        /// </summary>
        private void updateResultViewFilters()
        {
            var filters = new List<DeviceNodeFilter>();

            if (!string.IsNullOrWhiteSpace(_searchBox.Text))
            {
                filters.Add(new DeviceNodeFilter
                {
                    IsOk = device => getName(device)
                                      .IndexOf(_searchBox.Text, StringComparison.CurrentCultureIgnoreCase) >= 0,
                });
            }

            if (_mapsFilter.SelectedData != null)
            {
                var maps = _mapsFilter.Items.MultipleSelectedData;
                var shouldBeOnMap = true;
                // Only the first selected value decides the mode; when it is a map, the selected
                // maps are passed to IsOnMap.
                if (maps.First() is IMap)
                {
                    // Нужно отобразить все устройства, входящие в выбранные карты
                }
                else if (maps.First() is AnyValue)
                {
                    shouldBeOnMap = true;
                    maps = null;
                }
                else
                {
                    shouldBeOnMap = false;
                    maps = null;
                }

                // The lambda captures maps and shouldBeOnMap as they are after the branch above.
                // With "any map" it checks IsOnMap(null) == true, and with "not on map" it checks
                // IsOnMap(null) == false.
                filters.Add(new DeviceNodeFilter
                {
                    IsOk = device => device.IsOnMap(maps?.OfType<IMap>()) == shouldBeOnMap
                });
            }

            if (_nodesFilter.Items.MultipleSelectedData.Any(data => data != null))
            {
                string[] nodes = _nodesFilter.Items.MultipleSelectedData.OfType<string>().ToArray();
                if (!nodes.Any(data => data == null))
                {
                    filters.Add(new DeviceNodeFilter
                    {
                        IsOk = device => nodes.Contains(device.NodeName),
                    });
                }
            }

            if (_vendorsFilter.Items.MultipleSelectedData.Any(data => data != null))
            {
                string[] vendors = _vendorsFilter.Items.MultipleSelectedData.OfType<string>().ToArray();
                if (!vendors.Any(data => data == null))
                {
                    filters.Add(new DeviceNodeFilter
                    {
                        IsOk = device => device.VendorName.In(vendors),
                    });
                }
            }

            if (_componentTypesFilter.Items.MultipleSelectedData.Any(data => data != null))
            {
                string[] componentTypes = _componentTypesFilter.Items.MultipleSelectedData.OfType<string>().ToArray();
                if (!componentTypes.Any(data => data == null))
                {
                    filters.Add(new DeviceNodeFilter
                    {
                        IsOk = device => componentTypes.Contains(device.ComponentTypeName),
                    });
                }
            }

            if (_typesFilter.Items.MultipleSelectedData.Any(data => data != null))
            {
                string[] types = _typesFilter.Items.MultipleSelectedData.OfType<string>().ToArray();
                if (!types.Any(data => data == null))
                {
                    filters.Add(new DeviceNodeFilter
                    {
                        IsOk = device => types.Contains(device.ModelName),
                    });
                }
            }

            // The state filter keeps the selected data as objects and passes the whole array to
            // HasAnySelectedState, rather than using OfType<string> like the other combos.
            if (_statesFilter.Items.MultipleSelectedData.Any(data => data != null))
            {
                object[] states = _statesFilter.Items.MultipleSelectedData.ToArray();
                if (!states.Any(data => data == null))
                {
                    filters.Add(new DeviceNodeFilter
                    {
                        IsOk = device => device.HasAnySelectedState(states),
                    });
                }
            }

            _filters = filters;
        }

        private bool isFiltersPassed(IEquipmentBoardItem node)
        {
            return _filters.All(filter => filter.IsOk(node));
        }

        /// <summary>
        /// Builds the cascading filter lists. Selections are read before any combo is cleared and
        /// are set again after each rebuild. The combo that raised the update is not rebuilt, and
        /// when the model or state combo raised it, the component type combo is left alone too. For
        /// example, choosing node "N1" limits vendors to heads on N1, and the types array then
        /// holds those heads' vendor names for matching against TypeOfDeviceHead.
        /// </summary>
        private void populateFilterBoxes(
            object sender)
        {
            var selectedNodes = _nodesFilter.Items.MultipleSelectedData.OfType<string>().ToArray();
            var selectedVendors = _vendorsFilter.Items.MultipleSelectedData.OfType<string>().ToArray();
            var selectedComponentTypes = _componentTypesFilter.Items.MultipleSelectedData.OfType<string>().ToArray();
            var selectedTypes = _typesFilter.Items.MultipleSelectedData.OfType<string>().ToArray();
            var selectedStates = _statesFilter.Items.MultipleSelectedData.OfType<string>().ToArray();

            if (sender != _nodesFilter)
            {
                _nodesFilter.Items.Clear();
                _nodesFilter.Items.Add(StringResources.EquipmentPanel_NoFilter, null);

                _devicesHeads
                   .DistinctBy(x => x.NodeName)
                   .OrderBy(x => x.NodeName)
                   .ForEach(node =>
                   {
                       _nodesFilter.Items.Add(new ItemDescription(node.NodeName, node.NodeName)
                       { Checkable = true });
                   });

                _nodesFilter.Items.MultipleSelectedData = selectedNodes;
            }

            if (sender != _vendorsFilter)
            {
                _vendorsFilter.Items.Clear();
                _vendorsFilter.Items.Add(StringResources.EquipmentPanel_NoFilter, null);

                _devicesHeads.Where(x => selectedNodes.IsNullOrEmpty() || x.NodeName.In(selectedNodes))
                             .DistinctBy(x => x.VendorName).OrderBy(x => x.VendorDisplayName)
                             .ForEach(x => _vendorsFilter.Items.Add(new ItemDescription(x.VendorDisplayName, x.VendorName) { Checkable = true }));

                _vendorsFilter.Items.MultipleSelectedData = selectedVendors;
            }

            // Holds the vendor names of heads matching the chosen nodes and vendors. The three
            // lower lists use it only when a node or vendor is selected.
            var types = _devicesHeads.Where(x => (selectedNodes.IsNullOrEmpty() || x.NodeName.In(selectedNodes)) &&
                                                 (selectedVendors.IsNullOrEmpty() || x.VendorName.In(selectedVendors))).Select(x => x.VendorName).ToArray();

            if (sender != _typesFilter && sender != _statesFilter)
            {
                _componentTypesFilter.Items.Clear();
                _componentTypesFilter.Items.Add(StringResources.EquipmentPanel_NoFilter, null);

                _devicesTypes
                    .Where(x =>
                    {
                        return (selectedNodes.IsNullOrEmpty() && selectedVendors.IsNullOrEmpty()) || x.TypeOfDeviceHead.In(types);
                    })
                    .DistinctBy(x => x.ComponentTypeName)
                    .ForEach(x => _componentTypesFilter.Items.Add(new ItemDescription(x.ComponentTypeDisplayName, x.ComponentTypeName) { Checkable = true }));

                _componentTypesFilter.Items.MultipleSelectedData = selectedComponentTypes;
            }

            if (sender != _typesFilter)
            {
                _typesFilter.Items.Clear();
                _typesFilter.Items.Add(StringResources.EquipmentPanel_NoFilter, null);

                _devicesTypes
                   .Where(x =>
                   {
                       return ((selectedNodes.IsNullOrEmpty() && selectedVendors.IsNullOrEmpty()) || x.TypeOfDeviceHead.In(types)) &&
                              (selectedComponentTypes.IsNullOrEmpty() || x.ComponentTypeName.In(selectedComponentTypes));
                   })
                   .DistinctBy(x => x.ModelName)
                   .OrderBy(dType => dType.ModelDisplayName)
                   .ForEach(type => _typesFilter.Items.Add(new ItemDescription(type.ModelDisplayName, type.ModelName) { Checkable = true }));

                _typesFilter.Items.MultipleSelectedData = selectedTypes;
            }

            if (sender != _statesFilter)
            {
                _statesFilter.Items.Clear();
                _statesFilter.Items.Add(StringResources.EquipmentPanel_NoFilter, null);

                _devicesTypes
                    .Where(x =>
                    {
                        return
                            ((selectedNodes.IsNullOrEmpty() && selectedVendors.IsNullOrEmpty()) ||
                             x.TypeOfDeviceHead.In(types)) &&
                            ((selectedComponentTypes.IsNullOrEmpty() || x.ComponentTypeName.In(selectedComponentTypes)) &&
                             (selectedTypes.IsNullOrEmpty() || x.ModelName.In(selectedTypes)));
                    })
                    .DistinctBy(x => x.StateId)
                    .OrderBy(state => state.StateName)
                    .ForEach(state => _statesFilter.Items.Add(new ItemDescription(state.StateName, state.StateId) { Checkable = true }));

                _statesFilter.Items.MultipleSelectedData = selectedStates;
            }
        }

        /// <summary>
        /// Icon changes are ignored while an update is pending, and also for devices that are no
        /// longer loaded.
        /// </summary>
        private void device_IconsChanged(object sender, EventArgs e)
        {
            if (!isUpdating)
            {
                if (sender is IEquipmentBoardItem device && _allDevices.Contains(device))
                {
                    invalidateDevice(device);
                }
            }
        }

        /// <summary>
        /// A visible device that now fails the filters triggers a rebind so its row goes away,
        /// while one that still passes is only redrawn. A device that is not visible, including one
        /// scrolled out of view, triggers a rebind only if it now passes. If it still fails,
        /// nothing happens.
        /// </summary>
        private void device_StatesChanged(object sender, EventArgs e)
        {
            if (sender is IEquipmentBoardItem device && _allDevices.Contains(device))
            {
                var filtersPassed = isFiltersPassed(device);
                if (isDeviceVisible(device, _view.VisibleCells, out _))
                {
                    if (!filtersPassed)
                    {
                        _onDeviceRebindRequired.OnNext(Unit.Default);
                    }
                    else
                    {
                        invalidateDevice(device);
                    }
                }
                else
                {
                    if (filtersPassed)
                    {
                        _onDeviceRebindRequired.OnNext(Unit.Default);
                    }
                }
            }
        }

        private void onViewSizeChanged(object sender, EventArgs e)
        {
            updateHeaders();
        }

        /// <summary>
        /// Hiding the table stops the redraw timer. Showing it starts the timer and asks for a
        /// device reload without repopulating the filter boxes.
        /// </summary>
        private async void view_VisibleChanged(object sender, EventArgs e)
        {
            if (!(sender is TableView view) || !view.IsVisible)
            {
                _timer.Stop();
                return;
            }

            _timer.Start();
            await requestUpdateDevicesAsync(sender, true, false).ConfigureAwait(false);
        }

        private void updateHeaders()
        {
            setHeader(NAME_COLUMN, StringResources.EquipmentPanel_DeviceColumnTitle);
            setHeader(STATUS_COLUMN, StringResources.EquipmentPanel_State);
            setHeader(STATUS_ICONS_COLUMN, "");
        }

        /// <summary>
        /// The width minus 15 px, but at least 200. For example, a view 150 px wide still gives
        /// 200.
        /// </summary>
        private int columnsBaseWidth => Math.Max(_view.Width - 15, 200);

        /// <summary>
        /// The sorted column's header shows its title followed by an up or down arrow. The width
        /// comes from the stored fraction, and every caller in this class keeps the default that
        /// allows resizing.
        /// </summary>
        private void setHeader(int index, string title, bool userCanResize = true)
        {
            object content = title;
            if (index == _sortColumn)
            {
                content = new object[]
                {
                    content,
                    new WidgetResourceImage(_sortDescending ? "Menu.ArrowDown" : "Menu.ArrowUp", false)
                };
            }

            var header = _view.GetHeader(NAME_COLUMN, index);
            header.Content = content;
            header.Width = (int)(_columnWidths[index] * columnsBaseWidth);
            header.UserCanResize = userCanResize;
            _view.SetHeader(NAME_COLUMN, index, header);
        }

        /// <summary>
        /// In edit mode the filters are always shown. When they are hidden, the search box moves to
        /// row 2 and spans all eight columns with wider side margins; otherwise it goes back to row
        /// 1, columns 0 to 3.
        /// </summary>
        private void updateControlsVisibility()
        {
            var filtersVisible = EditMode || !_hideFiltersBox.IsChecked;
            if (filtersVisible)
            {
                (Layout as TableLayout)?.Add(_searchBox, 0, 1, 4, 1);
                _searchBox.Margin = new Padding(2, 0, 0, 0);
            }
            else
            {
                (Layout as TableLayout)?.Add(_searchBox, 0, 2, 8, 1);
                _searchBox.Margin = new Padding(6, 0, 6, 0);
            }

            _nodesFilter.IsVisible = filtersVisible;
            _vendorsFilter.IsVisible = filtersVisible;
            _typesFilter.IsVisible = filtersVisible;
            _componentTypesFilter.IsVisible = filtersVisible;
            _statesFilter.IsVisible = filtersVisible;
            _mapsFilter.IsVisible = filtersVisible;
            _labels.ForEach(label => label.IsVisible = filtersVisible);
            _hideFiltersBox.IsVisible = EditMode;
        }

        /// <summary>
        /// Maps each unit type Name to its DisplayName. A cancelled gRPC call is ignored silently,
        /// and any other error is logged. In both cases the method returns whatever has been
        /// collected, which may be empty. A repeated Name makes Dictionary.Add throw, and the
        /// general catch logs that error.
        /// </summary>
        private async Task<Dictionary<string, string>> getComponentTypesAsync(CancellationToken token)
        {
            var componentTypes = new Dictionary<string, string>();

            var blProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            if (blProvider == null)
            {
                return componentTypes;
            }

            try
            {
                var componentTypesList = await blProvider.GetAcfaUnitTypesAsync(null, token).ConfigureAwait(false);
                if (token.IsCancellationRequested)
                {
                    return componentTypes;
                }

                componentTypesList.
                    ForEach(componentType => componentTypes.Add(componentType.Name, componentType.DisplayName));
            }
            catch (Grpc.Core.RpcException exception) when (exception.StatusCode == Grpc.Core.StatusCode.Cancelled)
            {
            }
            catch (Exception e)
            {
                Log.Error(e, "Cannot get Acfa unit types.");
            }

            return componentTypes;
        }

        /// <summary>
        /// The explicit interface member forwards to the widget's own Padding.
        /// </summary>
        Padding ILayoutItem.Padding
        {
            get => Padding;
            set => Padding = value;
        }
    }
}
