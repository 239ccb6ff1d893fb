/*
 * Routes requests to show cameras, camera groups, maps, bookmarks and saved layouts onto a
 * monitor. Requests come from the public overrides and from events raised by two watchers created
 * in the constructor. The camera, group, dynamic-layout and saved-layout paths each resolve a
 * Monitor through the desktop layout controller and refuse while layouts or immersion are being
 * edited or the layout menu is open. They then record the monitor's current layout in the top
 * panel's previous-layout table, select the new layout, and adjust that monitor's own controller
 * (selected channel, zoom, archive, map). That table is shared state: rememberPreviousLayoutState
 * writes it, while restoreLayoutInternal and OpenPreviousLayoutAsync read it and take entries out.
 * Some paths clear it first, so only the latest entry remains.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using Norvivio.Bl.Bookmarks;

using DynamicData;

using DRAREREX.Application.Common.FormExtenders;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    using Monitor = DRAREREX.BusinessLayer.Contracts.LogicalObjects.Monitor;

    /// <summary>
    /// Sealed switcher that turns open and restore requests into layout selections on local
    /// monitors, remembering what each monitor showed before so it can be restored.
    /// </summary>
    public sealed class LayoutSwitcher : BaseLayoutSwitcher
    {
        private readonly IDesktopLayoutController _desktopLayoutController;
        private readonly ISystemMonitorController _systemMonitor;
        /// <summary>
        /// Injected controller used for the global checks of editing mode and immersion; the
        /// per-monitor controllers that receive layouts come from getMonitorController instead.
        /// </summary>
        private readonly IMonitorController _monitorController;
        /// <summary>
        /// Picks the layout for a single camera when neither the current nor the remembered layout
        /// already contains it.
        /// </summary>
        private readonly ILayoutForCameraStrategy _layoutStrategy;
        /// <summary>
        /// Gives access to the previous-layout table, the layout selector and the top tabbed
        /// toolbar, all of which this class reads or changes.
        /// </summary>
        private readonly FormExtenders.TopPanelExtender _topPanelExtender;
        /// <summary>
        /// Watchers whose open-camera, open-group and open-map events are routed into the same
        /// private paths that the public methods use; they are unsubscribed and disposed in
        /// OnDispose.
        /// </summary>
        private readonly IList<BaseLayoutSwitcherWatcher> _watchers = new List<BaseLayoutSwitcherWatcher>();

        public LayoutSwitcher(
            ISystemMonitorController systemMonitor,
            IDesktopLayoutController desktopLayoutController,
            IMonitorController monitorController,
            ILayoutForCameraStrategy layoutStrategy,
            FormExtenders.TopPanelExtender topPanelExtender,
            IBusinessLayerProvider blProvider)
            : base(blProvider)
        {
            _systemMonitor = systemMonitor;
            _desktopLayoutController = desktopLayoutController;
            // Only these three dependencies are checked for null here; the other two are stored as
            // given.
            _monitorController = monitorController.ArgumentNotNull(nameof(monitorController));
            _layoutStrategy = layoutStrategy.ArgumentNotNull(nameof(layoutStrategy));
            _topPanelExtender = topPanelExtender.ArgumentNotNull(nameof(topPanelExtender));

            // The journal watcher receives the top panel extender and the auto-rule watcher
            // receives the business layer and the injected monitor controller; both feed requests
            // back through the handlers wired below.
            _watchers.Add(new SystemJournalWatcher(topPanelExtender));
            _watchers.Add(new AutoRuleWatcher(blProvider, _monitorController));

            foreach(var watcher in _watchers)
            {
                watcher.OpenCameraRequested += watcher_OpenCameraRequested;
                watcher.OpenCameraGroupRequested += watcher_OpenCameraGroupRequested;
                watcher.OpenMapRequested += watcher_OpenMapRequested;
            }
        }

        public override bool OpenAlarmReview(IFullBoardSettings alarmBoardSettings, ICameraAdapter camera, string displayId)
        {
            // The business layer builds the alarm review layout for this board and camera, and it
            // is opened as a dynamic layout without marking the bookmark list as open.
            ILayout layout = BlProvider.LayoutManager.GetAlarmReviewLayout(alarmBoardSettings, camera);
            return openDynamicLayout(displayId, layout, false, out _);
        }

        public override async Task<bool> OpenPreviousLayoutAsync(DateTime archivePosition)
        {
            // The monitor is resolved for a null display id; if none is found nothing is restored.
            if (!_desktopLayoutController.TryGetMonitor((string)null, out var monitor)) return false;
            // Entries are looked up by monitor.Index, so a layout remembered for another monitor
            // is not used here.
            if (_topPanelExtender.AutoLayoutPanel.PreviousLayoutsData.TryGetValue(monitor.Index, out var prevLayoutData))
            {
                var layout = prevLayoutData.Layout;
                // A remembered search layout is stored with a null Layout, so that case returns
                // false without opening anything.
                if (layout != null && await openLayoutInternalAsync(layout, monitor, archivePosition))
                {
                    // The bookmark list is reopened only after the layout switch succeeded,
                    // matching the flag recorded when the bookmark layout replaced it.
                    if (prevLayoutData.BookmarkListOpened)
                        getMonitorController(monitor)?.ShowBookmarkListView(true);
                    return true;
                }
            }
            return false;
        }

        public override void OpenPreviousLayout()
        {
            // Hands the request to the auto layout panel, unlike OpenPreviousLayoutAsync, which
            // restores the layout here.
            _topPanelExtender.AutoLayoutPanel.OpenPreviousLayout();
        }

        public override bool OpenCamera(
            ICameraAdapter camera,
            string displayId = null,
            OpenCameraViewMode? viewMode = null,
            DateTime? archivePosition = null,
            string query = null)
        {
            // A null camera or an unknown display fails before any editing-mode or access check.
            if (camera == null || !_desktopLayoutController.TryGetMonitor(displayId, out var monitor)) return false;

            // Public calls never force the layouts tab open; only watcher requests can set
            // ensureLayoutTabOpened.
            return openCameraInternal(camera, monitor, viewMode, archivePosition, query, ensureLayoutTabOpened: false);
        }

        public override bool OpenGroup(string group, string displayId = null, OpenCameraViewMode? viewMode = default, DateTime? archivePosition = null)
        {
            // Only the empty string is rejected here; a null group is passed on to the search.
            if (group == string.Empty || !_desktopLayoutController.TryGetMonitor(displayId, out var monitor)) return false;

            return openLayoutWithCameraGroup(monitor, group, viewMode, archivePosition);
        }

        public override bool OpenMap(Monitor monitor, string mapIdOrName, Tuple<PointF, uint> position)
        {
            // The map manager is taken from the service locator on each call rather than injected.
            var mapManager = ServiceLocator.GetInstance<IMapManager>();

            // Text that parses as a Guid is matched by map id only, and anything else by exact
            // name; the first match wins.
            var map = Guid.TryParse(mapIdOrName, out var mapId)
                ? mapManager.MapCollection.Maps.FirstOrDefault(m => m.Id == mapId)
                : mapManager.MapCollection.Maps.FirstOrDefault(m => m.Name == mapIdOrName);

            if (map == null) return false;

            // An empty temporary layout that shows only the chosen map full screen.
            var layout = BlProvider.LayoutManager.CreateLayout(new ICameraAdapter[0]);
            layout.MapId = map.Id;
            layout.MapViewMode = MapViewMode.Fullscreen;
            layout.IsTemporary = true;

            // Item2 is cast to int for the zoom and Item1 becomes the map position; the map object
            // itself is changed before the layout is selected.
            if(position != null)
            {
                map.Zoom = (int)position.Item2;
                map.Position = position.Item1;
            }

            // This path does not check editing mode or remember the previous layout.
            if (_desktopLayoutController.SelectLocalMonitor(monitor, layout, false))
            {
                // After selection the monitor's form controller reloads the map with
                // ForceMapReload set and applies the arrangement stored in the layout.
                AdditionalFormCreator.GetFormController(monitor.ScreenId).UpdateMap(false, new SetMapOptions() { ForceMapReload = true, ApplyArrangementFromLayout = true });
                return true;
            }

            return false;
        }

        public override async Task<bool> OpenLayoutAsync(ILayout layout, string displayId = null, DateTime? archivePosition = null)
        {
            // success stays false when no monitor matches displayId, and then the layout is never
            // opened.
            bool success = _desktopLayoutController.TryGetMonitor(displayId, out var monitor);
            if (success)
                success = await openLayoutInternalAsync(layout, monitor, archivePosition);

            return success;
        }

        public override async Task<bool> OpenLayoutAsync(Guid layoutGuid, int monitorNumber = 0, string domainName = null)
        {
            // The domain is switched before the layout lookup. A null or empty domainName keeps
            // the current domain, and an unknown domain returns false before anything changes.
            if (!string.IsNullOrEmpty(domainName))
            {
                var domain = BlProvider.RootCollection.GetRoot(domainName);
                if (domain == null) return false;
                await BlProvider.LayoutManager.SetCurrentDomainAsync(domain);
            }

            // Unknown layout Guids fail before the monitor is resolved.
            if (!BlProvider.LayoutManager.ContainsLayout(layoutGuid)) return false;

            var layout = BlProvider.LayoutManager.GetLayout(layoutGuid);

            if (!_desktopLayoutController.TryGetMonitor(monitorNumber, out var monitor)) return false;

            return await openLayoutInternalAsync(layout, monitor, null);
        }

        public override void RestoreLayout(int monitorNumber)
        {
            // Zero is turned into the real Index of the monitor that TryGetMonitor returns for it,
            // because remembered entries are not looked up under 0.
            if(monitorNumber == 0)
            {
                if(!_desktopLayoutController.TryGetMonitor(monitorNumber, out var monitor)) return;

                monitorNumber = monitor.Index;
            }

            // A null layout makes restoreLayoutInternal use the layout remembered for that
            // monitor.
            restoreLayoutInternal(null, monitorNumber);
        }

        public override async Task<bool> EnterImmersionForCameraAsync(string cameraName, string domainName, int monitorNumber)
        {
            // A camera name that parses as a Guid is taken to be a group id and refused.
            if (Guid.TryParse(cameraName, out var _))
            {
                Log.Warn("Immersion mode is not supported for camera groups.");
                return false;
            }

            // The camera is resolved by name within the given domain before the monitor, so a
            // missing camera fails even when the monitor exists.
            var camera = await BlProvider.GetCameraAdapterAsync(cameraName, domainName);
            if (camera == null)
            {
                Log.Warn($"Camera with id '{cameraName}' not found.");
                return false;
            }

            if (!_desktopLayoutController.TryGetMonitor(monitorNumber, out var monitor)) return false;
            var monitorController = getMonitorController(monitor);
            if (monitorController == null) return false;

            // Immersion is entered on the camera's resolved Name, not on the text the caller
            // passed.
            monitorController.VideoMonitorView.EnterImmersionForCamera(camera.Name);

            return true;
        }

        public override void SetSlideShow(bool isStart, int monitorNumber, int slideshowNumber)
        {
            // A monitor number of zero changes the paging state of whatever monitor is current,
            // without selecting any monitor.
            if (monitorNumber != 0)
            {
                if (!_desktopLayoutController.TryGetMonitor(monitorNumber, out var monitor, out var isActive)) return;

                // Stopping a slideshow on an inactive monitor does nothing, while starting one on
                // it is allowed.
                if (!isStart && !isActive)
                {
                    return;
                }

                // The active main monitor and its index are read first, so focus can go back to it
                // after the target monitor is switched.
                var activeMonitor = _desktopLayoutController.GetActiveMainMonitor(out int activeMonitorIndex);
                // The target monitor is selected with the slideshow number so that
                // SetLayoutPagingState applies to it; if selection fails, neither paging nor focus
                // is changed.
                if (!_desktopLayoutController.SelectLocalMonitor(monitor, null, true, slideshowNumber)) return;

                _desktopLayoutController.SetLayoutPagingState(slideshowNumber);

                // Reselects the monitor that was active before, passing its saved index as the
                // last argument.
                if(activeMonitor != null)
                    _desktopLayoutController.SelectLocalMonitor(activeMonitor, null, true, activeMonitorIndex);
            }
            else
            {
                _desktopLayoutController.SetLayoutPagingState(slideshowNumber);
            }
        }

        public override async Task<bool> OpenLayoutForBookmarkAsync(Bookmark bookmark, IEnumerable<ICameraAdapter> cameras, string displayId, DateTime? archivePosition = null)
        {
            // Builds a temporary layout from exactly the given cameras, so
            // rememberPreviousLayoutState will not later store it as a previous layout.
            var layout = BlProvider.LayoutManager.CreateLayout(cameras);
            layout.IsTemporary = true;
            // Passes true so the remembered state records that the bookmark list was open;
            // OpenPreviousLayoutAsync uses that to reopen it.
            if (openDynamicLayout(displayId, layout, true, out var monitorController))
            {
                // When selection succeeded but no controller exists for the screen, the method
                // still returns true without moving to the archive.
                if (monitorController != null)
                    await monitorController.SwitchAllCamerasToArchiveAsync(bookmark.LocalTimeRange.Begin);
                return true;
            }

            return false;
        }

        public override bool OpenCameraFromMap(ICameraAdapter camera, MapArrangement mapArrangement, bool mapFullScreen)
        {
            // Wraps the single camera in an array so both overloads share one path.
            return OpenCameraFromMap(new[] {camera}, mapArrangement, mapFullScreen);
        }

        public override bool OpenCameraFromMap(IReadOnlyCollection<ICameraAdapter> cameras, MapArrangement mapArrangement, bool mapFullScreen)
        {
            // An empty display id is used to find the monitor; null or empty camera lists fail
            // immediately.
            if(cameras.IsNullOrEmpty() || !_desktopLayoutController.TryGetMonitor(string.Empty, out var monitor)) return false;

            // Unlike openCameraInternal, this path does not check access to the layouts tab.
            if (_monitorController.IsLayoutOrImmersionEditingMode || _topPanelExtender.LayoutSelectorController.IsLayoutMenuVisible) return false;

            var monitorController = getMonitorController(monitor);
            var previous = monitorController?.CurrentLayout;
            // Several cameras get a layout built from all of them; a single camera gets the
            // strategy's layout for it.
            var layout = cameras.Count > 1 ? BlProvider.LayoutManager.CreateLayout(cameras) : _layoutStrategy.GetSuitableLayout(cameras.First());

            // MapPrimary is used for a full-screen map; otherwise the cells lead and the caller's
            // map arrangement is applied.
            if (mapFullScreen)
            {
                layout.MapViewMode = MapViewMode.MapPrimary;
            }
            else
            {
                layout.MapViewMode = MapViewMode.CellPrimary;
                layout.MapArrangement = mapArrangement;
            }

            // The state is remembered only when the monitor has a controller with a current layout.
            if(monitor.IsActive && monitorController != null && previous != null && !previous.IsTemporary && previous != layout)
            {
                // The table is cleared before remembering, so it holds only this monitor's entry
                // afterwards; zoom is remembered but no bookmark list.
                _topPanelExtender.AutoLayoutPanel.PreviousLayoutsData.Clear();
                rememberPreviousLayoutState(monitorController, false, true);
            }

            // -1 is passed as the last argument, as in openCameraInternal.
            if (!_desktopLayoutController.SelectLocalMonitor(monitor, layout, false, -1)) return false;

            // Fetched again because the selection can give the monitor a controller it lacked
            // before; the first camera becomes the selected channel.
            monitorController = getMonitorController(monitor);
            monitorController.SetSelectedChannelFor(cameras.First());

            return true;
        }

        protected override void OnDispose()
        {
            // Unsubscribes each handler before disposing the watcher, so a watcher cannot call
            // back into a disposed switcher.
            foreach(var watcher in _watchers)
            {
                watcher.OpenCameraRequested -= watcher_OpenCameraRequested;
                watcher.OpenCameraGroupRequested -= watcher_OpenCameraGroupRequested;
                watcher.OpenMapRequested -= watcher_OpenMapRequested;
                watcher.Dispose();
            }
        }

        protected override bool TryGetMonitorController(
            IMonitorForm owner,
            string displayId,
            IEnumerable<(ICameraAdapter, EquipmentInfo)> camerasInfo,
            out IMonitorController monitorController)
        {
            // The business layer builds a search layout from the camera and equipment pairs, and
            // it opens like any other dynamic layout.
            var layout = BlProvider.LayoutManager.GetSearchLayout(camerasInfo, out _);
            return openDynamicLayout(displayId, layout, false, out monitorController);
        }

        /// <summary>
        /// Opens an unsaved layout on the monitor for displayId. monitorController is null whenever
        /// it returns false before selection, and it is refreshed after a successful selection.
        /// </summary>
        private bool openDynamicLayout(string displayId, ILayout layout, bool bookmarkListOpened, out IMonitorController monitorController)
        {
            monitorController = null;
            if (!_desktopLayoutController.TryGetMonitor(displayId, out var monitor)) return false;
            if (_monitorController.IsLayoutOrImmersionEditingMode || _topPanelExtender.LayoutSelectorController.IsLayoutMenuVisible)
            {
                Log.Info("Open dynamic layout request rejected: monitor in editing mode.");
                return false;
            }
            monitorController = getMonitorController(monitor);
            // Only the active monitor's state is remembered; the table is cleared first so this
            // becomes its only entry. The zoom step itself is not kept.
            if (monitor.IsActive && monitorController != null)
            {
                _topPanelExtender.AutoLayoutPanel.PreviousLayoutsData.Clear();
                rememberPreviousLayoutState(monitorController, bookmarkListOpened, false);
            }

            // If selection fails, monitorController keeps the controller read before selection.
            var selected = _desktopLayoutController.SelectLocalMonitor(monitor, layout, false);
            if (selected) monitorController = getMonitorController(monitor);
            return selected;
        }

        private bool openCameraInternal(
            ICameraAdapter camera,
            Monitor monitor,
            OpenCameraViewMode? viewMode,
            DateTime? archivePosition,
            string query = null,
            bool ensureLayoutTabOpened = false)
        {
            // Access to the layouts tab is checked before editing mode, so a user without it is
            // refused even when nothing is being edited.
            if (!CheckAccessForLayoutsTab())
            {
                Log.Info("Open camera request rejected: no access rights to layouts tab.");
                return false;
            }

            if(_monitorController.IsLayoutOrImmersionEditingMode || _topPanelExtender.LayoutSelectorController.IsLayoutMenuVisible)
            {
                Log.Info("Open camera request rejected: monitor in editing mode.");
                return false;
            }

            // OpenSearch skips layout selection entirely and opens search for this camera alone
            // with an empty time range.
            if(viewMode is OpenCameraViewMode.OpenSearch)
            {
                return OpenSearch(null, null, new[] {(camera, null as EquipmentInfo )}, null, TimeRange.Empty);
            }

            var monitorController = getMonitorController(monitor);
            var currentLayout = monitorController?.CurrentLayout;

            // The remembered layout for this monitor is the one shown before the current dynamic
            // or search layout replaced it.
            var topLayout = _topPanelExtender.AutoLayoutPanel.PreviousLayoutsData.TryGetValue(monitor.Index, out var prevLayoutData)
                ? prevLayoutData.Layout
                : null;

            // If the layout manager still holds a layout with that Guid, the stored copy is
            // replaced by the manager's instance.
            if (topLayout != null && BlProvider.LayoutManager.ContainsLayout(topLayout.LayoutGuid))
            {
                topLayout = BlProvider.LayoutManager.GetLayout(topLayout.LayoutGuid);
            }

            ILayout layout;
            // Layout choice in order. While search is showing, the remembered layout is reopened
            // if it contains the camera. Otherwise the current layout is kept if it contains the
            // camera. Otherwise the strategy picks one. For example, with search off and the
            // camera already in the current layout, the layout does not change and nothing is
            // remembered.
            if (monitorController != null && 
                monitorController.VideoMonitorView.IsSearchingOn &&
                topLayout != null &&
                topLayout.CameraContains(camera.Identity))
            {
                layout = topLayout;
            }
            else if (currentLayout != null &&
                     currentLayout.CameraContains(camera.Identity) &&
                     !monitorController.VideoMonitorView.IsSearchingOn)
            {
                layout = currentLayout;
            }
            else
            {
                layout = _layoutStrategy.GetSuitableLayout(camera);
            }

            // Cells showing this camera in a dynamic layout opened with FullScreenFromSubstrate
            // are told not to connect to the archive.
            if (layout.IsDynamic && viewMode == OpenCameraViewMode.FullScreenFromSubstrate)
            {
                layout.Cells.Where(cell => cell.CameraAdapter == camera).ForEach(cell => cell.VideoParameters.ShouldConnectToArchive = false);
            }

            // State is remembered only when the layout actually changes, after clearing the table,
            // and it includes the current zoom.
            if (monitor.IsActive && monitorController != null && currentLayout != layout)
            {
                _topPanelExtender.AutoLayoutPanel.PreviousLayoutsData.Clear();
                rememberPreviousLayoutState(monitorController, false, true);
            }

            if (!_desktopLayoutController.SelectLocalMonitor(monitor, layout, false, -1)) return false;

            // Only for watcher requests that ask for it, and only on the main form: switches to
            // the layouts tab if another tab is selected.
            if(ensureLayoutTabOpened && monitor.IsMainForm && _topPanelExtender.TopTabbedToolbar.SelectedTabIndex != _topPanelExtender.LayoutsTabId)
            {
                _topPanelExtender.OpenLayoutTab();
            }

            // Fetched again because the monitor may have had no controller before selection; after
            // it one is expected, as it is used without a null check.
            monitorController = getMonitorController(monitor);
            monitorController.SetSelectedChannelFor(camera);

            // Without a view mode the camera is just opened and selected.
            if (viewMode == null) return true;
            switch (viewMode.Value)
            {
                case OpenCameraViewMode.Archive:
                    // Without archive rights the switch stops here, but the camera stays selected
                    // and the method still returns true.
                    if (!CheckCameraAccessForArchive(camera)) break;
                    // A null archivePosition is passed on unchanged to the controller.
                    monitorController.SetSelectedChannelArchiveStateWithPosition(archivePosition);
                    monitorController.VideoMonitorView.MonitorZoomController.ZoomRequest(Framework.UI.Contracts.Zoom.ZoomStep.Quadro);
                    break;
                case OpenCameraViewMode.ArchiveSearch:
                    if (!CheckCameraAccessForArchive(camera)) break;
                    monitorController.SetSelectedChannelArchiveSearchMode(query);
                    break;
                case OpenCameraViewMode.FullScreen:
                    monitorController.VideoMonitorView.MonitorZoomController.ZoomRequest(Framework.UI.Contracts.Zoom.ZoomStep.Quadro);
                    break;
                case OpenCameraViewMode.SingleCell:
                    monitorController.VideoMonitorView.MonitorZoomController.ZoomRequest(Framework.UI.Contracts.Zoom.ZoomStep.CurrentUserZoomForCurrentMonitor);
                    break;
                case OpenCameraViewMode.FullScreenFromMap:
                    monitorController.VideoMonitorView.MonitorZoomController.ZoomRequest(Framework.UI.Contracts.Zoom.ZoomStep.Mono);
                    // The map is toggled only when it is not already in CellPrimary mode, so a
                    // repeated request does not toggle it back.
                    if (monitorController.VideoMonitorView.ViewMode.MapViewMode != MapViewMode.CellPrimary) monitorController.VideoMonitorView.ToggleMap();
                    break;
                case OpenCameraViewMode.Immersion:
                    if (monitorController.VideoMonitorView.ViewMode.MapViewMode != MapViewMode.CellPrimary) monitorController.VideoMonitorView.ToggleMap();
                    // Both steps are guarded by the current map view mode, so the map is first
                    // brought to CellPrimary and immersion is requested only if it is not already
                    // on.
                    if (monitorController.VideoMonitorView.ViewMode.MapViewMode != MapViewMode.Immersion) monitorController.VideoMonitorView.Substrate.RequestImmersionMode();
                    break;
                default:
                    break;
            }

            return true;
        }

        private bool openLayoutWithCameraGroup(Monitor monitor, string group, OpenCameraViewMode? viewMode  = null, DateTime? archivePosition = null)
        {
            if (!CheckAccessForLayoutsTab())
            {
                Log.Info("Open camera request rejected: no access rights to layouts tab.");
                return false;
            }

            if (_monitorController.IsLayoutOrImmersionEditingMode || _topPanelExtender.LayoutSelectorController.IsLayoutMenuVisible)
            {
                Log.Debug("BoardWatcher_LayoutSelectNeeded. Event reaction 'switch layout' request ignored, monitor in editing mode.");
                return false;
            }

            var monitorController = getMonitorController(monitor);
            // Unlike the camera paths, the table is not cleared here, so entries for other
            // monitors are kept.
            if (monitor.IsActive && monitorController != null) rememberPreviousLayoutState(monitorController);

            // The search runs asynchronously, and the layout is built and selected in a
            // continuation on the main task scheduler. The method returns true as soon as the
            // search is scheduled, not when the layout is shown.
            BlProvider.SearchForCameraAdaptersAsync(new[] {group}, "", true).ContinueWith(
                async o =>
                {
                    // o.Result is read inside the continuation.
                    var layout = BlProvider.LayoutManager.CreateLayout(o.Result);
                    // Archive switching happens only for the Archive view mode and only after a
                    // successful selection.
                    if (_desktopLayoutController.SelectLocalMonitor(monitor, layout, false) && viewMode == OpenCameraViewMode.Archive)
                    {
                        monitorController = getMonitorController(monitor);
                        await monitorController.SwitchAllCamerasToArchiveAsync(archivePosition).ConfigureAwait(false);
                    }

                },
                CallHelper.MainTaskScheduler);

            return true;
        }

        private async Task<bool> openLayoutInternalAsync(ILayout layout, Monitor monitor, DateTime? archivePosition = null)
        {
            // Refused silently, without a log entry, when the layouts tab is not accessible.
            if (!CheckAccessForLayoutsTab()) return false;

            if (_monitorController.IsLayoutOrImmersionEditingMode || _topPanelExtender.LayoutSelectorController.IsLayoutMenuVisible)
            {
                Log.Debug("Open layout request ignored, monitor in editing mode.");
                return false;
            }

            var monitorController = getMonitorController(monitor);
            // Remembered for any monitor that has a controller, active or not, without clearing
            // the table.
            if (monitorController != null) rememberPreviousLayoutState(monitorController);

            var res = _desktopLayoutController.SelectLocalMonitor(monitor, layout, false);
            // The archive switch goes to the controller read before selection, and it runs even if
            // selection failed; res is still what is returned.
            if (archivePosition != null && monitorController != null) await monitorController.SwitchAllCamerasToArchiveAsync(archivePosition);
            return res;

        }

        /// <summary>
        /// Stores what a monitor's controller shows so restoreLayoutInternal can bring it back.
        /// CurrentLayout is dereferenced here, so the controller must have a current layout.
        /// Temporary layouts are never stored.
        /// </summary>
        private void rememberPreviousLayoutState(IMonitorController monitorController, bool bookmarkListOpened = false, bool rememberZoom = true)
        {
            if (monitorController.CurrentLayout.IsTemporary) return;

            // The monitor index is the position, in the system's screen list, of the screen whose
            // form controller owns this controller. It is -1 when no form matches.
            var monitorIndex = _systemMonitor.GetScreens().IndexOf(AdditionalFormCreator.FormControllers.FirstOrDefault(c => c.MonitorController == monitorController)?.Screen);
            if (monitorIndex != -1)
            {
                // Immersion is turned off before the zoom step and the selected cell are read.
                if (monitorController.View.IsImmersionOn) monitorController.SwitchOffImmersion();
                // A search layout is stored as null. When rememberZoom is false the user's default
                // zoom is stored instead of the current step.
                PreviousLayoutData data = new PreviousLayoutData(
                        monitorController.CurrentLayout.LayoutGuid == StandardLayoutId.SEARCH_GUID ? null : monitorController.CurrentLayout,
                        bookmarkListOpened,
                        rememberZoom ? monitorController.VideoMonitorView.MonitorZoomController.Step : Framework.UI.Contracts.Zoom.ZoomStep.CurrentUserZoomForCurrentMonitor,
                        monitorController.VideoMonitorView.ChannelContainer.GetSelectedControlIndex(),
                        _desktopLayoutController.LayoutPagingEnabledForActiveMonitor);

                // The key is the screen position plus one, so the first screen is stored under 1;
                // the entry replaces any earlier one for that key.
                _topPanelExtender.AutoLayoutPanel.PreviousLayoutsData[monitorIndex + 1] = data;
                BlProvider.LayoutManager.HasTemporaryLayouts = true;
            }

            // Paging is switched off whenever it is enabled, even when no screen index was found.
            if (_desktopLayoutController.LayoutPagingEnabledForActiveMonitor >= 0)
            {
                _desktopLayoutController.SetLayoutPagingState(-1);
            }
        }

        private void watcher_OpenCameraRequested(object sender, OpenCameraRequestedEventArgs e)
        {
            // Requests with no camera or an unknown monitor number are dropped without logging.
            if (e.Camera == null || !_desktopLayoutController.TryGetMonitor(e.MonitorNumber, out var monitor)) return;

            openCameraInternal(e.Camera, monitor, e.ViewMode, e.ArchivePosition, e.Query, e.EnsureLayoutTabOpened);
        }

        private void restoreLayoutInternal(ILayout layout, int monitorNumber)
        {
            // Uses the injected controller for the editing-mode and immersion checks, whichever
            // monitor is being restored.
            if (_monitorController.IsLayoutOrImmersionEditingMode || _topPanelExtender.LayoutSelectorController.IsLayoutMenuVisible)
            {
                Log.Debug("BoardWatcher_LayoutSelectNeeded. Event reaction 'switch layout' request ignored, monitor in editing mode.");
                return;
            }

            if (_monitorController.View.IsImmersionOn)
                _monitorController.View.ReturnFromImmersionMode(true);

            // With a remembered entry the monitor gets it back; without one only the zoom is reset
            // to the user's default.
            if (_topPanelExtender.AutoLayoutPanel.PreviousLayoutsData.TryGetValue(monitorNumber, out var previousLayoutData))
            {
                // An explicit layout takes precedence over the remembered one.
                if (!_desktopLayoutController.SelectMonitor(layout ?? previousLayoutData.Layout, monitorNumber, out var monitor)) return;
                var monitorController = getMonitorController(monitor);
                if (monitorController == null) return;

                // A selected cell of -1 means none was selected, so only the default zoom is
                // applied; otherwise the stored zoom is set before the cell is selected.
                if (previousLayoutData.LayoutSelectedCell == -1)
                {
                    monitorController.VideoMonitorView.MonitorZoomController.ZoomRequest(Framework.UI.Contracts.Zoom.ZoomStep.CurrentUserZoomForCurrentMonitor);
                }
                else
                {
                    monitorController.VideoMonitorView.MonitorZoomController.ZoomRequest(previousLayoutData.ZoomStep);
                    monitorController.VideoMonitorView.ChannelContainer.SelectControlBy(previousLayoutData.LayoutSelectedCell);
                }

                var layoutPagingActive = previousLayoutData.LayoutPagingActive;

                // The entry is removed only after the layout, zoom and cell are restored; once the
                // table is empty the manager's temporary flag is cleared and the panel is
                // notified.
                _topPanelExtender.AutoLayoutPanel.PreviousLayoutsData.Remove(monitorNumber);
                if (_topPanelExtender.AutoLayoutPanel.PreviousLayoutsData.IsNullOrEmpty())
                {
                    BlProvider.LayoutManager.HasTemporaryLayouts = false;
                    _topPanelExtender.AutoLayoutPanel.OnPreviousLayoutsCleared();
                }

                // A negative value means paging was off when the state was remembered, so it is
                // not turned back on.
                if (layoutPagingActive >= 0)
                {
                    _desktopLayoutController.SetLayoutPagingState(layoutPagingActive);
                }
            }
            else if (_desktopLayoutController.TryGetMonitor(monitorNumber, out var monitor))
            {
                var  monitorController = getMonitorController(monitor);
                monitorController?.VideoMonitorView.MonitorZoomController.ZoomRequest(Framework.UI.Contracts.Zoom.ZoomStep.CurrentUserZoomForCurrentMonitor);
            }
        }

        private void watcher_OpenCameraGroupRequested(object sender, OpenGroupRequestedEventArgs e)
        {
            // Watcher group requests pass no archive position, so an Archive view mode switches to
            // the archive with a null position.
            if (e.Group == string.Empty || !_desktopLayoutController.TryGetMonitor(e.MonitorNumber, out var monitor)) return;
            openLayoutWithCameraGroup(monitor, e.Group, e.ViewMode);
        }

        private void watcher_OpenMapRequested(object sender, OpenMapRequestedEventArgs e)
        {
            if(!_desktopLayoutController.TryGetMonitor(e.MonitorNumber, out var monitor)) return;
            // Map requests from watchers go straight to OpenMap, with no editing-mode check.
            OpenMap(monitor, e.MapIdOrName, e.MapGeoPosition);
        }

        private IMonitorController getMonitorController(Monitor monitor)
        {
            // Returns null when no form controller exists for the monitor's screen id; callers
            // check for null.
            return AdditionalFormCreator.GetFormController(monitor.ScreenId)?.MonitorController;
        }
    }
}
