using Norvivio.Bl.Events;
using Norvivio.Bl.Videowall;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace DRAREREX.Application.Common.VideoWalls
{
    /// <summary>
    /// Manages VideoWalls in distributed environment.
    /// </summary>
    internal class VideoWallsController : IVideoWallController
    {
        private const string VIDEO_WALL_DESKTOP_SECTION_NAME = "VideoWallVirtualDesktop.Common";
        private const int MAX_CONSECUTIVE_ERRORS = 5;
        private static readonly TimeSpan ERROR_COOLDOWN_PERIOD = TimeSpan.FromSeconds(120);

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<VideoWallsController>();

        /// <summary>
        /// Holds instance of configuration storage.
        /// </summary>
        ISystemConfigurationStorage _storage;

        #region Readonly Fields

        /// <summary>
        /// Holds instance of BusinessLayerProvider
        /// </summary>
        readonly IBusinessLayerProvider _businessLayerProvider;

        /// <summary>
        /// Holds instance of RootContainer
        /// </summary>
        IRootContainer _root;

        /// <summary>
        /// Holds instance of CompositeDisposable
        /// </summary>
        CompositeDisposable _cleanup;

        /// <summary>
        /// Holds information about the existing video walls.
        /// Key - Wall Id
        /// Value - Wall Data
        /// </summary>
        readonly ConcurrentDictionary<string, WallInfo> _walls;

        /// <summary>
        /// Holds desktop layout for all the connected victory managers.
        /// Key - Host (computer) name
        /// Value - Desktop layout
        /// </summary>
        readonly ConcurrentDictionary<string, IDesktopLayout> _remoteDesktopLayouts;

        /// <summary>
        /// Holds instance of Subject
        /// </summary>
        readonly Subject<Unit> _desktopLayoutUpdated;

        /// <summary>
        /// Holds instance of Subject
        /// </summary>
        readonly Subject<Unit> _videoWallDesktopChanged;

        #endregion

        #region Fields

        /// <summary>
        /// Holds name of the current server node.
        /// </summary>
        string _nodeName;

        /// <summary>
        /// Holds desktop layout for the current victory manager.
        /// </summary>
        IDesktopLayout _currentDesktopLayout;

        /// <summary>
        /// Registered wall object.
        /// </summary>
        RegisterWallResponse _registredWall;

        /// <summary>
        /// Indicates that the controller is being started.
        /// </summary>
        bool _startInProgress;

        /// <summary>
        /// If true - controller was started.
        /// </summary>
        bool _isStarted;

        /// <summary>
        /// Holds PID of the current app.
        /// </summary>
        int _pid;

        /// <summary>
        /// Holds "parent" PID of the current app.
        /// </summary>
        int _ppid;

        /// <summary>
        /// Holds instance of CancellationDisposable
        /// </summary>
        CancellationDisposable _cancellation;

        /// <summary>
        /// Holds count of errors occurred during desktop layout updates.
        /// </summary>
        int _consecutiveUpdateErrors;
        
        /// <summary>
        /// Holds timestamp of last update error.
        /// </summary>
        DateTime _lastErrorTime;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the video-wall collection changed.
        /// </summary>
        public event KeyValueDataEventHandler<string, bool> VideoWallCollectionChanged;

        /// <summary>
        /// Occurs when we receive request to close the additional monitor.
        /// </summary>
        public event DataEventHandler<RectangleF> RequestToCloseAdditionalMonitor;

        /// <summary>
        /// Occurs when we receive request to change the layout on additional monitor.
        /// </summary>
        public event DataEventHandler<KeyValuePair<RectangleF, ILayout>> RequestToChangeLayout;

        /// <summary>
        /// Occurs when we receive request to identify monitors (MonitorForm with monitor bounds).
        /// </summary>
        public event DataEventHandler<bool> RequestToIdentifyMonitors;

        #endregion

        #region Constructor

        public VideoWallsController(IBusinessLayerProvider businessLayerProvider)
        {
            _root = businessLayerProvider.RootCollection.MainRoot;
            _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, "businessLayerProvider");

            _walls = new ConcurrentDictionary<string, WallInfo>();
            _remoteDesktopLayouts = new ConcurrentDictionary<string, IDesktopLayout>();

            _desktopLayoutUpdated = new Subject<Unit>();
            _videoWallDesktopChanged = new Subject<Unit>();

            _nodeName = _root.SponsorHostName;
            _storage = _businessLayerProvider.MainConfigurationStorage;
            _pid = Process.GetCurrentProcess().Id;
        }

        #endregion

        #region Property Implementations

        /// <summary>
        /// Gets the video-walls desktop layouts.
        /// </summary>
        /// <value>The remote desktop layouts.</value>
        public IEnumerable<IDesktopLayout> RemoteDesktopLayouts => (!_startInProgress && _isStarted) ? _remoteDesktopLayouts.Values : Enumerable.Empty<IDesktopLayout>();

        /// <summary>
        /// Gets the VideoWall desktop changed notification.
        /// </summary>
        public IObservable<Unit> VideoWallDesktopChanged => _videoWallDesktopChanged;

        #endregion

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public async Task StartAsync()
        {
            // This flag stays true until startAsync finishes, so RemoteDesktopLayouts returns an
            // empty sequence while walls are still being loaded.
            _startInProgress = true;

            _cancellation = new CancellationDisposable();
            // The cancellation token is inside the composite, so disposing _cleanup (on stop or on
            // a main root change) also cancels pending service calls and the control data watcher.
            _cleanup = new CompositeDisposable(_cancellation);

            // Subscriptions are made before registration, so wall events that arrive during
            // startup are buffered and processed rather than lost.
            subscribeForEvents();

            // Register and start the watcher.
            await startAsync();

            // startCompleted runs only once startAsync has set _isStarted. Connected-host
            // notifications and the main root handler are therefore attached after the initial
            // wall list is loaded.
            if (_isStarted)
            {
                // Then the main processing started.
                startCompleted();
            }
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public async Task StopAsync()
        {
            Log.Debug($"Stop - IsStarted<{_isStarted}>");

            // Stop does nothing if start never completed, so the main root handler is not detached
            // and no unregistration is sent.
            if (!_isStarted)
            {
                return;
            }

            Log.Debug($"{nameof(StopAsync)}.{nameof(unregisterWallAsync)}");
            // Unregistration comes before disposing _cleanup because that call does not pass the
            // cancellation token, and disposal would cancel the other pending calls.
            await unregisterWallAsync();

            Log.Debug($"{nameof(StopAsync)}.{nameof(_cleanup)}");
            _cleanup.Dispose();
            _isStarted = false;

            _businessLayerProvider.RootCollection.MainRootChanged -= rootCollection_OnMainRootChanged;
        }

        /// <summary>
        /// Unregisters wall asynchronously.
        /// </summary>
        private async Task unregisterWallAsync()
        {
            if (_registredWall == null)
            {
                return;
            }

            try
            {
                var proxy = _root.VideoWallService;

                if (proxy != null)
                {
                    await proxy.UnregisterWallAsync(_registredWall.Cookie).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can`t unregister VideoWall.");
            }
        }

        /// <summary>
        /// Sends the request to close an additional monitor.
        /// </summary>
        /// <param name="hostName">The name of the host, which containts the monitor.</param>
        /// <param name="bounds">The bounds of the monitor to close.</param>
        public async Task SendRequestToCloseAdditionalMonitorAsync(string hostName, RectangleF bounds)
        {
            // Check if we should handle the request to close our own monitor, then raise the event.
            if (hostName == Environment.MachineName)
            {
                // Requests for this machine raise the event locally and never go through the
                // server.
                onRequestToCloseAdditionalMonitor(bounds);
                return;
            }

            // Select target wall.
            var wallInfo = _walls.Values.FirstOrDefault(wall => wall.HostName == hostName);

            // Hosts with no known wall are ignored without logging.
            if (wallInfo == null)
            {
                return;
            }

            try
            {
                var command = new CloseAdditionalMonitorCommand(_ppid, hostName, bounds);

                // Send command to the target machine.
                await sendControlDataAsync(wallInfo, command, VideoWallCommandType.CloseAdditionalForm);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error while closing the remote monitor");
            }
        }

        /// <summary>
        /// Sends the request to change an additional monitor layout.
        /// </summary>
        /// <param name="hostName">The name of the host, which containts the monitor.</param>
        /// <param name="bounds">The bounds of the monitor to change.</param>
        /// <param name="layout">The layout.</param>
        public async Task SendRequestToChangeLayoutAsync(string hostName, RectangleF bounds, ILayout layout)
        {
            // Check if we should handle the request to change our own monitor, then raise the event.
            if (hostName == Environment.MachineName)
            {
                onRequestToChangeLayout(bounds, layout);
                return;
            }

            // Select target wall.
            var wallInfo = _walls.Values.FirstOrDefault(wall => wall.HostName == hostName);

            // Layouts with the alarm layout id are never sent to remote hosts. They are still
            // applied locally by the branch above.
            if (wallInfo == null || layout.LayoutGuid == StandardLayoutId.ALARM_GUID)
            {
                return;
            }

            try
            {
                var command = new ChangeLayoutCommand(_ppid, hostName, bounds, layout);

                // Map data is attached only when fillMapData decides the remote side needs it.
                fillMapData(command);

                // Send command to the target machine.
                await sendControlDataAsync(wallInfo, command, VideoWallCommandType.ChangeLayout);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error while changing the remote monitor");
            }
        }

        /// <summary>
        /// Sends the request to identify monitors.
        /// </summary>
        /// <param name="hostName">The name of the host, which containts the monitor.</param>
        /// <param name="originalIdentity">If true - use original monitor index.</param>
        public void SendRequestToIdentifyMonitors(string hostName, bool originalIdentity)
        {
            // The returned task is not awaited, so this call does not wait for any send. A null
            // hostName targets every remote wall. This machine's own walls are always excluded.
            Task.WhenAll(_walls.Values
                               .Where(wall => wall.HostName != Environment.MachineName
                                      && ((hostName == null) || (wall.HostName == hostName)))
                               .Select(selectedWall =>
                                       {
                                           var command = new IdentifyMonitorsCommand(_ppid, selectedWall.HostName, originalIdentity);

                                           return sendControlDataAsync(selectedWall, command, VideoWallCommandType.IdentifyMonitors);
                                       }));
        }

        /// <summary>
        /// Fills the required map data.
        /// </summary>
        /// <param name="cmd">The change layout command.</param>
        private void fillMapData(ChangeLayoutCommand cmd)
        {
            // The map travels with the command only when the layout shows a map and the current
            // map has edits. For an unchanged map, the receiver is expected to use its own saved
            // copy.
            if (cmd.Layout == null
                || cmd.Layout.MapViewMode == MapViewMode.Invisible
                || _businessLayerProvider.MapManager.CurrentMap == null
                || _businessLayerProvider.MapManager.CurrentMap.EditingStatus == EditingStatus.Unchanged)
            {
                Log.Debug("FillMapData - Map saved and unchanged.");
                return;
            }

            cmd.Map = _businessLayerProvider.MapManager.CurrentMap;

            var mapImageResource = cmd.Map.ImageResource;

            // Image bytes are attached only for a non-default image resource. The default image is
            // not sent.
            if ((mapImageResource != null)
                && (mapImageResource.IsDefault == false))
            {
                cmd.MapImageData = _businessLayerProvider.MapManager.OpenResource(cmd.Map.ImageResource);
            }

            Log.Debug("FillMapData - Map will be send.");
        }

        /// <summary>
        /// Saves the video wall virtual desktop.
        /// </summary>
        /// <param name="videoWallDesktop">The video wall desktop.</param>
        public async Task SaveVideoWallDesktopAsync(IVideoWallVirtualDesktop videoWallDesktop)
        {
            var batch = _storage.BeginSave();

            // The desktop is stored in binary format under one shared section. Other nodes are
            // told through the ItemStatus subscription on that section path.
            batch.Put(VIDEO_WALL_DESKTOP_SECTION_NAME, videoWallDesktop.SerializeObject(SerializationFormat.Binary));
            await _storage.SaveBatchAsync(batch, true).ConfigureAwait(false);

            // After the save, a local layout push is also triggered. It goes through the 1 second
            // throttle.
            _desktopLayoutUpdated.OnNext(Unit.Default);
        }

        /// <summary>
        /// Sets the Victory Manager desktop layout to notify other nodes via VideoWalls.
        /// </summary>
        /// <param name="desktopLayout">Victory Manager desktop layout.</param>
        public void SetLocalDesktopLayout(IDesktopLayout desktopLayout)
        {
            // The layout is kept even before start, so that registerWallAsync can serialize it
            // later. The push happens only once the controller is started.
            _currentDesktopLayout = desktopLayout;

            if (_isStarted)
            {
                _desktopLayoutUpdated.OnNext(Unit.Default);
            }
        }

        #region R
        /// <summary>
        /// Register wall asynchronously
        /// </summary>
        /// <returns></returns>
        private async Task registerWallAsync()
        {
            try
            {
                // Calculate the ppid.
                _ppid = _walls.Values.Count(wall => wall.HostName == Environment.MachineName);

                // Check if no walls - do registration.
                if (0 < _ppid)
                {
                    return;
                }

                // Serialize desktop layout.
                var serializedWall = VideoWallSerializer.SerializeDesktopLayout(_currentDesktopLayout);

                // Register wall.
                var response =
                    await _root.VideoWallService
                               .RegisterWallAsync(_nodeName, Environment.MachineName, _pid, _ppid, serializedWall, _cancellation.Token)
                               .ConfigureAwait(false);

                // Hold reference to the registered wall.
                _registredWall = response;

                Log.Info("VideoWall registered.");

                // Run watcher.
                _cleanup.Add(_root.VideoWallService
                                 .WatchControlData(_registredWall.Cookie, _cancellation.Token)
                                 .ObserveOnMain() //UI could be used/updated of used in callback
                                 .Subscribe(processControlData,
                                            ex => Log.Error(ex, @"WatchControlData stream error. VideoWall control data watcher stopped.")));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can`t register wall");
            }
        }

        /// <summary>
        /// Updates the desktop layout.
        /// </summary>
        private async Task updateDesktopLayoutAsync(byte[] serializedWall = null, int attempt = 1)
        {
            // Updates need a registration; without one this returns silently.
            if (_registredWall == null
                || _root == null)
            {
                return;
            }

            // Check if we need to pause updates due to consecutive errors
            if (_consecutiveUpdateErrors >= MAX_CONSECUTIVE_ERRORS)
            {
                var timeSinceLastError = DateTime.UtcNow - _lastErrorTime;
                if (timeSinceLastError < ERROR_COOLDOWN_PERIOD)
                {
                    Log.Debug($"Skipping update attempt due to {_consecutiveUpdateErrors} consecutive errors. Cooldown: {ERROR_COOLDOWN_PERIOD.TotalSeconds - timeSinceLastError.TotalSeconds:F0}s remaining.");
                    return;
                }
                else
                {
                    // Cooldown period expired, reset error counter and try again
                    Log.Info("Error cooldown period expired. Resetting error counter and attempting update.");
                    _consecutiveUpdateErrors = 0;
                }
            }

            try
            {
                // A retry passes the already serialized bytes, so the same payload is resent even
                // if the local layout changed meanwhile.
                if (serializedWall == null)
                {
                    if (_currentDesktopLayout == null)
                    {
                        Log.Warn("Cannot update desktop layout: current layout is null");
                        return;
                    }
                    serializedWall = VideoWallSerializer.SerializeDesktopLayout(_currentDesktopLayout);
                }

                // The server checks the sequence number for optimistic concurrency and returns the
                // next one, which must be stored for the following update.
                var newSeqNumber = await _root.VideoWallService
                                              .ChangeWallAsync(_registredWall.Cookie, serializedWall, _registredWall.SeqNumber, _cancellation.Token)
                                              .ConfigureAwait(false);
                _registredWall.SeqNumber = newSeqNumber;

                // Reset error counter on successful update
                _consecutiveUpdateErrors = 0;
            }
            catch (Exception ex)
            {
                // Increment consecutive error counter
                _consecutiveUpdateErrors++;
                _lastErrorTime = DateTime.UtcNow;

                if ((ex is RpcException rpcEx)
                    && (rpcEx.StatusCode == StatusCode.Internal))
                {
                    // The server reports a lost registration through the status detail text. The
                    // wall is registered again from scratch with the current layout, and the
                    // failed payload is not resent.
                    if (rpcEx.Status.Detail.Contains("XNotRegistered"))
                    {
                        Log.Warn("Wall is not registered on server. Attempting to re-register...");

                        // Reset registration state
                        _registredWall = null;
                        // The counter is cleared so that a re-registration does not count toward
                        // the cooldown.
                        _consecutiveUpdateErrors = 0; // Reset on re-registration attempt

                        // Try to re-register the wall
                        await registerWallAsync().ConfigureAwait(false);
                        return;
                    }
                    else if (rpcEx.Status.Detail.Contains("XInvalidSeqNumber")
                             && (attempt <= 3))
                    {
                        // Each failed attempt has already incremented _consecutiveUpdateErrors,
                        // and only a success resets it. Several mismatches in a row can therefore
                        // trigger the cooldown.
                        var wallInfo = await batchGetWallAsync(_registredWall.WallId).ConfigureAwait(false);

                        if (wallInfo != null)
                        {
                            // Try again with new number.
                            _registredWall.SeqNumber = wallInfo.SeqNumber;
                            attempt++;
                            await updateDesktopLayoutAsync(serializedWall, attempt).ConfigureAwait(false);
                        }
                        else
                        {
                            Log.Error(ex, "Can`t update wall registration.");
                        }

                        return;
                    }
                }

                // Log error details with consecutive count
                Log.Error(ex, $"Can`t update wall registration. Consecutive errors: {_consecutiveUpdateErrors}");
            }
        }

        /// <summary>
        /// Gets the single wall information by Id.
        /// </summary>
        /// <param name="wallId">The wall Id.</param>
        /// <returns>Found wall info.</returns>
        private async Task<WallInfo> batchGetWallAsync(string wallId)
        {
            var proxy = _root.VideoWallService;

            if (proxy == null)
            {
                return null;
            }

            // The wall is fetched with a batch call for a single id. An unknown id yields null.
            return (await proxy.BatchGetWallsAsync(new[]
            {
                wallId
            }, _cancellation.Token).ConfigureAwait(false)).FirstOrDefault();
        }

        /// <summary>
        /// Gets the wall asynchronously and updates the walls.
        /// </summary>
        /// <param name="wallId">The wall identifier.</param>
        /// <param name="shouldLoad">If true - load the wall.</param>
        /// <returns></returns>
        private async Task<WallInfo> getOrLoadWallAsync(string wallId, bool shouldLoad = false)
        {
            WallInfo wall;

            // With shouldLoad set, the server copy always replaces the cached one. This is used
            // when a wall's data has changed.
            if (shouldLoad || !_walls.TryGetValue(wallId, out wall))
            {
                wall = await batchGetWallAsync(wallId).ConfigureAwait(false);
            }

            // Walls without a host name are treated as not found by every caller.
            if ((wall == null)
                || wall.HostName.IsNullOrEmpty())
            {
                return null;
            }

            return wall;
        }
        #endregion

        #region W

        /// <summary>
        /// Sends the control data asynchronously.
        /// </summary>
        /// <param name="wallInfo">The wall information.</param>
        /// <param name="command">The command.</param>
        /// <param name="type">The type.</param>
        private async Task sendControlDataAsync(WallInfo wallInfo, BaseVideoWallCommand command, VideoWallCommandType type)
        {
            Log.Info("Sending control data to the wall on host {0}.", wallInfo.HostName);

            try
            {
                var serializedCommand = VideoWallSerializer.SerializeCommand(type, command);

                // The send returns the wall's new sequence number, which is stored on the shared
                // WallInfo so the next command to that wall uses it.
                wallInfo.SeqNumber = await _root.VideoWallService.SetControlDataAsync(wallInfo, serializedCommand, _cancellation.Token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can`t send control data");
            }
        }
        #endregion

        #region On
        /// <summary>
        /// Called when the video-wall collection changed.
        /// </summary>
        /// <param name="hostName">The host name.</param>
        /// <param name="isConnected">If true - connected.</param>
        private void onVideoWallCollectionChanged(string hostName, bool isConnected)
        {
            // Subscribers are always called on the UI thread, because the wall events arrive on
            // background threads.
            CallHelper.AsyncMarshalToUiIfRequired(() => CallHelper.Call(VideoWallCollectionChanged, this, hostName, isConnected));
        }

        /// <summary>
        /// Called when we receive request to close the additional monitor.
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        private void onRequestToCloseAdditionalMonitor(RectangleF bounds)
        {
            CallHelper.Call(RequestToCloseAdditionalMonitor, this, bounds);
        }

        /// <summary>
        /// Called when we receive request to change the layout on the additional monitor.
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        /// <param name="layout">The layout.</param>
        private void onRequestToChangeLayout(RectangleF bounds, ILayout layout)
        {
            // Every layout that reaches the local event is marked user-defined, whether it came
            // from this machine or from a remote command.
            layout.IsUserDefined = true;

            CallHelper.Call(RequestToChangeLayout, this, new KeyValuePair<RectangleF, ILayout>(bounds, layout));
        }

        /// <summary>
        /// Called when we receive request to identify monitors (MonitorForm with monitor bounds).
        /// </summary>
        /// <param name="originalIdentity">If true - use original monitor index.</param>
        private void onRequestToIdentifyMonitors(bool originalIdentity)
        {
            CallHelper.AsyncCall(this, RequestToIdentifyMonitors, originalIdentity);
        }

        #endregion

        /// <summary>
        /// Queries the already registered video walls and registers the machine.
        /// At the end re-creates the sequence to process the video wall events.
        /// </summary>
        private async Task startAsync()
        {
            // A repeated start without a reset in between does nothing.
            // rootCollection_OnMainRootChanged clears _isStarted before starting again.
            if (_isStarted)
            {
                return;
            }

            Log.Debug("Starting controller.");

            // Register on video wall.
            await registerWallAsync();

            // Update existing video walls.
            await updateWallsAndDesktopsAsync();

            // Both flags are set even if registration failed, because registerWallAsync swallows
            // its errors.
            _startInProgress = false;
            _isStarted = true;
        }

        /// <summary>
        /// Updates the walls and desktops.
        /// </summary>
        private async Task updateWallsAndDesktopsAsync()
        {
            // Get all remote collections of walls
            var userRootsWalls = await Task.WhenAll(_businessLayerProvider.RootCollection.Roots
                .Select(async (IRootContainer root) =>
                 {
                     // Walls are gathered from every root, and this machine's walls are excluded
                     // so that only remote layouts are tracked.
                     return
                         from w in await root.VideoWallService.ListWallsAsync(_cancellation.Token).ConfigureAwait(false)
                         where w.HostName != Environment.MachineName
                         select w;
                 }))
                .ConfigureAwait(false);

            // Select all the desktops.
            userRootsWalls.SelectMany(w => w).ForEach(
                wall =>
                {
                    // Walls are matched by host name, not id, so a host that registered again
                    // under a new id still maps to one entry.
                    var foundWall = _walls.Values.FirstOrDefault(w => w.HostName == wall.HostName);
                    if (foundWall != null)
                    {
                        // The old entry is replaced only if it has not changed since it was read.
                        // The id key stays the old id.
                        _walls.TryUpdate(foundWall.WallId, wall, foundWall);
                        _remoteDesktopLayouts.TryUpdate(wall.HostName, VideoWallSerializer.DeserializeDesktopLayout(wall.Data.Data.ToByteArray()), _remoteDesktopLayouts[wall.HostName]);
                    }
                    else
                    {
                        _walls.TryAdd(wall.WallId, wall);
                        _remoteDesktopLayouts.TryAdd(wall.HostName, VideoWallSerializer.DeserializeDesktopLayout(wall.Data.Data.ToByteArray()));
                    }
                });
        }

        /// <summary>
        /// Called when the main processing started.
        /// </summary>
        private void startCompleted()
        {
            Log.Debug("Controller started.");

            _businessLayerProvider.RootCollection.MainRootChanged -= rootCollection_OnMainRootChanged;
            _businessLayerProvider.RootCollection.MainRootChanged += rootCollection_OnMainRootChanged;

            foreach (var remoteDesktopLayout in RemoteDesktopLayouts)
            {
                onVideoWallCollectionChanged(remoteDesktopLayout.HostName, true);
            }
        }

        /// <summary>
        /// Attempts to retrieve the stored video wall virtual desktop object.
        /// </summary>
        /// <param name="desktopValue">The retrieved value, default if an error occurs.</param>
        /// <returns>True if the value is retrieved from storage, else false.</returns>
        public bool TryGetVideoWallDesktop(out IVideoWallVirtualDesktop desktopValue)
        {
            if (_storage.TryGetValue(VIDEO_WALL_DESKTOP_SECTION_NAME, SerializationFormat.Binary, out desktopValue))
            {
                (desktopValue as IDeserializationCallback)?.OnDeserialization(this);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Processes the events asynchronously.
        /// </summary>
        /// <param name="events">The events.</param>
        private async Task processEventsAsync(object events)
        {
            // Batches that are already queued when the subscriptions are disposed are dropped.
            if (_cleanup.IsDisposed)
            {
                return;
            }

            try
            {
                switch (events)
                {
                    // Status events add or remove walls in order. Change and control data events
                    // reload the wall from the server.
                    case IEnumerable<VideowallStatusEvent> status:
                    {
                        foreach (var item in status)
                        {
                            await addOrRemoveWall(item.WallId, item.Connected).ConfigureAwait(false);
                        }

                        break;
                    }

                    case IEnumerable<VideowallChangeEvent> change:
                    {
                        foreach (var item in change.Select(e => e.WallId))
                        {
                            await updateWall(item).ConfigureAwait(false);
                        }

                        break;
                    }

                    case IEnumerable<VideowallControlDataEvent> controlData:
                    {
                        foreach (var item in controlData.Select(e => e.WallId))
                        {
                            await updateWall(item).ConfigureAwait(false);
                        }

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can`t process event");
            }
        }

        /// <summary>
        /// Updates the wall.
        /// </summary>
        /// <param name="wallId">The wall identifier.</param>
        private async Task updateWall(string wallId)
        {
            var wall = await getOrLoadWallAsync(wallId, true).ConfigureAwait(false);

            if (wall == null)
            {
                return;
            }

            // For this machine's own wall, only the sequence number is kept in sync, so the next
            // ChangeWallAsync does not fail with a sequence mismatch.
            if ((wall.HostName == Environment.MachineName)
                && (_registredWall != null))
            {
                _registredWall.SeqNumber = wall.SeqNumber;
            }
            else
            {
                WallInfo oldWall;

                // Only walls that are already known are updated. Change events for unknown ids are
                // ignored until a status event adds them.
                if (_walls.TryGetValue(wall.WallId, out oldWall))
                {
                    _walls.TryUpdate(wall.WallId, wall, oldWall);
                    _remoteDesktopLayouts.TryUpdate(wall.HostName, VideoWallSerializer.DeserializeDesktopLayout(wall.Data.Data.ToByteArray()), _remoteDesktopLayouts[wall.HostName]);

                    onVideoWallCollectionChanged(wall.HostName, true);
                }
            }
        }

        /// <summary>
        /// Adds the or remove wall.
        /// </summary>
        /// <param name="wallId">The wall identifier.</param>
        /// <param name="shouldAdd">If true - add the wall.</param>
        private async Task addOrRemoveWall(string wallId, bool shouldAdd)
        {
            var wall = await getOrLoadWallAsync(wallId).ConfigureAwait(false);

            // Own walls are never added to the remote collections.
            if ((wall == null)
                || wall.HostName == Environment.MachineName)
            {
                return;
            }

            if (shouldAdd)
            {
                // TryAdd keeps an existing entry, so a repeated connect event does not overwrite
                // the layout but still raises the notification.
                _remoteDesktopLayouts.TryAdd(wall.HostName, VideoWallSerializer.DeserializeDesktopLayout(wall.Data.Data.ToByteArray()));
                _walls.TryAdd(wall.WallId, wall);
            }
            else
            {
                IDesktopLayout removedDesktopLayout;
                _remoteDesktopLayouts.TryRemove(wall.HostName, out removedDesktopLayout);

                WallInfo removedWall;
                _walls.TryRemove(wall.WallId, out removedWall);
            }

            onVideoWallCollectionChanged(wall.HostName, shouldAdd);
        }

        /// <summary>
        /// Processes the control data.
        /// </summary>
        /// <param name="commandData">The command data.</param>
        private void processControlData(byte[] commandData)
        {
            var commandAction = VideoWallSerializer.GetCommandAction(commandData);

            // Unknown command types are ignored.
            if (commandAction == VideoWallCommandType.Undefined)
            {
                return;
            }

            Log.Debug($"ProcessControlData - CommandType<{commandAction}>");

            switch (commandAction)
            {
                case VideoWallCommandType.CloseAdditionalForm:
                {
                    var command = VideoWallSerializer.DeserializeCommand<CloseAdditionalMonitorCommand>(commandData);

                    onRequestToCloseAdditionalMonitor(command.Bounds);
                    break;
                }

                case VideoWallCommandType.ChangeLayout:
                {
                    var command = VideoWallSerializer.DeserializeCommand<ChangeLayoutCommand>(commandData);

                    // IsExternalDynamic must be set from IsDynamic before the layout reaches the
                    // handlers. This is done only for commands that come from remote machines.
                    command.Layout.IsExternalDynamic = command.Layout.IsDynamic; // do not touch !

                    onRequestToChangeLayout(command.Bounds, command.Layout);
                    break;
                }

                case VideoWallCommandType.IdentifyMonitors:
                {
                    var command = VideoWallSerializer.DeserializeCommand<IdentifyMonitorsCommand>(commandData);

                    onRequestToIdentifyMonitors(command.OriginalIdentity);
                    break;
                }
            }
        }

        /// <summary>
        /// Creates the observable events processor.
        /// </summary>
        /// <param name="events">The events.</param>
        /// <returns></returns>
        private IObservable<Unit> createObservableEventProcessor(object events)
        {
            // FromAsync defers the work until Concat subscribes, so batches run one after another
            // and never overlap.
            return Observable.FromAsync(() => processEventsAsync(events));
        }

        /// <summary>
        /// Processes the observable exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        private void processObservableException(Exception ex)
        {
            Log.Error(ex, string.Empty);
        }

        /// <summary>
        /// Processes the main root changes.
        /// </summary>
        private async void rootCollection_OnMainRootChanged(object sender, EventArgs e)
        {
            try
            {
                // All state is taken from the new main root. Cached walls belong to the old server
                // and are discarded.
                _root = _businessLayerProvider.RootCollection.MainRoot;
                _nodeName = _root.SponsorHostName;
                _storage = _businessLayerProvider.MainConfigurationStorage;

                _walls.Clear();
                _remoteDesktopLayouts.Clear();

                // Disposing the subscriptions cancels the old token and the watcher. StartAsync
                // creates new ones.
                _cleanup.Dispose();
                _isStarted = false;

                // Reset error counter on configuration change
                _consecutiveUpdateErrors = 0;

                // The previous registration is not unregistered here. StartAsync registers again
                // on the new root.
                await StartAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can`t process main root change");
            }
        }

        /// <summary>
        /// Subscribes for events from server.
        /// </summary>
        private void subscribeForEvents()
        {
            _cleanup.Add(_root.NotificationService
                .ItemStatus
                .Connect(new[] { $"{_storage.RootPath}/{VIDEO_WALL_DESKTOP_SECTION_NAME}" }, false)
                .ObserveOnDefault()
                .Subscribe(_ => _videoWallDesktopChanged.OnNext(Unit.Default),
                    processObservableException));

            // Events are collected in 500 ms batches. Empty batches are dropped so that no work
            // runs on a quiet stream.
            _cleanup.Add(_root.NotificationService
                .VideoWallStatusEvent
                .Connect(null, true)
                .Buffer(TimeSpan.FromMilliseconds(500))
                .Where(items => items.Count > 0)
                .Select(createObservableEventProcessor)
                .Concat()
                .Subscribe(_ => { }, processObservableException));

            _cleanup.Add(_root.NotificationService
                .VideoWallChangeEvent
                .Connect(null, true)
                .Buffer(TimeSpan.FromMilliseconds(500))
                .Where(items => items.Count > 0)
                .Select(createObservableEventProcessor)
                .Concat()
                .Subscribe(_ => { }, processObservableException));

            _cleanup.Add(_root.NotificationService
                .VideoWallControlDataEvent
                .Connect(null, true)
                .Buffer(TimeSpan.FromMilliseconds(500))
                .Where(items => items.Count > 0)
                .Select(createObservableEventProcessor)
                .Concat()
                .Subscribe(_ => { }, processObservableException));

            // Layout pushes are throttled to the last change after 1 second of quiet. They run one
            // at a time, so sequence numbers are not used by two calls at once.
            _cleanup.Add(_desktopLayoutUpdated
                .Throttle(TimeSpan.FromSeconds(1))
                .Select(value => Observable.FromAsync(() => updateDesktopLayoutAsync()))
                .Concat()
                .Subscribe(_ => { }, processObservableException));
        }
    }
}
