/*
 * Builds a tree of TreeNodeItem nodes for one folder and streams filtered, sorted change sets of
 * it to subscribers. The tree holds the folder hierarchy, started host nodes, cameras, common
 * devices, analytics components and the child components of cameras and devices. Change
 * notifications from the root container, sampled every 250 ms, mark the tree dirty. Once the
 * change stream exists they also start a full reload, and _loadLock keeps to one load at a time,
 * chaining one more when changes arrive mid-load. Search pushes a filter into a replay subject
 * that a Searcher at every tree level reads to filter and sort its children, merging its
 * descendants' change sets upward. LookupAsync resolves a key from the loaded tree, then by
 * waiting for a load, then through host nodes and service lookups.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Model.Folder;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.BusinessLayer.NblServices.Iterators;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Norvivio.Bl.Config;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using DynamicData;
using DynamicData.Kernel;
using Norvivio.Bl;
using garvito.ngp.BusinessLayer;
using ListCameraIterator = DRAREREX.BusinessLayer.NblServices.Iterators.ListCameraIterator;
using ListCommonDeviceIterator = DRAREREX.BusinessLayer.NblServices.Iterators.ListCommonDeviceIterator;
using ObjectName = garvito.ngp.Common.ObjectName;
using Unit = System.Reactive.Unit;
using DRAREREX.Framework.Utility.Iterator;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class GroupComponentDataSource : IDisposable
    {
        /// <summary>
        /// Immutable set of six flags read by CreateVisibilityFilter and isSelectableData. Equality
        /// and the hash cover all six flags, so two filters built with the same arguments compare
        /// equal.
        /// </summary>
        public class SearchFilter : IEquatable<SearchFilter>
        {
            public SearchFilter(bool camerasWithArchivesOnly = false, bool withChildComponents = false,
                bool devicesWithoutCameras = false, bool withRelayOnly = false, bool withOnDemandReplicas = false, bool camerasOnly = false)
            {
                CamerasWithArchivesOnly = camerasWithArchivesOnly;
                WithChildComponents = withChildComponents;
                DevicesWithoutCameras = devicesWithoutCameras;
                WithRelayOnly = withRelayOnly;
                WithOnDemandReplicas = withOnDemandReplicas;
                CamerasOnly = camerasOnly;
            }

            public bool CamerasWithArchivesOnly { get; }
            public bool WithChildComponents { get; }
            public bool DevicesWithoutCameras { get; }
            public bool WithRelayOnly { get; }
            public bool WithOnDemandReplicas { get; }
            public bool CamerasOnly { get;  }

            public bool Equals(SearchFilter other)
            {
                // A null filter is never equal to an existing one.
                if (other == null)
                {
                    return false;
                }

                if (ReferenceEquals(this, other))
                {
                    return true;
                }
                
                return WithChildComponents == other.WithChildComponents &&
                       CamerasWithArchivesOnly == other.CamerasWithArchivesOnly &&
                       DevicesWithoutCameras == other.DevicesWithoutCameras && WithRelayOnly == other.WithRelayOnly &&
                       WithOnDemandReplicas == other.WithOnDemandReplicas && CamerasOnly == other.CamerasOnly;

            }

            public override bool Equals(object obj)
            {
                // A null argument casts to null and so compares unequal through the typed
                // overload.
                return Equals((SearchFilter)obj);
            }

            public override int GetHashCode()
            {
                return HashCodeUtility.GetHashForObjects(
                    WithChildComponents,
                    CamerasWithArchivesOnly,
                    DevicesWithoutCameras,
                    WithRelayOnly,
                    WithOnDemandReplicas,
                    CamerasOnly);
            }
        }

        /// <summary>
        /// Change set for one tree level, tagged with its parent so consumers of the merged stream
        /// can tell which level it describes.
        /// </summary>
        public sealed class TreeItemsChangeSet : SearchingChangeSet<TreeNodeItem, string, SearchFilter>
        {
            public TreeItemsChangeSet(TreeNodeItem parent, IEnumerable<Change<TreeNodeItem, string>> items,
                IKeyValueCollection<TreeNodeItem, string> sortedItems, ISearchResponse<SearchFilter> response) : base(
                items, sortedItems, response)
            {
                Parent = parent;
            }

            public TreeNodeItem Parent { get; }
        }

        /// <summary>
        /// Sampling window: each change source triggers at most one invalidation per 250 ms,
        /// however many events arrive in it.
        /// </summary>
        private const int WAIT_MILLISECONDS = 250;
        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<GroupComponentDataSource>();
        /// <summary>
        /// Used when a lookup needs the tree before any Search has set a filter. It shows child
        /// components and devices without cameras, and all other flags are false.
        /// </summary>
        private static readonly SearchFilter FULL_TREE_FILTER = new SearchFilter(withChildComponents: true, devicesWithoutCameras: true);
        
        /// <summary>
        /// Replays the latest filter, so a Searcher created later for a newly added node gets the
        /// current filter at once.
        /// </summary>
        private readonly ReplaySubject<SearchFilter> _searchRequests = new ReplaySubject<SearchFilter>(1);
        /// <summary>
        /// Folder items keyed by folder Id, including the domain item under _folder.Id, so lookups
        /// by Id skip the tree walk.
        /// </summary>
        private readonly ConcurrentDictionary<string, TreeNodeItem> _folderItems = new ConcurrentDictionary<string, TreeNodeItem>();
        /// <summary>
        /// Host node items keyed by node name; cameras, common devices and analytics components
        /// find their parent here.
        /// </summary>
        private readonly ConcurrentDictionary<string, TreeNodeItem> _nodeItems = new ConcurrentDictionary<string, TreeNodeItem>();
        /// <summary>
        /// Started hosts from the last listNodesAsync call; emptied by clearTree at the start of
        /// each load.
        /// </summary>
        private readonly List<HostStatus> _nodes = new List<HostStatus>();
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        private readonly TreeNodeItem _rootItem;
        /// <summary>
        /// Item for _folder itself; null between clearTree and its reassignment in loadItemsAsync.
        /// </summary>
        private TreeNodeItem _domainItem;
        private readonly IFolder _folder;
        /// <summary>
        /// Built on first use by Connect or ensureTreeLoadedAsync; until then invalidateTree only
        /// marks the tree dirty and starts no load.
        /// </summary>
        private Lazy<IObservable<TreeItemsChangeSet>> _changes;
        /// <summary>
        /// True while a load or a chain of reloads runs; the root Searcher emits a change set each
        /// time it flips.
        /// </summary>
        private readonly BehaviorSubject<bool> _searchingInProgress;
        private SearchFilter _filter;
        /// <summary>
        /// Its token is passed to every load, and it is cancelled when _cleanup is disposed.
        /// </summary>
        private readonly CancellationDisposable _cancellation;
        private readonly object _loadLock = new object();
        /// <summary>
        /// Starts as a completed task so the first ensureTreeDataLoaded call can start a load.
        /// </summary>
        private Task _currentLoad = Task.CompletedTask;
        /// <summary>
        /// Starts true so the first request loads the tree.
        /// </summary>
        private bool _treeDirty = true;
        /// <summary>
        /// Set when an invalidation arrives during a running load, so completeLoad chains another
        /// load instead of finishing.
        /// </summary>
        private bool _reloadAfterCurrentLoad;

        public GroupComponentDataSource(IFolder folder, IRootContainer root)
        {
            Root = root;
            // Invisible root with empty key and no data or parent; the domain item is added under
            // it on each load.
            _rootItem = new TreeNodeItem(null, string.Empty, string.Empty, false, null);
            _folder = folder;
            _cancellation = new CancellationDisposable();
            _searchingInProgress = new BehaviorSubject<bool>(false);
            // Deferred so no Searcher pipeline is built before someone needs the tree.
            _changes = new Lazy<IObservable<TreeItemsChangeSet>>(() => createItemChangesObservable());
            _cleanup.Add(_cancellation);
            // Removal checks DomainComponentCollections for null because the unsubscribe runs on
            // disposal, when the collections may already be gone.
            _cleanup.Add(Observable
                .FromEventPattern<DataEventHandler<IComponentAdapter>, DataEventArgs<IComponentAdapter>>(
                    ev => Root.DomainComponentCollections.ComponentChanged += ev,
                    ev =>
                    {
                        if (Root.DomainComponentCollections != null)
                        {
                            Root.DomainComponentCollections.ComponentChanged -= ev;
                        }
                    })
                .Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .Subscribe(_ => { invalidateTree(); }));
            // SkipInitial ignores the snapshot sent on connect, so subscribing alone does not
            // invalidate the tree; only add, remove and update changes count.
            _cleanup.Add(Root.DomainComponentCollections.Cameras.Connect()
                .SkipInitial()
                .WhereReasonsAre(ChangeReason.Add, ChangeReason.Remove, ChangeReason.Update)
                .Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .Subscribe(_ => { invalidateTree(); }));
            _cleanup.Add(Root.DomainComponentCollections.CommonDevices.Connect()
                .SkipInitial()
                .WhereReasonsAre(ChangeReason.Add, ChangeReason.Remove, ChangeReason.Update)
                .Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .Subscribe(_ => { invalidateTree(); }));
            // Only config changes of text event source units affect the tree.
            _cleanup.Add(Root.NotificationService.ConfigChanged.Connect()
                .Where(e => (UnitType) e.Type == UnitType.TextEventSource)
                .Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .Subscribe(_ => { invalidateTree(); }));
            // Only added and removed components matter here; other component actions are ignored.
            _cleanup.Add(Root.NotificationService.ComponentChanged.Connect()
                .Where(e => e.Action == ComponentChangedEvent.Types.ChangeAction.Added ||
                            e.Action == ComponentChangedEvent.Types.ChangeAction.Removed)
                .Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .Subscribe(_ => { invalidateTree(); }));
        }

        /// <summary>
        /// Disposing _cleanup cancels the load token and unsubscribes all five change sources.
        /// </summary>
        public void Dispose()
        {
            _cleanup.Dispose();
        }

        public IRootContainer Root { get; }

        public TreeNodeItem RootItem => _rootItem;

        /// <summary>
        /// Switch cases match in order, so data that fits several interfaces takes the first
        /// listed. Folders and hosts always show and IDevice never does. Relays need
        /// WithChildComponents or WithRelayOnly, and other child data needs WithChildComponents.
        /// For example, with CamerasWithArchivesOnly set, a camera without non-replica archives is
        /// hidden. CamerasOnly is not read here; it only affects isSelectableData.
        /// </summary>
        public static Func<TreeNodeItem, bool> CreateVisibilityFilter(SearchFilter filter) =>
            item =>
            {
                switch (item.Data)
                {
                    case ICamera camera:
                        return (!filter.CamerasWithArchivesOnly || camera.HasArchivesExceptReplicas()) &&
                               (!filter.WithRelayOnly || camera.Equipment.Relays.Any()) &&
                               (!filter.WithOnDemandReplicas || camera.GetOnDemandReplications().Any());
                    case IFolder _:
                    case HostStatus _:
                        return true;
                    case IDevice _:
                        return false;
                    case ICommonDevice commonDevice:
                        return filter.DevicesWithoutCameras &&
                               (!filter.WithRelayOnly || commonDevice.Equipment.Relays.Any());
                    case IRelay _:
                        return filter.WithChildComponents || filter.WithRelayOnly;
                    default:
                        return filter.WithChildComponents;
                }
            };

        /// <summary>
        /// Tries the loaded tree, then waits for a load and retries. If the value is still not
        /// found, it tries a host node, a camera adapter, an ACFA device unit, and finally the unit
        /// named by the parsed name's FederalApplicationName. Items from the service lookups are
        /// built without a parent and are not added to the tree. Empty input returns null without
        /// loading anything.
        /// </summary>
        public async Task<Optional<TreeNodeItem>> LookupAsync(string value)
        {
            if (value.IsNullOrEmpty())
            {
                return null;
            }

            var item = lookupInTree(value);
            if (item.HasValue)
            {
                return item.Value;
            }

            await ensureTreeLoadedAsync().ConfigureAwait(false);

            item = lookupInTree(value);
            if (item.HasValue)
            {
                return item.Value;
            }

            // A GUID-shaped value not found in the loaded tree is not looked up any further.
            if (Guid.TryParse(value, out var _))
            {
                return null;
            }
            
            if (lookupHostNode(value, out var node))
            {
                return node;
            }

            var camera = (await ServiceLocator.GetInstance<IBusinessLayerProvider>().GetCameraAdapterAsync(value, Root, CancellationToken.None))?.Camera;
            if (camera != null)
            {
                return new TreeNodeItem(camera, camera.Identity.Name, camera.Identity.DisplayIdWithName,
                    isSelectableData(camera));
            }

            var unit = await Root.ConfigurationService.GetUnitAsync(value);
            if (unit is AcfaDeviceUnitTypeDescriptor)
            {
                return new TreeNodeItem(unit, unit.AccessPoint, unit.DisplayIdWithName, isSelectableData(unit));
            }

            // A value that is not a valid object name is logged as a warning and yields null
            // instead of throwing.
            ObjectName objectName;
            try
            {
                objectName = ObjectName.Parse(value);
            }
            catch (EInvalidName ex)
            {
                Log.Warn($"Could not lookup component '{value}': {ex.Message}");
                return null;
            }
            var parentAccessPoint = objectName.FederalApplicationName;
            var parentDevice = await Root.ConfigurationService.GetUnitAsync(parentAccessPoint);

            return parentDevice is null ? null : new TreeNodeItem(
                parentDevice, parentDevice.AccessPoint, parentDevice.DisplayIdWithName, isSelectableData(parentDevice));
        }
        
        /// <summary>
        /// The folder dictionary answers Id lookups directly; anything else goes through the root
        /// item's own lookup.
        /// </summary>
        private Optional<TreeNodeItem> lookupInTree(string value)
            => _folderItems.TryGetValue(value, out var node) ? node : _rootItem.Lookup(value);

        /// <summary>
        /// Reading _changes.Value creates the change stream so later invalidations reload. A full
        /// filter is applied if none is set yet. The awaited task is the one current under the
        /// lock. A reload that completeLoad chains on from inside it is not awaited. Cancellation
        /// is ignored and other failures are logged, so the caller continues with whatever the tree
        /// holds.
        /// </summary>
        private async Task ensureTreeLoadedAsync()
        {
            _ = _changes.Value;
            if (_filter == null)
            {
                applyFilter(FULL_TREE_FILTER);
            }
            ensureTreeDataLoaded();
            Task waiter;
            lock (_loadLock)
            {
                waiter = _currentLoad;
            }
            try
            {
                await waiter.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Wait for component tree load");
            }
        }

        /// <summary>
        /// Marks the tree dirty. If a load is running it also flags a follow-up, because
        /// ensureTreeDataLoaded returns early while loading and completeLoad is what brings the
        /// change in.
        /// </summary>
        private void invalidateTree()
        {
            lock (_loadLock)
            {
                _treeDirty = true;
                if (!_currentLoad.IsCompleted)
                {
                    _reloadAfterCurrentLoad = true;
                }
            }

            if (_changes.IsValueCreated)
            {
                ensureTreeDataLoaded();
            }
        }

        /// <summary>
        /// Starts a load only when the tree is dirty and no load runs. Flags are cleared before the
        /// call because loadItemsAsync runs synchronously until its first await. With no folder it
        /// calls completeLoad at once, which re-enters this lock on the same thread and would
        /// otherwise see dirty and start another load.
        /// </summary>
        private void ensureTreeDataLoaded()
        {
            lock (_loadLock)
            {
                if (!_treeDirty && _currentLoad.IsCompleted)
                {
                    return;
                }

                if (!_currentLoad.IsCompleted)
                {
                    return;
                }

                _treeDirty = false;
                _reloadAfterCurrentLoad = false;
                _currentLoad = loadItemsAsync(_cancellation.Token);
            }
        }

        /// <summary>
        /// _filter must be set before updateSelectable walks the existing tree because
        /// isSelectableData reads it. Publishing afterwards makes every Searcher rebuild its
        /// visibility predicate.
        /// </summary>
        private void applyFilter(SearchFilter searchFilter)
        {
            _filter = searchFilter;
            updateSelectable(_rootItem);
            _searchRequests.OnNext(searchFilter);
        }

        /// <summary>
        /// Accepts a node name or "hosts/" plus a name. For example "hosts/Node1" looks up "Node1",
        /// while "hosts/a/b" (two slashes), "hosts/" (empty name) and GUIDs return false. A started
        /// host without an existing item gets a fresh item that is not added to the domain item's
        /// children.
        /// </summary>
        private bool lookupHostNode(string value, out TreeNodeItem item)
        {
            item = null;
            if (!string.IsNullOrEmpty(value) &&
                value.Count(c => c == '/') <= 1 &&
                !Guid.TryParse(value, out _))
            {
                var nodeName = value.StartsWith("hosts/", StringComparison.Ordinal) ? value.Substring("hosts/".Length) : value;
                if (!nodeName.IsNullOrEmpty())
                {
                    if (_nodeItems.TryGetValue(nodeName, out item))
                    {
                        return true;
                    }

                    var nodeItem = _nodes.FirstOrDefault(n => n.NodeName == nodeName);
                    if (nodeItem != null)
                    {
                        item = createTreeItemFor(nodeItem);
                    }

                    return item != null;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Key is "hosts/" plus the node name, and host items are never selectable.
        /// </summary>
        private TreeNodeItem createTreeItemFor(HostStatus node) => 
            new TreeNodeItem(node, $"hosts/{node.NodeName}", node.NodeName, false, _domainItem);

        /// <summary>
        /// Subscribes to the shared change stream before calling Search, so the filter push and the
        /// load start are seen by this observer. Each subscription resets the filter used by all
        /// subscribers.
        /// </summary>
        public IObservable<TreeItemsChangeSet> Connect(SearchFilter searchFilter) => Observable.Create<TreeItemsChangeSet>(observer =>
        {
            var subscribeResult = _changes.Value.SubscribeSafe(observer);
            Search(searchFilter);
            return subscribeResult;
        });

        public void Search(SearchFilter searchFilter)
        {
            applyFilter(searchFilter);
            ensureTreeDataLoaded();
        }

        private IObservable<TreeItemsChangeSet> createItemChangesObservable() => createChildrenChangesObservable(_rootItem);

        /// <summary>
        /// Runs one full rebuild: it clears the tree and adds the domain item under the root. It
        /// then lists started nodes, adds the folder hierarchy and host nodes, and attaches
        /// cameras, devices and analytics. Any uncaught exception is logged and reported as a
        /// failed load, which leaves the tree dirty for the next request.
        /// </summary>
        private async Task loadItemsAsync(CancellationToken token)
        {
            if (_folder == null)
            {
                completeLoad(true);
                return;
            }
            try
            {
                _searchingInProgress.OnNext(true);
                clearTree();

                // Keyed by the folder Id so lookupInTree finds the domain folder too.
                _folderItems[_folder.Id] = _domainItem = createFolderItem(_folder, _rootItem);

                await listNodesAsync(token).ConfigureAwait(false);

                var parentFolder = _domainItem;

                // Parents are looked up by Id, so this relies on Traverse yielding each folder
                // before its children. A folder without a parent hangs under the root item.
                foreach (var folder in _folder.Traverse().Where(f => !f.IsRoot))
                {
                    folder.Parent.IfHasValue(parent => _folderItems.TryGetValue(parent.Id, out parentFolder))
                        .Else(() => parentFolder = _rootItem);

                    _folderItems[folder.Id] = createFolderItem(folder, parentFolder);
                }
                
                // Host items must exist before cameras, devices and analytics are listed, because
                // those attach under them by node name.
                createNodeItems();
                await listCamerasAsync(token).ConfigureAwait(false);
                await listDevicesWithoutCamerasAsync(token).ConfigureAwait(false);
                completeLoad(true);
            }
            catch (Exception e)
            {
                Log.Error(e, "list items");
                completeLoad(false);
            }
        }

        /// <summary>
        /// Clearing the root's children drops the whole previous tree. The dictionaries are cleared
        /// too, so lookups during a reload miss until the items are added again.
        /// </summary>
        private void clearTree()
        {
            _folderItems.Clear();
            _nodeItems.Clear();
            _nodes.Clear();
            _domainItem = null;
            _rootItem.Update(updater => updater.Clear());
        }

        /// <summary>
        /// On failure it marks the tree dirty and drops any pending follow-up, so a failed load is
        /// not retried in a loop but on the next ensure call. On success with a pending change it
        /// chains a new load and returns without clearing the in-progress flag, so subscribers see
        /// one uninterrupted search.
        /// </summary>
        private void completeLoad(bool success)
        {
            lock (_loadLock)
            {
                if (!success)
                {
                    _treeDirty = true;
                    _reloadAfterCurrentLoad = false;
                }
                else if (_reloadAfterCurrentLoad || _treeDirty)
                {
                    _treeDirty = false;
                    _reloadAfterCurrentLoad = false;
                    _currentLoad = loadItemsAsync(_cancellation.Token);
                    return;
                }
            }

            _searchingInProgress.OnNext(false);
        }

        /// <summary>
        /// Recursive: MergeMany subscribes to the change stream of each child as it appears and
        /// drops it when the child is removed, so every level gets its own Searcher.
        /// </summary>
        private IObservable<TreeItemsChangeSet> createChildrenChangesObservable(TreeNodeItem parent)
        {
            var childrenChanges = parent.ItemsChanged.MergeMany(createChildrenChangesObservable);
            var searcher = new Searcher(parent, _searchRequests, _searchingInProgress, childrenChanges);
            return searcher.DataChange;
        }

        /// <summary>
        /// Keeps only hosts in the started state. A failure is logged and swallowed, so the load
        /// continues with an empty node list and items fall back to the domain item.
        /// </summary>
        private async Task listNodesAsync(CancellationToken token)
        {
            try
            {
                var nodes = (await Root.Grpc.ExecuteAsync<DomainService.DomainServiceClient, ListNodesResponse>(
                    c => c.ListNodesAsync(new ListNodesRequest(), deadline: Root.DeadlineService.Deadline(c), cancellationToken: token)).ConfigureAwait(false)).Nodes.Where(n => n.Status == HostStatus.Types.EHostState.HostStarted).ToList();
                _nodes.Clear();
                _nodes.AddRange(nodes);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can`t load nodes");
            }
        }
        
        /// <summary>
        /// Reads caption-view pages of 1000. Each camera is added under its host node if known, and
        /// under every non-root folder in its group ids. One camera can therefore appear as several
        /// separate items. Disposal and cancellation end the listing silently, while other errors
        /// reach loadItemsAsync.
        /// </summary>
        private async Task listCamerasAsync(CancellationToken token)
        {
            var request = new ListCamerasRequest
            {
                PageSize = 1000,
               View = EViewMode.ViewModeCaption
            };
            await using var iterator = new ListCameraIterator(Root, request, token);
            
            try
            {
                var cameras = await iterator.Traverse().ToListAsync(token).ConfigureAwait(false);
                foreach (var camera in cameras.Select(camera =>
                    LegacyComponentsFactory.CreateCamera(camera, Root)))
                {
                    if (_nodeItems.TryGetValue(camera.NodeName, out var nodeParent))
                    {
                        nodeParent.Update(u => u.AddOrUpdate(createCameraItem(camera, nodeParent)));
                    }

                    foreach (var groupId in camera.GroupIds)
                    {
                        if (_folderItems.TryGetValue(groupId, out var folderParent) &&
                            !folderParent.Data.As<IFolder>().IsRoot)
                        {
                            folderParent.Update(u => u.AddOrUpdate(createCameraItem(camera, folderParent)));
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Common devices go under their host node item, or under the domain item when the node is
        /// unknown. Analytics components follow the same rule, using their name's object parent as
        /// the node name. Each part logs and swallows its own errors, and a cancelled token skips
        /// the analytics part.
        /// </summary>
        private async Task listDevicesWithoutCamerasAsync(CancellationToken token)
        {
            try
            {
                var request = new ListCommonDevicesRequest
                {
                    PageSize = 1000,
                    View = EViewMode.ViewModeCaption,
                };
                await using var iterator = new ListCommonDeviceIterator(Root, request, token);
                try
                {
                    (await iterator.Traverse().ToListAsync(token).ConfigureAwait(false))
                        .Select(device => LegacyComponentsFactory.CreateCommonDevice(device, Root))
                        .Select(device =>
                        {
                            var parentFound = _nodeItems.TryGetValue(device.NodeName, out var parent);
                            return createCommonDeviceItem(device, parentFound ? parent : _domainItem);
                        }).ForEach(d => d.Parent.Value.Update(updater => updater.AddOrUpdate(d)));
                }
                catch (ObjectDisposedException)
                {
                }
                catch (OperationCanceledException)
                {
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }

            if (token.IsCancellationRequested)
            {
                return;
            }
            try
            {
                (await Root.DomainService.GetComponentsAsync(ComponentType.Analytics, default(EViewMode), token).ConfigureAwait(false))
                    .Select(c => new ComponentIdentity(ComponentType.Analytics, c.AccessPoint, c.DisplayId, c.DisplayName))
                    .Select(c => new TreeNodeItem(c, c.Name, c.DisplayIdWithName, isSelectableData(c), _nodeItems.TryGetValue(ObjectName.Parse(c.Name).ObjectParent, out var parentNodeItem) ? parentNodeItem : _domainItem))
                    .ForEach(i => i.Parent.Value.Update(updater => updater.AddOrUpdate(i)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        /// <summary>
        /// Iterates a copy of _nodes; each host item is added under the domain item and indexed by
        /// node name for later parent lookups.
        /// </summary>
        private void createNodeItems()
        {
            foreach (var node in _nodes.ToList())
            {
                var item = createTreeItemFor(node);
                _domainItem.Update(updater => updater.AddOrUpdate(item));
                _nodeItems[node.NodeName] = item;
            }
        }

        /// <summary>
        /// Adds the item to its parent at once, and only the root folder starts expanded.
        /// </summary>
        private TreeNodeItem createFolderItem(IFolder folder, TreeNodeItem parentFolder)
        {
            var item = new TreeNodeItem(folder, folder.Id, folder.Name, isSelectableData(folder), parentFolder)
            {
                IsExpanded = folder.IsRoot
            };

            parentFolder.Update(updater => updater.AddOrUpdate(item));
            return item;
        }

        /// <summary>
        /// Keyed by camera name, so the same camera under different parents gets distinct items
        /// with the same key.
        /// </summary>
        private TreeNodeItem createCameraItem(ICamera camera, TreeNodeItem parentFolder)
        {
            var cameraItem = new TreeNodeItem(camera, camera.Name, camera.Identity.DisplayIdWithName, isSelectableData(camera), parentFolder);
            addChildComponents(cameraItem);
            return cameraItem;
        }

        private TreeNodeItem createCommonDeviceItem(ICommonDevice device, TreeNodeItem parentFolder)
        {
            var commonDeviceItem = new TreeNodeItem(device, device.Name, device.DisplayIdWithName, isSelectableData(device),
                parentFolder);
            addChildComponents(commonDeviceItem);
            return commonDeviceItem;
        }

        /// <summary>
        /// Nested detectors become children of their detector recursively, in display-name order.
        /// Nothing is added for an empty sequence.
        /// </summary>
        private void addDetectors(TreeNodeItem parentItem, IEnumerable<IDetector> detectors)
        {
            var detectorItems = detectors
                .OrderBy(detector => detector.Identity.DisplayName)
                .Select(detector =>
                {
                    var detectorItem =
                        new TreeNodeItem(detector, detector.Name, detector.Identity.DisplayName,
                            isSelectableData(detector), parentItem);
                    addDetectors(detectorItem, detector.Detectors);
                    return detectorItem;
                });
            if (detectorItems.Any())
            {
                parentItem.Update(updater => updater.AddOrUpdate(detectorItems));
            }
        }

        /// <summary>
        /// Cameras get their detectors and then their equipment; common devices get only equipment;
        /// other data gets nothing. Equipment is added as rays, relays, PTZs, microphones and
        /// embedded storages, each keyed by its identity name.
        /// </summary>
        private void addChildComponents(TreeNodeItem parentItem)
        {
            IEquipmentHolder equipment = null;
            if (parentItem.Data is ICamera camera)
            {
                equipment = camera.Equipment;
                addDetectors(parentItem, camera.Detectors);
            }
            else if (parentItem.Data is ICommonDevice commonDevice)
            {
                equipment = commonDevice.Equipment;
            }
            else
            {
                return;
            }

            parentItem.Update(updater => updater.AddOrUpdate(equipment.Rays.OfType<IBaseComponent>()
                .Concat(equipment.Relays.OfType<IBaseComponent>())
                .Concat(equipment.PTZs.OfType<IBaseComponent>())
                .Concat(equipment.Microphones.OfType<IBaseComponent>())
                .Concat(equipment.EmbeddedStorages.OfType<IBaseComponent>())
                .Select(component =>
                    new TreeNodeItem(component, component.Identity.Name, component.Identity.DisplayIdWithName,
                        isSelectableData(component), parentItem))));
        }

        /// <summary>
        /// Recomputes selectability for the whole subtree after a filter change.
        /// </summary>
        private void updateSelectable(TreeNodeItem node)
        {
            node.IsSelectable = isSelectableData(node.Data);
            node.Items.ForEach(updateSelectable);
        }

        /// <summary>
        /// WithRelayOnly makes only relays selectable. Otherwise CamerasOnly makes only cameras
        /// selectable. With neither flag, or no filter at all, everything is selectable.
        /// </summary>
        private bool isSelectableData(object nodeData) =>
            _filter?.WithRelayOnly == true
                ? nodeData is IRelay
                : _filter?.CamerasOnly != true || nodeData is ICamera;

        /// <summary>
        /// Per-parent pipeline that filters and sorts one level's children and tags each change set
        /// with the current filter and load state.
        /// </summary>
        private sealed class Searcher
        {
            private readonly TreeNodeItem _parent;
            private readonly BehaviorSubject<bool> _searchingInProgress;
            private SearchFilter _filter;
            private readonly IObservable<SearchFilter> _searchRequests;
            private readonly IObservable<TreeItemsChangeSet> _childrenChanged;
            /// <summary>
            /// Starts empty so doChanges can emit before any sorted update arrives.
            /// </summary>
            private IKeyValueCollection<TreeNodeItem, string> _sortedItems = new KeyValueCollection<TreeNodeItem, string>();
            private readonly object _lock = new object();

            public Searcher(TreeNodeItem parent, IObservable<SearchFilter> searchRequests,
                BehaviorSubject<bool> searchingInProgress,
                IObservable<TreeItemsChangeSet> childrenChanged)
            {
                _parent = parent;
                _searchingInProgress = searchingInProgress;

                _searchRequests = searchRequests;
                _childrenChanged = childrenChanged;
            }

            /// <summary>
            /// The visibility predicate is replaced on each search request. Observable.Never means
            /// the filter is re-run only when a new predicate arrives, and empty change sets are
            /// suppressed. The lock keeps update and in-progress emissions from interleaving on
            /// _sortedItems. Only the root also emits an empty change set each time the in-progress
            /// flag changes.
            /// </summary>
            public IObservable<TreeItemsChangeSet> DataChange
            {
                get
                {
                    var filters = _searchRequests.Select(buildFilter);
                    IObservable<TreeItemsChangeSet> changes = _parent.ItemsChanged
                        .Filter(filters, Observable.Never<Unit>(), true)
                        .Sort(new TreeNodeItemComparer(), SortOptimisations.ComparesImmutableValuesOnly, 100000)
                        .Synchronize(_lock)
                        .Select(update)
                        .Merge(_childrenChanged);
                    if (_parent.IsRoot)
                    {
                        var dataResetEvents = _searchingInProgress.DistinctUntilChanged().Synchronize(_lock).Select(_ => doChanges());
                        changes = changes.Merge(dataResetEvents);
                    }

                    return changes;
                }
            }

            /// <summary>
            /// Stores the new sorted snapshot first so doChanges and later in-progress events use
            /// it.
            /// </summary>
            private TreeItemsChangeSet update(ISortedChangeSet<TreeNodeItem, string> updates)
            {
                _sortedItems = updates.SortedItems;
                return doChanges(updates);
            }

            /// <summary>
            /// In-progress events pass no updates and so carry DataChanged. The stored items are
            /// rewrapped when the sort reason differs so each set reports its own reason. Every
            /// level reads the shared in-progress value when it emits, setting IsLoading on its
            /// parent. _filter stays null until the first request reaches buildFilter.
            /// </summary>
            private TreeItemsChangeSet doChanges(ISortedChangeSet<TreeNodeItem, string> updates = null)
            {
                SortReason sortReason = updates?.SortedItems.SortReason ?? SortReason.DataChanged;
                if (sortReason != _sortedItems.SortReason)
                {
                    _sortedItems = new KeyValueCollection<TreeNodeItem, string>(_sortedItems.ToList(),
                        _sortedItems.Comparer, sortReason, _sortedItems.Optimisations);
                }

                var response = new SearchResponse<SearchFilter>(_filter, _searchingInProgress.Value);
                _parent.IsLoading = response.InProgress;
                return new TreeItemsChangeSet(_parent, updates ?? Enumerable.Empty<Change<TreeNodeItem, string>>(),
                    _sortedItems, response);
            }

            /// <summary>
            /// Records the filter for later SearchResponse objects while producing the predicate
            /// for this request.
            /// </summary>
            private Func<TreeNodeItem, bool> buildFilter(SearchFilter filter)
            {
                _filter = filter;
                return CreateVisibilityFilter(filter);
            }
        }
    }
}
