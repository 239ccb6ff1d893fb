/*
 * A WinForms user control that shows discovered IP devices in a virtual list view bound to an
 * observable collection, and passes the user's actions on each row up to its owner as events. The
 * list view asks for row controls through ItemCreating, which uses the injected factory and wires
 * each row to this control's handlers. It fills each row through ItemBind from the collection
 * entry at the row's index, and lookups from data back to a row use that same index. The owner
 * drives the search button, progress bar, filter and archive notice, loads devices with SetDevices
 * and reports add progress through AddDeviceStateChanged and AddDeviceComplete. Starting an
 * auto-detect probe, or any change to a row's data, cancels the previous probe through one shared
 * cancellation field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using Norvivio.Bl.Config;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls;
using DRAREREX.Framework.UI.WinFormControls.CustomProgressBar;
using DRAREREX.Framework.UI.WinFormControls.ListView;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
    public class DiscoveredIpDeviceManager
        : UserControl, IDiscoveredIpDeviceManager
    {

        #region members

        private readonly ILogger Log;
        /// <summary>
        /// Row height in pixels, applied to the list view in the constructor.
        /// </summary>
        private const int DEVICE_VIEW_HEIGHT = 105;

        #region IDiscoveredIpDeviceManager

        public event DataEventHandler<IDiscoveredIpDeviceData> AddRequest;

        public event EventHandler<AddBatchRequestEventArgs> AddBatchRequestToCreateVirtualDevices;

        public event DataEventHandler<IDiscoveredIpDeviceData> RemoveRequest;

        public event DataEventHandler<IDiscoveredIpDeviceData> ViewIpAddressChanged;

        public event DataEventHandler<EDeviceCategory> DeviceCategoryChangeRequested;

        public event EventHandler SearchStarted;

        public event EventHandler OpenArchiveDialogRequested;

        public void ShowNoArchiveInfo(bool show)
        {
            _archiveError.Visible = show;
        }

        /// <summary>
        /// The setter only swaps the button caption between the search and stop strings; it starts
        /// nothing. Clicking the button raises SearchStarted whichever caption is shown.
        /// </summary>
        public bool IsSearchStarted
        {
            get => _isSearchStarted;
            set
            {
                _isSearchStarted = value;
                _searchButton.Text = _isSearchStarted
                    ? StringResources.DiscoveredIpDeviceManager_SearchStop
                    : StringResources.DiscoveredIpDeviceManager_Search;
            }
        }

        public bool SearchButtonEnabled
        {
            get => _searchButton.Enabled;
            set => _searchButton.Enabled = value;
        }

        public IProgressBarWithText ProgressBar => _progressBar;

        public IFoundDeviceFilter DeviceFilter => _foundDeviceFilter;

        public IEnumerable<IDiscoveredIpDeviceData> DeviceData => _deviceData;

        /// <summary>
        /// Returns early when the flag is unchanged. Only rows currently displayed are updated
        /// here; rows bound later read _isArchiveSelectionAvailable in ItemBind.
        /// </summary>
        public void SetArchiveSelectorAvailability(bool isAvailable)
        {
            if (_isArchiveSelectionAvailable == isAvailable) return;

            _isArchiveSelectionAvailable = isAvailable;
            getDisplayDeviceViews()
                .ForEach(view => view.SetArchiveSelectorAvailability(_isArchiveSelectionAvailable));
        }

        public void UpdateArchives()
        {
            getDisplayDeviceViews()
                .ForEach(view => view.UpdateArchiveSelectorView());
        }

        public void SetStyle(IDeviceConfigurationDialogStyle style)
        {
            _archiveError.SetNoArchiveIcon(style.NoArchiveIcon);
            _foundDeviceFilter.FullSupportedCameraIcon = style.FullDiscoveredDeviceIcon;
            _foundDeviceFilter.ManualCameraIcon = style.ManualDiscoveredDeviceIcon;
            _foundDeviceFilter.UnsupportedCameraIcon = style.UnsupportedDiscoveredDeviceIcon;
            _foundDeviceFilter.CSVFileIcon = style.CSVFileIcon;
        }

        public bool Contains(IDiscoveredIpDeviceData data) => _deviceData.Contains(data);

        /// <summary>
        /// Mutates the caller's list: it is sorted with its default comparer, and then the initial
        /// entry is appended, so that entry is always last. The filter gets the count taken before
        /// the append. For example, 3 discovered devices show 3 in the filter, and the collection
        /// holds 4 with the initial entry at index 3.
        /// </summary>
        public void SetDevices(List<IDiscoveredIpDeviceData> discoveredDevices,
            IDiscoveredIpDeviceData initialDeviceData)
        {
            _foundDeviceFilter.SetDeviceCount(discoveredDevices.Count);
            discoveredDevices.Sort();
            discoveredDevices.Add(initialDeviceData);
            // The control is disabled and the list view batched while the collection is cleared
            // and refilled; the finally restores both even if refilling throws.
            Enabled = false;
            _discoveredDevicesListView.BeginUpdate();
            try
            {
                _deviceData.Clear();
                _deviceData.AddRange(discoveredDevices);
            }
            finally
            {
                _discoveredDevicesListView.EndUpdate();
                Enabled = true;
            }
            _foundDeviceFilter.SetFocus();
        }

        /// <summary>
        /// Takes one of two paths depending on whether the data's row is displayed. With a row, the
        /// full result is written and the animation stopped; the data is removed one second later,
        /// unless it is the initial entry or removeDeviceView is false. Without a row, Finish is
        /// forced false and the error fields are cleared only on success, so errorMessage and
        /// fatalError are not stored on failure. In that case removal happens at once through
        /// RemoveViewBy.
        /// </summary>
        public void AddDeviceComplete(
            IDiscoveredIpDeviceData data,
            bool success = true,
            string errorMessage = null,
            bool fatalError = false,
            bool removeDeviceView = true)
        {
            data.AddingState.InProgress = false;
            if (tryGetDeviceView(data, out var deviceView))
            {
                data.AddingState.ErrorMessage = errorMessage;
                data.AddingState.Error = !success;
                data.AddingState.Finish = success;
                data.AddingState.FatalError = fatalError;
                deviceView.StopAnimation();
                deviceView.UpdateArchiveSelectorView();
                if (removeDeviceView && !data.IsInitial)
                {
                    // The 1000 ms delay leaves the finished row visible before its data leaves the
                    // collection. The this-qualifier is needed because the bool parameter shares
                    // the method's name.
                    CallHelper.Delay(1000,
                        () => this.removeDeviceView(data));
                }
            }
            else
            {
                data.AddingState.Finish = false;
                if (success)
                {
                    data.AddingState.ErrorMessage = null;
                    data.AddingState.Error = false;
                    data.AddingState.FatalError = false;
                }
                if (removeDeviceView)
                {
                    RemoveViewBy(data);
                }
            }
        }

        /// <summary>
        /// Resets the adding state of every item, but animates only the row of the first item. An
        /// empty sequence makes First throw. The sequence is enumerated twice.
        /// </summary>
        public void AddDeviceStateChanged(IEnumerable<IDiscoveredIpDeviceData> data, bool finish)
        {
            data.ForEach(d => setIpDeviceState(d, finish));
            if (tryGetDeviceView(data.First(), out var deviceView))
            {
                deviceView.ActivateAnimation();
            }
        }

        public void HighlightDeviceId(IDiscoveredIpDeviceData data)
        {
            if (tryGetDeviceView(data, out var deviceView))
            {
                deviceView.HighlightId();
            }
        }

        public void RemoveViewBy(IDiscoveredIpDeviceData data)
        {
            if (!data.IsInitial)
            {
                removeDeviceView(data);
            }
        }

        #endregion IDiscoveredIpDeviceManager

        private void archiveError_LinkClicked(object sender, EventArgs e)
        {
            CallHelper.Call(OpenArchiveDialogRequested, this);
        }

        /// <summary>
        /// Maps data to its position in _deviceData and asks the list view for the displayed item
        /// at that position. Data missing from the collection gives -1. A null item, or content
        /// that is not a device view, gives false. This works only while list item indices follow
        /// the collection's order, as ItemBind assumes.
        /// </summary>
        private bool tryGetDeviceView(IDiscoveredIpDeviceData data,
            out IDiscoveredIpDeviceView view)
        {
            var index = _deviceData.IndexOf(data);
            view = _discoveredDevicesListView.GetItemInDisplayItems(index)?.Content
                as IDiscoveredIpDeviceView;
            return view != null;
        }

        /// <summary>
        /// Cast throws if any displayed content is not a device view; createDeviceView is where
        /// this control produces content.
        /// </summary>
        private IEnumerable<IDiscoveredIpDeviceView> getDisplayDeviceViews()
        {
            return _discoveredDevicesListView.DisplayItems()
                .Select(item => item.Content)
                .Cast<IDiscoveredIpDeviceView>();
        }

        /// <summary>
        /// The factory sizes the view to the list view's item size. Handlers are attached before
        /// the control is returned, so the list view never holds an unwired row.
        /// </summary>
        private Control createDeviceView()
        {
            var view = _factory.CreateDiscoveredIpDeviceView(_discoveredDevicesListView.ItemSize);
            subscribeTo(view);
            return view.Control;
        }

        /// <summary>
        /// Removes only the data entry; no row control is touched here. The list view's DataSource
        /// is this collection.
        /// </summary>
        private void removeDeviceView(IDiscoveredIpDeviceData data)
        {
            _deviceData.Remove(data);
        }

        private void searchButton_Click(object sender, EventArgs e)
        {
            _foundDeviceFilter.SelectItem(-1);
            CallHelper.Call(SearchStarted, this);
        }

        public void UpdateArchiveSelectorView(IDiscoveredIpDeviceData data)
        {
            if (tryGetDeviceView(data, out var deviceView))
            {
                deviceView.UpdateArchiveSelectorView();
            }
        }

        public void UpdateModelView(IDiscoveredIpDeviceData data)
        {
            if (tryGetDeviceView(data, out var deviceView))
            {
                deviceView.UpdateModelView();
                deviceView.UpdateIpAddressView();
            }
        }

        /// <summary>
        /// Detaches every handler that subscribeTo attaches, including the filter's CSV drag
        /// handlers.
        /// </summary>
        private void unsubscribeFrom(IDiscoveredIpDeviceView view)
        {
            view.AddRequest -= view_AddRequest;
            view.Control.DragDrop -= control_OnDragDrop;
            view.Control.DragEnter -= control_OnDragEnter;
            view.RemoveRequest -= view_RemoveRequest;
            view.ViewDataChanged -= view_ViewDataChanged;
            view.DeviceCategoryChangeRequested -= view_DeviceCategoryChangeRequested;
            view.ViewIpAdressChanged -= view_IpAddressChanged;
            view.AutoDetectRequested -= view_AutoDetectRequested;
            DeviceFilter.CSVDragDrop -= control_OnDragDrop;
            DeviceFilter.CSVDragEnter -= control_OnDragEnter;
        }

        /// <summary>
        /// Detaching first keeps a reused view from getting duplicate handlers. The filter's CSV
        /// handlers are also removed and re-added for each row, so the filter holds one copy of
        /// each however many rows are created.
        /// </summary>
        private void subscribeTo(IDiscoveredIpDeviceView view)
        {
            unsubscribeFrom(view);

            view.AddRequest += view_AddRequest;
            view.Control.DragEnter += control_OnDragEnter;
            view.Control.DragDrop += control_OnDragDrop;
            view.RemoveRequest += view_RemoveRequest;
            view.ViewDataChanged += view_ViewDataChanged;
            view.DeviceCategoryChangeRequested += view_DeviceCategoryChangeRequested;
            view.ViewIpAdressChanged += view_IpAddressChanged;
            view.AutoDetectRequested += view_AutoDetectRequested;
            DeviceFilter.CSVDragDrop += control_OnDragDrop;
            DeviceFilter.CSVDragEnter += control_OnDragEnter;
        }

        /// <summary>
        /// Unlike the other row handlers, the sender here is cast to the device data itself rather
        /// than to the view.
        /// </summary>
        private void view_IpAddressChanged(object sender, EventArgs e)
        {
            var deviceData = (IDiscoveredIpDeviceData)sender;
            CallHelper.Call(this, ViewIpAddressChanged, deviceData);
        }

        /// <summary>
        /// Runs as async void, so every failure must be handled inside. The previous probe's source
        /// is disposed, which cancels its token, before a new one is made. Vendor and address are
        /// copied before the await, so the log names the device that was probed even if the row is
        /// edited meanwhile. The probe string joins address, port, user and password with colons.
        /// Only the first device returned is used.
        /// </summary>
        private async void view_AutoDetectRequested(object sender, EventArgs e)
        {
            var view = (IDiscoveredIpDeviceView)sender;
            var data = view.DeviceData;
            if (data.AutoDetect == null) return;
            _probeDisposable?.Dispose();
            _probeDisposable = new CancellationDisposable();
            var vendor = data.Vendor;
            var ipAddress = data.IpAddress;
            var token = _probeDisposable.Token;
            var url = string.Join(":", data.IpAddress, data.Port, data.User, data.Password);
            try
            {
                view.ProbeInProgress = true;
                var devices = await data.AutoDetect.Probe(url, data.Vendor, token);
                var device = devices.FirstOrDefault();
                if (device != null)
                {
                    // Picks the entry in data.Devices whose Model matches the probed model; if
                    // none matches, Device becomes null.
                    data.Device = data.Devices.FirstOrDefault(d => d.Model == device.Model);
                    data.Firmware = device.FirmwareVersion;
                    view.UpdateModelView();
                }
            }
            catch (Exception ex)
            {
                // Cancellation by a newer probe or a data change is expected, so only failures of
                // a probe that was not cancelled are logged.
                if (!token.IsCancellationRequested)
                {
                    Log.Error(ex, $"Autodetect for {vendor} {ipAddress} failed.");
                }
            }
            finally
            {
                // Runs on success, failure and cancellation alike, so the row never stays in the
                // probing state.
                view.ProbeInProgress = false;
            }
        }

        private void view_AddRequest(object sender, EventArgs e)
        {
            var data = ((IDiscoveredIpDeviceView)sender).DeviceData;
            CallHelper.Call(this, AddRequest, data);
        }

        /// <summary>
        /// The data leaves the collection before the owner is told, so handlers of RemoveRequest
        /// see the list without it.
        /// </summary>
        private void view_RemoveRequest(object sender, EventArgs e)
        {
            var view = (IDiscoveredIpDeviceView)sender;
            removeDeviceView(view.DeviceData);
            CallHelper.Call(this, RemoveRequest, view.DeviceData);
        }

        private void view_DeviceCategoryChangeRequested(object sender,
            DataEventArgs<EDeviceCategory> e)
        {
            CallHelper.Call(this, DeviceCategoryChangeRequested, e.Data);
        }

        /// <summary>
        /// Edited data makes a running probe stale, so it is cancelled. The field is set to null so
        /// the next probe starts from a fresh source. The row's model, address, archive selector
        /// and background are then redrawn.
        /// </summary>
        private void view_ViewDataChanged(object sender, EventArgs e)
        {
            _probeDisposable?.Dispose();
            _probeDisposable = null;
            var view = (IDiscoveredIpDeviceView)sender;
            view.UpdateModelView();
            view.UpdateIpAddressView();
            view.UpdateArchiveSelectorView();
            view.SetBackground();
        }

        /// <summary>
        /// The list view asks for new row content here; each new row comes from createDeviceView.
        /// </summary>
        private void discoveredDevicesListView_ItemCreating(object sender,
            VirtualListViewItemCreatingEventArgs e)
        {
            e.Content = createDeviceView();
        }

        /// <summary>
        /// Indices outside the collection are ignored. Only the concrete DiscoveredIpDeviceView
        /// type is bound. A header is shown only for the initial entry, and that entry's header
        /// size also sets the list view's header height.
        /// </summary>
        private void discoveredDevicesListView_ItemBind(object sender,
            VirtualListViewItemBindEventArgs e)
        {
            if (e.Item.ItemIndex < 0 || e.Item.ItemIndex >= _deviceData.Count) return;
            if (e.Item.Content is DiscoveredIpDeviceView view)
            {
                var data = _deviceData[e.Item.ItemIndex];
                view.SetDeviceData(data, _isArchiveSelectionAvailable, e.Editable);
                e.Item.ItemHeaderVisible = view.DeviceData.IsInitial;
                e.Item.ItemHeaderSize = view.HeaderSize;
                if (view.DeviceData.IsInitial)
                {
                    _discoveredDevicesListView.ItemHeaderHeight = view.HeaderSize;
                }
            }
        }

        #region helpers

        /// <summary>
        /// With finish true, InProgress becomes false and Finish true; with false the reverse. Both
        /// cases clear every error field.
        /// </summary>
        private void setIpDeviceState(IDiscoveredIpDeviceData ipDeviceData, bool finish)
        {
            ipDeviceData.AddingState.InProgress = !finish;
            ipDeviceData.AddingState.Finish = finish;
            ipDeviceData.AddingState.ErrorMessage = null;
            ipDeviceData.AddingState.Error = false;
            ipDeviceData.AddingState.FatalError = false;
        }

        #region support videos

        /// <summary>
        /// Uses the same test as the drop handler, so the cursor shows Copy only for drops that
        /// would be acted on.
        /// </summary>
        private void control_OnDragEnter(object sender, DragEventArgs args)
        {
            args.Effect = tryGetDropPaths(args, out _)
                ? DragDropEffects.Copy
                : DragDropEffects.None;
        }

        /// <summary>
        /// Accepts two shapes of drop. If every entry is a directory, it yields the folders found
        /// beneath them that hold video or CSV files, and fails if none do. Otherwise it accepts
        /// exactly one file with a video or CSV extension. Mixing a folder with a file, or dropping
        /// two files, returns false.
        /// </summary>
        private bool tryGetDropPaths(DragEventArgs args, out IEnumerable<string> paths)
        {
            paths = Enumerable.Empty<string>();
            if (!(args.Data.GetData(DataFormats.FileDrop) is string[] dropFiles) ||
                dropFiles.Length == 0) return false;
            if (dropFiles.All(Directory.Exists))
            {
                var folders = getAllFolders(dropFiles);
                if (folders.Any())
                {
                    paths = folders;
                    return true;
                }
            }
            else if (dropFiles.Length == 1 && isVideoOrCSVFile(dropFiles[0]))
            {
                paths = dropFiles;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The device data comes from the sender when it is a row view; drops on the filter come
        /// through the same handler.
        /// </summary>
        private void control_OnDragDrop(object sender, DragEventArgs args)
        {
            if (!tryGetDropPaths(args, out var paths)) return;
            AddBatchRequestEventArgs eventArgs = null;
            var deviceData = sender.As<IDiscoveredIpDeviceView>()?.DeviceData;
            // The CSV branch uses a case-sensitive substring test. A single file named "list.CSV"
            // passes the drop test but not this one, so it goes to the count dialog.
            if (paths.Count() == 1 && paths.First().Contains(".csv"))
            {
                eventArgs = new AddBatchRequestEventArgs
                {
                    Count = 1,
                    Paths = paths.ToArray(),
                    DeviceData = deviceData
                };
            }
            else
            {
                // The dialog starts with the number of paths, and the user may change it. Anything
                // but OK leaves eventArgs null, so no request is raised.
                using (var form = new InputForm { Count = paths.Count() })
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        eventArgs = new AddBatchRequestEventArgs
                        {
                            Count = form.Count,
                            Paths = paths.ToArray(),
                            DeviceData = deviceData,
                        };
                    }
                }
            }
            if (eventArgs != null)
            {
                CallHelper.Call(AddBatchRequestToCreateVirtualDevices, this, eventArgs);
            }
        }

        /// <summary>
        /// Each path is first reduced to a directory: a directory stays as it is and a file becomes
        /// its parent. Each directory is then searched recursively, and the directory of every
        /// video or CSV file found is collected. The HashSet keeps each directory once however many
        /// matching files it holds.
        /// </summary>
        private static string[] getAllFolders(string[] paths)
        {
            var files = new List<string>();
            foreach (var path in paths)
            {
                var attr = File.GetAttributes(path);
                // detect whether its a directory or file
                files.Add((attr & FileAttributes.Directory) != 0
                    ? path
                    : Path.GetDirectoryName(path));
            }
            var folders = new HashSet<string>();
            foreach (var file in files)
            {
                var allVideos = Directory.GetFiles(file, "*.*", SearchOption.AllDirectories);
                foreach (var video in allVideos)
                {
                    if (isVideoOrCSVFile(video))
                    {
                        folders.Add(PathUtility.GetDirectoryName(video, false));
                    }
                }
            }
            return folders.ToArray();
        }

        /// <summary>
        /// The extension match ignores case, so "CLIP.MP4" and "clip.mp4" both pass.
        /// </summary>
        private static bool isVideoOrCSVFile(string file)
        {
            return file.EndsWith(".avi", StringComparison.OrdinalIgnoreCase) ||
                file.EndsWith(".mkv", StringComparison.OrdinalIgnoreCase) ||
                file.EndsWith(".mp4", StringComparison.OrdinalIgnoreCase) ||
                file.EndsWith(".csv", StringComparison.OrdinalIgnoreCase);
        }

        #endregion support videos

        #endregion helpers

        #endregion members

        #region properties

        private bool _isSearchStarted;
        private readonly IUIControlsFactory _factory;
        private readonly ObservableCollection<IDiscoveredIpDeviceData> _deviceData
            = new ObservableCollection<IDiscoveredIpDeviceData>();
        /// <summary>
        /// Starts true; SetArchiveSelectorAvailability changes it, and ItemBind passes it to each
        /// row it binds.
        /// </summary>
        private bool _isArchiveSelectionAvailable = true;
        /// <summary>
        /// Source for the current auto-detect probe, or null when none has been started since the
        /// last data change.
        /// </summary>
        private CancellationDisposable _probeDisposable;

        #endregion properties

        #region constructor

        /// <summary>
        /// InitializeComponent runs first, because every later line uses the controls it creates.
        /// The bind and create handlers are attached before DataSource is assigned last. The
        /// localized search caption replaces the placeholder text set by the layout code.
        /// </summary>
        public DiscoveredIpDeviceManager(IUIControlsFactory factory)
        {
            Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);
            _factory = Guard.ArgumentNotNull(factory, nameof(factory));
            InitializeComponent();

            _discoveredDevicesListView.ItemHeight = DEVICE_VIEW_HEIGHT;
            _discoveredDevicesListView.ItemBind += discoveredDevicesListView_ItemBind;
            _discoveredDevicesListView.ItemCreating += discoveredDevicesListView_ItemCreating;
            _groupBoxWithHeader.Text = StringResources.DeviceConfigurationController_SearchObject_Title;
            _groupBoxWithHeader.SetControlToContainer(_groupBoxCameras);
            _archiveError.Dock = DockStyle.Right;
            // The archive notice is docked right inside the header, and brought to front so it
            // stays over the header's other content.
            _groupBoxWithHeader.AddHeaderControlToContainer(_archiveError);
            _archiveError.BringToFront();
            _archiveError.LinkClicked += archiveError_LinkClicked;
            _searchButton.Text = StringResources.DiscoveredIpDeviceManager_Search;
            _discoveredDevicesListView.DataSource = _deviceData;
        }

        #endregion constructor

        #region designer

        private IContainer components;
        private GroupBoxWithHeader _groupBoxWithHeader;
        private UserControl _groupBoxCameras;
        private ArchiveError _archiveError;
        private FoundDeviceFilter _foundDeviceFilter;
        private System.Windows.Forms.Button _searchButton;
        private ProgressBarWithText _progressBar;
        private NonFlickerPanel _progressPanel;
        private VirtualListView _discoveredDevicesListView;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child tree: the progress panel, which holds the search button and progress
        /// bar, is docked at the top together with the filter, and the list view fills the rest of
        /// the camera panel. The constructor then places that panel in the header group box. The
        /// header and button texts set here are replaced with localized strings in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            _groupBoxWithHeader = new GroupBoxWithHeader();
            _groupBoxCameras = new UserControl();
            _progressBar = new ProgressBarWithText();
            _searchButton = new System.Windows.Forms.Button();
            _foundDeviceFilter = new FoundDeviceFilter();
            _archiveError = new ArchiveError();
            _progressPanel = new NonFlickerPanel(1);
            _discoveredDevicesListView = new VirtualListView();
            _groupBoxCameras.SuspendLayout();
            SuspendLayout();

            // _groupBoxWithHeader
            _groupBoxWithHeader.BorderStyle = BorderStyle.FixedSingle;
            _groupBoxWithHeader.Dock = DockStyle.Fill;
            _groupBoxWithHeader.HeaderText = "Search";
            _groupBoxWithHeader.HeaderTextFont = FontFactory.MakeShortSpaceFont(8.25f, FontStyle.Regular, GraphicsUnit.Point, 1);
            _groupBoxWithHeader.Location = new Point(0, 0);
            _groupBoxWithHeader.Margin = new Padding(0);
            _groupBoxWithHeader.Name = "_groupBoxWithHeader";
            _groupBoxWithHeader.Size = new Size(831, 665);
            _groupBoxWithHeader.MinimumSize = new Size(831, 0);
            _groupBoxWithHeader.TabIndex = 1;
            _groupBoxWithHeader.TabStop = false;
            _groupBoxWithHeader.InnerPanel.Location = new Point(0, 0);
            _groupBoxWithHeader.InnerPanel.Name = "InnerPanel";
            _groupBoxWithHeader.InnerPanel.Size = new Size(200, 100);
            _groupBoxWithHeader.InnerPanel.TabIndex = 0;

            // _groupBoxCameras
            _groupBoxCameras.Controls.Add(_discoveredDevicesListView);
            _groupBoxCameras.Controls.Add(_foundDeviceFilter);
            _groupBoxCameras.Controls.Add(_progressPanel);
            _groupBoxCameras.Dock = DockStyle.Fill;
            _groupBoxCameras.Name = "_groupBoxCameras";
            _groupBoxCameras.TabIndex = 1;
            _groupBoxCameras.TabStop = false;
            _groupBoxCameras.Padding = new Padding(10, 10, 0, 0);
            _groupBoxCameras.BackColor = OemUiTuning.ControlBackColor;

            // _progressPanel
            _progressPanel.Dock = DockStyle.Top;
            _progressPanel.Size = new Size(600, 27);
            _progressPanel.Controls.Add(_progressBar);
            _progressPanel.Controls.Add(_searchButton);

            // _progressBar
            _progressBar.FillGradient = true;
            _progressBar.ForeColor = OemUiTuning.PanelBackColor;
            _progressBar.Name = "_progressBar";
            _progressBar.ProgressValue = 0;
            _progressBar.Location = new Point(146, 2);
            _progressBar.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _progressBar.Size = new Size(431, 23);
            _progressBar.TabIndex = 4;

            // _searchButton
            _searchButton.Font = FontFactory.MakeShortSpaceFont(8.25f, FontStyle.Regular, GraphicsUnit.Point, 1);
            _searchButton.Name = "_searchButton";
            _searchButton.Size = new Size(140, 27);
            _searchButton.TabIndex = 3;
            _searchButton.Text = "<Search>";
            _searchButton.UseVisualStyleBackColor = false;
            _searchButton.Click += searchButton_Click;

            // _archiveError
            _archiveError.Location = new Point(100, 0);
            _archiveError.Name = "_archiveError";
            _archiveError.Size = new Size(300, 23);
            _archiveError.TabIndex = 2;
            _archiveError.Visible = false;

            // _foundDeviceFilter
            _foundDeviceFilter.FullSupportedCameraIcon = null;
            _foundDeviceFilter.Location = new Point(5, 38);
            _foundDeviceFilter.Margin = new Padding(0, 0, 0, 3);
            _foundDeviceFilter.Name = "_foundDeviceFilter";
            _foundDeviceFilter.TabIndex = 2;
            _foundDeviceFilter.UnsupportedCameraIcon = null;
            _foundDeviceFilter.Dock = DockStyle.Top;
            _foundDeviceFilter.CSVFileIcon = null;

            // _discoveredDevicesListView
            _discoveredDevicesListView.Margin = new Padding(0, 3, 0, 0);
            _discoveredDevicesListView.Dock = DockStyle.Fill;

            // DiscoveredIpDeviceManager
            Controls.Add(_groupBoxWithHeader);
            DoubleBuffered = true;
            Name = "DiscoveredIpDeviceManager";
            Size = new Size(880, 665);
            AutoScrollMinSize = new Size(880, 313);
            _groupBoxCameras.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion designer
    }
}
