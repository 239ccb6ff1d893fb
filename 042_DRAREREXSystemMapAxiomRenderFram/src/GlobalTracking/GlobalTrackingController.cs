/*
 * Keeps scene markers in step with tracking objects reported by global trackers over gRPC metadata
 * streams. A connect call lists the trackers for a map and its child maps. It keeps one metadata
 * source per access point in a keyed cache, and every sample from those sources goes into shared
 * tracking data. Each tracking object's position and Disappeared flag are observed on the main
 * thread to create, move, show or hide markers. Component added/removed notifications trigger a
 * throttled reload of the tracker list, one reload at a time. Each nested source runs a duplex
 * pull call with per-sample requests and keep-alives, and reconnects after a fixed delay when the
 * stream fails or ends.
 */
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using garvito.ngp.Common;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Iterators;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Iterator;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.Media;
using Norvivio.Bl.Metadata;
using Norvivio.Bl.Primitive;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;
using static DRAREREX.Framework.Utility.ObjectExtensions;
using TrackingObjectMarkerEntity = DRAREREX.System.Map.AxiomRenderFramework.Entities.TrackingObjectMarkerEntity;

namespace DRAREREX.System.Map.AxiomRenderFramework.GlobalTracking
{
    internal class GlobalTrackingController : IDisposable
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<GlobalTrackingController>();

        /// <summary>
        /// Quiet period for component notifications: a reload fires only after 1500 ms pass with no
        /// further matching event, so a burst of added/removed events gives a single reload.
        /// </summary>
        private const int COMPONENT_CHANGED_THROTTLE_MS = 1500;

        /// <summary>
        /// Owns every long-lived subscription and the shared state. Its IsDisposed flag is also
        /// checked to ignore tracker lists and notifications that arrive after disposal.
        /// </summary>
        private readonly CompositeDisposable _cleanup;

        private readonly MapScene _mapScene = null;

        /// <summary>
        /// Replaced on every connect call; the previous task is disposed through
        /// _loadGlobalTrackersTaskCleanup.
        /// </summary>
        private LoadItemsTask<GlobalTracker> _loadGlobalTrackersTask = null;

        private readonly IMapManager _mapManager;

        // Store current map and root for refreshing
        private IMap _currentMap;
        /// <summary>
        /// reloadGlobalTrackersAsync compares these by reference after its await, to drop results
        /// that belong to an older connect call.
        /// </summary>
        private IRootContainer _currentRoot;

        #region State

        /// <summary>
        /// Keyed by AccessPoint. Adding a key starts that tracker's metadata stream through
        /// subscribeTrackingMetadataSources, and removing it stops the stream.
        /// </summary>
        private readonly SourceCache<GlobalTrackingMetadataSource, string> _sources =
            new SourceCache<GlobalTrackingMetadataSource, string>(x => x.AccessPoint);

        /// <summary>
        /// Assigning a new value disposes the previous load task together with its result
        /// subscription.
        /// </summary>
        private readonly SerialDisposable _loadGlobalTrackersTaskCleanup = new SerialDisposable();
        private readonly GlobalTrackingData _globalTrackingData = new GlobalTrackingData();
        /// <summary>
        /// Holds the notification subscription for the current root; assigning a new one disposes
        /// the old one.
        /// </summary>
        private readonly SerialDisposable _componentChangedSubscription = new SerialDisposable();

        #endregion

        /// <summary>
        /// Both subscriptions are wired up here, before any tracker is known. Sources and tracking
        /// objects are handled as soon as they appear in their caches.
        /// </summary>
        public GlobalTrackingController(MapScene mapScene)
        {
            _mapScene = mapScene ?? throw new ArgumentNullException(nameof(mapScene));
            _mapManager = ServiceLocator.GetInstance<IMapManager>();

            _cleanup = new CompositeDisposable()
            {
                _loadGlobalTrackersTaskCleanup,
                _componentChangedSubscription,
                subscribeTrackingMetadataSources(),
                subscribeTrackingDataUpdate(),
                Disposable.Create(() => _sources.Clear()),
                _sources,
                _globalTrackingData
            };
        }

        /// <summary>
        /// Can be called again for another map or root. The earlier load and notification
        /// subscription are replaced, while sources still listed for the new map keep running.
        /// </summary>
        public Task ConnectGlobalTrackersAsync(IMap map, IRootContainer root)
        {
            // Store current map and root for later refresh
            _currentMap = map;
            _currentRoot = root;

            // Disposing the old load first means a slow earlier listing can no longer reach
            // populateGlobalTrackers.
            _loadGlobalTrackersTaskCleanup.Disposable = null;

            _loadGlobalTrackersTask = new LoadItemsTask<GlobalTracker>(token => listGlobalTrackersAsync(map, root, token));

            // The result subscription is attached before Run, so it is already in place when the
            // listing completes.
            _loadGlobalTrackersTaskCleanup.Disposable = new CompositeDisposable()
            {
                _loadGlobalTrackersTask
                    .Subscribe(items => populateGlobalTrackers(items, root)),
                _loadGlobalTrackersTask
            };

            // Subscribe to ComponentChanged events for real-time updates
            subscribeToComponentChanged(root);

            return _loadGlobalTrackersTask.Run();
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }

        /// <summary>
        /// Each source added to the cache is subscribed into processMetadataSample. When a source
        /// leaves the cache, its subscription is disposed and DisposeAsync is started without being
        /// awaited.
        /// </summary>
        private IDisposable subscribeTrackingMetadataSources()
        {
            return _sources.Connect()
                .SubscribeMany(
                    source =>
                    {
                        // Samples arrive on whatever thread runs the gRPC read loop; only the
                        // tracking-object subscriptions below move work to the main thread.
                        var subscription = source.Subscribe(processMetadataSample);

                        return new CompositeDisposable(
                            subscription,
                            Disposable.Create(() => source.DisposeAsync()));
                    })
                .Subscribe();
        }

        /// <summary>
        /// For each tracking object in the shared data, watches its position and Disappeared flag.
        /// Both are marshalled to the main thread because they change scene markers.
        /// </summary>
        private IDisposable subscribeTrackingDataUpdate()
        {
            return _globalTrackingData.TrackingObjects
                .Connect()
                .SubscribeMany(trackingObject =>
                {
                    var subscribeObjectPositionChanged = trackingObject.CurrentPoint
                        .ObserveOnMain()
                        .Subscribe(position => trackingObjectPositionChanged(trackingObject, position));

                    // WhenValueChanged emits the current value first, so a new object's markers
                    // get their visibility set at once.
                    var subscribeObjectDisappeared = trackingObject.WhenValueChanged(t => t.Disappeared)
                        .ObserveOnMain()
                        .Subscribe(disappeared => setTrackingObjectVisibility(trackingObject.ObjectId, !disappeared));

                    return new CompositeDisposable(subscribeObjectPositionChanged, subscribeObjectDisappeared);
                })
                .Subscribe();
        }

        /// <summary>
        /// A single track point can carry positions on several maps, so a tracking object has one
        /// marker per map. A marker is found by object id and map id, and created if missing.
        /// </summary>
        private void trackingObjectPositionChanged(GlobalTrackingObject trackingObject, TrackPoint trackPoint)
        {
            // Snapshot of the scene's tracking markers, taken once per update.
            List<TrackingObjectMarkerEntity> markers = _mapScene.MarkerEntities
                .OfType<TrackingObjectMarkerEntity>()
                .ToList();

            foreach (MapPoint mapPoint in trackPoint.Tracklet.OnMapPositions)
            {
                var map = _mapManager.GetMapById(mapPoint.MapId.ToGuid());
                // Skips maps the map manager does not know and maps whose image is not loaded in
                // the scene plane, which is keyed by map name.
                if (map == null || !_mapScene.MapPlane.MapImages.ContainsKey(map.Name))
                {
                    continue;
                }

                Point3d location = mapPoint.Point;
                var point = new PointF((float)location.X, (float)location.Y);

                var markerEntity = markers.FirstOrDefault(entity => 
                    {
                        TrackingObjectMarker m = entity.Marker.As<TrackingObjectMarker>();
                        return m.ObjectId == trackingObject.ObjectId && m.MapId == map.Id;
                    });
                IMarker marker;
                // A new marker is created at the point and then positioned below, the same way as
                // an existing one.
                if (markerEntity == null)
                {
                    var trackingMarker = new TrackingObjectMarker(
                        trackingObject.ObjectId,
                        trackingObject.Type,
                        trackingObject.Num,
                        map.Id,
                        point);

                    _mapScene.CreateTrackingObjectMarker(map, trackingMarker);

                    marker = trackingMarker;
                }
                else
                {
                    marker = markerEntity.Marker;
                }

                updateMarkerRelativePosition(marker, point, map);
            }
        }

        /// <summary>
        /// Geo maps convert through the surface's map provider; raster maps scale by their size.
        /// </summary>
        private void updateMarkerRelativePosition(IMarker marker, PointF mapPoint, IMap map)
        {
            var relativePoint = map is IGeoMap
                ? translateGeoPointToRelative(mapPoint)
                : translateRasterPointToRelative(mapPoint, map.Size);

            marker.ChangeRelativePosition(relativePoint);
        }

        /// <summary>
        /// Applies to every marker of the object, on all maps at once.
        /// </summary>
        private void setTrackingObjectVisibility(string objId, bool visible)
        {
            _mapScene.MarkerEntities
                .OfType<ITrackingObjectMarkerEntity>()
                .Where(entity => entity.ObjectId == objId)
                .ForEach(entity => entity.IsVisible = visible);
        }

        /// <summary>
        /// Scales each axis by half the map size, so a coordinate of 1 lands at the half-size edge.
        /// Example: point (0.5, -0.2) on size (800, 600) gives (0.5*800/2, -0.2*600/2, 0) = (200,
        /// -60, 0).
        /// </summary>
        private Axiom.Math.Vector3 translateRasterPointToRelative(PointF mapPoint, Axiom.Math.Vector3 mapSize)
        {
            return new Axiom.Math.Vector3(
                mapPoint.X * mapSize.x / 2,
                mapPoint.Y * mapSize.y / 2,
                0);
        }

        private Axiom.Math.Vector3 translateGeoPointToRelative(PointF mapPoint)
        {
            return _mapScene.MapSurface.MapProvider.FromMapPointToRelative(mapPoint);
        }

        /// <summary>
        /// Requests all trackers for the map ids gathered by Traverse over ChildMaps, 100 per page
        /// with the full view. The iterator pages through the results and is disposed when the list
        /// is built.
        /// </summary>
        private async Task<IReadOnlyCollection<GlobalTracker>> listGlobalTrackersAsync(
            IMap map,
            IRootContainer root,
            CancellationToken token)
        {
            var mapIds = map.Traverse(m => m.ChildMaps).Select(m => m.Id.ToString());

            var request = new ListGlobalTrackersRequest();
            request.MapIds.Add(mapIds);
            request.PageSize = 100;
            request.View = EViewMode.Full;

            await using var iterator = new ListGlobalTrackerIterator(root, request, token);
            return await iterator.Traverse().ToListAsync(token).ConfigureAwait(false);
        }

        /// <summary>
        /// Diffs the new list against the cache by AccessPoint: sources no longer listed are
        /// removed and new ones are added. Existing sources are left untouched, so their streams
        /// are not restarted. Duplicate access points in items make ToDictionary throw.
        /// </summary>
        private void populateGlobalTrackers(IReadOnlyCollection<GlobalTracker> items, IRootContainer root)
        {
            // The listing may finish after Dispose; adding sources then would start streams that
            // nothing stops.
            if (_cleanup.IsDisposed)
            {
                return;
            }

            var prevItems = _sources.Items.AsArray();
            var currentItems = items.ToDictionary(item => item.AccessPoint);
            _sources.Edit(updater =>
            {
                foreach (var item in prevItems)
                {
                    if (!currentItems.Lookup(item.AccessPoint).HasValue)
                    {
                        updater.Remove(item.AccessPoint);
                    }
                }

                foreach (var item in currentItems.Values)
                {
                    // Looks up through the updater, so a source already in the cache keeps its
                    // running stream.
                    if (!updater.Lookup(item.AccessPoint).HasValue)
                    {
                        updater.AddOrUpdate(new GlobalTrackingMetadataSource(item, root));
                    }
                }
            });
        }

        private void processMetadataSample(MetadataSample sample)
        {
            _globalTrackingData.Update(sample);
        }

        /// <summary>
        /// Only added/removed events for global tracker components pass, and only while not
        /// disposed. After throttling, Concat runs reloads strictly one after another, because
        /// FromAsync starts each reload only when it is subscribed. Any error reaching this
        /// subscription is logged and ends it.
        /// </summary>
        private void subscribeToComponentChanged(IRootContainer root)
        {
            _componentChangedSubscription.Disposable = root.NotificationService.ComponentChanged
                .Connect()
                .Where(evt =>
                    !_cleanup.IsDisposed &&
                    isGlobalTrackerComponent(evt.Id) &&
                    (evt.Action == ComponentChangedEvent.Types.ChangeAction.Added ||
                     evt.Action == ComponentChangedEvent.Types.ChangeAction.Removed))
                .Throttle(TimeSpan.FromMilliseconds(COMPONENT_CHANGED_THROTTLE_MS))
                .Select(_ => Observable.FromAsync(reloadGlobalTrackersAsync))
                .Concat()
                .Subscribe(
                    _ => { },
                    ex => Log.Error(ex, "Error in ComponentChanged subscription"));
        }

        /// <summary>
        /// Returns false for ids that cannot be parsed instead of throwing, because an exception in
        /// the Where filter would end the notification subscription.
        /// </summary>
        private bool isGlobalTrackerComponent(string componentId)
        {
            try
            {
                // Parse ComponentChangedEvent.Id into ObjectName
                var objectName = ObjectName.Parse(componentId);

                // Check if ObjectType is GlobalTracker
                return (UnitType)objectName.ObjectType == UnitType.GlobalTracker;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Failed to parse component ID: {componentId}");
                return false;
            }
        }

        /// <summary>
        /// Runs without cancellation. Map and root are captured before the await so that a newer
        /// ConnectGlobalTrackersAsync call, which changes the fields, makes this result be
        /// discarded. Errors are logged, not rethrown, so the Concat chain goes on.
        /// </summary>
        private async Task reloadGlobalTrackersAsync()
        {
            if (_currentMap == null || _currentRoot == null)
            {
                Log.Warn("Cannot reload global trackers: map or root is null");
                return;
            }

            try
            {
                var map = _currentMap;
                var root = _currentRoot;

                var items = await listGlobalTrackersAsync(map, root, CancellationToken.None)
                    .ConfigureAwait(false);

                if (!ReferenceEquals(map, _currentMap) || !ReferenceEquals(root, _currentRoot))
                {
                    return;
                }

                populateGlobalTrackers(items, root);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to reload global trackers");
            }
        }

        /// <summary>
        /// One duplex metadata stream for a single global tracker, exposed as an observable of
        /// samples. It is built and started in the constructor and stopped by DisposeAsync.
        /// </summary>
        private class GlobalTrackingMetadataSource : IObservable<MetadataSample>
        {
            private const int RECONNECT_DELAY_MS = 500;

            /// <summary>
            /// Idle limit proposed to the server; the server can replace it through a config
            /// update.
            /// </summary>
            private const int KEEP_ALIVE_INTERVAL_MS = 20000;

            private readonly CompositeDisposable _cleanup;
            private readonly IRootContainer _root;

            private readonly Subject<MetadataSample> _sample = new Subject<MetadataSample>();

            /// <summary>
            /// Its token is passed to every PullMetadata call and is cancelled when _cleanup is
            /// disposed.
            /// </summary>
            private readonly CancellationDisposable _cancellation = new CancellationDisposable();
            /// <summary>
            /// Every write to the request stream goes through this subject.
            /// startProcessingMetadataRequests then writes them one at a time, as a gRPC request
            /// stream allows only one pending write.
            /// </summary>
            private readonly Subject<PullMetadataRequest> _nextSampleRequest = new Subject<PullMetadataRequest>();
            private readonly SerialDisposable _keepAliveTimer = new SerialDisposable();

            private readonly GlobalTracker _globalTracker;

            private AsyncDuplexStreamingCall<PullMetadataRequest, PullMetadataResponse> _call;
            private GrpcChannelIdentity _channelId;

            /// <summary>
            /// Set from the server's config update; createKeepAliveTimer derives its period from
            /// it.
            /// </summary>
            private int _keepAliveInterval = KEEP_ALIVE_INTERVAL_MS;

            public GlobalTrackingMetadataSource(GlobalTracker globalTracker, IRootContainer root)
            {
                _root = root ?? throw new ArgumentNullException(nameof(root));
                _globalTracker = globalTracker ?? throw new ArgumentNullException(nameof(globalTracker));

                _cleanup = new CompositeDisposable
                {
                    _cancellation,
                    _keepAliveTimer
                };

                // Request processing must start before the connection observable. Otherwise the
                // initial request pushed by pullTrackingMetadata would go to a subject with no
                // subscriber and be lost.
                startProcessingMetadataRequests();
                _cleanup.Add(createMetadataConnectionObservable()
                    .RetryWithBackOff<Unit, Exception>((ex, count) =>
                    {
                        Log.Warn(ex, $"Retry #{count + 1}. Waiting {RECONNECT_DELAY_MS}ms...");
                        return TimeSpan.FromMilliseconds(RECONNECT_DELAY_MS);
                    })
                    .Subscribe());
            }

            public string AccessPoint => _globalTracker.AccessPoint;

            /// <summary>
            /// Completes the request stream first, then cancels the token and disposes calls and
            /// timer through _cleanup. Last, it completes the sample subject so subscribers get
            /// OnCompleted. A second call returns at once.
            /// </summary>
            public async Task DisposeAsync()
            {
                if (_cleanup.IsDisposed)
                {
                    return;
                }

                try
                {
                    await (_call?.RequestStream.CompleteAsync() ?? Task.CompletedTask).ConfigureAwait(false);
                }
                catch (TaskCanceledException) { }
                catch (Exception ex)
                {
                    Log.Warn(ex, "Failed to complete metadata request stream");
                }

                _cleanup.Dispose();
                _sample.OnCompleted();
                _call = null;
            }

            public IDisposable Subscribe(IObserver<MetadataSample> observer)
            {
                return _sample.SubscribeSafe(observer);
            }

            /// <summary>
            /// Opens a new duplex call. The out channel id is used by every later WriteAsync and
            /// MoveNext. The call is added to _cleanup so disposal closes it. The first request
            /// asks for 10 samples and proposes the keep-alive idle limit.
            /// </summary>
            private void pullTrackingMetadata()
            {
                var token = _cancellation.Token;
                try
                {
                    _call = _root.Grpc.GetDuplexStreamingCall((MetadataService.MetadataServiceClient client) => client.PullMetadata(cancellationToken: token), out _channelId);
                    // Every reconnect adds its call here, so all of them are disposed together
                    // with the source.
                    _cleanup.Add(_call);

                    var request = new PullMetadataRequest
                    {
                        Count = 10,
                        ProposedChannelIdleMs = KEEP_ALIVE_INTERVAL_MS,
                        Endpoint = new EndpointRef
                        {
                            AccessPoint = _globalTracker.MetadataAccessPoint
                        }
                    };

                    _nextSampleRequest.OnNext(request);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            private void startProcessingMetadataRequests()
            {
                _cleanup.Add(_nextSampleRequest
                    .Select(request => Observable.FromAsync(() => writePullMetadataRequestAsync(request)))
                    .Concat()
                    .Subscribe());
            }

            /// <summary>
            /// Restarts the keep-alive timer before each write, so the timer counts from the most
            /// recent request. Failures are logged and not rethrown, which keeps the Concat queue
            /// writing later requests.
            /// </summary>
            private async Task writePullMetadataRequestAsync(PullMetadataRequest request)
            {
                try
                {
                    createKeepAliveTimer();
                    await _root.Grpc.WriteAsync(_channelId, _call, request).ConfigureAwait(false);
                }
                catch (RpcException ex) when (ex.StatusCode != StatusCode.Cancelled)
                {
                    Log.Error(ex, "");
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }

            /// <summary>
            /// Period is one second under the idle limit, with a floor of one second. Examples:
            /// 20000 gives 19000 ms, and 1500 gives max(1000, 500) = 1000 ms. Each tick sends an
            /// empty request.
            /// </summary>
            private void createKeepAliveTimer()
            {
                _keepAliveTimer.Disposable = Observable
                    .Interval(TimeSpan.FromMilliseconds(Math.Max(1000, _keepAliveInterval - 1000)))
                    .Subscribe(_ => _nextSampleRequest.OnNext(new PullMetadataRequest()));
            }

            /// <summary>
            /// Each subscription, including every retry, opens a fresh call and reads responses
            /// until the stream ends. The token from Observable.Create is cancelled on unsubscribe,
            /// which stops MoveNext.
            /// </summary>
            private IObservable<Unit> createMetadataConnectionObservable()
            {
                return Observable.Create<Unit>(async (observer, token) =>
                {
                    try
                    {
                        pullTrackingMetadata();

                        while (await _root.Grpc.MoveNext(_channelId, _call, token).ConfigureAwait(false))
                        {
                            var response = _call.ResponseStream.Current;

                            switch (response.DataCase)
                            {
                                case PullMetadataResponse.DataOneofCase.Sample:
                                    _sample.OnNext(response.Sample);
                                    // After the first batch of 10, one more sample is requested
                                    // for each sample received.
                                    _nextSampleRequest.OnNext(new PullMetadataRequest { Count = 1 });
                                    break;

                                case PullMetadataResponse.DataOneofCase.ConfigUpdate:
                                    // The server's idle limit replaces the proposed one, and the
                                    // timer is rebuilt to match.
                                    _keepAliveInterval = response.ConfigUpdate.MaxChannelIdleMs;
                                    createKeepAliveTimer();
                                    break;
                            }
                        }

                        // A normal end of the response stream is reported as an error so the
                        // retry path reconnects.
                        observer.OnError(new InvalidOperationException("Metadata stream ended"));
                    }
                    catch (Exception ex)
                    {
                        // Failures, cancellation included, go to OnError, which is the path the
                        // retry in the constructor watches.
                        observer.OnError(ex);
                    }
                });
            }
        }
    }

}
