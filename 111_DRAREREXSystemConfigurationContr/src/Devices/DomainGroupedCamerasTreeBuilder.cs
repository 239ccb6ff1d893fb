/*
 * Builds and maintains a configuration tree in which domain groups hold cameras, ACFA units and
 * text event sources, and units with no real group sit in three root folders under the root group.
 * Folder changes from the root-group observable are diffed into a cache of group descriptors,
 * which drives the group nodes. Unit changes from the configuration service fill a second cache.
 * Each cached unit then gets a membership subscription that places its node under every group it
 * belongs to. Until the root group node exists and asks to load children, domain-level loading is
 * held back. Edits made in the tree change descriptors and memberships, which can be collected
 * into a transaction and committed.
 */
#region Usings

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Norvivio.Bl.Groups;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using DRAREREX.System.Configuration.Contracts.Devices;
using DisplayableObjectTypeHelper=DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectTypeHelper;

#pragma warning disable 436

#endregion

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    /// <summary>
    /// Ties together the group cache, the unit cache and the tree nodes built from them, so every
    /// subscription it opens is owned here and released in Dispose.
    /// </summary>
    internal class DomainGroupedCamerasTreeBuilder : IDisposable
    {
        #region Constructors, Public API

        /// <summary>
        /// Opens three subscriptions: unit changes from the configuration service, root-folder
        /// changes, and the group descriptor cache. SubscribeMany keeps a per-group Updated
        /// subscription alive only while that descriptor is in the cache. The tree stays empty
        /// until the root group emits and its descriptor reaches onGroupDescriptorsChanged.
        /// </summary>
        public DomainGroupedCamerasTreeBuilder(IRootContainer root, IConfigurableObject rootConfigurableObject,
            DeviceConfigurableObjectFactory factory, bool showUnallocatedOnly = false)
        {
            _root = root;
            _rootConfigurableObject = rootConfigurableObject;
            _deviceConfigurableObjectFactory = factory;
            _showUnallocatedOnly = showUnallocatedOnly;

            // The composite is seeded with the progress tracker, so disposing it also disposes the
            // tracker.
            _cleanup = new CompositeDisposable(_progressTracker);

            _cleanup.Add(root.ConfigurationService.Connect().Subscribe(updateUnits));
            // Each root-folder emission is diffed against the previous one in onRootGroupChanged;
            // the first one creates every group descriptor.
            _cleanup.Add(root.DomainComponentCollections.RootGroup.Subscribe(onRootGroupChanged));
            _cleanup.Add(_groups.Connect()
                .SubscribeMany(subscribeGroupDescriptorUpdated).Subscribe(onGroupDescriptorsChanged));
        }

        public IObservable<bool> InProgress => _progressTracker;

        /// <summary>
        /// The new descriptor gets the default group title, an empty description and the selected
        /// group as parent. The cache subscription has no scheduler, so the edit is applied to the
        /// tree before the lookup below runs.
        /// </summary>
        public void CreateNewGroup(GroupConfigurableObject selectedGroup)
        {
            var newGroupTypeDescriptor = new GroupTypeDescriptor(selectedGroup.BusinessObject.Domain,
                StringResources.ObjectTypeParameterController_GroupTitle, "",
                selectedGroup.BusinessObject.Uid);
            _groups.Edit(updater => { updater.AddOrUpdate(newGroupTypeDescriptor); });
            // The lookup can return null when no node exists yet for the parent, because
            // processChildGroupChanges skips that change; then nothing is selected.
            var newGroupConfigurable = _rootGroupConfigurableObject.GetGroupByUid(newGroupTypeDescriptor.Uid);
            if (newGroupConfigurable != null)
            {
                newGroupConfigurable.IsSelected = true;
            }
        }

        /// <summary>
        /// Groups are matched before the general case because GroupConfigurableObject is itself an
        /// IConfigurableObject. Objects of any other type are ignored.
        /// </summary>
        public void RemoveObjects(IEnumerable<IDisplayableObject> objects)
        {
            foreach (var selectedObject in objects)
            {
                switch (selectedObject)
                {
                    case GroupConfigurableObject groupConfigurableObject:
                        removeGroup(groupConfigurableObject);
                        break;
                    case IConfigurableObject deviceConfigurableObject:
                        removeDevice(deviceConfigurableObject);
                        break;
                }
            }
        }

        /// <summary>
        /// In unallocated-only mode, root folders hidden while empty are first attached again, so
        /// the cancel and membership revert see the whole tree. After that the folders are rebuilt
        /// from the restored memberships.
        /// </summary>
        public void CancelChanges()
        {
            if (_showUnallocatedOnly)
            {
                ensureRootFoldersAttached();
            }

            _rootGroupConfigurableObject.CancelChanges();

            // The list is built before editing so the cache is not read while it is being changed;
            // removing these drops the groups made since the last commit.
            var added = _groups.Items.Where(group => group.IsCreating).ToList();
            _groups.Edit(updater => { updater.Remove(added); });
            // Reverting memberships raises membership change events, and subscribeTypeDescriptor
            // moves the unit nodes back in response.
            _units.Items.ForEach(camera => { camera.GroupMembership.RevertGroupMembershipChanges(); });

            if (_showUnallocatedOnly)
            {
                rebuildRootFolders();
            }
        }

        /// <summary>
        /// Collects unit-backed nodes below the three root folders. A folder is skipped while it is
        /// still null, before the root group node creates them.
        /// </summary>
        private IEnumerable<IConfigurableObject> GetAllDeviceConfigurableObjects()
        {
            var all = new List<IConfigurableObject>();
            if (_camerasRootObject != null) all.AddRange(GetAllDescendants(_camerasRootObject));
            if (_acfaRootObject != null) all.AddRange(GetAllDescendants(_acfaRootObject));
            if (_textEventSourceRootObject != null) all.AddRange(GetAllDescendants(_textEventSourceRootObject));
            return all;
        }

        /// <summary>
        /// Walks the tree breadth first with a queue and keeps only nodes whose business object is
        /// a group member unit. Folder and group nodes are passed through, and a node with null
        /// Children ends its branch.
        /// </summary>
        private IEnumerable<IConfigurableObject> GetAllDescendants(IConfigurableObject root)
        {
            var result = new List<IConfigurableObject>();
            var queue = new Queue<IConfigurableObject>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                if (current.BusinessObject is IGroupMemberUnitTypeDescriptor)
                    result.Add(current);
                if (current.Children != null)
                {
                    foreach (var child in current.Children)
                        queue.Enqueue(child);
                }
            }

            return result;
        }

        /// <summary>
        /// Subscribes only to the groups and units in the caches at call time, so items added later
        /// are not captured. The handlers write to the field, not a local copy. The returned
        /// disposable ends the subscriptions, then disposes and clears the transaction.
        /// </summary>
        public IDisposable BeginTransaction()
        {
            _transaction = new ChangeGroupsTransaction(_root);
            var groupsChanges = new CompositeDisposable(_groups.Items
                .Select(item => item.SaveChangesRequested
                    .Subscribe(changes => { _transaction.AddGroupsChanges(changes); })));
            var membershipChanges =
                new CompositeDisposable(_units.Items.Select(groupMember => groupMember.GroupMembership
                    .SaveMembershipChangesRequested
                    .Subscribe(changes => { _transaction.AddMembershipChanges(changes); })));
            return Disposable.Create(() =>
            {
                groupsChanges.Dispose();
                membershipChanges.Dispose();
                _transaction?.Dispose();
                _transaction = null;
            });
        }

        /// <summary>
        /// Does nothing outside a transaction, because the field is null then.
        /// </summary>
        public void CommitChanges()
        {
            _transaction?.Commit();
        }

        /// <summary>
        /// Each dragged object is routed by type, as in RemoveObjects. The target is then expanded
        /// and selected, even when every drop was ignored.
        /// </summary>
        public void DropDraggedObjects(GroupConfigurableObject hoveringGroup,
            IEnumerable<IDisplayableObject> draggedObjects)
        {
            foreach (var draggedObject in draggedObjects)
            {
                switch (draggedObject)
                {
                    case GroupConfigurableObject groupConfigurableObject:
                        dropDraggedGroup(hoveringGroup, groupConfigurableObject);
                        break;
                    case IConfigurableObject deviceConfigurableObject:
                        dropDraggedObject(hoveringGroup, deviceConfigurableObject);
                        break;
                }
            }

            hoveringGroup.IsExpanded = true;
            hoveringGroup.IsSelected = true;
        }

        /// <summary>
        /// Unit membership subscriptions are released first. After that the composite ends every
        /// other subscription, including deferred domain loads, and disposes the tracker.
        /// </summary>
        public void Dispose()
        {
            foreach (var subscription in _unitSubscriptions.Values) subscription?.Dispose();
            _unitSubscriptions.Clear();
            _cleanup.Dispose();
        }

        #endregion

        #region Local cache 

        /// <summary>
        /// When a descriptor reports Updated and its ParentKey no longer matches the key of its
        /// node's current parent, the node is moved under the group found by the new Parent uid. If
        /// that group is not in the tree, the node stays where it is.
        /// </summary>
        private IDisposable subscribeGroupDescriptorUpdated(GroupTypeDescriptor group)
        {
            return @group.Updated.Subscribe(_ =>
            {
                // parent of some child group could change, checking 
                // and updating similar as it is done in onFoldersChanged
                var existedGroupConfigurableObject = _rootGroupConfigurableObject.GetGroupByUid(group.Uid);
                if (existedGroupConfigurableObject != null &&
                    existedGroupConfigurableObject.Parent.BusinessObject.As<GroupTypeDescriptor>().Key !=
                    group.ParentKey)
                {
                    var newParent = _rootGroupConfigurableObject.GetGroupByUid(group.Parent);
                    newParent?.AddChild(existedGroupConfigurableObject);
                }
            });
        }

        /// <summary>
        /// Changes are bucketed by ParentKey, keeping the order of first appearance, and a bucket
        /// whose parent node is not yet in the tree is dropped. The bucket with an empty key
        /// carries the root descriptor, and only its first change is used. Example: a batch R (no
        /// parent), A under R, C under A builds R, then A, then C.
        /// </summary>
        private void onGroupDescriptorsChanged(IChangeSet<GroupTypeDescriptor, string> changes)
        {
            var firstGeneration = _rootGroupConfigurableObject == null;
            foreach (var grouping in changes.GroupBy(g => g.Current.ParentKey))
            {
                var parentKey = grouping.Key;
                if (parentKey.IsNullOrEmpty())
                {
                    //  If parentUid is null or empty, the item is the parent
                    processRootGroupChanges(grouping.First().Current);
                    continue;
                }

                processChildGroupChanges(grouping);
            }

            // The flag is taken before processing, so the auto-expand happens only in the batch
            // that first creates the root group node, and only when that node is the sole
            // top-level child.
            if (firstGeneration && _rootConfigurableObject.ChildrenCount == 1 && _rootGroupConfigurableObject != null)
            {
                _rootGroupConfigurableObject.IsExpanded = true;
            }
        }

        /// <summary>
        /// On first use this adds the root group node under the top-level node, creates the three
        /// folders without attaching them, and waits for ShouldLoadChildren. Later calls only
        /// update the existing node with the new descriptor.
        /// </summary>
        private void processRootGroupChanges(GroupTypeDescriptor current)
        {
            if (_rootGroupConfigurableObject == null)
            {
                // Initially we cannot receive null cache by tricky way, so create root and essential folders
                _rootConfigurableObject.UpdateChildren(updater =>
                {
                    _rootGroupConfigurableObject = new GroupConfigurableObject(current);
                    _rootConfigurableObject.AddChild(updater, _rootGroupConfigurableObject);
                    createRootObjects();
                    _cleanup.Add(_rootGroupConfigurableObject
                        .WhenValueChanged(g => g.ShouldLoadChildren)
                        .Where(v => v)
                        .Subscribe(_ =>
                        {
                            // The subject keeps its last value, so domain node changes that arrive
                            // later still start loading at once. Each later true value opens
                            // another Connect. Its initial Add changes find their keys already in
                            // the subscription map, so each unit keeps a single subscription.
                            _shouldLoadUnits.OnNext(true);
                            var unitChangedDisposable = _units.Connect()
                                .Subscribe(unitChanges =>
                                {
                                    foreach (var change in unitChanges)
                                    {
                                        processUnitChange(change);
                                    }
                                });
                            _cleanup.Add(unitChangedDisposable);
                        }));
                });
            }
            else
            {
                _rootGroupConfigurableObject.Update(current);
            }
        }

        /// <summary>
        /// Keeps exactly one GroupsChanged subscription per unit key in the map. An update with a
        /// new instance releases the old subscription and disposes the old descriptor if it is
        /// disposable. A removal releases both.
        /// </summary>
        private void processUnitChange(Change<IGroupMemberUnitTypeDescriptor, string> change)
        {
            // Important hack: if we move from `UpdateChildren` operation, we get inner subscription disposed, wo we should manually subscribe
            switch (change.Reason)
            {
                case ChangeReason.Add:
                {
                    var subscription = subscribeTypeDescriptor(change.Current);
                    // TryAdd fails when the key already has a subscription; the new one is then
                    // disposed so that membership changes are not handled twice.
                    if (!_unitSubscriptions.TryAdd(change.Key, subscription)) subscription?.Dispose();
                    break;
                }
                case ChangeReason.Update:
                {
                    // A same-instance update is ignored. Otherwise the lines below would dispose
                    // the descriptor that is still current.
                    if (ReferenceEquals(change.Previous.Value, change.Current)) return;
                    if (_unitSubscriptions.TryRemove(change.Key, out var oldSub)) oldSub?.Dispose();
                    (change.Previous.Value as IDisposable)?.Dispose();
                    var added = subscribeTypeDescriptor(change.Current);
                    if (!_unitSubscriptions.TryAdd(change.Key, added)) added?.Dispose();
                    break;
                }
                case ChangeReason.Remove:
                    if (_unitSubscriptions.TryRemove(change.Key, out var oldSub2)) oldSub2?.Dispose();
                    (change.Current as IDisposable)?.Dispose();
                    break;
            }
        }

        /// <summary>
        /// The bucket key is the parent to look up. All changes for that parent go through a single
        /// UpdateChildren batch on its node.
        /// </summary>
        private void processChildGroupChanges(IGrouping<string, Change<GroupTypeDescriptor, string>> grouping)
        {
            var parentGroup = _rootGroupConfigurableObject?.GetItemByUid(grouping.Key).As<GroupConfigurableObject>();
            parentGroup?.UpdateChildren(updater =>
            {
                foreach (var change in grouping)
                {
                    applyChildGroupChange(parentGroup, updater, change);
                }
            });
        }

        /// <summary>
        /// Add and Update both upsert a child node matched by uid among the parent's direct
        /// children. Remove deletes the node only if it is found, and other change reasons are
        /// ignored.
        /// </summary>
        private void applyChildGroupChange(
            GroupConfigurableObject parentGroup,
            ISourceUpdater<IConfigurableObject, Guid> updater,
            Change<GroupTypeDescriptor, string> change)
        {
            switch (change.Reason)
            {
                case ChangeReason.Add:
                case ChangeReason.Update:
                    var existing = parentGroup.Children.FirstOrDefault(child => child.MatchByUid(change.Key));
                    if (existing == null)
                    {
                        parentGroup.AddChild(updater, new GroupConfigurableObject(change.Current));
                    }
                    else
                    {
                        existing.Update(change.Current);
                    }

                    break;
                case ChangeReason.Remove:
                    var existingObject = parentGroup.Children.FirstOrDefault(child => child.MatchByUid(change.Key));
                    if (existingObject != null)
                    {
                        parentGroup.RemoveChild(updater, existingObject);
                    }

                    break;
            }
        }

        /// <summary>
        /// Children, including nested groups, are handled before the group is marked as Removing.
        /// The group node itself is only marked here and stays in the tree.
        /// </summary>
        private void removeGroup(GroupConfigurableObject group)
        {
            RemoveObjects(group.Children);
            group.CurrentState = ConfigurableObjectState.Removing;
        }

        private void removeDevice(IConfigurableObject device)
        {
            if (device.GetParentOfTypes(DisplayableObjectTypeHelper.GroupTypes) != null)
            {
                return;
            }

            // Only the membership in the direct parent group is dropped; the unit's other groups
            // keep it.
            var existingParentGroup = device.Parent.As<GroupConfigurableObject>();
            if (existingParentGroup != null)
            {
                device.BusinessObject.As<IGroupMemberUnitTypeDescriptor>().GroupMembership.RemoveGroup(
                    existingParentGroup.BusinessObject.Uid);
            }
        }

        /// <summary>
        /// Nothing happens when the target already shows the same unit or is the root group. With
        /// Move the unit leaves its current parent group; with any other effect it only gains one.
        /// Example: camera in A dropped on B with Move ends in B only; with Copy it is in A and B.
        /// </summary>
        private void dropDraggedObject(GroupConfigurableObject hoveringGroup, IConfigurableObject droppedObject)
        {
            if (hoveringGroup.Children.Any(item => item.GetUnitUid() == droppedObject.GetUnitUid()) ||
                Equals(hoveringGroup, _rootGroupConfigurableObject))
            {
                return;
            }

            var groupMembership = droppedObject.BusinessObject.As<IGroupMemberUnitTypeDescriptor>()?.GroupMembership;
            if (groupMembership == null)
            {
                return;
            }

            var deviceCurrentParent = droppedObject.Parent as GroupConfigurableObject;
            if (deviceCurrentParent != null &&
                droppedObject.CopyPasteState == DragDropEffects.Move)
            {
                groupMembership.RemoveGroup(deviceCurrentParent.BusinessObject.Uid);
            }

            groupMembership.AddGroup(hoveringGroup.BusinessObject.Uid);
        }

        /// <summary>
        /// A move onto a parent that already holds the group is skipped, but a copy still goes
        /// ahead. A copy duplicates the whole subtree as new descriptors. A move only changes the
        /// descriptor's Parent, and the node follows when subscribeGroupDescriptorUpdated sees the
        /// update.
        /// </summary>
        private void dropDraggedGroup(GroupConfigurableObject hoveringGroup, GroupConfigurableObject droppedGroup)
        {
            if (hoveringGroup.Children.OfType<GroupConfigurableObject>().Any(childGroup =>
                    childGroup.BusinessObject.Uid == droppedGroup.BusinessObject.Uid) &&
                droppedGroup.CopyPasteState != DragDropEffects.Copy)
            {
                return;
            }

            if (droppedGroup.CopyPasteState == DragDropEffects.Copy)
            {
                // Memberships are added after the edit closes, because the cache sends its changes
                // only then. addOrUpdateGroupMember needs the copied group nodes to exist to find
                // them by uid.
                var pendingMemberships = new List<(IGroupMembership membership, string groupUid)>();
                _groups.Edit(updater =>
                {
                    collectCopyGroup(updater, droppedGroup, hoveringGroup.BusinessObject.Uid, pendingMemberships);
                });
                foreach (var (membership, groupUid) in pendingMemberships)
                {
                    membership.AddGroup(groupUid);
                }
            }
            else
            {
                droppedGroup.BusinessObject.Parent = hoveringGroup.BusinessObject.Uid;
            }
        }

        /// <summary>
        /// Parents are added before their children in the same edit, so onGroupDescriptorsChanged
        /// finds each parent node. Example: copying G (subgroup S with camera c2, and camera c1)
        /// under T adds G' under T and S' under G', and records c2→S' and c1→G'. Child nodes of any
        /// other kind are skipped.
        /// </summary>
        private void collectCopyGroup(
            ISourceUpdater<GroupTypeDescriptor, string> groupTypeUpdater,
            GroupConfigurableObject copyGroup,
            string parent,
            List<(IGroupMembership membership, string groupUid)> pendingMemberships)
        {
            var copyGroupDescriptor = new GroupTypeDescriptor(
                copyGroup.BusinessObject.Domain,
                copyGroup.BusinessObject.DisplayName,
                copyGroup.BusinessObject.Description,
                parent);

            groupTypeUpdater.AddOrUpdate(copyGroupDescriptor);

            foreach (var kid in copyGroup.Children)
            {
                switch (kid)
                {
                    case GroupConfigurableObject groupConfigurableObject:
                        collectCopyGroup(groupTypeUpdater, groupConfigurableObject, copyGroupDescriptor.Uid,
                            pendingMemberships);
                        break;
                    case var _ when kid.BusinessObject is IGroupMemberUnitTypeDescriptor camera:
                        pendingMemberships.Add((camera.GroupMembership, copyGroupDescriptor.Uid));
                        break;
                }
            }
        }

        /// <summary>
        /// The root descriptor and the diff of its whole folder tree go into one cache edit. The
        /// new root is stored afterwards as the base for the next diff. On the first call there is
        /// no previous root, so every folder comes in as an Add.
        /// </summary>
        private void onRootGroupChanged(IFolder newRootFolder)
        {
            _groups.Edit(updater =>
            {
                updater.AddOrUpdate(new GroupTypeDescriptor(newRootFolder));
                captureFoldersChanges(updater, newRootFolder, _rootFolder == null ? Optional<IFolder>.None : Optional.Some(_rootFolder));
            });
            _rootFolder = newRootFolder;
        }

        /// <summary>
        /// Diffs one level. Adds and updates are matched by Id. Removals come from Except, so they
        /// depend on IFolder equality, and previous Ids must be distinct or ToDictionary throws.
        /// Example: previous Ids {1,2}, current {1,3} gives Update 1, Add 3, and Remove 2 unless
        /// folder 2 equals a current folder. The diff then recurses only into added and updated
        /// folders.
        /// </summary>
        private void captureFoldersChanges(ISourceUpdater<GroupTypeDescriptor, string> updater,
            IFolder current, Optional<IFolder> previous)
        {
            var currentFolders = current.Folders;
            var previousFolders = previous.ValueOrDefault()?.Folders ?? Enumerable.Empty<IFolder>();

            var changes = new ChangeSet<IFolder, string>(
                previousFolders.Except(currentFolders).Select(f => new Change<IFolder, string>(ChangeReason.Remove, f.Id, f)));
            var previousDict = previousFolders.ToDictionary(f => f.Id);
            foreach (var f in currentFolders)
            {
                changes.Add(previousDict.TryGetValue(f.Id, out var prev)
                    ? new Change<IFolder, string>(ChangeReason.Update, f.Id, f, Optional.Some(prev))
                    : new Change<IFolder, string>(ChangeReason.Add, f.Id, f));
            }

            onFoldersChanged(updater, changes);
            foreach (var change in changes.Where(ch =>
                         ch.Reason is ChangeReason.Add or ChangeReason.Update))
            {
                captureFoldersChanges(updater, change.Current, change.Previous);
            }
        }

        /// <summary>
        /// An add or update upserts a descriptor built from the folder. A removal deletes the
        /// cached descriptors that match both the folder's key and its parent's key, and other
        /// reasons are ignored.
        /// </summary>
        private void onFoldersChanged(
            ISourceUpdater<GroupTypeDescriptor, string> updater,
            IChangeSet<IFolder, string> changes)
        {
            foreach (var change in changes)
            {
                switch (change.Reason)
                {
                    case ChangeReason.Add:
                    case ChangeReason.Update:
                        updater.AddOrUpdate(new GroupTypeDescriptor(change.Current));
                        break;
                    case ChangeReason.Remove:
                        updater.Remove(updater.Items.Where(item => item.Key == change.Current.Key &&
                            item.ParentKey == change.Current.Parent.ValueOrDefault()?.Key).ToList());
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The parent's unit type picks the handler. Root-level changes are ignored. Domain level
        /// enables nodes, node level carries IP devices and ACFA, an IP device carries video
        /// channels, and ACFA parents carry ACFA units. Any other parent type is ignored.
        /// </summary>
        private void updateUnits(IUnitsChangeSet updates)
        {
            var parentTypeDescriptor = updates.Parent;
            if (parentTypeDescriptor.Type == UnitType.Root)
            {
                return;
            }

            // Each node add or update adds a subscription that sets ShouldLoadChildren once the
            // root group has asked for units. These subscriptions stay in the composite until
            // disposal.
            if (parentTypeDescriptor.Type == UnitType.Domain)
            {
                // Subscribe and wait for rootGroup creation
                updates.Where(isNodeChange)
                    .ForEach(change => _cleanup.Add(this._shouldLoadUnits.Where(v => v)
                        .Subscribe(_ => { change.Current.ShouldLoadChildren = true; })));
                return;
            }

            if (parentTypeDescriptor.Type == UnitType.Node)
            {
                // ip devices and acfa devices are here
                processIpDeviceUpdates(updates);
                processAcfaUpdates(updates);
                return;
            }

            if (parentTypeDescriptor.Type == UnitType.DeviceIpint)
            {
                processVideoChannelUpdates(updates);
                return;
            }

            if (parentTypeDescriptor.Type.In(UnitType.Acfa) ||
                UnitType.AcfaDevices.Contains(parentTypeDescriptor.Type))
            {
                processAcfaUpdates(updates);
            }
        }

        /// <summary>
        /// Only additions or updates of Node-type units count; removals and other unit types do
        /// not.
        /// </summary>
        private static bool isNodeChange(Change<IUnitTypeDescriptor, string> change)
        {
            return change.Current.Type == UnitType.Node &&
                   change.Reason.In(ChangeReason.Add, ChangeReason.Update);
        }

        /// <summary>
        /// Only IP servers pass on their channels. Each video channel becomes a camera descriptor
        /// tied to the server, and a removed channel leaves the cache and the tree.
        /// </summary>
        private void processVideoChannelUpdates(IUnitsChangeSet updates)
        {
            IUnitTypeDescriptor parent = updates.Parent;
            if (parent is not IIpDeviceUnitTypeDescriptor ipDevice || !ipDevice.IsIpServer) return;

            var videoSources = updates
                .Where(unit => unit.Current.Type == UnitType.VideoChannel);
            _units.Edit(updater =>
            {
                foreach (var change in videoSources)
                {
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                            if (change.Current is IVideoSourceUnitTypeDescriptor videoSource)
                                addOrUpdateVideoSource(updater, videoSource, ipDevice);
                            break;
                        case ChangeReason.Remove:
                            removeUnitFromTree(change.Current.Uid);
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Stripped IP devices are filtered out, including their removals, and the cache is not
        /// edited when nothing remains.
        /// </summary>
        private void processIpDeviceUpdates(IUnitsChangeSet updates)
        {
            var filteredChanges = updates
                .Where(unit => unit.Current.Type == UnitType.DeviceIpint && !unit.Current.Stripped).ToList();
            if (filteredChanges.Count == 0) return;
            _units.Edit(updater =>
            {
                foreach (var change in filteredChanges)
                {
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                            if (change.Current is IIpDeviceUnitTypeDescriptor ipUnit)
                                addOrUpdateIpDevice(updater, ipUnit);
                            break;
                        case ChangeReason.Remove:
                            removeUnitFromTree(change.Current.Uid);
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Shared by node-level and ACFA-level changes. It keeps ACFA units and ACFA device types,
        /// and adds to the cache only those that are group member units.
        /// </summary>
        private void processAcfaUpdates(IUnitsChangeSet updates)
        {
            var filteredChanges = updates.Where(unit =>
                unit.Current.Type == UnitType.Acfa || UnitType.AcfaDevices.Contains(unit.Current.Type)).ToList();
            if (filteredChanges.Count == 0) return;
            _units.Edit(updater =>
            {
                foreach (var change in filteredChanges)
                {
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                            if (change.Current is IGroupMemberUnitTypeDescriptor groupMember)
                                addOrUpdateUnitTypeDescriptor(updater, groupMember);
                            break;
                        case ChangeReason.Remove:
                            removeUnitFromTree(change.Current.Uid);
                            break;
                    }
                }
            });
        }

        private void addOrUpdateVideoSource(ISourceUpdater<IGroupMemberUnitTypeDescriptor, string> updater,
            IVideoSourceUnitTypeDescriptor videoSource, IIpDeviceUnitTypeDescriptor ipDeviceUnit)
        {
            // A new wrapper is built on every add or update, so the cache sees a new instance.
            // processUnitChange then replaces the subscription and disposes the previous wrapper.
            addOrUpdateUnitTypeDescriptor(updater, new CameraTypeDescriptor(videoSource, ipDeviceUnit));
        }

        /// <summary>
        /// The checks run in order and the first match wins. A simple camera becomes one camera
        /// descriptor, and a text event source becomes a descriptor that loads its children. An IP
        /// server gets no descriptor of its own; its channels are loaded and placed through
        /// processVideoChannelUpdates. Any other device is ignored.
        /// </summary>
        private void addOrUpdateIpDevice(ISourceUpdater<IGroupMemberUnitTypeDescriptor, string> updater,
            IIpDeviceUnitTypeDescriptor ipDeviceUnit)
        {
            if (ipDeviceUnit.IsSimpleCamera)
            {
                addOrUpdateUnitTypeDescriptor(updater, new CameraTypeDescriptor(ipDeviceUnit));
            }
            else if (ipDeviceUnit.IsTextEventSource)
            {
                addOrUpdateUnitTypeDescriptor(updater, new TextEventSourceTypeDescriptor(ipDeviceUnit)
                { ShouldLoadChildren = true });
            }
            else if (ipDeviceUnit.IsIpServer)
            {
                ipDeviceUnit.ShouldLoadChildren = true;
            }
        }

        /// <summary>
        /// The cache is keyed by Uid, so a descriptor with the same Uid replaces the cached one.
        /// </summary>
        private void addOrUpdateUnitTypeDescriptor(ISourceUpdater<IGroupMemberUnitTypeDescriptor, string> updater,
            IGroupMemberUnitTypeDescriptor groupTypeDescriptor)
        {
            updater.AddOrUpdate(groupTypeDescriptor);
        }

        /// <summary>
        /// Turns list changes of a unit's group memberships into node moves in the tree. In
        /// unallocated-only mode, joining a real group takes the unit out of the root folders, and
        /// leaving one returns it there if no other group holds it. Replace, Moved and Clear
        /// changes are ignored.
        /// </summary>
        private IDisposable subscribeTypeDescriptor(IGroupMemberUnitTypeDescriptor groupMember)
        {
            return groupMember.GroupMembership.GroupsChanged.Subscribe(groupsChanges =>
            {
                groupsChanges.ForEach(change =>
                {
                    switch (change.Reason)
                    {
                        case ListChangeReason.Add:
                            addOrUpdateGroupMember(groupMember, change.Item.Current);
                            if (_showUnallocatedOnly && !isRootGroup(change.Item.Current))
                                removeFromRootFolder(groupMember);
                            break;
                        case ListChangeReason.AddRange:
                            // In unallocated-only mode, an entry for the root group is skipped
                            // when the range also has a real group. Example: [root, G1] places the
                            // unit in G1 only, and [root] places it in a root folder. Outside that
                            // mode every group in the range is used.
                            var rangeList = change.Range.ToList();
                            bool realGroupMember = _showUnallocatedOnly &&
                                                   rangeList.Any(g => !isRootGroup(g));
                            foreach (var x in rangeList)
                            {
                                if (!realGroupMember || !isRootGroup(x))
                                    addOrUpdateGroupMember(groupMember, x);
                            }

                            break;
                        case ListChangeReason.Remove:
                            removeFromGroup(groupMember, change.Item.Current);
                            if (_showUnallocatedOnly && !isRootGroup(change.Item.Current))
                                restoreToRootFolderIfNeeded(groupMember);
                            break;
                        case ListChangeReason.RemoveRange:
                            change.Range.ForEach(x => { removeFromGroup(groupMember, x); });
                            if (_showUnallocatedOnly)
                            {
                                if (change.Range.Any(g => !isRootGroup(g)))
                                {
                                    restoreToRootFolderIfNeeded(groupMember);
                                }
                            }

                            break;
                    }
                });
            });
        }

        /// <summary>
        /// Returns false for every id while the root group node is missing, except a null id, which
        /// compares equal to the null uid.
        /// </summary>
        private bool isRootGroup(string groupId) =>
            _rootGroupConfigurableObject?.BusinessObject.Uid == groupId;

        /// <summary>
        /// The folders are searched in a fixed order and the first hit is removed from its actual
        /// parent, which may be a nested ACFA node. The searched folder is then hidden if it is
        /// empty.
        /// </summary>
        private void removeFromRootFolder(IGroupMemberUnitTypeDescriptor groupMember)
        {
            var uid = groupMember.As<IUnitTypeDescriptor>().Uid;
            foreach (var folder in new[] { _camerasRootObject, _acfaRootObject, _textEventSourceRootObject })
            {
                var item = folder?.GetItemByUid(uid);
                if (item != null)
                {
                    item.Parent?.RemoveChild(item);
                    hideRootFolderIfEmpty(folder);
                    break;
                }
            }
        }

        /// <summary>
        /// Works only in unallocated-only mode, and only on an empty folder that is still attached.
        /// Clearing Parent is what ensureRootFoldersAttached and addOrUpdateGroupMember use to tell
        /// that a folder is detached.
        /// </summary>
        private void hideRootFolderIfEmpty(IConfigurableObject rootFolder)
        {
            if (!_showUnallocatedOnly || rootFolder == null) return;
            if (rootFolder.ChildrenCount == 0 && rootFolder.Parent != null)
            {
                _rootGroupConfigurableObject.RemoveChild(rootFolder, false);
                rootFolder.Parent = null;
            }
        }

        /// <summary>
        /// Runs after the unit has left a group, so that group no longer counts. The unit goes back
        /// to its root folder only if no group other than the root group still holds it.
        /// </summary>
        private void restoreToRootFolderIfNeeded(IGroupMemberUnitTypeDescriptor groupMember)
        {
            var uid = groupMember.As<IUnitTypeDescriptor>().Uid;
            var groups = _rootGroupConfigurableObject.FindGroupsContainingUnit(uid);
            bool inGroup = groups != null && Enumerable.Any(groups, g => !_rootGroupConfigurableObject.Equals(g));
            if (!inGroup)
            {
                addOrUpdateGroupMember(groupMember, _rootGroupConfigurableObject.BusinessObject.Uid);
            }
        }

        /// <summary>
        /// Attaches under the root group every folder that exists but has no parent.
        /// </summary>
        private void ensureRootFoldersAttached()
        {
            foreach (var folder in new[] { _camerasRootObject, _acfaRootObject, _textEventSourceRootObject })
            {
                if (folder != null && folder.Parent == null)
                    _rootGroupConfigurableObject.AddChild(folder);
            }
        }

        /// <summary>
        /// Empties all three folders, places again each cached unit that no real group holds, and
        /// then hides any folder that is still empty. Nothing is done before the root group node
        /// exists.
        /// </summary>
        private void rebuildRootFolders()
        {
            var rootUid = _rootGroupConfigurableObject?.BusinessObject.Uid;
            if (rootUid == null) return;

            _camerasRootObject?.RemoveAllChildren();
            _acfaRootObject?.RemoveAllChildren();
            _textEventSourceRootObject?.RemoveAllChildren();

            foreach (var groupMember in _units.Items)
            {
                var groups = _rootGroupConfigurableObject.FindGroupsContainingUnit(
                    groupMember.As<IUnitTypeDescriptor>()?.Uid);
                bool inGroup = groups != null && Enumerable.Any(groups, g => !_rootGroupConfigurableObject.Equals(g));
                if (!inGroup)
                {
                    addOrUpdateGroupMember(groupMember, rootUid);
                }
            }

            hideRootFolderIfEmpty(_camerasRootObject);
            hideRootFolderIfEmpty(_acfaRootObject);
            hideRootFolderIfEmpty(_textEventSourceRootObject);
        }

        /// <summary>
        /// Removes only the unit's direct child node of the named group. An unknown group or a
        /// missing node leaves the tree unchanged.
        /// </summary>
        private void removeFromGroup(IGroupMemberUnitTypeDescriptor groupMember, string groupGuid)
        {
            var group = _rootGroupConfigurableObject.GetGroupByUid(groupGuid);
            var obj = group?.Children.FirstOrDefault(
                x => x.MatchByUid(groupMember.As<IUnitTypeDescriptor>().Uid));
            if (obj != null)
            {
                group.RemoveChild(obj);
            }
        }

        /// <summary>
        /// Finds the target group node by uid. When the target is the root group, the unit goes
        /// into the matching root folder instead. ACFA items and text event sources nest under
        /// their parent unit's node inside the folder when that node exists; if their parent is a
        /// Node, or that node is missing, they sit at the folder's top level. If the group is not
        /// found, nothing is placed, and a descriptor of an unknown type throws.
        /// </summary>
        private void addOrUpdateGroupMember(IGroupMemberUnitTypeDescriptor groupMember, string item)
        {
            var directParentGroup = _rootGroupConfigurableObject.GetGroupByUid(item);
            var parent = directParentGroup as IConfigurableObject;
            var mustAdd = false;
            switch (groupMember)
            {
                case ICameraTypeDescriptor _ when _rootGroupConfigurableObject.Equals(directParentGroup):
                    parent = _camerasRootObject;
                    mustAdd = true;
                    break;
                case IAcfaUnitTypeDescriptor _ or IAcfaDeviceUnitTypeDescriptor
                    when _rootGroupConfigurableObject.Equals(directParentGroup):
                    var kind = groupMember.Parent.Value;
                    parent = kind.Type == UnitType.Node
                        ? _acfaRootObject
                        : _acfaRootObject.GetItemByUid(kind.Uid) ?? _acfaRootObject;
                    mustAdd = true;
                    break;
                case ITextEventSourceTypeDescriptor _ when _rootGroupConfigurableObject.Equals(directParentGroup):
                    var textEventSourceKind = groupMember.Parent.Value;
                    parent = textEventSourceKind.Type == UnitType.Node
                        ? _textEventSourceRootObject
                        : _textEventSourceRootObject.GetItemByUid(textEventSourceKind.Uid) ?? _textEventSourceRootObject;
                    mustAdd = true;
                    break;
            }

            // Folder should be added to real tree before update
            if (mustAdd && parent != null && parent.Parent == null) _rootGroupConfigurableObject.AddChild(parent);

            parent?.UpdateChildren(groupUpdater =>
            {
                switch (groupMember)
                {
                    case ICameraTypeDescriptor cameraDescriptor:
                        addOrUpdateCamera(groupUpdater, cameraDescriptor, parent);
                        break;
                    case IAcfaUnitTypeDescriptor descriptor:
                        addOrUpdateAcfa(groupUpdater, descriptor, parent);
                        break;
                    case IAcfaDeviceUnitTypeDescriptor acfaDeviceCar:
                        addOrUpdateAcfaDevice(groupUpdater, acfaDeviceCar, parent);
                        break;
                    case ITextEventSourceTypeDescriptor descriptor:
                        addOrUpdateTextEventSource(groupUpdater, descriptor, parent);
                        break;
                    default:
                        throw new InvalidOperationException("");
                }
            });
        }

        private void addOrUpdateCamera(ISourceUpdater<IConfigurableObject, Guid> updater,
            ICameraTypeDescriptor cameraDescriptor, IConfigurableObject parent)
        {
            addOrUpdateConfigurableObject(updater, cameraDescriptor, parent,
                () => new CameraConfigurableObject(cameraDescriptor));
        }

        private void addOrUpdateAcfa(ISourceUpdater<IConfigurableObject, Guid> updater, IAcfaUnitTypeDescriptor descriptor,
            IConfigurableObject parent)
        {
            addOrUpdateConfigurableObject(updater, descriptor, parent,
                () => _deviceConfigurableObjectFactory.CreateAcfaConfigurableObject(descriptor));
        }

        private void addOrUpdateAcfaDevice(ISourceUpdater<IConfigurableObject, Guid> updater,
            IAcfaDeviceUnitTypeDescriptor descriptor, IConfigurableObject parent)
        {
            addOrUpdateConfigurableObject(updater, descriptor, parent,
                () => _deviceConfigurableObjectFactory.CreateAcfaDeviceConfigurableObject(descriptor));
        }

        private void addOrUpdateTextEventSource(ISourceUpdater<IConfigurableObject, Guid> updater,
            ITextEventSourceTypeDescriptor descriptor, IConfigurableObject parent)
        {
            addOrUpdateConfigurableObject(updater, descriptor, parent,
                () => new TextEventSourceConfigurableObject(descriptor));
        }

        /// <summary>
        /// T is the descriptor's static type at the call site, for example ICameraTypeDescriptor
        /// from addOrUpdateCamera. A direct child with the same uid is updated in place only when
        /// it is a BaseConfigurableObject of exactly that T; otherwise the factory's new node is
        /// added.
        /// </summary>
        private void addOrUpdateConfigurableObject<T>(ISourceUpdater<IConfigurableObject, Guid> updater,
            T descriptor,
            IConfigurableObject parent,
            Func<IConfigurableObject> factory) where T : class, IUnitTypeDescriptor
        {
            if (parent.Children
                .FirstOrDefault(child => child.MatchByUid(descriptor.Uid)) is BaseConfigurableObject<T> existingObject)
            {
                existingObject.Update(descriptor);
            }
            else
            {
                parent.AddChild(updater, factory());
            }
        }

        /// <summary>
        /// The three folders carry placeholder business objects and are created detached. Each one
        /// is attached when a unit is first placed into it or by ensureRootFoldersAttached.
        /// </summary>
        private void createRootObjects()
        {
            _camerasRootObject = new BaseConfigurableObject<object>(
                new object(), string.Empty, formatRootFolderName(StringResources.DeviceConfigurationDialog_CamerasTreeNode),
                DisplayableObjectType.DisplayableObjectType_CamerasRootFolder);
            _acfaRootObject = new BaseConfigurableObject<object>(
                new object(), string.Empty, formatRootFolderName(StringResources.DeviceConfigurationDialog_AcfaTreeNode),
                DisplayableObjectType.DisplayableObjectType_AcfaRootFolder);
            _textEventSourceRootObject = new BaseConfigurableObject<object>(
                new object(),
                string.Empty, formatRootFolderName(StringResources.DeviceConfigurationDialog_TextEventSources),
                DisplayableObjectType.DisplayableObjectType_TextEventSourceRootFolder);
        }

        /// <summary>
        /// In unallocated-only mode the localized suffix is added in parentheses: base name N and
        /// suffix S give "N (S)".
        /// </summary>
        private string formatRootFolderName(string baseName)
        {
            if (!_showUnallocatedOnly) return baseName;
            return baseName + " (" + StringResources.DeviceConfigurationDialog_UnallocatedSuffix + ")";
        }

        /// <summary>
        /// The unit leaves the cache first, and then every group node that holds it. After that it
        /// leaves the first root folder found to contain it, and only that folder is checked for
        /// hiding.
        /// </summary>
        private void removeUnitFromTree(string uid)
        {
            _units.RemoveKey(uid);
            _rootGroupConfigurableObject?.FindGroupsContainingUnit(uid)?.ForEach(x =>
            {
                var child = x.Children.FirstOrDefault(c => c.MatchByUid(uid));
                if (child != null) x.RemoveChild(child);
            });
            var camerasObject = _camerasRootObject.GetItemByUid(uid);
            if (camerasObject != null)
            {
                _camerasRootObject.RemoveChild(camerasObject);
                hideRootFolderIfEmpty(_camerasRootObject);
                return;
            }
            var acfaObject = _acfaRootObject.GetItemByUid(uid);
            if (acfaObject != null)
            {
                _acfaRootObject.RemoveChild(acfaObject);
                hideRootFolderIfEmpty(_acfaRootObject);
                return;
            }
            var textEventObject = _textEventSourceRootObject.GetItemByUid(uid);
            if (textEventObject != null)
            {
                _textEventSourceRootObject.RemoveChild(textEventObject);
                hideRootFolderIfEmpty(_textEventSourceRootObject);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Owns the progress tracker, the constructor subscriptions, the root-group load
        /// subscriptions and every deferred domain-node subscription.
        /// </summary>
        private readonly CompositeDisposable _cleanup;

        /// <summary>
        /// The top-level node passed in by the caller; the root group node becomes its child.
        /// </summary>
        private readonly IConfigurableObject _rootConfigurableObject;
        /// <summary>
        /// Null until the first root descriptor is processed. Most tree operations dereference it
        /// directly and so depend on it having been built.
        /// </summary>
        private GroupConfigurableObject _rootGroupConfigurableObject;
        /// <summary>
        /// The root folders are null until createRootObjects runs, and they are detached while
        /// hidden in unallocated-only mode.
        /// </summary>
        private IConfigurableObject _camerasRootObject;
        private IConfigurableObject _acfaRootObject;
        private IConfigurableObject _textEventSourceRootObject;
        /// <summary>
        /// The folder received last, used as the previous state in the next folder diff.
        /// </summary>
        private IFolder _rootFolder;

        /// <summary>
        /// Units are keyed by Uid, and that Uid is also the key of their membership subscriptions.
        /// </summary>
        private readonly SourceCache<IGroupMemberUnitTypeDescriptor, string> _units =
            new(u => u.Uid);

        /// <summary>
        /// Groups are keyed by Key, and ParentKey on a descriptor refers to this key, not to Uid.
        /// </summary>
        private readonly SourceCache<GroupTypeDescriptor, string> _groups =
            new(u => u.Key);

        private readonly IRootContainer _root;

        private readonly ProgressTracker _progressTracker = new ProgressTracker();

        // Touching this subject means groups are constructed and we can operate on devices
        private readonly BehaviorSubject<bool> _shouldLoadUnits = new(/*initialValue*/ false);

        /// <summary>
        /// Set only between BeginTransaction and the disposal of the handle it returns.
        /// </summary>
        private ChangeGroupsTransaction _transaction;

        private readonly DeviceConfigurableObjectFactory _deviceConfigurableObjectFactory;
        /// <summary>
        /// Maps a unit Uid to that unit's single GroupsChanged subscription; processUnitChange
        /// keeps it in step with the unit cache.
        /// </summary>
        private readonly ConcurrentDictionary<string, IDisposable> _unitSubscriptions = new();

        /// <summary>
        /// When set, only units that belong to no real group are shown in the root folders, and
        /// empty folders are hidden.
        /// </summary>
        private readonly bool _showUnallocatedOnly;

        #endregion
    }
#pragma warning restore 436
}
