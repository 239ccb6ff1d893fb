/*
 * Watches hosts that are tied to layouts and asks the base switcher to select a layout when a host
 * reports a status that is not active. Once the camera list loads, it scans the buffered layouts
 * for status boards, keeps the hosts that exist in the domain mapped to their layouts, and
 * activates host observers for them. A Windows Forms timer then polls each mapped host, and a
 * change of layout configuration clears the map and starts a new scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    public class HostStatusBoardWatcher : BaseLayoutByBoardSwitcherWatcher
    {                
        /// <summary>
        /// Timer interval in milliseconds, so the timer ticks every 10 seconds.
        /// </summary>
        private const int STATUS_DATA_REFRESH_PERIOD = 10000;
        /// <summary>
        /// Number of ticks that pass without fetching fresh data between two fetching ticks.
        /// </summary>
        private const int CAMERA_STATUS_UPDATE_HIT_COUNT_LIMIT = 6;        
        
        /// <summary>
        /// Maps each watched host to the layouts found for it; filled only by obtainLayoutServers
        /// and emptied on rescan, on dispose, or host by host when a host is reported absent.
        /// </summary>
        private readonly IDictionary<IStatusHostContainer, IList<ILayout>> _layoutHosts;
        private readonly IGlobalHostStatusObserver _globalHostStatusObserver;
        private Timer _updateStatusTimer;        
        /// <summary>
        /// Counts down the remaining ticks before the next fetch; it starts at 0, so the first tick
        /// fetches.
        /// </summary>
        private int _currentCameraStatusUpdateHitCount;

        public HostStatusBoardWatcher(IBusinessLayerProvider blProvider, AsyncCommandProcessor asyncCommandProcessor)
            : base(blProvider, asyncCommandProcessor)
        {
            _layoutHosts = new Dictionary<IStatusHostContainer, IList<ILayout>>();
            // The observer is resolved from the service locator rather than passed in, and its
            // HostStatusChanged event drives the switching.
            _globalHostStatusObserver = ServiceLocator.GetInstance<IGlobalHostStatusObserver>();
            BLProvider.AvailableCameraAdapterCollectionChanged += blProvider_CameraLoadFinished;
            _globalHostStatusObserver.HostStatusChanged += globalHostStatusesObserverHostStatusChanged;
        }

        public override void Dispose()
        {
            BLProvider.AvailableCameraAdapterCollectionChanged -= blProvider_CameraLoadFinished;
            LayoutManager.LayoutConfigurationChanged -= layoutManager_LayoutConfigurationChanged;
            _globalHostStatusObserver.HostStatusChanged -= globalHostStatusesObserverHostStatusChanged;
            _layoutHosts.Clear();
            deleteTimer();
            base.Dispose();
        }

        #region timer methods

        /// <summary>
        /// Reuses an existing timer when there is one; deleteTimer sets the field to null so that a
        /// later call builds a new timer.
        /// </summary>
        private void createTimer()
        {
            if (_updateStatusTimer == null)
            {
                _updateStatusTimer = new Timer { Interval = STATUS_DATA_REFRESH_PERIOD };                
            }
            _updateStatusTimer.Tick += updateStatusTimer_Tick;
            _updateStatusTimer.Start();
        }

        private void deleteTimer()
        {
            if (_updateStatusTimer == null)
            {
                return;
            }
            _updateStatusTimer.Stop();
            _updateStatusTimer.Tick -= updateStatusTimer_Tick;
            _updateStatusTimer.Dispose();
            _updateStatusTimer = null;
        }

        #endregion

        private void updateStatusTimer_Tick(object sender, EventArgs e)
        {            
            // Trace: tick 1 sees 0, fetches and sets 6; ticks 2 to 7 count 6 down to 0 without
            // fetching; tick 8 fetches again, so fresh data is fetched every 7 ticks, about every
            // 70 seconds.
            var needToFetchUpdatedData = _currentCameraStatusUpdateHitCount <= 0;
            _currentCameraStatusUpdateHitCount = needToFetchUpdatedData
                                                            ? CAMERA_STATUS_UPDATE_HIT_COUNT_LIMIT
                                                            : _currentCameraStatusUpdateHitCount - 1;
            foreach (var hostLayoutPair in _layoutHosts)
            {                
                _globalHostStatusObserver.UpdateHostStatus(hostLayoutPair.Key, needToFetchUpdatedData);
            }
        }

        private void globalHostStatusesObserverHostStatusChanged(object sender, DataEventArgs<DRAREREX.System.Video.Contracts.Controls.Monitor.Board.HostStatusInfo> e)
        {
            // An absent host is dropped from the map, so timer ticks stop polling it.
            if (e.Data.IsAbsent)
            {
                _layoutHosts.Remove(e.Data.HostContainer);
                return;
            }
            IList<ILayout> layouts;
            // The switch happens only when the event flag is set, the host has at least one
            // layout, and the operator is not already on one of those layouts.
            // The older observer flagged a host status that asks for attention: the current one tells an inactive host.
            if (!e.Data.IsActive && _layoutHosts.TryGetValue(e.Data.HostContainer, out layouts) &&
                layouts.Any() && !layouts.Contains(LayoutManager.CurrentLayout))
            {
                selectProperLayoutForHost(layouts);
            }
        }

        #region layout compliance testing

        private void executeScanLayoutsCommand()
        {
            var command = new ScanLayoutsForStatusBoardsCommand(GetBufferedLayoutCollection());
            command.LayoutServersGot += scanCommand_LayoutServersGot;
            ExecuteCommand(command);
        }

        private void obtainLayoutServers(IDictionary<string, IList<ILayout>> layoutHosts)
        {
            // The map is rebuilt on every scan result; a host name that the domain does not know
            // is skipped, and with no domain the map stays empty.
            _layoutHosts.Clear();
            var domain = BLProvider.Domain;
            if (domain != null)
            {
                foreach (var hostLayoutsPair in layoutHosts)
                {
                    if (domain.Hosts.Exists(hostLayoutsPair.Key))
                    {
                        var hostContainer = new StatusHostContainer(hostLayoutsPair.Key);
                        _layoutHosts.Add(hostContainer, hostLayoutsPair.Value);
                    }
                }
            }            
           
           // Called even when the map is empty, so the observer always receives the current set of
           // hosts.
           _globalHostStatusObserver.ActivateHostsObservers(_layoutHosts.Keys);
        }

        /// <summary>
        /// Picks the layout with the fewest cells, breaking ties by display name compared without
        /// case; on equal names the earlier layout is kept. Example: North (4 cells), east (4),
        /// Alpha (9) gives east, since "east" sorts before "north" and Alpha has more cells.
        /// </summary>
        private void selectProperLayoutForHost(IList<ILayout> hostLayouts)
        {
            ILayout selectedLayout = null;
            foreach (var hostLayout in hostLayouts)
            {
                if (selectedLayout != null)
                {
                    var cellCountDiff = hostLayout.Cells.Count - selectedLayout.Cells.Count;
                    if (cellCountDiff > 0 || 
                        cellCountDiff == 0 && string.Compare(hostLayout.DisplayName, selectedLayout.DisplayName, true) >= 0)
                    {
                        continue;
                    }
                }
                selectedLayout = hostLayout;                
            }
            // The caller passes only a non-empty list, so a layout is always selected here.
            OnLayoutSelectNeeded(selectedLayout);
        }

        #endregion
        #region event handlers

        private void scanCommand_LayoutServersGot(object sender, DataEventArgs<IDictionary<string, IList<ILayout>>> e)
        {
            var command = sender as ScanLayoutsForStatusBoardsCommand;
            if (command != null)
            {
                // Unhooked after the first result, so one scan command delivers its result only
                // once.
                command.LayoutServersGot -= scanCommand_LayoutServersGot;
            }
            obtainLayoutServers(e.Data);
        }

        private void layoutManager_LayoutConfigurationChanged(object sender, EventArgs e)
        {
            // Clearing before the rescan means that, until the scan result arrives, ticks poll
            // nothing and status events find no layouts.
            _layoutHosts.Clear();
            executeScanLayoutsCommand();
        }

        private void blProvider_CameraLoadFinished(object sender, EventArgs e)
        {
            // Layout configuration changes are followed only after the cameras have loaded; the
            // scan runs only when at least one layout exists, but polling starts either way.
            LayoutManager.LayoutConfigurationChanged += layoutManager_LayoutConfigurationChanged;
            if (LayoutManager.SelectLayouts().Any())
            {
                executeScanLayoutsCommand();
            }
            createTimer();
        }

        #endregion
    }
}
