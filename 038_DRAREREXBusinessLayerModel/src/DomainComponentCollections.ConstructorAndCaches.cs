/*
 * Builds the domain's component caches (nodes, cameras, access-control components, common devices,
 * control panels, map providers, layouts, slideshows, maps) and wires the reactive pipelines that
 * fill and refresh them. Load requests pushed into the loader streams are batched by time and
 * size, then fetched with the shared cancellation token. Control panels, groups and the node list
 * start loading in the constructor, while map providers load only when first asked for. Every
 * cache, pipeline and event handler is registered in one composite disposable, so disposing the
 * instance tears them all down.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using DynamicData;
using Norvivio.Bl.Discovery;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.Layout;
using Norvivio.Bl.Maps;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.Model.Folder;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Components;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// Domain's object storage.
    /// Provides subscription to component's collections events.
    /// </summary>
    public partial class DomainComponentCollections : IDomainComponentCollections, IDisposable
    {
        /// <summary>
        /// Throws ArgumentNullException when root is null, before anything else is created.
        /// </summary>
        public DomainComponentCollections(IRootContainer root)
        {
            _root = root ?? throw new ArgumentNullException(nameof(root));

            // Collects the caches, the cancellation source, the loader streams and the camera
            // state subscription so one Dispose releases them.
            _cleanup = new CompositeDisposable
            {
                _archives,
                _commonDevices,
                _nodes,
                _cameraAdapters,
                _acfaComponents,
                _componentGroups,
                _cancellation,
                _camerasLoader,
                _acfaComponentsLoader,
                _cameraGroupsLoader,
                _acfaGroupsLoader,
                _componentGroupsLoader,
                _camerasStateControlSubscription,
                _mapProviders
            };

            _loadControlPanelsTask = new LoadItemsTask<ControlPanel>(listControlPanelsAsync);
            _cleanup.Add(_loadControlPanelsTask.Subscribe(populateControlPanels));
            _cleanup.Add(_loadControlPanelsTask);
            _cleanup.Add(_controlPanels);
            // Control-panel config changes are hooked up before the first load starts.
            subscribeToControlPanelsConfigChanges();

            _loadControlPanelsTask.Run();

            // Observable.Return makes one group load happen at once. After that, any item status
            // whose name starts with "groups/" or "relations/", or any membership change, triggers
            // another load. Throttle waits for 1000 ms of quiet, so a burst of ten changes gives
            // one reload. Concat runs the listGroupsAsync calls one after another, never
            // overlapping.
            _cleanup.Add(Observable.Return(Unit.Default)
                .Concat(_root.NotificationService.ItemStatus.Connect().Where(status => status.ItemName.StartsWith(@"groups/") || status.ItemName.StartsWith(@"relations/")).Select(_ => Unit.Default)
                .Merge(_root.NotificationService.GroupMembershipChanged.Connect().Select(_ => Unit.Default))
                .Throttle(TimeSpan.FromMilliseconds(1000)))
                .Select(_ => Observable.FromAsync(listGroupsAsync))
                .Concat()
                .Subscribe());

            // A batch is emitted after one second or once ACFA_LIST_PAGE_SIZE requests have
            // gathered, whichever comes first; empty one-second windows are dropped. SelectMany
            // lets camera batches run at the same time. In Rx an error ends this pipeline once it
            // is logged.
            _cleanup.Add(_camerasLoader
                .Buffer(TimeSpan.FromSeconds(1), ACFA_LIST_PAGE_SIZE)
                .Where(l => l.Any())
                .SelectMany(tasks => batchGetCamerasAsync(tasks, _cancellation.Token))
                .Subscribe(_ => { }, ex => Log.Error(ex)));

            // Uses the same time and size batching as cameras, applied to access-control component
            // requests.
            _cleanup.Add(_acfaComponentsLoader
                .Buffer(TimeSpan.FromSeconds(1), ACFA_LIST_PAGE_SIZE)
                .Where(l => l.Any())
                .SelectMany(tasks => batchGetAcfaComponentsAsync(tasks, _cancellation.Token))
                .Subscribe(_ => { }, ex => Log.Error(ex)));

            // Each component-group request is loaded on its own, without batching.
            _cleanup.Add(_componentGroupsLoader.Subscribe(async task => await loadComponentGroupsAsync(task, _cancellation.Token), ex => Log.Error(ex)));

            // Unlike the device loaders, these group batches go through Concat, so only one
            // loadAcfaGroupsAsync call runs at a time.
            _cleanup.Add(_acfaGroupsLoader
                .Buffer(TimeSpan.FromSeconds(1), ACFA_LIST_PAGE_SIZE)
                .Where(l => l.Any())
                .Select(tasks => Observable.FromAsync(() => loadAcfaGroupsAsync(tasks, _cancellation.Token)))
                .Concat()
                .Subscribe(_ => { }, ex => Log.Error(ex)));

            _cleanup.Add(_cameraGroupsLoader
                .Buffer(TimeSpan.FromSeconds(1), ACFA_LIST_PAGE_SIZE)
                .Where(l => l.Any())
                .Select(tasks => Observable.FromAsync(() => loadCameraGroupsAsync(tasks, _cancellation.Token)))
                .Concat()
                .Subscribe(_ => { }, ex => Log.Error(ex)));

            // Only Add changes are used. The keys of newly added nodes have their devices loaded
            // on a background scheduler, one change set at a time.
            _cleanup.Add(_nodes.Connect().WhereReasonsAre(ChangeReason.Add).ObserveOnBackground()
                .Select(changes => Observable.FromAsync(async () =>
                {
                    await loadNodesDevicesAsync(changes.Select(c => c.Key), _cancellation.Token).ConfigureAwait(false);
                }))
                .Concat()
                .Subscribe());

            // Nothing runs this task here; it starts from EnsureMapProviders.
            _loadMapProvidersTask = new LoadItemsTask<MapProvider>(listMapProvidersAsync);
            _cleanup.Add(_loadMapProvidersTask.Subscribe(populateMapProviders));
            _cleanup.Add(_loadMapProvidersTask);

            // A single layouts response fills both the layouts cache and the slideshows cache.
            _loadLayoutsTask = new LoadItemsTask<ListLayoutsResponse>(listLayoutsAsync);
            _cleanup.Add(_loadLayoutsTask.Subscribe(populateLayoutsAndSlideshows));
            _cleanup.Add(_loadLayoutsTask);
            _cleanup.Add(_layouts);
            _cleanup.Add(_slideshows);

            // The maps task is created and subscribed to, but not run in this constructor.
            _loadMapsTask = new LoadItemsTask<MapMeta>(listMapsAsync);
            _cleanup.Add(_loadMapsTask.Subscribe(populateMaps));
            _cleanup.Add(_loadMapsTask);
            _cleanup.Add(_maps);

            // Disposes every cancellation source still held in _platformInfoCancellations when the
            // instance is disposed.
            _cleanup.Add(Disposable.Create(() =>
            {
                _platformInfoCancellations.Values.ForEach(cancellation => cancellation.Dispose());
            }));

            // The nodes cache does not own its items, so each node is disposed here as well.
            _cleanup.Add(Disposable.Create(() =>
            {
                _nodes.Items.ForEach(n => n.Dispose());
            }));

            watchNodesVersion();

            // The server's change events of the domain's nodes and components, and the nodes it has now.
            subscribeToHostStatusChange();
            subscribeToCameraChanged();
            subscribeToComponentChanged();
            subscribeToDetectorChanged();
            subscribeToAcfaDeviceChanged();
            subscribeToCommonDeviceChanged();
            // The node list is requested once, at construction. A failure is logged and is not
            // retried by this pipeline.
            _cleanup.Add(Observable.FromAsync(ListNodesAsync).Subscribe(_ => { }, ex => Log.Error(ex, "Nodes list failed.")));

            // The handler is removed again on dispose, so the root does not keep this instance
            // alive.
            _root.DomainDisplayNameChanged += OnDomainDisplayNameChanged;
            _cleanup.Add(Disposable.Create(() =>
            {
                _root.DomainDisplayNameChanged -= OnDomainDisplayNameChanged;
            }));
        }

        /// <summary>
        /// Only this class can set the value; it is expected to be kept up to date by
        /// watchNodesVersion.
        /// </summary>
        public Version NodesVersion
        {
            get;
            private set;
        }

        public string Domain
        {
            get { return _root.DomainName; }
        }

        public IObservableValue<IFolder> RootGroup
        {
            get { return _rootGroup; }
        }

        public IObservableCache<ICommonDeviceAdapter, string> CommonDevices
        {
            get { return _commonDevices; }
        }

        public IObservableCache<IHost, string> Nodes
        {
            get { return _nodes; }
        }

        public IObservableCache<ICameraAdapter, string> Cameras
        {
            get { return _cameraAdapters; }
        }

        public IObservableCache<IAcfaComponentAdapter, string> AcfaComponents
        {
            get { return _acfaComponents; }
        }

        public IObservableCache<ControlPanel, string> ControlPanels
        {
            get { return _controlPanels; }
        }

        public Task ReloadControlPanelsAsync()
        {
            return _loadControlPanelsTask.ReloadAsync();
        }

        public IObservableCache<MapProvider, string> MapProviders
        {
            get
            {
                // Each read starts, or re-requests, the lazy provider load. It does not wait for
                // that load, so the cache can still be empty when it is returned.
                EnsureMapProviders();
                return _mapProviders;
            }
        }

        /// <summary>
        /// Returns the task from Run, so callers can await the provider list before they read it.
        /// </summary>
        public Task EnsureMapProviders()
        {
            return _loadMapProvidersTask.Run();
        }

        public IObservableCache<ILayoutStrippedInfo, Guid> Layouts
        {
            get { return _layouts; }
        }
    }
}
