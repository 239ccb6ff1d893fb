/*
 * Builds a configuration tree for a domain. It is a hierarchy of group nodes that mirrors the root
 * folder, with camera nodes under each non-root group named in a camera's membership, and detector
 * and sensor nodes beneath each camera. Each root-folder snapshot is diffed recursively into a
 * cache of group descriptors, and that cache's change sets add, update, move or remove group
 * nodes. Unit change sets from the configuration service drive lazy loading: once the root group
 * node asks for its children, node units under the domain load theirs, and IP devices become
 * camera descriptors, either directly or, for IP servers, through their video channels. Cameras
 * are placed into groups by their own membership streams, while removals from the camera cache
 * strip their nodes and dispose their descriptors. Rays reported for a video channel that has no
 * tree node yet are parked until a camera for that channel is created.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Controllers.Detectors
{
    /// <summary>
    /// Exposes the root group node as its DomainObject. Root, Cleanup, Suspended,
    /// RootConfigurableObject and the child-processing helpers called below come from the base
    /// class.
    /// </summary>
    internal class DomainGroupsDetectorTreeBuilder : BaseDomainDetectorTreeBuilder
    {
        /// <summary>
        /// Tree node for the root folder. It is created from the first root-folder descriptor and
        /// cleared by OnDisconnected. Group moves, camera placement and unit routing all look nodes
        /// up through it.
        /// </summary>
        private DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.GroupConfigurableObject _rootGroupConfigurableObject;

        /// <summary>
        /// Previous root-folder snapshot, kept only so the next snapshot can be diffed against it.
        /// It is null before the first snapshot, which makes every folder an Add.
        /// </summary>
        private DRAREREX.BusinessLayer.Contracts.Folder.IFolder _rootFolder;

        /// <summary>
        /// Camera descriptors keyed by Uid, filled from simple IP cameras and from IP-server video
        /// channels. The cache is connected to the tree only once the root group node asks to load
        /// its children.
        /// </summary>
        private readonly DynamicData.SourceCache<DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor, string> _cameraUnits = new DynamicData.SourceCache<DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor, string>((DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor u) =>
        {
            return u.Uid;
        });

        /// <summary>
        /// Group descriptors keyed by Key. Because a key holds one entry, writing a folder again
        /// replaces its descriptor instead of adding a second one.
        /// </summary>
        private readonly DynamicData.SourceCache<DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor, string> _groupDescriptors = new DynamicData.SourceCache<DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor, string>((DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor u) =>
        {
            return u.Key;
        });

        /// <summary>
        /// Starts false and turns true once the root group node requests its children. As a
        /// BehaviorSubject it replays the latest value, so node units reported after that point are
        /// released at once.
        /// </summary>
        private readonly global::System.Reactive.Subjects.BehaviorSubject<bool> _shouldLoadCameraUnits = new global::System.Reactive.Subjects.BehaviorSubject<bool>(false);

        /// <summary>
        /// Ray units reported under a video channel while nothing in the tree matches it. They are
        /// keyed by the channel uid and de-duplicated by ray uid, and an entry is consumed and
        /// deleted when a camera for that channel is created.
        /// </summary>
        private readonly global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor>> _pendingLinkedRays = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor>>();

        public DomainGroupsDetectorTreeBuilder(DRAREREX.BusinessLayer.Contracts.IRootContainer root, DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject rootConfigurableObject, DynamicData.ISourceCache<DRAREREX.System.Configuration.Contracts.Detectors.IAutoRulesController, string> rules, bool suspended) : base(root, rootConfigurableObject, rules, suspended)
        {
        }

        /// <summary>
        /// Wires four streams into the handlers below and registers each subscription in Cleanup so
        /// that disconnecting disposes them. base.Connect runs last, after these handlers are in
        /// place.
        /// </summary>
        public override void Connect()
        {
            // SubscribeMany keeps one Updated subscription per group descriptor and disposes it
            // when the descriptor leaves the cache, so moves are tracked only for descriptors
            // currently held.
            global::System.IDisposable groupDescriptorsSubscription = _groupDescriptors.Connect(null, true).SubscribeMany(subscribeGroupDescriptorUpdated).Subscribe(onGroupDescriptorsChanged);
            // Each root-folder snapshot is diffed into _groupDescriptors, which feeds the
            // subscription above.
            global::System.IDisposable rootGroupSubscription = Root.DomainComponentCollections.RootGroup.Subscribe(onRootGroupChanged);
            // Unit change sets are routed by the type of their parent unit.
            global::System.IDisposable unitsSubscription = Root.ConfigurationService.Connect().Subscribe(processUnitsChangeSet);
            // Membership events are handed to the callback in lists, with a 500 ms interval given
            // to BufferAsync. Each list triggers one camera-adapter search, and the search results
            // are not consumed here.
            global::System.IDisposable membershipSubscription = DRAREREX.Framework.Utility.ObservableExtensions.BufferAsync<Norvivio.Bl.Events.GroupMembershipChangedEvent, global::System.Collections.Generic.IReadOnlyCollection<DRAREREX.BusinessLayer.Contracts.LogicalObjects.ICameraAdapter>>(
                Root.NotificationService.GroupMembershipChanged.Connect(null, false), delegate (global::System.Collections.Generic.IList<Norvivio.Bl.Events.GroupMembershipChangedEvent> groups, global::System.Threading.CancellationToken token)
                {
                    // The group ids of the whole list go into a single search, repeats included.
                    // The token is passed on so the search can be cancelled.
                    return Root.DomainComponentCollections.SearchForCameraAdaptersAsync(from g in groups
                                                                                        select g.GroupId, "", true, true, token);
                }, global::System.TimeSpan.FromMilliseconds(500.0)).Subscribe<global::System.Collections.Generic.IReadOnlyCollection<DRAREREX.BusinessLayer.Contracts.LogicalObjects.ICameraAdapter>>();
            Cleanup.Add(membershipSubscription);
            Cleanup.Add(unitsSubscription);
            Cleanup.Add(rootGroupSubscription);
            Cleanup.Add(groupDescriptorsSubscription);
            base.Connect();
        }

        /// <summary>
        /// The root group node, or null before the first root folder arrives and after a
        /// disconnect.
        /// </summary>
        protected override DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject DomainObject
        {
            get
            {
                return _rootGroupConfigurableObject;
            }
        }

        /// <summary>
        /// Only drops the root node reference. If another root descriptor change arrives
        /// afterwards, onGroupDescriptorsChanged builds a new root node.
        /// </summary>
        protected override void OnDisconnected()
        {
            _rootGroupConfigurableObject = null;
        }

        /// <summary>
        /// Per-descriptor handler that moves an existing group node when its descriptor's parent
        /// key no longer matches the node's current parent.
        /// </summary>
        private global::System.IDisposable subscribeGroupDescriptorUpdated(DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor group)
        {
            return group.Updated.Subscribe((global::System.Reactive.Unit _) =>
            {
                DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.GroupConfigurableObject groupConfigurableObject = _rootGroupConfigurableObject.GetGroupByUid(group.Uid);
                // A missing node is ignored. A node whose current parent's descriptor key already
                // equals ParentKey is left where it is.
                if (groupConfigurableObject != null && groupConfigurableObject.Parent.BusinessObject.As<DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor>().Key != group.ParentKey)
                {
                    // The new parent is looked up by the descriptor's Parent uid. If that group
                    // has no node, the move is skipped and the node stays under its old parent.
                    DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.GroupConfigurableObject groupByUid = _rootGroupConfigurableObject.GetGroupByUid(group.Parent);
                    if (groupByUid != null)
                    {
                        groupByUid.AddChild(groupConfigurableObject);
                    }
                }
            });
        }

        /// <summary>
        /// Applies group-descriptor changes to the tree, grouped by parent key so that each
        /// parent's children are edited inside one UpdateChildren batch.
        /// </summary>
        private void onGroupDescriptorsChanged(DynamicData.IChangeSet<DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor, string> changes)
        {
            // Captured before any change so that the expansion at the end happens only on the pass
            // that creates the root node.
            bool wasEmpty = _rootGroupConfigurableObject == null;
            // GroupBy keeps the order in which parent keys first appear, and captureFoldersChanges
            // writes a folder before its children. Example: for root R with children A and B, and
            // A1 under A, the groups come as (empty: R), (R: A, B), (A: A1), so A's node is added
            // before A1's parent lookup runs.
            using (global::System.Collections.Generic.IEnumerator<global::System.Linq.IGrouping<string, DynamicData.Change<DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor, string>>> enumerator = (from g in changes
                                                                                                                                                                                                                   group g by g.Current.ParentKey).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    global::System.Linq.IGrouping<string, DynamicData.Change<DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor, string>> Group = enumerator.Current;
                    // An empty parent key marks the root folder descriptor. Only the first change
                    // in that group is used.
                    if (DRAREREX.Framework.BaseUtils.Extensions.StringExtensions.IsNullOrEmpty(Group.Key))
                    {
                        DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor current = Group.First().Current;
                        // The root node already exists, so it is refreshed in place.
                        if (_rootGroupConfigurableObject != null)
                        {
                            _rootGroupConfigurableObject.Update(current);
                        }
                        else
                        {
                            // First root descriptor: the node is created inside the outer root's
                            // batch and starts with ChildrenLoadPending set. It is visible only if
                            // the builder was not suspended at that moment.
                            RootConfigurableObject.UpdateChildren(delegate (DynamicData.ISourceUpdater<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject, global::System.Guid> updater)
                            {
                                _rootGroupConfigurableObject = new DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.GroupConfigurableObject(current);
                                _rootGroupConfigurableObject.ChildrenLoadPending = true;
                                _rootGroupConfigurableObject.IsVisible = !Suspended;
                                RootConfigurableObject.AddChild(updater, _rootGroupConfigurableObject);
                                // WhenValueChanged also emits the current value, so a root that is
                                // already asking for children triggers at once. Each switch to
                                // true opens another _cameraUnits subscription, and all of them
                                // are disposed through Cleanup.
                                Cleanup.Add(_rootGroupConfigurableObject.WhenValueChanged((g) => g.ShouldLoadChildren, true).Where((v) => v is true).Subscribe((bool _) =>
                                {
                                    // Releases the node units that processUnitsChangeSet parked
                                    // behind this flag, as well as any that arrive later.
                                    _shouldLoadCameraUnits.OnNext(true);
                                    // Connecting the camera cache replays its current contents, so
                                    // cameras gathered before this point are placed now.
                                    global::System.IDisposable disposable = _cameraUnits.Connect(null, true).SubscribeMany(subscribeCameraTypeDescriptor).Subscribe(onCameraUnitsChanged);
                                    Cleanup.Add(disposable);
                                }));
                            });
                        }
                    }
                    else
                    {
                        // With no root node yet, the parent is null and this group's changes are
                        // dropped.
                        DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.GroupConfigurableObject parentGroup = _rootGroupConfigurableObject?.GetItemByUid(Group.Key).As<DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.GroupConfigurableObject>();
                        parentGroup?.UpdateChildren(delegate (DynamicData.ISourceUpdater<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject, global::System.Guid> updater)
                        {
                            using (global::System.Collections.Generic.IEnumerator<DynamicData.Change<DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor, string>> changeEnumerator = Group.GetEnumerator())
                            {
                                while (changeEnumerator.MoveNext())
                                {
                                    DynamicData.Change<DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor, string> change = changeEnumerator.Current;
                                    // Only Add, Update and Remove reach the tree. Refresh, Moved
                                    // and any other reasons fall to the default case and are
                                    // skipped.
                                    switch (change.Reason)
                                    {
                                        default:
                                            continue;

                                        case DynamicData.ChangeReason.Add:
                                        case DynamicData.ChangeReason.Update:
                                            {
                                                // Children are matched by the change key, so a
                                                // repeated Add for a key that is already shown
                                                // updates that node instead of duplicating it.
                                                DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject existingChild = parentGroup.Children.FirstOrDefault((DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject child) => child.MatchByUid(change.Key));
                                                if (existingChild == null)
                                                {
                                                    parentGroup.AddChild(updater, new DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.GroupConfigurableObject(change.Current));
                                                }
                                                else
                                                {
                                                    existingChild.Update(change.Current);
                                                }
                                                continue;
                                            }

                                        case DynamicData.ChangeReason.Remove:
                                            {
                                                // Removing a key that has no child node does
                                                // nothing.
                                                DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject childToRemove = parentGroup.Children.FirstOrDefault((DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject child) => child.MatchByUid(change.Key));
                                                if (childToRemove != null)
                                                {
                                                    parentGroup.RemoveChild(updater, childToRemove, true);
                                                }
                                                continue;
                                            }
                                    }
                                }
                            }
                        });
                    }
                }
            }
            // Expands the root group only on the pass that created it, and only when it is the
            // single group node under the outer root. With two group nodes there, it stays
            // collapsed.
            if (wasEmpty && RootConfigurableObject.Children.OfType<DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.GroupConfigurableObject>().Count() == 1 && _rootGroupConfigurableObject != null)
            {
                _rootGroupConfigurableObject.IsExpanded = true;
            }
        }

        /// <summary>
        /// Turns one root-folder snapshot into group-descriptor changes inside a single Edit, so
        /// subscribers receive them as one change set.
        /// </summary>
        private void onRootGroupChanged(DRAREREX.BusinessLayer.Contracts.Folder.IFolder rootFolder)
        {
            _groupDescriptors.Edit(delegate (DynamicData.ISourceUpdater<DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor, string> updater)
            {
                updater.AddOrUpdate(new DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor(rootFolder));
                // Diffs against the previous snapshot before _rootFolder is replaced below. On the
                // first call the previous folder is null and every folder comes out as an Add.
                captureFoldersChanges(updater, rootFolder, _rootFolder);
            });
            _rootFolder = rootFolder;
        }

        /// <summary>
        /// Recursive diff of one folder level. It applies removes, adds and updates for the direct
        /// children, then repeats the diff for every added or updated child against its previous
        /// counterpart.
        /// </summary>
        private void captureFoldersChanges(DynamicData.ISourceUpdater<DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor, string> updater, DRAREREX.BusinessLayer.Contracts.Folder.IFolder current, DRAREREX.BusinessLayer.Contracts.Folder.IFolder previous)
        {
            global::System.Collections.Generic.IEnumerable<DRAREREX.BusinessLayer.Contracts.Folder.IFolder> folders = current.Folders;
            // A missing previous folder is treated as having no children.
            global::System.Collections.Generic.IEnumerable<DRAREREX.BusinessLayer.Contracts.Folder.IFolder> previousFolders = previous?.Folders ?? global::System.Linq.Enumerable.Empty<DRAREREX.BusinessLayer.Contracts.Folder.IFolder>();
            // Removals use Except, so IFolder's own equality decides which previous folders count
            // as gone, while the pairing below matches folders by Id.
            DynamicData.ChangeSet<DRAREREX.BusinessLayer.Contracts.Folder.IFolder, string> changeSet = new DynamicData.ChangeSet<DRAREREX.BusinessLayer.Contracts.Folder.IFolder, string>(from f in previousFolders.Except(folders)
                                                                                                                                                                                     select new DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Folder.IFolder, string>(DynamicData.ChangeReason.Remove, f.Id, f, -1));
            // ToDictionary throws if two previous sibling folders share an Id.
            global::System.Collections.Generic.Dictionary<string, DRAREREX.BusinessLayer.Contracts.Folder.IFolder> previousById = previousFolders.ToDictionary((DRAREREX.BusinessLayer.Contracts.Folder.IFolder f) => f.Id);
            foreach (DRAREREX.BusinessLayer.Contracts.Folder.IFolder folder in folders)
            {
                // Example: previous ids {a, b} and current {b, c} give b as an Update carrying the
                // old b, and c as an Add. a is a Remove if Except finds no equal folder in the
                // current list.
                changeSet.Add(previousById.TryGetValue(folder.Id, out DRAREREX.BusinessLayer.Contracts.Folder.IFolder value) ? new DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Folder.IFolder, string>(DynamicData.ChangeReason.Update, folder.Id, folder, DynamicData.Kernel.Optional.Some(value), -1, -1) : new DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Folder.IFolder, string>(DynamicData.ChangeReason.Add, folder.Id, folder, -1));
            }
            // Applied before recursing, so a folder's descriptor is written ahead of its
            // children's.
            onFoldersChanged(updater, changeSet);
            foreach (DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Folder.IFolder, string> change in changeSet.Where((ch) => ch.Reason == DynamicData.ChangeReason.Add || ch.Reason == DynamicData.ChangeReason.Update))
            {
                // For an Add, Previous is empty and ValueOrDefault yields null, so the whole new
                // subtree is emitted as Adds. Removed folders are not descended into.
                captureFoldersChanges(updater, change.Current, global::DynamicData.Kernel.OptionExtensions.ValueOrDefault(change.Previous));
            }
        }

        /// <summary>
        /// Writes folder changes into the open edit as group descriptors.
        /// </summary>
        private void onFoldersChanged(DynamicData.ISourceUpdater<DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor, string> updater, DynamicData.IChangeSet<DRAREREX.BusinessLayer.Contracts.Folder.IFolder, string> changes)
        {
            using (global::System.Collections.Generic.IEnumerator<DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Folder.IFolder, string>> enumerator = changes.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Folder.IFolder, string> change = enumerator.Current;
                    switch (change.Reason)
                    {
                        case DynamicData.ChangeReason.Add:
                        case DynamicData.ChangeReason.Update:
                            // AddOrUpdate replaces any descriptor with the same Key, so a folder
                            // seen again overwrites its entry.
                            updater.AddOrUpdate(new DRAREREX.System.Configuration.Controllers.Devices.Descriptors.GroupTypeDescriptor(change.Current));
                            break;

                        case DynamicData.ChangeReason.Remove:
                            // Removal needs both the folder key and its parent's key to match. An
                            // entry that has since been written with a different ParentKey is left
                            // in place.
                            updater.Remove((from item in updater.Items
                                            where item.Key == change.Current.Key && item.ParentKey == change.Current.Parent.Value?.Key
                                            select item).ToList());
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Routes a unit change set by its parent's type: children of the domain, children of a
        /// node, and everything else.
        /// </summary>
        private void processUnitsChangeSet(DRAREREX.BusinessLayer.Contracts.IUnitsChangeSet updates)
        {
            DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor parent = updates.Parent;
            // Node units under the domain are not loaded right away. Each one waits on
            // _shouldLoadCameraUnits, which fires at once if the root group has already asked for
            // children.
            if (parent.Type == DRAREREX.BusinessLayer.Contracts.Configurator.UnitType.Domain)
            {
                (from change in updates
                 where isNodeChange(change)
                 select change).ForEach(delegate (DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor, string> change)
                 {
                     // Adds one subscription per node change, kept until Cleanup runs. A node
                     // reported again adds another subscription that sets the same flag.
                     Cleanup.Add(_shouldLoadCameraUnits.Where((v) => v is true).Subscribe((bool _) =>
                     {
                         change.Current.ShouldLoadChildren = true;
                     }));
                 });
            }
            else if (parent.Type == DRAREREX.BusinessLayer.Contracts.Configurator.UnitType.Node)
            {
                // Children of a node include the IP devices that become camera descriptors.
                processIpDeviceUpdates(updates);
            }
            else
            {
                processOtherUnitsUpdates(updates);
            }
        }

        /// <summary>
        /// Handles units below the node level. An IP server's video channels feed the camera cache
        /// first, then the change set goes to the nearest tree nodes that represent its parent or
        /// an ancestor.
        /// </summary>
        private void processOtherUnitsUpdates(DRAREREX.BusinessLayer.Contracts.IUnitsChangeSet updates)
        {
            if (updates.Parent.Type == DRAREREX.BusinessLayer.Contracts.Configurator.UnitType.DeviceIpint)
            {
                processVideoChannelUpdates(updates);
            }
            // Wraps the parent in an Optional so the loop below can walk the parent chain and stop
            // at the top.
            DynamicData.Kernel.Optional<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor> parent = updates.Parent == null ? DynamicData.Kernel.Optional<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor>.None : DynamicData.Kernel.Optional.Some(updates.Parent);
            global::System.Collections.Generic.IList<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject> parentTreeObjects = null;
            global::System.Collections.Generic.List<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject> found;
            // Climbs from the direct parent until some level has tree nodes. Example: if parent P
            // has no node but its own parent Q appears under two groups, both of Q's nodes are
            // returned. parentTreeObjects starts null so that the first level is tried whenever
            // there is a parent.
            while (parent.HasValue && parentTreeObjects.IsNullOrEmpty())
            {
                // With no root node, this yields null and the walk keeps climbing.
                found = _rootGroupConfigurableObject?.GetItemCollectionByUid(parent.Value.Uid).ToList();
                parentTreeObjects = found;
                parent = parent.Value.Parent;
            }
            if (!parentTreeObjects.IsNullOrEmpty())
            {
                parentTreeObjects.ForEach(delegate (DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject parentTreeObject)
                {
                    // Camera nodes receive both IP-device and IO-device child processing, and
                    // detector nodes receive detector processing. Other node types ignore the
                    // change set.
                    switch (parentTreeObject.Type)
                    {
                        case DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Camera:
                            ProcessIpDeviceChildrenChanges(parentTreeObject, updates);
                            ProcessIoDeviceChildrenChanges(parentTreeObject, updates);
                            break;

                        case DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Detector:
                            ProcessDetectorChildrenChanges(parentTreeObject, updates);
                            break;
                    }
                });
            }
            else if (updates.Parent.Type == DRAREREX.BusinessLayer.Contracts.Configurator.UnitType.VideoChannel)
            {
                string accessPointUid = updates.Parent.Uid;
                // Only Add or Update of non-stripped rays are parked. Removals are not recorded,
                // so a parked ray stays until a camera consumes it.
                foreach (DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor, string> rayUpdate in updates.Where((DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor, string> u) => u.Current.Type == DRAREREX.BusinessLayer.Contracts.Configurator.UnitType.Ray).Where((DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor, string> r) => r.Reason.In(DynamicData.ChangeReason.Add, DynamicData.ChangeReason.Update) && !r.Current.Stripped).ToList())
                {
                    global::System.Collections.Generic.List<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor> pendingRays;
                    if (!_pendingLinkedRays.TryGetValue(accessPointUid, out pendingRays))
                    {
                        pendingRays = new global::System.Collections.Generic.List<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor>();
                        _pendingLinkedRays[accessPointUid] = pendingRays;
                    }
                    // De-duplicates by ray uid and keeps the first descriptor seen for it.
                    if (!pendingRays.Any((DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor r) => r.Uid == rayUpdate.Current.Uid))
                    {
                        pendingRays.Add(rayUpdate.Current);
                    }
                }
            }
        }

        /// <summary>
        /// True only for an Add or Update of a Node unit. Remove, other reasons and other unit
        /// types give false.
        /// </summary>
        private static bool isNodeChange(DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor, string> change)
        {
            if (change.Current.Type == DRAREREX.BusinessLayer.Contracts.Configurator.UnitType.Node)
            {
                return change.Reason.In(DynamicData.ChangeReason.Add, DynamicData.ChangeReason.Update);
            }
            return false;
        }

        /// <summary>
        /// Converts an IP server's video channels into camera descriptors. For any other parent,
        /// including one that is not an IP device descriptor, nothing happens.
        /// </summary>
        private void processVideoChannelUpdates(DRAREREX.BusinessLayer.Contracts.IUnitsChangeSet updates)
        {
            global::System.Collections.Generic.IEnumerable<DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor, string>> videoSources = null;
            DRAREREX.BusinessLayer.Contracts.Configuration.IIpDeviceUnitTypeDescriptor ipDevice = updates.Parent as DRAREREX.BusinessLayer.Contracts.Configuration.IIpDeviceUnitTypeDescriptor;
            if (ipDevice != null && ipDevice.IsIpServer)
            {
                // Deferred query, enumerated once inside the Edit below.
                videoSources = from unit in updates
                               where unit.Current.Type == DRAREREX.BusinessLayer.Contracts.Configurator.UnitType.VideoChannel
                               select unit;
                _cameraUnits.Edit(delegate (DynamicData.ISourceUpdater<DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor, string> updater)
                {
                    foreach (DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor, string> item in videoSources)
                    {
                        switch (item.Reason)
                        {
                            case DynamicData.ChangeReason.Add:
                            case DynamicData.ChangeReason.Update:
                                {
                                    // Video channels that are not video-source descriptors are
                                    // skipped.
                                    if (!(item.Current is DRAREREX.BusinessLayer.Contracts.Configuration.IVideoSourceUnitTypeDescriptor videoSourceUnitTypeDescriptor))
                                    {
                                        continue;
                                    }
                                    addOrUpdateVideoSource(updater, videoSourceUnitTypeDescriptor, ipDevice);
                                    break;
                                }

                            case DynamicData.ChangeReason.Remove:
                                // Removal is keyed on the unit's Uid, and removing a key that is
                                // absent changes nothing in the cache.
                                updater.RemoveKey(item.Current.Uid);
                                break;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Turns the non-stripped IP device units among a node's children into camera descriptors,
        /// all in one edit of the camera cache.
        /// </summary>
        private void processIpDeviceUpdates(DRAREREX.BusinessLayer.Contracts.IUnitsChangeSet updates)
        {
            // Stripped devices are filtered out for every reason, removals included.
            global::System.Collections.Generic.List<DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor, string>> filteredChanges = (from unit in updates
                                                                                                                                                                 where unit.Current.Type == DRAREREX.BusinessLayer.Contracts.Configurator.UnitType.DeviceIpint && !unit.Current.Stripped
                                                                                                                                                                 select unit).ToList();
            // An empty list skips the Edit, so no empty change set reaches camera subscribers.
            if (filteredChanges.Count > 0)
            {
                _cameraUnits.Edit(delegate (DynamicData.ISourceUpdater<DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor, string> updater)
                {
                    foreach (DynamicData.Change<DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor, string> item in filteredChanges)
                    {
                        switch (item.Reason)
                        {
                            case DynamicData.ChangeReason.Add:
                            case DynamicData.ChangeReason.Update:
                                // The cast throws if a DeviceIpint unit is not an
                                // IIpDeviceUnitTypeDescriptor.
                                addOrUpdateIpDevice(updater, (DRAREREX.BusinessLayer.Contracts.Configuration.IIpDeviceUnitTypeDescriptor)item.Current);
                                break;

                            case DynamicData.ChangeReason.Remove:
                                _cameraUnits.RemoveKey(item.Current.Uid);
                                break;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Builds the camera descriptor from the video channel together with its owning IP server.
        /// </summary>
        private void addOrUpdateVideoSource(DynamicData.ISourceUpdater<DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor, string> updater, DRAREREX.BusinessLayer.Contracts.Configuration.IVideoSourceUnitTypeDescriptor videoSource, DRAREREX.BusinessLayer.Contracts.Configuration.IIpDeviceUnitTypeDescriptor ipDeviceUnit)
        {
            updater.AddOrUpdate(new DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor(videoSource, ipDeviceUnit));
        }

        /// <summary>
        /// A simple camera becomes a camera descriptor directly. An IP server only gets its
        /// children requested, so its video channels arrive in later change sets with a DeviceIpint
        /// parent and are added by processVideoChannelUpdates. Any other device is ignored.
        /// </summary>
        private void addOrUpdateIpDevice(DynamicData.ISourceUpdater<DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor, string> updater, DRAREREX.BusinessLayer.Contracts.Configuration.IIpDeviceUnitTypeDescriptor ipDeviceUnit)
        {
            if (ipDeviceUnit.IsSimpleCamera)
            {
                updater.AddOrUpdate(new DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor(ipDeviceUnit));
            }
            else if (ipDeviceUnit.IsIpServer)
            {
                ipDeviceUnit.ShouldLoadChildren = true;
            }
        }

        /// <summary>
        /// Reacts to camera cache changes: clears the root's pending flag, requests adapters for
        /// added or updated cameras, and removes deleted cameras from every group before disposing
        /// their descriptors. Placing cameras into groups is done by the per-camera GroupsChanged
        /// subscription, not here.
        /// </summary>
        private void onCameraUnitsChanged(DynamicData.IChangeSet<DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor, string> changes)
        {
            global::System.Collections.Generic.List<string> removed = new global::System.Collections.Generic.List<string>();
            global::System.Collections.Generic.List<DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor> toDispose = new global::System.Collections.Generic.List<DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor>();
            global::System.Collections.Generic.List<DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor> updated = new global::System.Collections.Generic.List<DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor>();
            foreach (DynamicData.Change<DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor, string> change in changes)
            {
                switch (change.Reason)
                {
                    case DynamicData.ChangeReason.Remove:
                        removed.Add(change.Current.Uid);
                        toDispose.Add(change.Current);
                        break;

                    case DynamicData.ChangeReason.Add:
                    case DynamicData.ChangeReason.Update:
                        updated.Add(change.Current);
                        break;
                }
            }
            // Any change set ends the root's pending state, whatever it contains.
            _rootGroupConfigurableObject.ChildrenLoadPending = false;
            if (updated.Count > 0)
            {
                // Adapters for all updated access points are requested in one call, and the
                // returned task is not awaited.
                Root.DomainComponentCollections.GetCameraAdaptersAsync(updated.Select((DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor item) => item.AccessPoint));
            }
            if (removed.Count > 0)
            {
                // A camera can sit under several groups, so every camera node with a removed uid
                // is collected and grouped by parent, giving one RemoveChildren call per parent.
                global::System.Collections.Generic.IEnumerable<global::System.Linq.IGrouping<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject, DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.CameraConfigurableObject>> camerasByParent = from cam in _rootGroupConfigurableObject.GetAllItemCollection().OfType<DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.CameraConfigurableObject>()
                                                                                                                                                                                                                                                 where removed.Contains(cam.BusinessObject.Uid)
                                                                                                                                                                                                                                                 group cam by cam.Parent;
                foreach (global::System.Linq.IGrouping<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject, DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.CameraConfigurableObject> cameraGroup in camerasByParent)
                {
                    cameraGroup.Key.RemoveChildren(cameraGroup, true);
                }
                // Descriptors are disposed only after their nodes have been taken out of the tree.
                toDispose.ForEach(delegate (DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor d)
                {
                    d.Dispose();
                });
            }
        }

        /// <summary>
        /// Places a camera into groups as its membership list changes. SubscribeMany disposes this
        /// subscription when the camera leaves the cache.
        /// </summary>
        private global::System.IDisposable subscribeCameraTypeDescriptor(DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor camera)
        {
            return camera.GroupsChanged.Subscribe(delegate (DynamicData.IChangeSet<string> groupsChanges)
            {
                groupsChanges.ForEach(delegate (DynamicData.Change<string> change)
                {
                    // Only Add, AddRange and Remove are handled. Other list reasons, such as
                    // Replace, RemoveRange or Clear, leave the tree unchanged.
                    switch (change.Reason)
                    {
                        case DynamicData.ListChangeReason.Add:
                            addOrUpdateCamera(change.Item.Current, camera);
                            break;

                        case DynamicData.ListChangeReason.AddRange:
                            change.Range.ForEach(delegate (string item)
                            {
                                addOrUpdateCamera(item, camera);
                            });
                            break;

                        case DynamicData.ListChangeReason.Remove:
                            {
                                // A group with no node, or with no matching camera under it,
                                // leaves nothing to remove.
                                DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.GroupConfigurableObject groupByUid = _rootGroupConfigurableObject.GetGroupByUid(change.Item.Current);
                                DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject cameraObject = groupByUid?.Children.FirstOrDefault((DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject child) => child.MatchByUid(camera.Uid));
                                if (cameraObject != null)
                                {
                                    groupByUid.RemoveChild(cameraObject, true);
                                }
                                break;
                            }
                    }
                });
            });
        }

        /// <summary>
        /// Adds or refreshes the camera under the group with this id. The root group node is
        /// excluded, so cameras never sit directly under it, and an unknown group id does nothing.
        /// </summary>
        private void addOrUpdateCamera(string groupId, DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor camera)
        {
            DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.GroupConfigurableObject parent = _rootGroupConfigurableObject.GetGroupByUid(groupId);
            if (!object.ReferenceEquals(parent, _rootGroupConfigurableObject))
            {
                parent?.UpdateChildren(delegate (DynamicData.ISourceUpdater<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject, global::System.Guid> groupUpdater)
                {
                    addOrUpdateCamera(groupUpdater, camera, parent);
                });
            }
        }

        /// <summary>
        /// An existing camera node for the uid is just updated. Otherwise a new node is added and
        /// its detectors, IO devices and parked rays are loaded. A matching child that is not a
        /// camera node does not count, and a new camera node is added beside it.
        /// </summary>
        private void addOrUpdateCamera(DynamicData.ISourceUpdater<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject, global::System.Guid> updater, DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor cameraDescriptor, DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject parent)
        {
            if (parent.Children.FirstOrDefault((DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject child) => child.MatchByUid(cameraDescriptor.Uid)) is DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.CameraConfigurableObject cameraConfigurableObject)
            {
                cameraConfigurableObject.Update(cameraDescriptor);
                return;
            }
            DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.CameraConfigurableObject newCameraObject = new DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.CameraConfigurableObject(cameraDescriptor, false);
            parent.AddChild(updater, newCameraObject);
            // The node is marked for child loading only once it is in the tree.
            newCameraObject.ShouldLoadChildren = true;
            loadCameraDetectors(newCameraObject, cameraDescriptor);
            loadCameraRays(newCameraObject, cameraDescriptor);
            // Runs last, so parked rays for this camera's video source are attached once the
            // camera node exists.
            processPendingLinkedRays(newCameraObject, cameraDescriptor);
        }

        /// <summary>
        /// Adds detector nodes for the camera's non-stripped detector units. Any exception is
        /// logged at debug level and swallowed, which leaves the camera without detector nodes from
        /// this call.
        /// </summary>
        private void loadCameraDetectors(DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject cameraObject, DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor cameraDescriptor)
        {
            global::System.Collections.Generic.List<DRAREREX.BusinessLayer.Contracts.Configuration.IDetectorUnitTypeDescriptor> loadedDetectors;
            try
            {
                // Requests the video source's children before reading them. The flag is written
                // only when it is off.
                if (!cameraDescriptor.VideoSourceUnit.ShouldLoadChildren)
                {
                    cameraDescriptor.VideoSourceUnit.ShouldLoadChildren = true;
                }
                global::System.Collections.Generic.List<DRAREREX.BusinessLayer.Contracts.Configuration.IDetectorUnitTypeDescriptor> detectors = cameraDescriptor.VideoSourceUnit.GetUnitsOfType(DRAREREX.BusinessLayer.Contracts.Configurator.UnitType.Detectors).OfType<DRAREREX.BusinessLayer.Contracts.Configuration.IDetectorUnitTypeDescriptor>().ToList();
                loadedDetectors = (from d in detectors
                                   where !d.Stripped
                                   select d).ToList();
                if (loadedDetectors.Any())
                {
                    cameraObject.UpdateChildren(delegate (DynamicData.ISourceUpdater<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject, global::System.Guid> childUpdater)
                    {
                        foreach (DRAREREX.BusinessLayer.Contracts.Configuration.IDetectorUnitTypeDescriptor detectorDescriptor in loadedDetectors)
                        {
                            // Detectors already in the camera subtree are skipped, so repeated
                            // calls do not duplicate nodes.
                            if (cameraObject.GetItemByUid(detectorDescriptor.Uid) == null)
                            {
                                // A LostObject detector whose parent descriptor has the
                                // DetectUnattendedObjects property gets the scene-description node
                                // type. Every other detector, including a LostObject without that
                                // property, gets the plain detector node, and the parent cast runs
                                // only for LostObject detectors.
                                DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.DetectorConfigurableObject detectorConfigurableObject = (((DRAREREX.Framework.Utility.DetectorTypes)detectorDescriptor.TypeName != DRAREREX.Framework.Utility.DetectorTypes.LostObject || !((DRAREREX.Framework.UI.Utility.PropertyGridCustomization.BaseObjectDescriptor)detectorDescriptor.Parent.Value).HasProperty((string)DRAREREX.Framework.UI.Utility.PropertyName.DetectUnattendedObjects)) ? new DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.DetectorConfigurableObject(detectorDescriptor) : new DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.SceneDescriptionLostObjectDetectorConfigurableObject(detectorDescriptor));
                                cameraObject.AddChild(childUpdater, detectorConfigurableObject);
                                // Detector nodes are marked as not loading children.
                                detectorConfigurableObject.ShouldLoadChildren = false;
                            }
                        }
                    });
                }
            }
            catch (global::System.Exception e)
            {
                Log.Debug(string.Format("Error loading camera detectors: {0}", e));
            }
        }

        /// <summary>
        /// Only turns on child loading for the video source and its non-stripped IO devices. It
        /// creates no tree nodes itself.
        /// </summary>
        private void loadCameraRays(DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject cameraObject, DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor cameraDescriptor)
        {
            try
            {
                if (!cameraDescriptor.VideoSourceUnit.ShouldLoadChildren)
                {
                    cameraDescriptor.VideoSourceUnit.ShouldLoadChildren = true;
                }
                // ToArray takes a snapshot of the IO devices before any of their flags are
                // changed.
                foreach (DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor ioDevice in cameraDescriptor.VideoSourceUnit.GetUnitsOfType(DRAREREX.BusinessLayer.Contracts.Configurator.UnitType.IoDevice).Where((DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor io) => !io.Stripped).ToArray())
                {
                    if (!ioDevice.ShouldLoadChildren)
                    {
                        ioDevice.ShouldLoadChildren = true;
                    }
                }
            }
            catch (global::System.Exception e)
            {
                // Failures are logged at debug level and do not stop camera creation.
                Log.Debug(string.Format("Error loading camera rays: {0}", e));
            }
        }

        /// <summary>
        /// Attaches rays parked by processOtherUnitsUpdates, looked up by the camera's video source
        /// uid against the channel uids the rays were stored under.
        /// </summary>
        private void processPendingLinkedRays(DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject cameraObject, DRAREREX.System.Configuration.Controllers.Detectors.Descriptors.CameraTypeDescriptor cameraDescriptor)
        {
            var accessPointUid = cameraDescriptor.VideoSourceUnit.Uid;
            if (_pendingLinkedRays.TryGetValue(accessPointUid, out var pendingRays) && pendingRays.Count > 0)
            {
                foreach (DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor rayUnit in pendingRays)
                {
                    addRayToCamera(cameraObject, rayUnit);
                }
                // The entry is dropped once its rays are attached, so the same rays are not
                // attached again.
                _pendingLinkedRays.Remove(accessPointUid);
            }
        }

        /// <summary>
        /// Puts a ray under the camera's sensor group node, creating that group on first use. A ray
        /// uid already present is skipped.
        /// </summary>
        private void addRayToCamera(DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject cameraObject, DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor rayUnit)
        {
            // Takes the first SensorGroup node found for the camera, if there is one.
            DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject sensorGroup = cameraObject.GetItemCollectionBy(DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.SensorGroup).FirstOrDefault();
            if (sensorGroup == null)
            {
                // The group node is built from a placeholder object and the localized sensor-group
                // caption.
                sensorGroup = new BaseConfigurableObject<object>(new object(), string.Empty, DRAREREX.Framework.UI.LocalizableResources.StringResources.DetectorsConfigurationDialog_SensorGroupNodeDisplayText, DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.SensorGroup);
                // Added directly rather than through an UpdateChildren batch.
                cameraObject.AddChild(sensorGroup);
            }
            if (sensorGroup.GetItemByUid(rayUnit.Uid) != null)
            {
                return;
            }
            sensorGroup.UpdateChildren(delegate (DynamicData.ISourceUpdater<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject, global::System.Guid> updater)
            {
                DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.SensorConfigurableObject child = new DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.SensorConfigurableObject(rayUnit);
                sensorGroup.AddChild(updater, child);
            });
        }

        /// <summary>
        /// Logger scoped to this builder, used for the swallowed load errors above.
        /// </summary>
        private static readonly DRAREREX.Framework.BaseUtils.Logging.ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<DomainGroupsDetectorTreeBuilder>();
    }
}
