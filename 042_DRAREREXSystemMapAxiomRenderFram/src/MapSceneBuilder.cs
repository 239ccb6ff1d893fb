/*
 * Builds and keeps current the markers of a map scene. It turns a map's markers into scene
 * entities and marker controllers, clusters geographic markers to the visible area and zoom, and
 * loads device data in batches. BuildAsync is the entry point: it clears the old entities and
 * controllers, fixes coordinates, creates markers for each level, connects global trackers and,
 * for geographic maps, subscribes to zoom, pan, resize and offline-camera events that throttle
 * into further rebuilds. Every creation pass fetches component adapters first, then stores
 * controllers in the shared controller dictionary. Device data loads once per domain, is retried
 * in the background with growing delays, and is reloaded on component changes through a 500 ms
 * buffered queue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Axiom.Math;
using Axiom.RenderSystems.OpenGL;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.DependencyInjector;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.AxiomRenderFramework.MarkerClustering;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.CustomUIA;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using System.Windows.Forms;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.System.Map.AxiomRenderFramework.GlobalTracking;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Implements the scene-builder contract, disposal of every subscription and background task it
	/// starts, and lookup of component adapters for a list of markers.
	/// </summary>
	public class MapSceneBuilder : IMapSceneBuilder, IDisposable, IMarkerComponentProvider
    {
        #region Constants

        /// <summary>
        /// Defines the debounce time (milliseconds) for rebuilding displayable markers based on map zoom
        /// and camera visibility changes.
        /// </summary>
        /// <remarks>
        /// This value controls how long to wait after the last map zoom event or camera visibility change
        /// before initiating marker rebuilding. Higher values reduce rebuilding frequency during rapid
        /// successive events (e.g., during zoom operations or when toggling offline cameras), improving
        /// performance but delaying UI updates. Lower values provide more responsive updates but may
        /// cause excessive rebuilding during rapid zoom operations or camera visibility toggles.
        /// </remarks>
        private const int REBUILD_MARKERS_DELAY_MS = 500;

        /// <summary>
        /// Maximum number of background retry attempts for devices that failed to load
        /// after the map was built.
        /// </summary>
        private const int MAX_RETRY_ATTEMPTS = 5;

        /// <summary>
        /// Delay in milliseconds to collect marker requests before processing batch loading.
        /// </summary>
        private const int DATA_LOADING_BATCH_DELAY_MS = 500;

        /// <summary>
        /// Initial delay in seconds for exponential backoff retry on batch loading failures.
        /// Delay doubles on each retry: 5s, 10s, 20s, 40s, 80s.
        /// </summary>
        private const int INITIAL_RETRY_DELAY_SEC = 5;

        #endregion
        
        /// <summary>
        /// Kept as the concrete MapScene because the builder needs its members such as MapSurface,
        /// MarkerEntities and the Create methods, which the constructor's cast gives access to.
        /// </summary>
        private readonly MapScene _scene;
        private readonly IVideoMonitorView _videoMonitorView;
        private readonly IVideoMonitorModelProxy _videoMonitorModel;
        private readonly IBusinessLayerProvider _businessLayerProvider;
        /// <summary>
        /// The caller's dictionary is stored by reference, so controllers added or cleared here are
        /// seen by the caller. Keys are component names, except for transition markers, which are
        /// keyed by their controller's Guid string.
        /// </summary>
        private readonly IDictionary<string, IMarkerController> _markerControllers;
        private readonly IVideoCameraContextMenuProcessor _videoCameraContextMenuProcessor;
        private readonly IMarkerEntityContextMenuProcessor _sensorContextMenuProcessor;
        private readonly IRelayContextMenuProcessor _relayContextMenuProcessor;
        private readonly IClusterContextMenuProcessor _clusterContextMenuProcessor;
        /// <summary>
        /// Passed to the scene only when its interior is first created.
        /// </summary>
        private readonly bool _isViewingOnly;
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        /// <summary>
        /// Manual rebuild trigger merged into the throttled event stream. A Subject does not
        /// replay, so requests made while no geographic map subscription exists are lost.
        /// </summary>
        private readonly Subject<Unit> _rebuildMarkersRequest = new Subject<Unit>();
        /// <summary>
        /// Replaced on every build and throttled rebuild. Disposing a CancellationDisposable
        /// cancels its token, which is how a newer build stops an older one still running.
        /// </summary>
        private CancellationDisposable _rebuildMarkersCancellation = null!;
        
        /// <summary>
        /// Created lazily on first geographic clustering and kept across builds, with one index per
        /// map Id. The cluster click handler reads it to find a cluster's origin zoom and its
        /// members.
        /// </summary>
        private ConcurrentDictionary<Guid, SuperCluster> _geoMapsSuperCluster = null!;
        private readonly ClusterMarkerComponentDataSource _clusterMarkerComponentDataSource;
        /// <summary>
        /// Throttled rebuild subscription for the current geographic map. It is disposed at the
        /// start of each BuildAsync and on disposal.
        /// </summary>
        private IDisposable? _rebuildMarkersDisposable = null!;
        private readonly GlobalTrackingController _globalTrackingController;
        /// <summary>
        /// Owns the single background retry loop; starting a new loop cancels the previous one.
        /// </summary>
        private CancellationTokenSource? _deviceRetryBackgroundCts;
        private IDisposable? _dataLoadingSubscription;
        /// <summary>
        /// Queue of device adapters whose component changed, buffered into batches by
        /// InitializeBatchDataLoading.
        /// </summary>
        private readonly Subject<IAcfaComponentAdapter> _dataLoadingRequests = new Subject<IAcfaComponentAdapter>();

        /// <summary>
        /// Evaluated on every access and returns a logger tagged with this class.
        /// </summary>
        private ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<MapSceneBuilder>();

        public MapSceneBuilder(
            IMapScene scene,
            IVideoMonitorView videoMonitorView,
            IVideoMonitorModelProxy videoMonitorModel,
            IBusinessLayerProvider businessLayerProvider,
            IDictionary<string, IMarkerController> markerControllers,
            IVideoCameraContextMenuProcessor videoCameraContextMenuProcessor,
            IMarkerEntityContextMenuProcessor sensorContextMenuProcessor,
            IRelayContextMenuProcessor relayContextMenuProcessor,
            IClusterContextMenuProcessor clusterContextMenuProcessor,
            bool isViewingOnly)
        {
            // The as-cast yields null for any IMapScene that is not a MapScene, so such a scene
            // fails the same null guard as a missing one.
            _scene = Guard.ArgumentNotNull(scene as MapScene, nameof(scene));
            _videoMonitorView = Guard.ArgumentNotNull(videoMonitorView, nameof(videoMonitorView));
            _videoMonitorModel = Guard.ArgumentNotNull(videoMonitorModel, nameof(videoMonitorModel));
            _markerControllers = Guard.ArgumentNotNull(markerControllers, nameof(markerControllers));
            // The four context-menu processors are not guarded. The cluster processor is
            // subscribed to a few lines below, so it must not be null.
            _videoCameraContextMenuProcessor = videoCameraContextMenuProcessor;
            _sensorContextMenuProcessor = sensorContextMenuProcessor;
            _relayContextMenuProcessor = relayContextMenuProcessor;
            _clusterContextMenuProcessor = clusterContextMenuProcessor;
            _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, nameof(businessLayerProvider));
            _videoMonitorView.MapViewSizeChanged += videoMonitorView_MapViewSizeChanged;
            _isViewingOnly = isViewingOnly;
            // The data source receives this builder. It is disposed through _cleanup together with
            // the tracking controller.
            _clusterMarkerComponentDataSource = new ClusterMarkerComponentDataSource(this);
            _clusterContextMenuProcessor.RequestToShowMarker += clusterContextMenuProcessor_RequestToShowMarker;
            _cleanup.Add(_clusterMarkerComponentDataSource);
            _globalTrackingController = new GlobalTrackingController(_scene);
            _cleanup.Add(_globalTrackingController);
        
            // Runs on disposal. It cancels the background retry loop, cancels any running build
            // through the cancellation disposable, and ends the rebuild and batch-loading
            // subscriptions. The null checks cover a builder disposed before BuildAsync or a retry
            // ever ran.
            _cleanup.Add(Disposable.Create(() => 
            {
                _deviceRetryBackgroundCts?.Cancel();
                _deviceRetryBackgroundCts?.Dispose();
                _rebuildMarkersCancellation?.Dispose();
                _rebuildMarkersDisposable?.Dispose();
                _dataLoadingSubscription?.Dispose();
            }));
            
            // The batch queue is subscribed here, so component changes raised after the first
            // build's device controllers are created are already buffered.
            InitializeBatchDataLoading();
        }
        
        private void videoMonitorView_MapViewSizeChanged(object sender, EventArgs e)
        {
            // Size changes that arrive before the interior exists are ignored; BuildAsync sets the
            // dimensions itself when it creates the interior.
            if (_scene.IsInteriorCreated)
                _scene.SetDimensions(_videoMonitorView.MapView.Size, false);
        }

        public void UpdateAllocatedOnMapAdapters()
        {
			// Only the keys of camera controllers are reported. ToList materializes them, so the
			// channel collection receives a snapshot rather than a live query over the dictionary.
			IEnumerable<string> allocatedCameras = _markerControllers
                .Where(controller => controller.Value is IVideoCameraController)
                .Select(_ => _.Key)
                .ToList();
            _videoMonitorView.ChannelCollection.SetAllocatedOnMapCameraAdapterList(allocatedCameras);
        }
        
        /// <summary>
        /// Has an effect only while a geographic map's rebuild subscription is active; the request
        /// is then throttled together with the scene events.
        /// </summary>
        public void RebuildMarkers()
            => _rebuildMarkersRequest.OnNext(Unit.Default);
        
        public async Task<bool> BuildAsync(IMap map, bool newMap, CancellationToken cancellationToken = default)
        {
            // Cancels the previous map's rebuilds and drops its event subscription before the
            // scene is cleared, so no new rebuild is triggered for the old map during this build.
            _rebuildMarkersCancellation?.Dispose();
            _rebuildMarkersDisposable?.Dispose();
            
            var createInterior = false;
            // The interior is created once per scene; later builds reuse it and only reset the
            // markers.
            if (!_scene.IsInteriorCreated)
            {
                createInterior = true;
                _scene.CreateInterior(_isViewingOnly, _videoMonitorView.MapView);
                // The custom UI Automation provider is connected only when a registry setting
                // enables it, and only when the interior is created, so maps built later are not
                // passed to it here.
                if (RegistryHelper.IsEnableCustomUIA())
                {
                    (((IUIAProviderSupport)_videoMonitorView.MapView).UIAProvider as IMapView_UIAProvider)
                        .ConnectTo(map, _scene);
                }
            }
            // The cancellation checks between steps return false without rolling anything back; an
            // interior created above stays created.
            if (cancellationToken.IsCancellationRequested)
                return false;
            
            // Every entity and controller from the previous build is removed before coordinates
            // are fixed, so nothing of the old map survives a build with a different map.
            _scene.RemoveAllMarkerEntities();
            clearMarkerControllerCollection();

            if (cancellationToken.IsCancellationRequested)
                return false;
            
            // Coordinate correction and full dimension setup run only for a new map or a freshly
            // created interior. Rebuilding the same map keeps its existing sizes and positions.
            if (createInterior || newMap)
            {
                correctCoordinates(map);
                
                _scene.SetDimensions(_videoMonitorView.MapView.Size, true);
                _scene.MapPlane.UpdateMap();
            }

            // The linked token is cancelled when either the caller cancels or a later build or
            // throttled rebuild replaces _rebuildMarkersCancellation. The linked source is
            // disposed when the method ends.
            var rebuildMarkersCancellationToken = recreateRebuildMarkersCancellationToken();
            using var linkedCancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, rebuildMarkersCancellationToken);

            var linkedToken = linkedCancellation.Token;
            // Per-level failures are logged inside buildDisplayableMarkersAsync, so this await
            // does not throw on a level error; only the token decides the result.
            await buildDisplayableMarkersAsync(map, linkedToken).ConfigureAwait(false);
            
            if (linkedToken.IsCancellationRequested)
                return false;
            
            // Global trackers are connected after the markers exist in the scene. They use the
            // current domain of the map manager resolved from the service locator.
            var mapManager = DependencyInjector.ServiceLocator.GetInstance<IMapManager>();
            await _globalTrackingController.ConnectGlobalTrackersAsync(map, mapManager.CurrentDomain).ConfigureAwait(false);
            
            if (linkedToken.IsCancellationRequested)
                return false;
            
            // Only geographic maps rebuild on zoom, pan, resize or offline-camera toggles, because
            // only they are clustered to the visible area. Other maps get all their markers once.
            if (map is IGeoMap)
                _rebuildMarkersDisposable = subscribeToDisplayableMarkersRebuilding(map);
            return !linkedToken.IsCancellationRequested;
        }

        private CancellationToken recreateRebuildMarkersCancellationToken()
        {
            // Disposing the old instance cancels its token before the new token is issued.
            _rebuildMarkersCancellation?.Dispose();
            _rebuildMarkersCancellation = new CancellationDisposable();
            return _rebuildMarkersCancellation.Token;
        }

        private IDisposable subscribeToDisplayableMarkersRebuilding(IMap map)
        {
            // ZoomChanged and ShowOfflineCamerasChanged both change which markers are displayable,
            // through the cluster level and through the activation filter.
            var zoomEvents = Observable.Merge(
                Observable.FromEventPattern(ev => _scene.MapSurface.ZoomChanged += ev, ev => _scene.MapSurface.ZoomChanged -= ev),
                Observable.FromEventPattern(ev => _scene.ShowOfflineCamerasChanged += ev, ev => _scene.ShowOfflineCamerasChanged -= ev));
            
            // Throttle emits only after 500 ms without a new event, so zoom steps at 0, 100 and
            // 200 ms produce one rebuild at about 700 ms. Each rebuild renews the token first, so
            // a rebuild still awaiting adapters is cancelled by the next one.
            var zoomAndLocationEvents = Observable
                .Merge(
                    Observable.Merge(
                        zoomEvents,
                        mapVisibleBoundsObservable())
                        .Select(_ => Unit.Default),
                    _rebuildMarkersRequest)
                .Throttle(TimeSpan.FromMilliseconds(REBUILD_MARKERS_DELAY_MS))
                .ObserveOnMain()
                .SelectMany(async (_) => 
                {
                    // Exceptions are caught inside the selector so that a failed rebuild does not
                    // end the subscription.
                    try
                    {
                        var rebuildMarkersCancellationToken = recreateRebuildMarkersCancellationToken();
                        await buildDisplayableMarkersAsync(map, rebuildMarkersCancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                   
                    return Unit.Default;
                })
                .Subscribe();
            // Disposing this subscription detaches all four scene event handlers.
            return zoomAndLocationEvents;
        }
        
        /// <summary>
        /// Handles a request from the cluster menu to show one member of a cluster. An existing
        /// entity is taken out of the cluster; otherwise the marker is created on demand. The
        /// entity is then pinned to the cluster entity that raised the request.
        /// </summary>
        private async void clusterContextMenuProcessor_RequestToShowMarker(object sender, RequestToShowCollapsedMarkerEventArgs e)
        {
            try
            {
                // Entities are matched by a name equal to the marker's component name, which is
                // the key used throughout the builder.
                var entity = _scene.MarkerEntities.FirstOrDefault(entity => entity.Name == e.MarkerName);
                if (entity != null)
                {
                    entity.InsideCluster = false;
                }
                else
                {
                    var marker = e.Map.Markers.FirstOrDefault(m => m.ComponentName == e.MarkerName);
                    if (marker != null)
                    {
                        // Uses the current rebuild token, so a throttled rebuild starting
                        // meanwhile can cancel this creation. If no entity results, nothing is
                        // pinned.
                        await createMarkersAsync(e.Map, new[] { marker }, _rebuildMarkersCancellation.Token);
                        entity = _scene.MarkerEntities.FirstOrDefault(entity => entity.Name == e.MarkerName);
                    }
                }

                // This is null when the marker is not in the map or creation produced no entity;
                // the pin is then skipped.
                if (entity != null)
                {
                    e.ClusterMarkerEntity.Pin(entity);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        
        /// <summary>
        /// Pan and resize change the visible bounds used for clustering.
        /// </summary>
        private IObservable<EventPattern<object>> mapVisibleBoundsObservable()
        {
            return Observable.Merge(
                    Observable.FromEventPattern(ev => _scene.MapSurface.PositionChanged += ev, ev => _scene.MapSurface.PositionChanged -= ev),
                    Observable.FromEventPattern(ev => _scene.MapSurface.SizeChanged += ev, ev => _scene.MapSurface.SizeChanged -= ev)
                    );
        }
        
        /// <summary>
        /// Builds all levels concurrently. Each level's marker list is computed eagerly by ToList
        /// before any creation starts. A failure in one level is logged and does not stop the
        /// others.
        /// </summary>
        private async Task buildDisplayableMarkersAsync(
            IMap map,
            CancellationToken token)
        {
            var tasks = map.Levels
                .Select(levelMap => (levelMap, getDisplayableMarkers(levelMap)))
                .ToList()
                .Select(async (tuple) =>
                {
                    try
                    {
                        await createOrUpdateMarkersAsync(tuple.Item1, tuple.Item2, token).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "CreateMarkers.");
                    }
                });
            await Task.WhenAll(tasks).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns every marker for non-geographic maps. For geographic maps, pinned IP device
        /// markers and immersion markers bypass clustering. The rest are kept only if offline
        /// cameras are shown or the marker is activated, then clustered for the current zoom and
        /// visible rectangle.
        /// </summary>
        private IReadOnlyList<IMarker> getDisplayableMarkers(IMap map)
        {
            if (!(map is IGeoMap))
                return map.Markers.ToList();
            var mapProvider = _scene.MapSurface.MapProvider;
            // An empty provider size yields no displayable markers rather than clustering against
            // empty bounds.
            if (mapProvider.Size.IsEmpty)
                return Array.Empty<IMarker>();

            var notClusteringMarkers = new List<IMarker>();
            var markers = new List<IMarker>();
            map.Markers.ForEach(marker =>
                {
                    if (marker is IpDeviceEquipmentMarker { PinnedState.IsPinned: true } or IImmersionModeMarker)
                    {
                        notClusteringMarkers.Add(marker);
                    }
                    else
                    {
                        if (_scene.ShowOfflineCameras || isActivated(marker))
                            markers.Add(marker);
                    }
                });
            
            // Each map keeps its own cluster index across rebuilds. A new index is built from the
            // provider's zoom range and tile size on first use.
            _geoMapsSuperCluster ??= new ConcurrentDictionary<Guid, SuperCluster>();
            if (!_geoMapsSuperCluster.TryGetValue(map.Id, out var superCluster))
            {
                superCluster = new SuperCluster(new Options(mapProvider.MinZoom, mapProvider.MaxZoom, mapProvider.As<GeoMapProvider>().TileSize, 2, 64));
                _geoMapsSuperCluster[map.Id] = superCluster;
            }
            
            // The view's top-left and bottom-right pixels are converted to map coordinates. The
            // bounds array takes X from the left and then the right corner, and Y from the bottom
            // and then the top corner.
            var pointTopLeft = _scene.MapSurface.FromLocalToMapPoint(new Point(0, 0));
            var pointBottomRight = _scene.MapSurface.FromLocalToMapPoint(new Point(_scene.MapSurface.Size.Width, _scene.MapSurface.Size.Height));
            // The result holds cluster markers and single markers from the clustered set, followed
            // by the markers that bypass clustering.
            return superCluster
                .Calculate(
                    markers,
                    new double[] {pointTopLeft.X, pointBottomRight.Y, pointBottomRight.X, pointTopLeft.Y},
                    mapProvider.Zoom,
                    mapProvider.GetMarkersClusteringDistance())
                .Concat(notClusteringMarkers)
                .ToList();
        }
        
        private bool isActivated(IMarker marker)
        {
            // A marker without a domain is checked against every root; a marker with a domain is
            // checked only against that domain's root. It counts as activated if any checked root
            // reports its component name as activated.
            var roots = marker.Domain.IsNullOrEmpty()
                ? _businessLayerProvider.RootCollection.Roots.Items
                : _businessLayerProvider.RootCollection.GetRoot(marker.Domain).Yield();
            return roots
                .Any(root => root.ObjectActivatedService.IsActivated(marker.ComponentName)); 
        }
        
        internal void CreateVideoCamera(
            IMap map, 
            IVideoCameraMarker videoCameraMarker, 
            ICameraAdapter cameraAdapter,
            bool onlyViewOnArm)
        {
            var controller = new VideoCameraController(
                videoCameraMarker,
                cameraAdapter,
                _businessLayerProvider,
                _scene,
                _videoCameraContextMenuProcessor,
                _videoMonitorModel,
                _videoMonitorView,
                onlyViewOnArm,
                map);
            // Keyed by component name, which UpdateAllocatedOnMapAdapters later reads back as the
            // list of cameras on the map.
            _markerControllers[videoCameraMarker.ComponentName] = controller;
            Log.Trace("CreateVideoCamera: " + videoCameraMarker.ComponentName + " created");
        }

        internal void CreateTransitionToLinkMap(IMap map, ITransitionToLinkedMapMarker transitionToLinkedMap)
        {
            var controller = new TransitionToLinkedMapController(
                transitionToLinkedMap,
                null,
                _businessLayerProvider,
                _scene,
                _videoMonitorView,
                map);
            // Keyed by the new controller's Guid, so each call adds an entry even for the same
            // transition marker. clearMarkerControllerCollection removes all of them on the next
            // build.
            _markerControllers[controller.Guid.ToString()] = controller;
        }

        /// <summary>
        /// Resolves the parent component from the supplied adapters, or else as a camera and then
        /// as a common device. It then finds the equipment component with the marker's name and
        /// creates a controller for that component's kind.
        /// </summary>
        public void CreateComponentEquipment(
            IMap map, 
            IIpDeviceEquipmentMarker marker,
            Dictionary<string, IComponentAdapter> componentAdapters = null)
        {
            // The out variable is assigned on both paths, either by TryGetValue or by the lookups
            // below.
            if (componentAdapters == null || !componentAdapters.TryGetValue(marker.ParentComponentName, out var parentComponent))
            {
                var camera = _businessLayerProvider.GetCameraAdapter(marker.ParentComponentName);
                if (camera != null)
                    parentComponent = camera;
                else
                    parentComponent = _businessLayerProvider.GetCommonDeviceAdapter(marker.ParentComponentName);
            }
            
            // Returns without adding anything when the parent or the named component cannot be
            // found.
            var component = parentComponent?.Equipment.GetComponents()
                .FirstOrDefault(component => component.Identity.Name == marker.ComponentName);
            if (component == null)
                return;

            // Rays, relays, microphones and speakers get controllers. Any other equipment kind
            // yields null, and no entry is added.
            IMarkerController controller = component switch {
                IRay => new SensorController(
                                            marker,
                                            parentComponent,
                                            _businessLayerProvider,
                                            _scene,
                                            _sensorContextMenuProcessor,
                                            _videoMonitorView,
                                            map),
                BusinessLayer.Contracts.Domain.Component.IRelay => new RelayController(
                                        marker,
                                        parentComponent,
                                        _businessLayerProvider,
                                        _scene,
                                        _relayContextMenuProcessor,
                                        _videoMonitorView,
                                        map),
                IMicrophone => new MicrophoneController(
                                        marker,
                                        parentComponent,
                                        _businessLayerProvider,
                                        _scene,
                                        _videoMonitorView,
                                        _videoMonitorModel,
                                        map),
                ISpeaker => new SpeakerController(
                                        marker,
                                        parentComponent,
                                        _businessLayerProvider,
                                        _scene,
                                        _videoMonitorView,
                                        map),
                _ => null
            };
            if (controller != null)
                _markerControllers[marker.ComponentName] = controller;
        }
        
        /// <summary>
        /// Fetches the marker's component from its domain root and creates its device controller.
        /// </summary>
        public async Task CreateDeviceNodeAsync(IMap map, DeviceNodeMarker deviceNodeMarker)
        {
            IAcfaComponentAdapter acfaComponent = await _businessLayerProvider.RootCollection
                .GetRoot(deviceNodeMarker.Domain).DomainComponentCollections
                .GetAcfaComponentAsync(deviceNodeMarker.ComponentName);
            createDeviceNode(map, deviceNodeMarker, acfaComponent);
        }

        /// <summary>
        /// Groups the markers by domain so that each domain's components are fetched in one call. A
        /// failure for one marker is logged and does not stop the rest. A marker with no matching
        /// component passes null to createDeviceNode.
        /// </summary>
        public async Task CreateDeviceNodesAsync(IMap map, IEnumerable<DeviceNodeMarker> deviceNodeMarkers)
        {
            foreach (var deviceNodeGroup in deviceNodeMarkers.GroupBy(x => x.Domain))
            {
                var domainComponents = _businessLayerProvider.RootCollection.GetRoot(deviceNodeGroup.Key);
                var componentNames = deviceNodeGroup.Select(x => x.ComponentName).ToArray();
                var components = await domainComponents.DomainComponentCollections.GetAcfaComponentsAsync(componentNames);

                foreach (var deviceNodeMarker in deviceNodeGroup)
                {
                    try
                    {
                        var acfaComponent = components.FirstOrDefault(x => x.Name == deviceNodeMarker.ComponentName);
                        createDeviceNode(map, deviceNodeMarker, acfaComponent);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, $"Error creating ACFA marker for {deviceNodeMarker.ComponentName}");
                    }
                }
            }
        }

        private void createDeviceNode(IMap map, IDeviceNodeMarker deviceNodeMarker, IAcfaComponentAdapter acfaComponent)
        {
            // A null-object adapter only produces a warning; the controller is still created, so
            // the marker stays on the map.
            if (acfaComponent is INullAcfaComponentAdapter)
            {
                Log.Warn($"Device ''{deviceNodeMarker.ComponentName}'' not found for the map ''{map.Name}'' in domain ''{deviceNodeMarker.Domain}''");
            }
            
            var deviceController = new DeviceController(
                deviceNodeMarker,
                acfaComponent,
                _businessLayerProvider,
                _scene,
                _videoMonitorView,
                map);
            
            // Subscribe to device component updates to trigger data loading
            if (acfaComponent != null && !(acfaComponent is INullAcfaComponentAdapter))
                acfaComponent.ComponentChanged += OnDeviceComponentChanged;
            
            _markerControllers[deviceNodeMarker.ComponentName] = deviceController;
        }

        /// <summary>
        /// Queues the adapter for the next batch only if its component is set;
        /// ProcessBatchDataLoadingAsync filters the batch again.
        /// </summary>
        private void OnDeviceComponentChanged(object? sender, EventArgs e)
        {
            if (sender is IAcfaComponentAdapter adapter && adapter.Component != null)
                _dataLoadingRequests.OnNext(adapter);
        }

        /// <summary>
        /// Counts instead of loading. A device is loaded when both flags are set and needs a retry
        /// when it is enabled but missing either flag; disabled devices count as neither.
        /// </summary>
        private async Task InitializeDeviceControllersAsync(List<DeviceController> controllers, CancellationToken token)
        {
            try
            {
                // Count successfully loaded devices (using both flags)
                int successfulDevices = controllers.Count(c => c.IsVisualizationLoaded && c.IsStatesLoaded);
                int failedDevices = controllers.Count(c => c.IsComponentEnabled && (!c.IsVisualizationLoaded || !c.IsStatesLoaded));
                
                Log.Info($"Batch loading completed: {successfulDevices}/{controllers.Count} devices loaded successfully, {failedDevices} need retry");
                
                // Start background retry for failed devices (asynchronous, doesn't block map display)
                if (failedDevices > 0)
                {
                    StartBackgroundDeviceRetry(controllers);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during device initialization");
            }
        }
        
        /// <summary>
        /// Each call cancels the previous retry loop, so only the controllers from the latest
        /// marker creation are retried.
        /// </summary>
        private void StartBackgroundDeviceRetry(List<DeviceController> controllers)
        {
            _deviceRetryBackgroundCts?.Cancel();
            _deviceRetryBackgroundCts?.Dispose();
            _deviceRetryBackgroundCts = new CancellationTokenSource();
            var token = _deviceRetryBackgroundCts.Token;
            
            // Start background task that doesn't block
            _ = Task.Run(async () =>
            {
                try
                {
                    int retryAttempt = 0;
                    // Runs at most MAX_RETRY_ATTEMPTS passes, and across five passes the waits add
                    // up to 155 seconds. Cancelling the token during Task.Delay throws
                    // OperationCanceledException, which is caught below.
                    while (!token.IsCancellationRequested && retryAttempt < MAX_RETRY_ATTEMPTS)
                    {
                        retryAttempt++;
                        // retryAttempt is incremented before the delay is computed, so the first
                        // pass waits INITIAL_RETRY_DELAY_SEC times two to the power zero.
                        double delaySec = INITIAL_RETRY_DELAY_SEC * Math.Pow(2, retryAttempt - 1);
                        
                        Log.Info($"Background retry: waiting {delaySec} seconds before attempt {retryAttempt}/{MAX_RETRY_ATTEMPTS}");
                        await Task.Delay(TimeSpan.FromSeconds(delaySec), token).ConfigureAwait(false);
                        
                        // Filter ALL devices that aren't fully loaded yet (both visualization and states)
                        var devicesToRetry = controllers.Where(c => 
                            c.IsComponentEnabled && 
                            !c.IsControllerDisposed && 
                            (!c.IsVisualizationLoaded || !c.IsStatesLoaded)).ToList();
                        
                        // All controllers are checked again on each pass, so devices loaded
                        // through the change-driven batch queue also count and can end the loop
                        // early.
                        if (!devicesToRetry.Any())
                        {
                            Log.Info("Background retry: all devices connected successfully, stopping background retry");
                            return; // All devices loaded, no need for more retries
                        }
                        
                        Log.Info($"Background retry attempt {retryAttempt}/{MAX_RETRY_ATTEMPTS}: attempting to reconnect {devicesToRetry.Count} failed devices");
                        
                        // Retry failed devices domain by domain
                        var retryDomainGroups = devicesToRetry
                            .GroupBy(c => c.Marker?.Domain ?? "")
                            .Where(g => !string.IsNullOrEmpty(g.Key))
                            .ToList();
                        
                        int retrySuccessCount = 0;
                        
                        // Controllers whose marker has no domain were dropped by the grouping, so
                        // they are counted as failed but never retried.
                        foreach (var domainGroup in retryDomainGroups)
                        {
                            try
                            {
                                // Within a domain, visualizations are reloaded only for adapters
                                // whose device lacks them, and states only for those lacking
                                // states. An adapter with a null Device is treated as loaded and
                                // skipped.
                                var root = _businessLayerProvider.RootCollection.GetRoot(domainGroup.Key);
                                var adapters = domainGroup.Select(c => c.AcfaComponentAdapter).Where(a => a != null).ToList();
                                
                                if (!adapters.Any())
                                    continue;
                                
                                // Retry visualization loading
                                var componentsVisualization = adapters
                                    .Where(a => !(a.Device?.VisualizationLoaded ?? true))
                                    .Select(a => a.Component)
                                    .ToList();
                                
                                if (componentsVisualization.Any())
                                {
                                    await root.AcfaService.ListVisualizationsAsync(componentsVisualization, token).ConfigureAwait(false);
                                }
                                
                                // Retry states loading
                                var componentsForStates = adapters
                                    .Where(a => !(a.Device?.StatesLoaded ?? true))
                                    .Select(a => a.Component)
                                    .ToList();
                                
                                if (componentsForStates.Any())
                                {
                                    await root.AcfaService.SetupVisualizationAsync(componentsForStates, token).ConfigureAwait(false);
                                }
                                
                                // Notify the devices in this domain that are now loaded
                                foreach (var controller in domainGroup)
                                {
                                    // Only controllers that are now fully loaded are notified, so
                                    // partly loaded ones wait for a later pass.
                                    if (controller.IsVisualizationLoaded && controller.IsStatesLoaded)
                                    {
                                        controller.NotifyDataLoaded();
                                        Interlocked.Increment(ref retrySuccessCount);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A domain failure is logged at debug level, and the remaining
                                // domains still run in this pass.
                                Log.Debug(ex, $"Background retry failed for domain [{domainGroup.Key}]");
                            }
                        }
                        
                        if (retrySuccessCount > 0)
                        {
                            Log.Info($"Background retry: {retrySuccessCount} devices reconnected successfully");
                        }
                        
                        // If this was the last attempt, count remaining failures
                        if (retryAttempt >= MAX_RETRY_ATTEMPTS)
                        {
                            // Count ALL devices that aren't fully loaded (not just the ones we attempted to retry)
                            int remainingFailures = controllers.Count(c => 
                                c.IsComponentEnabled && 
                                !c.IsControllerDisposed && 
                                (!c.IsVisualizationLoaded || !c.IsStatesLoaded));
                            
                            if (remainingFailures > 0)
                            {
                                Log.Warn($"Background retry completed: {remainingFailures} devices remain unavailable after {MAX_RETRY_ATTEMPTS} attempts");
                            }
                            break;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    Log.Debug("Background device retry cancelled");
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Error in background device retry");
                }
            }, token);
        }

        /// <summary>
        /// Loads component adapters for device-node markers, with one concurrent task per domain.
        /// Each task fetches the distinct components by name and batch-loads visualizations for
        /// those not yet loaded. It then sets up states for every fetched component. Errors in
        /// either step are logged, so the components are still returned.
        /// </summary>
        private async Task<IEnumerable<IComponentAdapter>> getDeviceNodeComponentsAsync(IEnumerable<IDeviceNodeMarker> markers, CancellationToken token)
        {
            var components = await Task.WhenAll(
                markers.GroupBy(marker => marker.Domain)
                    .Select(async domainMarkers =>
                    {
                        var root = _businessLayerProvider.RootCollection.GetRoot(domainMarkers.Key);
                        
                        var componentNames = domainMarkers.Select(marker => marker.ComponentName).Distinct().ToList();
                        var components = await root.DomainComponentCollections.GetAcfaComponentsAsync(componentNames, false, token).ConfigureAwait(false);
                        
                        Log.Info($"Batch loading data for {components.Count()} devices in domain [{domainMarkers.Key}]");
                        
                        // Batch load ALL visualizations for this domain at once
                        var componentsVisualization = components
                            .Where(c => !c.Device.VisualizationLoaded)
                            .Select(c => c.Component)
                            .ToList();
                        
                        // Skipped once cancellation is requested, but the components already
                        // fetched are still returned from this task.
                        if (componentsVisualization.Any() && !token.IsCancellationRequested)
                        {
                            try
                            {
                                await root.AcfaService.ListVisualizationsAsync(componentsVisualization, token).ConfigureAwait(false);
                                int visualizationLoaded = components.Count(c => c.Device?.VisualizationLoaded == true);
                                Log.Info($"Batch visualization loading: {visualizationLoaded}/{componentsVisualization.Count} devices loaded successfully");
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex, $"Error during batch visualization loading for domain [{domainMarkers.Key}]");
                            }
                        }
                        
                        // Batch load ALL states for this domain at once
                        var componentsForStates = components.Select(c => c.Component).ToList();
                        
                        if (componentsForStates.Any() && !token.IsCancellationRequested)
                        {
                            try
                            {
                                await root.AcfaService.SetupVisualizationAsync(componentsForStates, token).ConfigureAwait(false);
                                int statesLoaded = components.Count(c => c.Device?.StatesLoaded == true);
                                Log.Info($"Batch states loading: {statesLoaded}/{componentsForStates.Count} devices loaded successfully");
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex, $"Error during batch states loading for domain [{domainMarkers.Key}]");
                            }
                        }
                        
                        return components;
                    })
            );

            // A cancelled load returns no adapters at all, so the callers treat every device
            // marker as missing.
            return token.IsCancellationRequested ? Enumerable.Empty<IComponentAdapter>() : components.SelectMany(m => m);
        }
        
        /// <summary>
        /// Splits the displayable list: non-cluster markers without an entity are created, and
        /// those with an entity are kept. Clusters are updated after creation, and the kept
        /// entities are then marked as outside any cluster because they are displayed individually.
        /// </summary>
        private async Task createOrUpdateMarkersAsync(IMap map, IReadOnlyList<IMarker> markers, CancellationToken token)
        {
            var addedMarkers = new List<IMarker>();
            var existingMarkerEntities = new List<MarkerEntity>();
            foreach (var marker in markers.Where(marker => marker is not IClusterMarker)) 
            {
                var existingMarkerEntity = _scene.MarkerEntities
                    .FirstOrDefault(entity => entity.Name == marker.ComponentName);
                if (existingMarkerEntity == null) 
                {
                    addedMarkers.Add(marker);
                }
                else
                {
                    existingMarkerEntities.Add(existingMarkerEntity);
                }
            }
            
            await createMarkersAsync(map, addedMarkers, token);

            // A cancelled build keeps the entities it created but does not touch the clusters or
            // the InsideCluster flags.
            if (token.IsCancellationRequested) 
                return;
            
            createOrUpdateClusterMarkers(map, markers);
            // Runs after the cluster update, so an entity shown individually ends with
            // InsideCluster false even if a cluster step had set the flag.
            existingMarkerEntities.ForEach(entity => entity.InsideCluster = false);
        }

        /// <summary>
        /// Fetches all adapters first, then creates camera controllers, reports the allocated
        /// cameras, and creates the other marker kinds. Markers whose component was not returned
        /// are skipped and get no position update.
        /// </summary>
        private async Task createMarkersAsync(IMap map, IReadOnlyList<IMarker> addedMarkers, CancellationToken token)
        {
            var componentAdapters = await getComponentAdaptersForMarkers(addedMarkers, token);
            if (token.IsCancellationRequested)
                return;
            
            foreach (var videoCameraMarker in addedMarkers.OfType<IVideoCameraMarker>()) 
            {
                // A missing adapter, or one that is not a camera adapter, is treated as a deleted
                // camera.
                if (!componentAdapters.TryGetValue(videoCameraMarker.ComponentName, out var adapter) || adapter is not ICameraAdapter cameraAdapter)
                {
                    Log.Trace($"Skipping marker for deleted camera: {videoCameraMarker.ComponentName}");
                    continue;
                }
                // The camera's access restrictions decide whether the controller is view-only on
                // arm.
                var allowedControls = _videoMonitorView.VideoChannelAppearanceTuner.CreateAccessRestrictionsFor(cameraAdapter);
                CreateVideoCamera(map, videoCameraMarker, cameraAdapter, allowedControls.HasFlag(VideoChannelControlAccess.OnlyViewOnArm));
                updateMarkerRelativePosition(videoCameraMarker, map);
            }
            
            // Called after the camera loop so that the channel collection sees the cameras just
            // added.
            UpdateAllocatedOnMapAdapters();
            
            // Collect device controllers for coordinated batch initialization
            var deviceControllers = new List<DeviceController>();
            
            foreach (var marker in addedMarkers) 
            {
                switch (marker)
                {
                    case IDeviceNodeMarker deviceNodeMarker:
                    {
                        if (!componentAdapters.TryGetValue(marker.ComponentName, out var adapter) || adapter is not IAcfaComponentAdapter acfaAdapter)
                        {
                            Log.Trace($"Skipping marker for deleted ACFA device: {marker.ComponentName}");
                            continue;
                        }
                        createDeviceNode(map, deviceNodeMarker, acfaAdapter);
                        
                        // Track DeviceController for batch initialization
                        if (_markerControllers.TryGetValue(marker.ComponentName, out var deviceController) && deviceController is DeviceController controller)
                        {
                            // The controller that createDeviceNode just stored is read back from
                            // the dictionary and collected for the batch check.
                            deviceControllers.Add(controller);
                        }
                        break;
                    }
                    case IIpDeviceEquipmentMarker equipmentMarker:
                    {
                        // Only the parent's presence is checked here; CreateComponentEquipment may
                        // still find no component and add nothing.
                        if (!componentAdapters.TryGetValue(equipmentMarker.ParentComponentName, out var adapter))
                        {
                            Log.Trace($"Skipping marker for deleted equipment: {marker.ComponentName} (parent: {equipmentMarker.ParentComponentName})");
                            continue;
                        }
                        CreateComponentEquipment(map, equipmentMarker, componentAdapters);
                        break;
                    }
                    case ITransitionToLinkedMapMarker linkedMap:
                        CreateTransitionToLinkMap(map, linkedMap);
                        break;
                    case RegionMarker zoneMarker:
                        _scene.CreateRegion(map, zoneMarker);
                        break;
                    case VirtualObjectMarker zoneMarker:
                        _scene.CreateVirtualObject(map, zoneMarker);
                        break;
                    case MacroMarker zoneMarker:
                        _scene.CreateMacro(map, zoneMarker);
                        break;
                }
                // Reached by every marker that was not skipped by continue.
                updateMarkerRelativePosition(marker, map);
            }
            
            // Start coordinated initialization in background (fire-and-forget)
            if (deviceControllers.Any())
            {
                Log.Info($"Starting coordinated initialization of {deviceControllers.Count} device controllers");
                // Runs on the thread pool without being awaited. If the token is already
                // cancelled, Task.Run does not start it.
                _ = Task.Run(() => InitializeDeviceControllersAsync(deviceControllers, token), token);
            }
        }

        /// <summary>
        /// Only concrete GeoMap maps are repositioned. The entity's local position is derived from
        /// the marker's map point and the provider's pixels per meter.
        /// </summary>
        private void updateMarkerRelativePosition(IMarker marker, IMap map)
        {
            if (map is not GeoMap)
                return;
            var mapProvider = _scene.MapSurface.MapProvider;
            var entity = _scene.GetMarkerEntity(marker.ComponentName);
            var localPosition = PointExtension.FromMapPointToRelative(mapProvider, marker.Position, mapProvider.GetPixelsPerMeter());
            entity.LocalPosition = localPosition;
            entity.ChangeRelativePosition(localPosition);
        }

        /// <summary>
        /// Sorts the markers into camera names, common-device names and device-node markers. An
        /// equipment marker's parent is queried as both a camera and a common device. Common-device
        /// results are stored after the cameras and overwrite an entry with the same name.
        /// </summary>
        private async Task<Dictionary<string, IComponentAdapter>> getComponentAdaptersForMarkers(IReadOnlyList<IMarker> markers, CancellationToken token)
        {
            // The name sets ignore case, while the result dictionary uses the default
            // case-sensitive comparer.
            var cameras = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var commonDevices = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var deviceNodeMarkers = new List<IDeviceNodeMarker>();
            markers.ForEach(marker =>
            {
                switch (marker)
                {
                    case VideoCameraMarker m:
                        cameras.Add(m.ComponentName);
                        break;
                    case IDeviceNodeMarker m:
                        deviceNodeMarkers.Add(m);
                        break;
                    case IpDeviceEquipmentMarker m:
                        if (!m.ParentComponentName.IsNullOrEmpty())
                        {
                            cameras.Add(m.ParentComponentName);
                            commonDevices.Add(m.ParentComponentName);
                        }
                        break;
                }
            });
            

            var componentAdapters = new Dictionary<string, IComponentAdapter>();
            
            if (cameras.Any())
            {
                (await _businessLayerProvider.GetCameraAdaptersAsync(cameras.Distinct(), null, token).ConfigureAwait(false))
                    .ForEach(adapter => componentAdapters[adapter.Name] = adapter);    
            }

            // On cancellation the partial dictionary is returned; callers check the token before
            // using it.
            if (token.IsCancellationRequested)
                return componentAdapters;
            
            if (commonDevices.Any())
            {
                (await _businessLayerProvider.GetCommonDeviceAdaptersAsync(commonDevices.Distinct(), null, token).ConfigureAwait(false))
                    .ForEach(adapter => componentAdapters[adapter.Name] = adapter);
            }
            
            if (token.IsCancellationRequested)
                return componentAdapters;
            
            if (deviceNodeMarkers.Any())
            {
                (await getDeviceNodeComponentsAsync(deviceNodeMarkers, token).ConfigureAwait(false))
                    .ForEach(adapter => componentAdapters[adapter.Name] = adapter);
            }
            return componentAdapters;
        }

        /// <summary>
        /// Existing cluster entities equal to a displayed cluster are kept, and those left in
        /// createdClusterEntities are no longer displayed and are disposed. Entities whose names a
        /// cluster contains are flagged InsideCluster and unpinned from a reused cluster entity.
        /// </summary>
        private void createOrUpdateClusterMarkers(IMap map, IEnumerable<IMarker> markers)
        {
            var createdClusterEntities = _scene.MarkerEntities.OfType<ClusterMarkerEntity>().ToList();
            var newClusterMarkers = new List<ClusterMarker>();
            foreach (var clusterMarker in markers.OfType<ClusterMarker>()) 
            {
                var clusterMarkerEntity = createdClusterEntities.FirstOrDefault(entity => entity.Marker.As<ClusterMarker>().Equals(clusterMarker));
                if (clusterMarkerEntity == null)
                    newClusterMarkers.Add(clusterMarker);
                else
                    createdClusterEntities.Remove(clusterMarkerEntity);
                
                _scene.MarkerEntities
                    .Where(entity => clusterMarker.ContainsMarker(entity.Name))
                    .ForEach(entity =>
                    {
                        entity.InsideCluster = true;
                        // For a new cluster, clusterMarkerEntity is null, so no unpin happens.
                        clusterMarkerEntity?.Unpin(entity, false);
                    });
            }

            createdClusterEntities.ForEach(e => e.Dispose());
            newClusterMarkers.ForEach(marker =>
            {
                var entity = _scene.CreateClusterMarker(map, marker);
                updateMarkerRelativePosition(marker, map);
                // The handler captures map, marker and entity, so a click always refers to the
                // cluster as it was built in this pass.
                entity.MouseClick += (s, e) => onClusterMarkerMouseClick(map, marker, entity, e);
            });
        }
        
        /// <summary>
        /// A left click on a geographic cluster either zooms in or opens a menu. If the zoom at
        /// which the cluster splits is below the scene's maximum, the view zooms to that level
        /// around the cluster's screen point. Otherwise the cluster cannot split further, so its
        /// members are listed.
        /// </summary>
        private void onClusterMarkerMouseClick(IMap map, ClusterMarker marker, ClusterMarkerEntity entity, ChainedMouseEventArgs e)
        {
            if (map is not IGeoMap || _geoMapsSuperCluster == null || !_geoMapsSuperCluster.TryGetValue(map.Id, out var superCluster) || e.Button != MouseButtons.Left)
                return;
            var zoomOrigin = superCluster.GetOriginZoom(marker.ClusterId);
            // For example, a cluster whose origin zoom is 15, on a scene whose maximum zoom is 18,
            // zooms to 15 at its position; with an origin zoom of 18 the menu opens instead.
            if (zoomOrigin < _scene.MaxMapZoom)
            {
                var point = _scene.MapSurface.FromMapPointToLocal(marker.Position);
                _scene.MapSurface.SetZoomForLocalPoint(zoomOrigin, point.ToPoint());
            }
            else
            {
                toggleShowClusterMenu(e.Location, entity, superCluster.GetMarkers(marker.ClusterId), map);
            }
        }

        /// <summary>
        /// The data source is refilled with the cluster's markers before the menu shows it,
        /// together with the option for showing camera ids.
        /// </summary>
        private void toggleShowClusterMenu(Point mouseLocation, ClusterMarkerEntity entity, IReadOnlyList<IMarker> markers, IMap map)
        {
            _clusterMarkerComponentDataSource.SearchComponentsForMarkers(markers);
            _clusterContextMenuProcessor.Show(
                location: mouseLocation,
                clusterEntity: entity,
                dataSource: _clusterMarkerComponentDataSource,
                map: map,
                showComponentId: _businessLayerProvider.MainConfigurationManager.UIOptions.ShowCameraId);
        }

        /// <summary>
        /// Every controller must implement IDisposable, because the cast throws otherwise. Device
        /// controllers are detached from their adapter's change event first, so old adapters stop
        /// queuing batch loads once their controller is gone.
        /// </summary>
        private void clearMarkerControllerCollection()
        {
            foreach (var markerController in _markerControllers.Values)
            {
                var disposableController = (IDisposable)markerController;
                if (disposableController is DeviceController deviceController && 
                    deviceController.AcfaComponentAdapter != null && 
                    !(deviceController.AcfaComponentAdapter is INullAcfaComponentAdapter))
                {
                    deviceController.AcfaComponentAdapter.ComponentChanged -= OnDeviceComponentChanged;
                }
                disposableController.Dispose();
            }
            _markerControllers.Clear();
        }
        
        /// <summary>
        /// Fills in relative positions for markers that only have map positions. For geographic
        /// maps the map size is reset from the view each time, and camera directions are rescaled
        /// and converted only when the stored size was zero. Other maps keep a nonzero size; a zero
        /// size becomes the default size, or a view-based size when the image resource has no size.
        /// </summary>
        private void correctCoordinates(IMap map)
        {
            if (map is GeoMap)
            {
                var mapSizeIsZero = map.Size.IsZero;
                var provider = _scene.MapSurface.MapProvider;
                map.Size = GetMapSizeByMapViewSize();
                if (mapSizeIsZero)
                {
                    var mapBounds = provider.GetMapBounds();
                    map.Markers.OfType<VideoCameraMarker>()
                        .Where(shouldCorrect)
                        .ForEach(camera =>
                        {
                            var fov = camera.FieldOfView;
                            // Each camera direction is combined with the map-bounds size and then
                            // with the view size through the Vertex helpers before it is stored
                            // back in the field of view.
                            fov.Direction = (PointF)Vertex.DivideCoords(
                                Vertex.MultiplyCoords((Vertex)fov.Direction, (Vertex)mapBounds.Size),
                                (Vertex)_videoMonitorView.MapView.Size);
                            camera.ChangeFieldOfView(fov);
                        });
                }
                correctCoordinates(
                    map, 
                    pos => PointExtension.FromMapPointToRelative(provider, pos),
                    mapSizeIsZero);
            }
            else
            {
                if (map.Size.IsZero)
                {
                    if (map.ImageResource.Size == Size.Empty)
                        map.Size = GetMapSizeByMapViewSize();
                    else
                        map.SetDefaultSize();
                }
                correctCoordinates(
                    map, 
                    pos => toRelativePosition(pos, map.Size), 
                    true);
            }
        }

        /// <summary>
        /// Multiplies the view's pixel size by the ground resolution: an 800 by 600 view at 2.5
        /// gives 2000 by 1500.
        /// </summary>
        public Vector3 GetMapSizeByMapViewSize()
        {
            var groundResolution = _scene.MapSurface.MapProvider.GetGroundResolution();
            return ((Vertex)_videoMonitorView.MapView.Size * groundResolution).ToVector3();
        }
        
        /// <summary>
        /// Converts map positions to relative ones for the markers that shouldCorrect selects, and
        /// optionally converts camera directions. For geographic maps it then does the reverse for
        /// markers that have only a relative position.
        /// </summary>
        private void correctCoordinates(IMap map, Func<PointF, Vector3> toRelative, bool updateDirection = true)
        {
            map.Markers
                .Where(shouldCorrect)
                .ForEach(marker =>
                {
                    var position = toRelative(marker.Position);
                    marker.ChangeRelativePosition(position);
                    if (marker is VideoCameraMarker camera)
                    {
                        var fov = camera.FieldOfView;
                        // Worked example: a direction of (0.5, 0.4) on a map of 400000 by 300000
                        // gives (100000, 60000) before division and (1, 0.6) after. Its length
                        // exceeds 0.1, so the stored direction is (1, -0.6), with Y flipped.
                        var direction = toRelativePosition(fov.Direction, map.Size) / 100000;
                        // Shorter results are left unchanged, as are all directions when
                        // updateDirection is false.
                        if (direction.Length > 0.1 & updateDirection)
                        {
                            fov.Direction = new PointF((float)direction.x, (float)-direction.y);
                            camera.ChangeFieldOfView(fov);
                        }
                    }
                });
            if (map is IGeoMap)
            {
                // Markers with no map point but a nonzero relative position get their map position
                // computed back through the provider.
                map.Markers
                    .Where(m => m.Position.IsEmpty && !m.RelativePosition.IsZero)
                    .ForEach(marker =>
                    {
                       marker.ChangePosition(PointExtension.FromRelativeToMapPoint(_scene.MapSurface.MapProvider, marker.RelativePosition), false);
                    });
            }
        }

        /// <summary>
        /// Selects markers that have a map position but no relative position yet, so already placed
        /// markers are never recalculated.
        /// </summary>
        private bool shouldCorrect(IMarker marker)
        {
            return marker.RelativePosition.IsZero && !marker.Position.IsEmpty;
        }

        /// <summary>
        /// Scales each axis by half the map size: (1, -1) on a 200 by 100 map becomes (100, -50,
        /// 0).
        /// </summary>
        private Vector3 toRelativePosition(PointF mapPoint, Vector3 mapSize)
        {
            return new Vector3(
                mapPoint.X * mapSize.x / 2,
                mapPoint.Y * mapSize.y / 2,
                0);
        }
        
        /// <summary>
        /// Initializes the batch data loading system that throttles and batches
        /// individual device data loading requests.
        /// </summary>
        private void InitializeBatchDataLoading()
        {
            // Buffer emits a list every 500 ms, and empty windows are dropped. Repeated changes of
            // one adapter within a window stay in the batch as duplicates.
            _dataLoadingSubscription = _dataLoadingRequests
                .Buffer(TimeSpan.FromMilliseconds(DATA_LOADING_BATCH_DELAY_MS))
                .Where(batch => batch.Any())
                .Subscribe(async batch =>
                {
                    try
                    {
                        await ProcessBatchDataLoadingAsync(batch.ToList());
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "Error during batch data loading");
                    }
                });
        }
        
        /// <summary>
        /// Processes a batch of device data loading requests by grouping them by domain
        /// and loading both visualizations and states in batch operations.
        /// </summary>
        private async Task ProcessBatchDataLoadingAsync(List<IAcfaComponentAdapter> adapters)
        {
            if (!adapters.Any())
                return;
            
            Log.Info($"Processing batch data loading request for {adapters.Count} devices");
            
            // Group adapters by domain
            var domainGroups = adapters
                .Where(a => a != null && a.Device != null && a.Component != null && a.Component.AccessPoint != null)
                .GroupBy(a => a.Domain)
                .ToList();
            
            // Adapters missing a device, a component or an access point were filtered out. Each
            // remaining domain loads visualizations for unloaded devices and then states, and a
            // failure in one domain does not stop the next.
            foreach (var domainGroup in domainGroups)
            {
                try
                {
                    var root = _businessLayerProvider.RootCollection.GetRoot(domainGroup.Key);
                    
                    // Batch load visualizations for this domain
                    var componentsVisualization = domainGroup
                        .Where(a => !a.Device.VisualizationLoaded)
                        .Select(a => a.Component)
                        .ToList();
                    
                    if (componentsVisualization.Any())
                    {
                        Log.Debug($"Batch loading visualizations for {componentsVisualization.Count} devices in domain [{domainGroup.Key}]");
                        // Runs without a cancellation token, so disposal does not interrupt a
                        // batch that has already started.
                        await root.AcfaService.ListVisualizationsAsync(componentsVisualization, CancellationToken.None).ConfigureAwait(false);
                        var vizLoaded = domainGroup.Count(a => a.Device.VisualizationLoaded);
                        Log.Info($"Batch visualization loading: {vizLoaded}/{domainGroup.Count()} devices loaded successfully");
                    }
                    
                    // Batch load states for this domain
                    var componentsForStates = domainGroup
                        .Where(a => !a.Device.StatesLoaded)
                        .Select(a => a.Component)
                        .ToList();
                    
                    if (componentsForStates.Any())
                    {
                        Log.Debug($"Batch loading states for {componentsForStates.Count} devices in domain [{domainGroup.Key}]");
                        await root.AcfaService.SetupVisualizationAsync(componentsForStates, CancellationToken.None).ConfigureAwait(false);
                        var statesLoaded = domainGroup.Count(a => a.Device.StatesLoaded);
                        Log.Info($"Batch states loading: {statesLoaded}/{domainGroup.Count()} devices loaded successfully");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Error during batch data loading for domain [{domainGroup.Key}]");
                }
            }
        }

        /// <summary>
        /// Detaches the view handler and disposes everything in _cleanup. That cancels builds and
        /// retries and ends both Rx subscriptions.
        /// </summary>
        public void Dispose()
        {
            _videoMonitorView.MapViewSizeChanged -= videoMonitorView_MapViewSizeChanged;
            _cleanup.Dispose();
        }

        /// <summary>
        /// Explicit implementation, reachable only through the interface, that forwards to the same
        /// adapter lookup used while creating markers.
        /// </summary>
        Task<Dictionary<string, IComponentAdapter>> IMarkerComponentProvider.GetMarkerComponents(IReadOnlyList<IMarker> markers, CancellationToken token)
        {
            return getComponentAdaptersForMarkers(markers, token);
        }
    }
}
