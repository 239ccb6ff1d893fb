/*
 * Builds an observable tree of folders, cameras, devices, ACFA components and their child parts
 * for one folder, and re-filters it whenever a new SearchFilter is published. Connect subscribes a
 * consumer and then calls Search, which pushes the filter into a replaying subject. That subject
 * drives two things: a serialized async load that rebuilds the tree items, and one Searcher per
 * tree node that filters and sorts that node's children with the latest filter. The Searchers'
 * change sets are merged recursively into one stream, and each change set carries its parent node.
 * A shared BehaviorSubject reports whether loading is in progress, and loads read the filter
 * stored in _loadFilter.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.BusinessLayer.Model.Folder;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Config;
using Norvivio.Bl.Events;
using DynamicData.Binding;
using DRAREREX.Framework.BaseUtils.Logging;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using ComponentIdentity = DRAREREX.BusinessLayer.Contracts.ComponentIdentity;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro
{
    /// <summary>
    /// Owns the component-change subscription through _cleanup, so Dispose only releases that
    /// subscription and leaves the subjects and semaphore alone.
    /// </summary>
    public class GroupComponentDataSource : IDisposable
    {
        private const string ACFA_PARENT_DEVICE_NAME = "";
        /// <summary>
        /// Sampling interval for component-change events. A burst of changes inside one 250 ms
        /// window produces at most one reset of _filter.
        /// </summary>
        private const int WAIT_MILLISECONDS = 250;

        private TreeNodeItem _rootItem;
        private TreeNodeItem _domainItem;
        /// <summary>
        /// Replays the last filter, so a Searcher created later for a new child node still gets the
        /// current predicate straight away.
        /// </summary>
        private readonly ReplaySubject<SearchFilter> _searchRequests = new ReplaySubject<SearchFilter>(1);
        private readonly IFolder _folder;
        private bool _groupByNodes;

        /// <summary>
        /// Lazy, so the load subscription and the root Searcher are built on first Connect. By then
        /// _searchingInProgress, which the constructor assigns after initDataSource, is no longer
        /// null.
        /// </summary>
        private Lazy<IObservable<TreeItemsChangeSet>> _changes;
        /// <summary>
        /// Shared by every Searcher. The root Searcher turns each distinct value into an empty
        /// change set, which lets consumers see loading start and stop.
        /// </summary>
        private BehaviorSubject<bool> _searchingInProgress;
        /// <summary>
        /// _filter is the latest filter requested and is set synchronously by Search. _loadFilter
        /// is the filter that the load holding _loadLock is currently building items for.
        /// </summary>
        private SearchFilter _filter;
        private SearchFilter _loadFilter;
        /// <summary>
        /// With a count of one, loads run one at a time: a filter published during a load waits
        /// until the previous load releases the lock.
        /// </summary>
        private readonly SemaphoreSlim _loadLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Keyed by folder Id and by host node name, and filled again on each load. Cameras,
        /// devices and units look up their parent item here.
        /// </summary>
        private ConcurrentDictionary<string, TreeNodeItem> _folderItems = new ConcurrentDictionary<string, TreeNodeItem>();
        private ConcurrentDictionary<string, TreeNodeItem> _nodeItems = new ConcurrentDictionary<string, TreeNodeItem>();
        private List<HostStatus> _nodes = new List<HostStatus>();

        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        /// <summary>
        /// Root item has no data and is not selectable. Clearing _filter on sampled component
        /// changes makes the next Search with an equal filter reload the tree instead of returning
        /// early.
        /// </summary>
        public GroupComponentDataSource(IFolder folder, IRootContainer root)
        {
            Root = root;
            _rootItem = new TreeNodeItem(null, string.Empty, string.Empty, false, default);
            _folder = folder;
            initDataSource();
            _searchingInProgress = new BehaviorSubject<bool>(false);
            _cleanup.Add(
                Observable.FromEventPattern<DataEventHandler<IComponentAdapter>, DataEventArgs<IComponentAdapter>>(
                    ev => Root.DomainComponentCollections.ComponentChanged += ev,
                    ev => Root.DomainComponentCollections.ComponentChanged -= ev)
                    .Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                    .Subscribe(_ => _filter = null));
        }

        /// <summary>
        /// Only wraps the factory. Nothing is subscribed until _changes.Value is first read.
        /// </summary>
        private void initDataSource()
        {
            _changes = new Lazy<IObservable<TreeItemsChangeSet>>(createItemChangesObservable);
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }

        public IRootContainer Root { get; }

        /// <summary>
        /// Tries sources from cheapest to most expensive: the folder cache, then the existing tree,
        /// then the camera from the business layer provider, then a unit from configuration. Items
        /// from the last two have no parent and are not added to the tree.
        /// </summary>
        public async Task<Optional<TreeNodeItem>> LookupAsync(string value)
        {
            if (_folderItems.TryGetValue(value, out var folderItem))
            {
                return folderItem;
            }

            var result = _rootItem.Lookup(value);
            if (result.HasValue)
            {
                return result.Value;
            }

            var camera = (await DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>()
                .GetCameraAdapterAsync(value, Root))?.Camera;
            if (camera != null)
            {
                return new TreeNodeItem(camera, camera.Name, camera.DisplayIdWithName, isSelectableData(camera));
            }

            // The unit is looked up by the FederalApplicationName part of the parsed value, not by
            // the whole string.
            var objectName = ObjectName.Parse(value);
            var unitName = objectName.FederalApplicationName;
            var unit = await Root.ConfigurationService.GetUnitAsync(unitName, null, EUnitDisplayMode.BriefGui);
            return unit == null
                ? null : new TreeNodeItem(unit, unit.AccessPoint, unit.DisplayIdWithName, isSelectableData(unit));
        }

        /// <summary>
        /// Each subscriber shares the single lazily built change stream. A new subscriber may
        /// therefore see change sets caused by another subscriber's Search.
        /// </summary>
        public IObservable<TreeItemsChangeSet> Connect(SearchFilter searchFilter)
        {
            return Observable.Create<TreeItemsChangeSet>(
                o =>
                {
                    // Subscribing before Search matters: the change sets produced by this
                    // subscriber's own filter would otherwise be emitted before it listens.
                    var dispoable = _changes.Value.SubscribeSafe(o);
                    Search(searchFilter);
                    return dispoable;
                });
        }

        private IObservable<TreeItemsChangeSet> createItemChangesObservable()
        {
            // Async lambda on Subscribe, so exceptions cannot reach the subject. Any failure
            // inside the try is logged, and the lock is released in finally.
            _searchRequests.Subscribe(
                async (filter) =>
                {
                    await _loadLock.WaitAsync().ConfigureAwait(false);
                    try
                    {
                        _searchingInProgress.OnNext(true);
                        _loadFilter = filter;
                        // The domain item is rebuilt from _folder under the root on every load and
                        // is registered under the folder's Id.
                        _folderItems[_folder.Id] = _domainItem = createFolderItem(_folder, _rootItem);

                        await listNodesAsync().ConfigureAwait(false);

                        // ACFA mode replaces the whole folder, camera and device listing with the
                        // component hierarchy.
                        if (filter.AcfaComponentsOnly)
                        {
                            await listAcfaComponentsAsync().ConfigureAwait(false);
                            return;
                        }

                        var parentFolder = _domainItem;
                        // Non-root folders are attached to the item already registered for their
                        // parent's Id. A folder without a parent goes directly under the root
                        // item.
                        foreach (var folder in _folder.Traverse().Where(f => !f.IsRoot))
                        {
                            folder.Parent.IfHasValue(parent => _folderItems.TryGetValue(parent.Id, out parentFolder))
                                .Else(() => parentFolder = _rootItem);
                            _folderItems[folder.Id] = createFolderItem(folder, parentFolder);
                        }

                        // Node items are created only when listNodesAsync found more than one
                        // online node.
                        if (_groupByNodes)
                        {
                            createNodeItems(_nodeItems);
                        }

                        await listCamerasAsync().ConfigureAwait(false);
                        // Devices and unit types are listed after cameras, and only when the
                        // filter asks for them.
                        if (filter.DevicesWithoutCameras)
                        {
                            await listDevicesWithoutCamerasAsync().ConfigureAwait(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "[GroupComponentDataSource]: list items");
                    }
                    finally
                    {
                        _loadLock.Release();
                    }
                });
            return createChildrenChangesObservable(_rootItem);
        }

        /// <summary>
        /// Builds the component hierarchy level by level, starting from components whose ParentName
        /// equals ACFA_PARENT_DEVICE_NAME. Each pass attaches the components whose parent is in
        /// levelParents and then moves down one level.
        /// </summary>
        private async Task listAcfaComponentsAsync()
        {
            var components = await Root.DomainComponentCollections
                .SearchAcfaComponentsAsync(ACFA_PARENT_DEVICE_NAME, false, true).ConfigureAwait(false);
            var comparer = new ComponentIdentityComparer();

            // Maps component name to its tree item, so each child can find the item of the parent
            // added in the previous pass.
            var items = new Dictionary<string, TreeNodeItem>();
            if (_groupByNodes)
            {
                createNodeItems(items);
            }
            else
            {
                items[ACFA_PARENT_DEVICE_NAME] = _domainItem;
            }

            // Example: A has that top-level parent name and B has parent A. Pass one adds A, pass
            // two adds B under items[A], and pass three finds no children, so the loop ends.
            var levelParents = new List<string> { ACFA_PARENT_DEVICE_NAME };
            while (levelParents.Count > 0)
            {
                var levelComponents = components.Where(component => levelParents.Contains(component.ParentName));
                levelComponents.OrderBy(component => component.Identity, comparer)
                               .ForEach(
                                    component =>
                                    {
                                        var device = component.Device;
                                        // In the top level while grouping by nodes, the parent is
                                        // the component's host node item, not the domain item. A
                                        // HostName without a node item makes the indexer throw,
                                        // and the error is logged by the load handler.
                                        var acfaParentName = _groupByNodes && levelParents.First() == ACFA_PARENT_DEVICE_NAME
                                            ? component.HostName : component.ParentName;
                                        var componentItem = new TreeNodeItem(
                                            device,
                                            device.Identity.Name,
                                            device.Identity.DisplayIdWithName,
                                            true,
                                            items[acfaParentName]);

                                        items[acfaParentName].Update(updater => updater.AddOrUpdate(componentItem));
                                        // Add throws on a duplicate component name; that exception
                                        // ends the load and is logged.
                                        items.Add(component.Name, componentItem);
                                    });

                // ToList runs the lazy query before the assignment, so it still matches against
                // the current level's parents.
                levelParents = levelComponents.Select(child => child.Identity.Name).ToList();
            }
        }

        /// <summary>
        /// Does nothing for a filter equal to the current one. Otherwise it first updates
        /// IsSelectable across the whole tree and then publishes the filter, which starts a reload
        /// and re-filters every Searcher.
        /// </summary>
        public void Search(SearchFilter searchFilter)
        {
            if (Equals(_filter, searchFilter))
            {
                return;
            }
            _filter = searchFilter;
            updateSelectable(_rootItem);
            _searchRequests.OnNext(searchFilter);
        }

        /// <summary>
        /// Recursive: MergeMany builds a Searcher pipeline for each child item as it appears, so
        /// changes at any depth flow into the root stream.
        /// </summary>
        private IObservable<TreeItemsChangeSet> createChildrenChangesObservable(TreeNodeItem parent)
        {
            var children = parent.ItemsChanged.MergeMany(createChildrenChangesObservable);
            var node = new Searcher(parent, _searchRequests, _searchingInProgress, children);
            return node.DataChange;
        }

        /// <summary>
        /// Decides whether items are grouped by host node. Grouping needs at least two online
        /// nodes; with zero or one, _groupByNodes stays false. A failed call is only logged, so
        /// grouping stays off.
        /// </summary>
        private async Task listNodesAsync()
        {
            try
            {
                _nodes.Clear();
                _groupByNodes = false;
                var domainClient = new DomainService.DomainServiceClient(Root.Connection.CallInvoker);
                var listNodesResponse = await domainClient.ListNodesAsync(
                        new ListNodesRequest(), deadline:Root.DeadlineService.Deadline(domainClient, EServiceOpertions.Search))
                    .ResponseAsync
                    .ConfigureAwait(false);

                var onlineNodes = listNodesResponse.Nodes.Where(n => n.Status == HostStatus.Types.EHostState.Online);
                if (onlineNodes.Count() <= 1)
                {
                    return;
                }

                _nodes.AddRange(onlineNodes);
                _groupByNodes = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[GroupComponentDataSource] Can`t load nodes");
            }
            finally
            {
                // Publishes "not searching" when node listing ends, whether it succeeds or fails.
                _searchingInProgress.OnNext(false);
            }
        }

        /// <summary>
        /// Loads every camera page, 1000 per request, before building any item. A camera can appear
        /// under its node item and also under each group folder it belongs to.
        /// </summary>
        private async Task listCamerasAsync()
        {
            var request = new ListCamerasRequest
            {
                PageSize = 1000,
                View = EViewMode.Extended
            };

            var cameras = await new ListCameraIterator(Root, request)
                .Traverse()
                .ToList()
                .ConfigureAwait(false);

            try
            {
                foreach (var camera in cameras.Select(camera => LegacyComponentsFactory.CreateCamera(camera, Root)))
                {
                    if (_groupByNodes && _nodeItems.TryGetValue(camera.NodeName, out var nodeItem))
                    {
                        nodeItem.Update(u => u.AddOrUpdate(createCameraItem(camera, nodeItem)));
                    }
                    foreach (string groupId in camera.GroupIds)
                    {
                        if (_folderItems.TryGetValue(groupId, out var parent))
                        {
                            // When grouping by nodes, cameras are not added to the root folder,
                            // since they already appear under their node. Group Ids without a
                            // folder item are skipped.
                            if (!_groupByNodes || !parent.Data.As<Folder>().IsRoot)
                            {
                                parent.Update(u => u.AddOrUpdate(createCameraItem(camera, parent)));
                            }
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // игнорируем
            }
            catch (OperationCanceledException)
            {
                // игнорируем
            }
            finally
            {
                _searchingInProgress.OnNext(false);
            }
        }

        /// <summary>
        /// The device list and the unit-type list are in separate try blocks, so a failure in one
        /// is logged and the other still runs.
        /// </summary>
        private async Task listDevicesWithoutCamerasAsync()
        {
            try
            {
                try
                {
                    var request = new ListCommonDevicesRequest
                    {
                        PageSize = 1000,
                        View = EViewMode.Extended
                    };

                    var devices = await new ListCommonDeviceIterator(Root, request)
                                        .Traverse()
                                        .ToList()
                                        .ConfigureAwait(false);

                    try
                    {
                        // Each common device goes under the node item named by its host when
                        // grouping applies, otherwise under the domain item. It is added through
                        // the parent stored on the new item.
                        devices.Select(device => LegacyComponentsFactory.CreateCommonDevice(device, Root))
                               .Select(
                                    device => createCommonDeviceItem(
                                        device,
                                        _groupByNodes && _nodeItems.TryGetValue(device.Host.Name, out var nodeItem)
                                            ? nodeItem
                                            : _domainItem))
                               .ForEach(d => d.Parent.Value.Update(updater => updater.AddOrUpdate(d)));
                    }
                    catch (ObjectDisposedException)
                    {
                        // игнорируем,
                    }
                    catch (OperationCanceledException)
                    {
                        // игнорируем,
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                try
                {
                    var domainService = Root.DomainService;
                    var unitTypes = await domainService.GetComponentsAsync(EComponentType.UnitTypeDescriptor, EViewMode.Brief)
                        .ConfigureAwait(false);

                    // Unit types are turned into Unit identities. The parent is found through the
                    // ObjectParent of the parsed access point, falling back to the domain item.
                    unitTypes.Select(c => new ComponentIdentity(EComponentType.Unit, c.AccessPoint, c.DisplayId, c.DisplayName))
                             .Select(
                                c =>
                                    new TreeNodeItem(
                                        c,
                                        c.Name,
                                        c.DisplayIdWithName,
                                        isSelectableData(c),
                                        _groupByNodes && _nodeItems.TryGetValue(
                                            ObjectName
                                                .Parse(c.Name)
                                                .ObjectParent,
                                            out var nodeItem) ?
                                            nodeItem : _domainItem))
                             .ForEach(i => i.Parent.Value.Update(updater => updater.AddOrUpdate(i)));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            finally
            {
                _searchingInProgress.OnNext(false);
            }
        }

        /// <summary>
        /// Node items hold HostStatus data, are never selectable and are attached under the domain
        /// item. They are written into the given dictionary, either _nodeItems or the local ACFA
        /// map.
        /// </summary>
        private void createNodeItems(IDictionary<string, TreeNodeItem> dictionary)
        {
            foreach (var node in _nodes)
            {
                var item = new TreeNodeItem(node, node.NodeName, node.NodeName, false, _domainItem);
                _domainItem.Update(updater => updater.AddOrUpdate(item));
                dictionary[node.NodeName] = item;
            }
        }

        /// <summary>
        /// Only the root folder starts expanded. The item is attached to its parent before it is
        /// returned.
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

        private TreeNodeItem createCameraItem(INblCamera camera, TreeNodeItem parentFolder)
        {
            var item = new TreeNodeItem(camera, camera.Name, camera.DisplayIdWithName, isSelectableData(camera), parentFolder);
            // Child components are added only when the current filter asks for them. This reads
            // the filter of the request being loaded.
            if (_loadFilter.WithChildComponents || _loadFilter.WithRelayOnly)
            {
                addChildComponents(item);
            }
            return item;
        }

        /// <summary>
        /// Child components are added under the same condition on _loadFilter as for cameras.
        /// </summary>
        private TreeNodeItem createCommonDeviceItem(INblCommonDevice device, TreeNodeItem parentFolder)
        {
            var item = new TreeNodeItem(device, device.Name, device.DisplayIdWithName, isSelectableData(device), parentFolder);
            if (_loadFilter.WithChildComponents || _loadFilter.WithRelayOnly)
            {
                addChildComponents(item);
            }
            return item;
        }

        /// <summary>
        /// Recursive: each detector item gets its own nested detectors, sorted by display name.
        /// Entries that are not INblDetector are dropped.
        /// </summary>
        private void addDetectors(TreeNodeItem parentItem, IEnumerable<IDetector2> detectors)
        {
            var detectorItems = detectors.OfType<INblDetector>()
                                         .OrderBy(detector => detector.Identity.DisplayName)
                                         .Select(
                                              detector =>
                                              {
                                                  var detectorItem = new TreeNodeItem(
                                                      detector,
                                                      detector.Name,
                                                      detector.Identity.DisplayName,
                                                      isSelectableData(detector),
                                                      parentItem);
                                                  addDetectors(detectorItem, detector.Detectors);
                                                  return detectorItem;
                                              });

            if (detectorItems.Any())
            {
                parentItem.Update(updater => updater.AddOrUpdate(detectorItems));
            }
        }

        /// <summary>
        /// Only camera and common-device items get child components, and only cameras also get
        /// detectors. Items with any other data return unchanged.
        /// </summary>
        private void addChildComponents(TreeNodeItem parentItem)
        {
            IEquipmentHolder equipmentHolder = null;

            if (parentItem.Data is INblCamera parentCamera)
            {
                equipmentHolder = parentCamera.Equipment;
                addDetectors(parentItem, parentCamera.Detectors);
            }
            else if (parentItem.Data is INblCommonDevice parentDevice)
            {
                equipmentHolder = parentDevice.Equipment;
            }
            else
            {
                return;
            }

            parentItem.Update(updater =>
            {
                // Relay-only mode keeps just the relays. Otherwise the children are rays, relays,
                // PTZs, microphones and embedded storages, in that order.
                var children = _loadFilter.WithRelayOnly
                    ? equipmentHolder.Relays.OfType<IBaseComponent>()
                    : equipmentHolder.Rays.OfType<IBaseComponent>()
                                     .Concat(equipmentHolder.Relays.OfType<IBaseComponent>())
                                     .Concat(equipmentHolder.PTZs.OfType<IBaseComponent>())
                                     .Concat(equipmentHolder.Microphones.OfType<IBaseComponent>())
                                     .Concat(equipmentHolder.EmbeddedStorages.OfType<IBaseComponent>());

                updater.AddOrUpdate(
                    children.Select(
                        component => new TreeNodeItem(
                            component,
                            component.Identity.Name,
                            component.Identity.DisplayIdWithName,
                            isSelectableData(component),
                            parentItem)));
            });
        }

        /// <summary>
        /// Depth-first walk from the given node that applies the current _filter to every existing
        /// item.
        /// </summary>
        private void updateSelectable(TreeNodeItem node)
        {
            node.IsSelectable = isSelectableData(node.Data);
            node.Items.ForEach(updateSelectable);
        }

        /// <summary>
        /// Example: with no filter, everything is selectable. With WithRelayOnly set, a camera is
        /// not selectable and a relay is.
        /// </summary>
        private bool isSelectableData(object nodeData)
        {
            return _filter == null || !_filter.WithRelayOnly || nodeData is IRelay;
        }

        /// <summary>
        /// Equality and hash both use all six flags, so filters built separately with the same
        /// flags count as equal in Search.
        /// </summary>
        public class SearchFilter : IEquatable<SearchFilter>
        {
            public SearchFilter()
            {
            }

            public SearchFilter(bool camerasWithArchivesOnly = false, bool withChildComponents = false, bool devicesWithoutCameras = false, bool withRelayOnly = false, bool acfaComponentsOnly = false, bool withOnDemandReplicas = false)
            {
                CamerasWithArchivesOnly = camerasWithArchivesOnly;
                WithChildComponents = withChildComponents;
                DevicesWithoutCameras = devicesWithoutCameras;
                WithRelayOnly = withRelayOnly;
                AcfaComponentsOnly = acfaComponentsOnly;
                WithOnDemandReplicas = withOnDemandReplicas;
            }

            public bool CamerasWithArchivesOnly { get; }
            public bool WithChildComponents { get; }
            public bool DevicesWithoutCameras { get; }
            public bool WithRelayOnly { get; }
            public bool AcfaComponentsOnly { get; }
            public bool WithOnDemandReplicas { get; }

            /// <summary>
            /// Compares all six flags, so the order of the comparisons does not change the result.
            /// </summary>
            public bool Equals(SearchFilter other)
            {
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
                       DevicesWithoutCameras == other.DevicesWithoutCameras &&
                       WithRelayOnly == other.WithRelayOnly &&
                       AcfaComponentsOnly == other.AcfaComponentsOnly &&
                       WithOnDemandReplicas == other.WithOnDemandReplicas;
            }

            public override bool Equals(object obj)
            {
                return Equals((SearchFilter)obj);
            }

            /// <summary>
            /// Hashes the same six values that Equals compares, which keeps equal filters on equal
            /// hashes.
            /// </summary>
            public override int GetHashCode()
            {
                return new object[] { WithChildComponents, CamerasWithArchivesOnly, DevicesWithoutCameras, WithRelayOnly, AcfaComponentsOnly, WithOnDemandReplicas }
                    .GetHashForObjects();
            }
        }

        /// <summary>
        /// Parent identifies which tree node's children the change set describes, since all nodes
        /// share one merged stream.
        /// </summary>
        public sealed class TreeItemsChangeSet : SearchingChangeSet<TreeNodeItem, string, SearchFilter>
        {
            public TreeItemsChangeSet(TreeNodeItem parent, IEnumerable<Change<TreeNodeItem, string>> items,
                IKeyValueCollection<TreeNodeItem, string> sortedItems, ISearchResponse<SearchFilter> response) : base(items, sortedItems, response)
            {
                Parent = parent;
            }

            public TreeNodeItem Parent { get; }
        }

        /// <summary>
        /// Per-node pipeline that filters this node's children with the latest search filter. It
        /// keeps their sorted snapshot, and its output also includes the changes of deeper nodes.
        /// </summary>
        private sealed class Searcher
        {
            private TreeNodeItem _parent;
            private IObservable<SearchFilter> _searchRequests;
            private IObservable<TreeItemsChangeSet> _childrenChanged;
            private BehaviorSubject<bool> _searchingInProgress;
            private SearchFilter _filter;
            private readonly object _lock = new object();
            private IKeyValueCollection<TreeNodeItem, string> _sortedItems = new KeyValueCollection<TreeNodeItem, string>();

            public Searcher(TreeNodeItem parent, IObservable<SearchFilter> searchRequests,
                BehaviorSubject<bool> searchingInProgress, IObservable<TreeItemsChangeSet> childrenChanged)
            {
                _parent = parent;
                _searchingInProgress = searchingInProgress;
                _searchRequests = searchRequests;
                _childrenChanged = childrenChanged;
            }

            /// <summary>
            /// Each read builds a new pipeline. Observable.Never as the reapply trigger means
            /// children are re-filtered only when a new filter arrives or items change.
            /// </summary>
            public IObservable<TreeItemsChangeSet> DataChange
            {
                get
                {
                    var filter = _searchRequests.Select(buildFilter);
                    // Synchronize on the shared lock stops a data update and a loading-state
                    // emission from interleaving on _sortedItems.
                    var changes = _parent.ItemsChanged
                                         .Filter(filter, Observable.Never<Unit>())
                                         .Sort(new TreeNodeItemComparer(), SortOptimisations.ComparesImmutableValuesOnly, 100000)
                                         .Synchronize(_lock)
                                         .Select(update)
                                         .Merge(_childrenChanged);

                    // Only the root forwards loading-state changes, so each distinct value
                    // produces one change set, not one per node.
                    if (_parent.IsRoot)
                    {
                        changes = changes.Merge(
                            _searchingInProgress.DistinctUntilChanged().Synchronize(_lock)
                                                .Select(_ => doChanges()));
                    }
                    return changes;
                }
            }

            /// <summary>
            /// Stores the latest sorted snapshot so that loading-state emissions can reuse it
            /// without a data change.
            /// </summary>
            private TreeItemsChangeSet update(ISortedChangeSet<TreeNodeItem, string> updates)
            {
                _sortedItems = updates.SortedItems;
                return doChanges(updates);
            }

            /// <summary>
            /// With no updates, as on a loading-state emission, it sends an empty change list. It
            /// uses DataChanged as the sort reason and rebuilds the snapshot only when that reason
            /// differs from the stored one.
            /// </summary>
            private TreeItemsChangeSet doChanges(ISortedChangeSet<TreeNodeItem, string> updates = null)
            {
                var sortReason = updates?.SortedItems.SortReason ?? SortReason.DataChanged;
                if (sortReason != _sortedItems.SortReason)
                {
                    _sortedItems = new KeyValueCollection<TreeNodeItem, string>(_sortedItems.ToList(),
                        _sortedItems.Comparer, sortReason, _sortedItems.Optimisations);
                }

                var response = new SearchResponse<SearchFilter>(_filter, _searchingInProgress.Value);
                // Sets the node's loading flag from the shared state at the moment the change set
                // is built.
                _parent.IsLoading = response.InProgress;
                return new TreeItemsChangeSet(_parent, updates ?? Enumerable.Empty<Change<TreeNodeItem, string>>(), _sortedItems, response);
            }

            /// <summary>
            /// Stores the filter in _filter for later responses. The returned predicate decides
            /// visibility by data type, and the first matching case wins.
            /// </summary>
            private Func<TreeNodeItem, bool> buildFilter(SearchFilter filter)
            {
                _filter = filter;
                return (item) =>
                {
                    switch (item.Data)
                    {
                        case INblCamera camera:
                            return (!filter.CamerasWithArchivesOnly || camera.HasArchivesExceptReplicas()) &&
                                (!filter.WithRelayOnly || camera.Equipment.Relays.Any()) &&
                                (!filter.WithOnDemandReplicas || camera.GetOnDemandReplications().Any());
                        // Folders and host nodes are always kept, so the grouping structure stays
                        // visible under any filter.
                        case IFolder _:
                        case HostStatus _:
                            return true;
                        // Device items are shown only in ACFA mode.
                        case IDevice _:
                            return filter.AcfaComponentsOnly;
                        // Common devices are hidden unless DevicesWithoutCameras is set. With
                        // WithRelayOnly also set, they must have at least one relay.
                        case INblCommonDevice device:
                            return !_filter.DevicesWithoutCameras ?
                                false : !filter.WithRelayOnly || device.Equipment.Relays.Any();
                        // Example: a relay is visible with WithChildComponents or WithRelayOnly,
                        // and hidden when both are false.
                        case IRelay _:
                            return _filter.WithChildComponents || _filter.WithRelayOnly;
                        // Any other data, such as rays, PTZs or detectors, is visible only with
                        // WithChildComponents.
                        default:
                            return _filter.WithChildComponents;
                    }
                };
            }
        }
    }
}
