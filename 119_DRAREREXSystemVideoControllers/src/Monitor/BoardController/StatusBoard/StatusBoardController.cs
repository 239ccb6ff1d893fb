/*
 * Drives a status board that shows the health of a chosen set of hosts, either as a list of host
 * tiles or, once one host is picked, as that host's cameras. The selection lives in two concurrent
 * dictionaries, one keyed by host container and one by display name, which every add and remove
 * keeps in step. Events from the global host status observer, the editor, the board and the view
 * controller change this state. Host status changes are buffered, and camera and view refreshes
 * are sampled, over 500 ms and then handled on the main thread, where the views and footer are
 * redrawn. Board params carry the selection, the problem-only filter and the detailed host, and
 * ApplyBoardParams rebuilds all of them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controls.Monitor.Board;
using DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo;
using HostStatusInfo = DRAREREX.System.Video.Contracts.Controls.Monitor.Board.HostStatusInfo;
using DRAREREX.System.Video.Factories.Contracts;
using BoardParams = DRAREREX.BusinessLayer.LogicalObjects.BoardParams.StatusBoardParams;
using ICameraStatusInfo = DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo.ICameraStatusInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard
{
    public class StatusBoardController : AbstractBoardController
    {
        /// <summary>
        /// Length of the Rx window in milliseconds; for example, 20 host status events arriving
        /// within one 500 ms window reach onHostStatusChanged as a single list.
        /// </summary>
        private const int WAIT_MILLISECONDS = 500;

        #region Fields

        private readonly IStatusBoard _board;
        private readonly IStatusViewController _viewController;
        private readonly IStatusBoardEditor _editor;
        /// <summary>
        /// Selected hosts mapped to their current presenter; onHostStatusChanged and
        /// setServerStatuses replace the presenter on updates, so a presenter read earlier can be
        /// stale.
        /// </summary>
        private readonly ConcurrentDictionary<IStatusHostContainer, HostStatusInfoPresenter> _selectedServers;
        /// <summary>
        /// Reverse index from display name to container, used when the editor removes a server by
        /// display name; if two hosts share a display name, only the first is indexed.
        /// </summary>
        private readonly ConcurrentDictionary<string, IStatusHostContainer> _selectedServersDisplayNames;
        /// <summary>
        /// When non-null and still selected, the board shows this host's cameras instead of the
        /// host list.
        /// </summary>
        private IStatusHostContainer _detailedHost;
        private DRAREREX.BusinessLayer.Contracts.Configuration.IConfigurationManager _configurationManager;
        /// <summary>
        /// Problem-only flag as last applied from params; the incremental path in
        /// processHostStatusChanged reads it, while refillViews reads the editor's flag directly.
        /// </summary>
        private bool _showOnlyProblemHosts;
        /// <summary>
        /// Last seen ShowCameraId option, kept so onConfigurationChanged reacts only to a real
        /// change.
        /// </summary>
        private bool _showCameraId;

        private readonly IGlobalHostStatusObserver _globalHostStatusObserver;
        /// <summary>
        /// Carries host status events into the buffered pipeline set up in subscribeToEvents.
        /// </summary>
        private readonly Subject<HostStatusInfo> _onHostStatusUpdate;
        private readonly Subject<Unit> _onCameraStatusUpdate;
        private readonly Subject<Unit> _onViewUpdate;

        #endregion

        /// <summary>
        /// Sets all fields before subscribeToEvents, because the handlers and Rx pipelines it
        /// attaches use the subjects and dictionaries.
        /// </summary>
        public StatusBoardController(IStatusBoardParams param, IVideoMonitorView monitorView, IBoardContainer container, IStatusBoard board, IStatusBoardEditor editor, IVideoControlsFactory factory)
            : base(param, monitorView, container)
        {
            _board = board;
            _editor = editor;
            _viewController = new StatusViewController(board, factory);
            _selectedServers = new ConcurrentDictionary<IStatusHostContainer, HostStatusInfoPresenter>();
            _selectedServersDisplayNames = new ConcurrentDictionary<string, IStatusHostContainer>();
            _configurationManager = BlProvider.MainConfigurationManager;
            _globalHostStatusObserver = ServiceLocator.GetInstance<IGlobalHostStatusObserver>();
            _onHostStatusUpdate = new Subject<HostStatusInfo>();
            _onCameraStatusUpdate = new Subject<Unit>();
            _onViewUpdate = new Subject<Unit>();

            subscribeToEvents();
            SetContent(board, editor);
        }

        /// <summary>
        /// The IsDisposed guard keeps a repeated Dispose from detaching handlers twice; the Rx
        /// subscriptions are in Cleanup rather than detached here.
        /// </summary>
        public override void Dispose()
        {
            if (!IsDisposed)
                unsubscribeFormEvents();

            base.Dispose();
        }

        #region Members

        /// <summary>
        /// Built fresh on each read: selected hosts by name in dictionary enumeration order, and
        /// the detailed host name or an empty string when no host is detailed.
        /// </summary>
        protected override IBoardParams BoardParams => new BoardParams(_editor.HidePanel, _editor.BoardName,
            _selectedServers.Keys.Select(hostContainer => hostContainer.Name).ToList<string>(),
            _editor.ShowOnlyProblemServers, _detailedHost != null ? _detailedHost.Name : string.Empty);

        protected override void ApplyBoardParams(IBoardParams boardParams)
        {
            // The template controller may adjust the params before anything is applied.
            boardParams = TemplateController.UpdateBoardParams(BoardType, boardParams);
            base.ApplyBoardParams(boardParams);
            _editor.BoardName = boardParams.Name;
            // Title falls back to the default resource text and is replaced below only when the
            // status params carry a non-empty name.
            _board.BoardTitle = StringResources.StatusBoardEditor_Title;
            var statusParams = boardParams as IStatusBoardParams;
            if (statusParams != null)
            {
                _showOnlyProblemHosts = statusParams.ShowOnlyProblemServers;
                _editor.ShowOnlyProblemServers = _showOnlyProblemHosts;
                _board.FooterPanel.ShowOnlyProblemHosts = _showOnlyProblemHosts;

                if (!string.IsNullOrEmpty(statusParams.Name))
                {
                    _editor.BoardName = statusParams.Name;
                    _board.BoardTitle = statusParams.Name;
                }
            }

            // Runs even when the params are not status params; it then receives null and takes its
            // fallback path.
            initializeServerList(statusParams);
        }


        /// <summary>
        /// Rebuilds the selection from scratch; with null params only the main root's sponsor host
        /// is added, and any host the observer has no status for is skipped by addServerToList.
        /// </summary>
        private void initializeServerList(IStatusBoardParams statusParams)
        {
            _selectedServers.Clear();
            _selectedServersDisplayNames.Clear();

            if (statusParams == null)
            {
                addServerToList(BlProvider.RootCollection.MainRoot.SponsorHostName);
            }
            else
            {
                foreach (var hostName in statusParams.SelectedServerList)
                {
                    addServerToList(hostName);
                }
            }

            // The detailed host is restored only when the default server was actually added;
            // otherwise _detailedHost is left as it was.
            if (statusParams != null && _selectedServers.Any(o => o.Key.Name == statusParams.DefaultServer))
                _detailedHost = _selectedServers.First(o => o.Key.Name == statusParams.DefaultServer).Key;

            updateView(selectFirst: true);
        }

        /// <summary>
        /// Refreshes the editor lists at once but only signals the board views, which redraw in
        /// onViewUpdated after the sample window.
        /// </summary>
        private void updateView(bool selectFirst)
        {
            updateEditorView(string.Empty, selectFirst);
            _onViewUpdate.OnNext(Unit.Default);
        }

        /// <summary>
        /// Runs on the main thread after the 500 ms sample; only the last signal of a window
        /// triggers it.
        /// </summary>
        private void onViewUpdated()
        {
            refillViews();
            updateFooterPanelInfo();
        }

        /// <summary>
        /// Matches through each presenter's host container; a null or empty name never counts as
        /// selected.
        /// </summary>
        private bool belongsToSelectedServers(string hostName)
        {
            return !string.IsNullOrEmpty(hostName) && _selectedServers.Any(server => server.Value.HostContainer.IsHostNameEqual(hostName));
        }

        /// <summary>
        /// Returns true only when the observer knows the host and its container was not already
        /// selected; the display name defaults to the lookup in GetDisplayNameByHostName.
        /// </summary>
        private bool addServerToList(string hostName, string displayName = null)
        {
            HostStatusInfo hostStatus;
            if (_globalHostStatusObserver.TryGetCurrentHostStatusInfo(hostName, out hostStatus))
            {
                if (_selectedServers.TryAdd(hostStatus.HostContainer, new HostStatusInfoPresenter(hostStatus, displayName ?? GetDisplayNameByHostName(hostName))))
                {
                    // Reads the display name back from the stored presenter so the reverse index
                    // uses exactly the name the presenter holds.
                    _selectedServersDisplayNames.TryAdd(_selectedServers[hostStatus.HostContainer].DisplayName, hostStatus.HostContainer);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scans every root for the first node whose Name matches and falls back to the host name
        /// itself when none does.
        /// </summary>
        private string GetDisplayNameByHostName(string hostName)
        {
            foreach (var root in BlProvider.RootCollection.Roots)
            {
                var host = root.DomainComponentCollections.Nodes.Items.FirstOrDefault(o => o.Name == hostName);
                if (host != null)
                    return host.DisplayName;
            }

            return hostName;
        }

        /// <summary>
        /// The editor identifies the server by display name, so the reverse index supplies the
        /// container before the main map entry is removed.
        /// </summary>
        void editor_ServerRemoved(object sender, DataEventArgs<string> e)
        {
            IStatusHostContainer key;
            HostStatusInfoPresenter data;
            if (_selectedServersDisplayNames.TryRemove(e.Data, out key) && _selectedServers.TryRemove(key, out data))
                updateView(selectFirst: false);
        }

        /// <summary>
        /// The filter is a case-insensitive substring match on display name; for example "cam"
        /// becomes "CAM" and matches "Camera-01", while the all-servers text adds every available
        /// server.
        /// </summary>
        void editor_ServersAddRequested(object sender, DataEventArgs<string> e)
        {
            if (string.IsNullOrEmpty(e.Data))
                return;

            var filterText = e.Data;
            var serversToAdd = filterText != StringResources.StatusBoardEditor_AllServers
                        ? getAvailableServerList().Where(x => x.Item2.ToUpper().Contains(filterText.ToUpper())).ToList()
                        : getAvailableServerList();

            var shouldUpdateView = false;
            foreach (var server in serversToAdd)
            {
                // OR-accumulates so one successful add is enough for a single view update after
                // the loop.
                shouldUpdateView |= addServerToList(server.Item1, server.Item2);
            }

            if (shouldUpdateView)
                updateView(selectFirst: false);
        }

        /// <summary>
        /// Picks one of two modes: the host list, or the camera view of the detailed host; a
        /// detailed host that is no longer selected falls back to the list.
        /// </summary>
        void refillViews()
        {
            _viewController.ClearViews();
            bool isLoading;
            HostStatusInfoPresenter detailedServer;
            if (_detailedHost == null || !_selectedServers.TryGetValue(_detailedHost, out detailedServer))
            {
                // In problem-only mode, only hosts whose severity is not normal are shown and
                // counted for loading.
                ICollection<HostStatusInfoPresenter> displayServers = !_editor.ShowOnlyProblemServers
                    ? _selectedServers.Values
                    : _selectedServers.Values.Where(host => !StatusSeverityComparer.IsNormalState(host.CommonStateSeverity)).ToList();

                isLoading = displayServers.Any(server => server.IsLoading);
                _viewController.AddHostStatuses(displayServers);
            }
            else
            {
                // In camera mode the board shows loading while the host or any of its cameras is
                // still loading.
                isLoading = detailedServer.IsLoading || detailedServer.CameraInfoPresenters.Any(cam => cam.IsLoading);
                _viewController.UpdateStatusForCameras(detailedServer, false);
            }
            
            _board.IsLoadingInProgress = isLoading;
        }

        /// <summary>
        /// The incremental path handles a host that has just become a problem; every other case
        /// recomputes the worst host over the whole selection. The count line is refreshed in both
        /// cases.
        /// </summary>
        void updateFooterPanelInfo(IHostStatusInfoObject hostStatus = null, StatusSeverity oldHostState = StatusSeverity.Alert)
        {
            bool needFullUpdate = true;
            if (hostStatus != null && !StatusSeverityComparer.IsNormalState(hostStatus.CommonStateSeverity))
            {
                var currentProblemHost = _board.FooterPanel.CurrentWarningHost;
                var worsestHost = getMostProblemHost(currentProblemHost);
                
                // && binds tighter than ||: the warning switches to this host when it was normal
                // before and the footer shows no host, or when it is now the worst selected host.
                if (StatusSeverityComparer.IsNormalState(oldHostState) && currentProblemHost == null || worsestHost != null && worsestHost.HostContainer.Equals(hostStatus.HostContainer) )
                {
                    _board.FooterPanel.ShowHostWarning(hostStatus);
                }

                needFullUpdate = false;
            }

            if (needFullUpdate)
            {
                showHostWarning();
            }

            setFooterPanelCountInfo();
        }

        /// <summary>
        /// Shows the worst selected host; when none qualifies, the footer warning is left
        /// unchanged.
        /// </summary>
        void showHostWarning()
        {
            var host = getMostProblemHost(null);
            if (host != null)
                _board.FooterPanel.ShowHostWarning( host );
        }

        /// <summary>
        /// Counts over all selected hosts, regardless of the problem-only filter.
        /// </summary>
        void setFooterPanelCountInfo()
        {
            var servers = _selectedServers.Values;
            var serverCount = servers.Count;
            var problemCount = servers.Count(state => !StatusSeverityComparer.IsNormalState(state.CommonStateSeverity));

            _board.FooterPanel.ShowHostCountInfo(serverCount, problemCount);
        }

        /// <summary>
        /// Ignores hosts that are no longer selected; leaves camera mode first so the host tile
        /// exists to scroll to.
        /// </summary>
        void showProblemHost(IStatusHostContainer host)
        {
            if (host == null || !_selectedServers.ContainsKey(host))
                return;

            if (_detailedHost != null)
            {
                _detailedHost = null;
                refillViews();
            }

            _viewController.ScrollAndShowHostView(host);
        }

        /// <summary>
        /// Starts at Alert, so a host qualifies only when Worse ranks it above the running
        /// severity, or when it ties and is the host the footer already shows. This keeps the
        /// current warning host among equals, and the method returns null when no host qualifies.
        /// </summary>
        IHostStatusInfoObject getMostProblemHost(IHostStatusInfoObject currentProblemHost)
        {
            IHostStatusInfoObject result = null;
            var worseness = StatusSeverity.Alert;
            foreach (var server in _selectedServers.Values)
            {
                if (StatusSeverityComparer.Worse(server.CommonStateSeverity, worseness) || server.CommonStateSeverity == worseness && currentProblemHost != null && server.HostContainer.Equals(currentProblemHost.HostContainer))
                {
                    result = server;
                    worseness = result.CommonStateSeverity;
                }
            }

            return result;
        }

        #endregion

        #region Events processing

        /// <summary>
        /// Only selected hosts are pushed; the Buffer pipeline moves handling onto the main thread.
        /// </summary>
        private void globalHostStatusesObserver_HostStatusChanged(object sender, DataEventArgs<HostStatusInfo> e)
        {
            if (_selectedServers.ContainsKey(e.Data.HostContainer))
                _onHostStatusUpdate.OnNext(e.Data);
        }

        /// <summary>
        /// Groups the batch by container and keeps only the newest LastUpdated per host; for
        /// example, three updates for host A and one for host B lead to two presenter replacements,
        /// with A's latest.
        /// </summary>
        private void onHostStatusChanged(IEnumerable<HostStatusInfo> statuses)
        {
            statuses.GroupBy(s => s.HostContainer).Select(container => container.OrderByDescending(s => s.LastUpdated).First()).ForEach(status =>
                    {
                        var hostContainer = status.HostContainer;
                        HostStatusInfoPresenter oldHostState;
                        // A host removed during the buffer window is not selected any more and is
                        // skipped.
                        if (_selectedServers.TryGetValue(hostContainer, out oldHostState))
                        {
                            var newHostState = new HostStatusInfoPresenter(status, GetDisplayNameByHostName(status.Name));
                            _selectedServers[hostContainer] = newHostState;
                            processHostStatusChanged(newHostState, oldHostState, status);
                        }
                    });
        }

        /// <summary>
        /// In camera mode only updates for the detailed host touch the views; in list mode the host
        /// tile and the loading flag are refreshed. The footer is updated in either mode whenever
        /// severity changes.
        /// </summary>
        private void processHostStatusChanged(HostStatusInfoPresenter newHostState, HostStatusInfoPresenter oldHostState, HostStatusInfo hostStatusInfo)
        {
            if (_detailedHost != null)
            {
                if (_detailedHost.Equals(hostStatusInfo.HostContainer))
                {
                    // An inactive detailed host sends the board back to the host list.
                    if (!hostStatusInfo.IsActive)
                    {
                        _detailedHost = null;
                        refillViews();
                    }
                    else
                    {
                        _viewController.UpdateStatusForCameras(newHostState, defferedSort: true);
                        _board.IsLoadingInProgress = newHostState.CameraInfoPresenters.Any(cam => cam.IsLoading);
                    }
                }
            }
            else
            {
                // Passes true when problem-only mode is on and the host is now normal.
                _viewController.UpdateStatusForHost(newHostState, _showOnlyProblemHosts && StatusSeverityComparer.IsNormalState(newHostState.CommonStateSeverity));

                ICollection<HostStatusInfoPresenter> displayServers = !_showOnlyProblemHosts
                    ? _selectedServers.Values
                    : _selectedServers.Values.Where(host => !StatusSeverityComparer.IsNormalState(host.CommonStateSeverity)).ToList();

                _board.IsLoadingInProgress = displayServers.Any(server => server.IsLoading);
            }

            // Compares severities of the old and new presenters so the footer changes only on real
            // transitions.
            if (oldHostState.CommonStateSeverity != newHostState.CommonStateSeverity)
            {
                updateFooterPanelInfo(newHostState, oldHostState.CommonStateSeverity);
            }
        }

        /// <summary>
        /// Removes from both maps; only a host that was selected leads to a view update.
        /// </summary>
        private void globalHostStatusObserver_HostRemoved(object sender, DataEventArgs<IStatusHostContainer> e)
        {
            HostStatusInfoPresenter hostState;
            if (_selectedServers.TryRemove(e.Data, out hostState))
            {
                IStatusHostContainer container;
                _selectedServersDisplayNames.TryRemove(hostState.DisplayName, out container);
                processHostRemoved(e.Data);
            }
        }

        private void processHostRemoved(IStatusHostContainer hostContainer)
        {
            if (hostContainer.Equals(_detailedHost))
            {
                _detailedHost = null;
            }
            _onViewUpdate.OnNext(Unit.Default);
        }

        /// <summary>
        /// setServerStatuses returns false when no selected host changed, and then nothing is
        /// redrawn; a disconnected detailed host drops the board back to the list.
        /// </summary>
        private void globalHostStatusObserver_DomainDisconnected(object sender, DataEventArgs<IEnumerable<IStatusHostContainer>> e)
        {
            if (!setServerStatuses(e.Data))
                return;

            if (_detailedHost != null && e.Data.Any(host => host.Equals(_detailedHost)))
            {
                _detailedHost = null;
            }
            _onViewUpdate.OnNext(Unit.Default);
        }

        private void globalHostStatusObserver_DomainConnected(object sender, DataEventArgs<IEnumerable<IStatusHostContainer>> e)
        {
            if (!setServerStatuses(e.Data))
                return;

            _onViewUpdate.OnNext(Unit.Default);
        }

        /// <summary>
        /// Each host is removed and re-added with a fresh presenter; a host the observer no longer
        /// has a status for stays removed from the selection and does not count as a change.
        /// </summary>
        private bool setServerStatuses(IEnumerable<IStatusHostContainer> servers)
        {
            bool changed = false;
            servers.ForEach(hostContainer =>
                {
                    HostStatusInfo status;
                    HostStatusInfoPresenter oldHostState;
                    if (_selectedServers.TryRemove(hostContainer, out oldHostState) && _globalHostStatusObserver.TryGetCurrentHostStatusInfo(hostContainer, out status))
                    {
                        var newHostState = new HostStatusInfoPresenter(status, GetDisplayNameByHostName(status.Name));

                        changed |= _selectedServers.TryAdd(hostContainer, newHostState);
                    }
                });
            return changed;
        }

        /// <summary>
        /// Only the UIOptions group is of interest here.
        /// </summary>
        private void configurationManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> e)
        {
            if (e.Data == ConfigurationSettingsGroup.UIOptions)
            {
                onConfigurationChanged();
            }
        }

        /// <summary>
        /// Camera events count only for the detailed host, compared by name, and are sampled before
        /// redraw.
        /// </summary>
        private void globalHostStatusObserver_CameraStatusChanged(object sender, DataEventArgs<ICameraStatusInfo> e)
        {
            if (_detailedHost == null || e.Data.HostName != _detailedHost.Name)
                return;

            _onCameraStatusUpdate.OnNext(Unit.Default);
        }

        private void onCameraStatusUpdated()
        {
            _viewController.UpdateCameraViews();
        }

        private void board_ViewStateChanged(object sender, DataEventArgs<BoardViewState> e)
        {
            refillViews();
        }

        private void boardFooterPanel_ProblemHostClicked(object sender, DataEventArgs<IStatusHostContainer> e)
        {
            setFooterPanelCountInfo();
            showProblemHost(e.Data);
        }

        /// <summary>
        /// Camera view opens only for a selected host whose presenter reports IsAlive.
        /// </summary>
        private void viewController_RequestCameraView(object sender, DataEventArgs<IStatusHostContainer> e)
        {
            HostStatusInfoPresenter server;
            if (_selectedServers.TryGetValue(e.Data, out server) && server.IsAlive)
            {
                _detailedHost = e.Data;
                refillViews();
            }
        }

        private void viewController_RequestHostView(object sender, EventArgs e)
        {
            _detailedHost = null;
            refillViews();
        }

        private void editor_ViewStateChanged(object sender, DataEventArgs<BoardViewState> e)
        {
            _board.SwitchState(_editor.ViewState);
        }

        /// <summary>
        /// A filter change refreshes only the editor lists, not the board.
        /// </summary>
        private void editor_ServerFilterTextChanged(object sender, DataEventArgs<string> e)
        {
            updateEditorView(e.Data, selectFirst: false);
        }

        private void updateEditorView(string filterText, bool selectFirst)
        {
            _editor.SetServerList(getAvailableFilteredServerList(filterText), getSelectedServerList(), selectFirst);
        }

        /// <summary>
        /// Looks through all roots, visible or not, and returns name and display name pairs for the
        /// selected hosts.
        /// </summary>
        private IEnumerable<Tuple<string, string>> getSelectedServerList()
        {
            var selectedServers = new List<Tuple<string, string>>();

            foreach (var root in BlProvider.RootCollection.Roots)
            {
                selectedServers.AddRange(
                    root.DomainComponentCollections.Nodes.Items.Where(h => belongsToSelectedServers(h.Name))
                        .Select(o => new Tuple<string, string>(o.Name, o.DisplayName)).ToList());
            }

            return selectedServers;
        }

        /// <summary>
        /// Only visible roots are searched, and hosts already selected are excluded.
        /// </summary>
        private IEnumerable<Tuple<string, string>> getAvailableServerList()
        {
            var availableServers = new List<Tuple<string, string>>();

            foreach (var root in BlProvider.RootCollection.Roots.Where(r => r.IsVisible))
            {
                availableServers.AddRange(
                    root.DomainComponentCollections.Nodes.Items.Where(h => !belongsToSelectedServers(h.Name))
                        .Select(o => new Tuple<string, string>(o.Name, o.DisplayName)).ToList());
            }

            return availableServers;
        }

        /// <summary>
        /// An empty filter or the all-servers text returns everything available.
        /// </summary>
        private IEnumerable<Tuple<string, string>> getAvailableFilteredServerList(string filterText)
        {
            var availableServers = getAvailableServerList();
            if (String.IsNullOrEmpty(filterText) || filterText == StringResources.StatusBoardEditor_AllServers)
                return availableServers;

            var filtered = availableServers.Where(x => x.Item2.ToUpper().Contains(filterText.ToUpper())).ToList();
            // A single exact, case-sensitive display name match returns the full list; for
            // example, typing "Host-1" when only "Host-1" matches shows all available servers
            // again.
            if (filtered.Count == 1 && filtered.First().Item2 == filterText)
                return availableServers;

            return filtered;
        }

        #endregion

        #region Event handlers subscription

        /// <summary>
        /// Board, view controller, editor and configuration handlers are attached first, then the
        /// Rx pipelines are registered in Cleanup, and the observer events are attached last.
        /// </summary>
        private void subscribeToEvents()
        {
            _board.FooterPanel.ProblemHostClicked += boardFooterPanel_ProblemHostClicked;
            _board.ViewStateChanged += board_ViewStateChanged;

            _viewController.RequestCameraView += viewController_RequestCameraView;
            _viewController.RequestHostView += viewController_RequestHostView;

            _editor.ServersAddRequested += editor_ServersAddRequested;
            _editor.ServerRemoved += editor_ServerRemoved;
            _editor.ViewStateChanged += editor_ViewStateChanged;
            _editor.ServerFilterRequestChanged += editor_ServerFilterTextChanged;
            _configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
            BlProvider.RootCollection.MainRootChanged += rootCollection_MainRootChanged;

            // Buffer emits a list every window even when it is empty, so empty lists are dropped
            // before switching to the main thread.
            Cleanup.Add(
                _onHostStatusUpdate.Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .Where(items => items.Count > 0)
                .ObserveOnMain()
                .Subscribe(onHostStatusChanged)
            );
            // Sample forwards at most the last signal per window, so many camera changes lead to
            // one UpdateCameraViews call.
            Cleanup.Add(
                _onCameraStatusUpdate.Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS)).ObserveOnMain()
                .Subscribe(_ => onCameraStatusUpdated())
            );
            Cleanup.Add(
                _onViewUpdate.Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS)).ObserveOnMain()
                .Subscribe(_ => onViewUpdated())
            );
            _globalHostStatusObserver.HostStatusChanged += globalHostStatusesObserver_HostStatusChanged;
            _globalHostStatusObserver.HostRemoved += globalHostStatusObserver_HostRemoved;
            _globalHostStatusObserver.CameraStatusChanged += globalHostStatusObserver_CameraStatusChanged;
            _globalHostStatusObserver.DomainConnected += globalHostStatusObserver_DomainConnected;
            _globalHostStatusObserver.DomainDisconnected += globalHostStatusObserver_DomainDisconnected;
        }

        /// <summary>
        /// Detaches the same handlers subscribeToEvents attached; the Rx subscriptions are in
        /// Cleanup.
        /// </summary>
        private void unsubscribeFormEvents()
        {
            _globalHostStatusObserver.HostStatusChanged -= globalHostStatusesObserver_HostStatusChanged;
            _globalHostStatusObserver.HostRemoved -= globalHostStatusObserver_HostRemoved;
            _globalHostStatusObserver.CameraStatusChanged -= globalHostStatusObserver_CameraStatusChanged;
            _globalHostStatusObserver.DomainConnected -= globalHostStatusObserver_DomainConnected;
            _globalHostStatusObserver.DomainDisconnected -= globalHostStatusObserver_DomainDisconnected;

            _board.ViewStateChanged -= board_ViewStateChanged;
            _board.FooterPanel.ProblemHostClicked -= boardFooterPanel_ProblemHostClicked;

            _viewController.RequestCameraView -= viewController_RequestCameraView;
            _viewController.RequestHostView -= viewController_RequestHostView;

            _configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
            BlProvider.RootCollection.MainRootChanged -= rootCollection_MainRootChanged;

            _editor.ServersAddRequested -= editor_ServersAddRequested;
            _editor.ServerRemoved -= editor_ServerRemoved;
            _editor.ViewStateChanged -= editor_ViewStateChanged;
            _editor.ServerFilterRequestChanged -= editor_ServerFilterTextChanged;
        }

        /// <summary>
        /// The main root supplies the configuration manager, so the handler moves to the new
        /// manager before the options are read again.
        /// </summary>
        private void rootCollection_MainRootChanged(object sender, EventArgs e)
        {
            _configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
            _configurationManager = BlProvider.MainConfigurationManager;
            _configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
            onConfigurationChanged();
        }

        /// <summary>
        /// A changed ShowCameraId triggers a camera redraw only while a host is shown in detail.
        /// </summary>
        private void onConfigurationChanged()
        {
            var showCameraId = _configurationManager.UIOptions.ShowCameraId;
            if (showCameraId != _showCameraId)
            {
                _showCameraId = showCameraId;
                if (_detailedHost != null)
                    _onCameraStatusUpdate.OnNext(Unit.Default);
            }
        }

        /// <summary>
        /// Clears both maps together so the display-name index never refers to a removed host.
        /// </summary>
        private void clearServerLists()
        {
            _selectedServers.Clear();
            _selectedServersDisplayNames.Clear();
        }
        #endregion
    }
}
