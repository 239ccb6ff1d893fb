/*
 * Keeps an in-memory copy of a group tree read from a group manager, together with the set of
 * camera names in one domain, and reports the differences between successive copies to
 * subscribers. Group manager changes, and camera or host collection changes in the same domain,
 * call scheduleRefresh, which asks a repeatable task to run refresh. refresh takes a snapshot with
 * one retry, builds entities depth first and hands them to processCacheUpdate. The first
 * successful update only stores the tree; each later one diffs it against the previous flat list
 * with CollectChanges and raises CacheRefreshed. The root entity's camera list is overwritten with
 * the whole camera-name set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Global;


namespace DRAREREX.BusinessLayer.Model.Folder
{
    public class GroupCacheAsyncStrategy : IGroupCacheStrategy
    {
        #region Private fields and accessors

        /// <summary>
        /// Id given to the root group when createRootGroup has to make one, so every root created
        /// here shares the same Id.
        /// </summary>
        private static Guid _rootGroupId = new Guid("4308F2E2-E57C-4CD0-8A4F-826E8B16D39C");

        /// <summary>
        /// Number of snapshot attempts per refresh: the first failure is retried once and the
        /// second is rethrown to the outer handler.
        /// </summary>
        private const int ATTEMPT_COUNT = 2;

        /// <summary>
        /// Camera names, not camera objects, so two cameras with the same name collapse into one
        /// entry, and removing either drops it.
        /// </summary>
        private HashSet<string> _camerasCache = new HashSet<string>();
        private GroupCachedEntity _root;

        /// <summary>
        /// Flat list of every cached entity, roots included; it is replaced as a whole on each
        /// update, and the lookup methods search it linearly.
        /// </summary>
        private List<GroupCachedEntity> _plainCache;

        private readonly IGroupsManager _groupManager;
        private readonly IScene _scene;
        private readonly System.Threading.ManualResetEvent _cameraCacheInitializedEvent = new System.Threading.ManualResetEvent(false);

        /// <summary>
        /// False until the first processCacheUpdate finishes; it picks the snapshot argument,
        /// whether the update runs inline or asynchronously, and whether changes are published.
        /// </summary>
        private bool _firstCallProcessed;
        private readonly object _lock = new object();
        private readonly IBusinessLayerProvider _blProvider;
        /// <summary>
        /// Changes published with the last CacheRefreshed; each update assigns a new list rather
        /// than editing the old one.
        /// </summary>
        private List<KeyValuePair<GroupChange, Group>> _latestChanges;
        private IDomain _domain;
        private bool _isDisposed;
        private System.Threading.CancellationTokenSource _cancellationToken;
        private RepeatableTask _cacheUpdateTask;

        #endregion

        #region ctors

        public GroupCacheAsyncStrategy(IGroupsManager groupManager, IScene scene, IBusinessLayerProvider blProvider, IDomain domain,
            List<ICamera> cameras = null)
        {
            _groupManager = groupManager;
            _blProvider = blProvider;
            _scene = scene;
            _plainCache = new List<GroupCachedEntity>();
            _latestChanges = new List<KeyValuePair<GroupChange, Group>>();
            _domain = domain.ArgumentNotNull("domain");

            // Seeding the cache here and setting the event lets WaitForCameraCacheInit return at
            // once, without waiting for InitCameras.
            if (cameras != null)
            {
                setCameras(cameras);
                _cameraCacheInitializedEvent.Set();
            }

            _cancellationToken = new System.Threading.CancellationTokenSource();
            // The task must exist before the handlers below are attached, because each handler
            // reaches scheduleRefresh, which calls Repeat on this field.
            _cacheUpdateTask = RepeatableTask.StartNewSynchronouslyDeafaultSync(1000, refresh, _cancellationToken.Token);
            
            _groupManager.ChangedHandler += groupManager_ChangedHandler;
            _blProvider.ComponentCollectionChangedObserver.CameraCollectionChanged += componentCollectionChangedObserver_CameraCollectionChanged;
            _blProvider.ComponentCollectionChangedObserver.HostCollectionChanged += componentCollectionChangedObserver_HostCollectionChanged;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Rebuilds the camera-name set from the domain, then copies it into the root entity. If a
        /// root is already cached, it publishes a single GroupStructureChange for the root, so
        /// subscribers see the new camera list without a full refresh.
        /// </summary>
        public void InitCameras()
        {
            setCameras(_domain.Cameras.ToList());
            fillRootGroupCameras();
            _cameraCacheInitializedEvent.Set();
            if (_root != null)
            {
                _latestChanges = new List<KeyValuePair<GroupChange, Group>> { new KeyValuePair<GroupChange, Group>(GroupChange.GroupStructureChange, _root.Group) };
                onCacheRefreshed();
            }
        }


        private void setCameras(List<ICamera> cameras)
        {
            _camerasCache.Clear();
            cameras.ForEach(cam => _camerasCache.Add(cam.Name));
        }
        /// <summary>
        /// Blocks until the event is set by the constructor with cameras, by InitCameras, by any
        /// update after the first, or by Dispose.
        /// </summary>
        public void WaitForCameraCacheInit()
        {
            _cameraCacheInitializedEvent.WaitOne();
        }

        private void scheduleRefresh()
        {
            _cacheUpdateTask.Repeat();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Applies the host's action to each of its cameras, for hosts of this domain only; a
        /// refresh is scheduled only when both sponsor hosts are present.
        /// </summary>
        private void componentCollectionChangedObserver_HostCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IHost> e)
        {
            Log.Info("[GroupCacheAsyncStrategy] - componentCollectionChangedObserver_HostCollectionChanged. Action {0}, Component: {1}", e.Action, e.Component?.Name);
            if (e.Component != null)
            {
                if (e.Component.Domain == _domain)
                {
                    foreach (ICamera camera in e.Component.Cameras)
                    {
                        processCameraCollectionChange(camera, e.Action);
                    }

                    if (_blProvider.RootCollection.SponsorHostForMainDomain != null && _domain.GetSponsorHost() != null) //при добавлении первой камеры не вызывается изменение ветки групп
                    {
                        scheduleRefresh();
                    }
                }
            }
        }

        /// <summary>
        /// The action is applied to the camera-name set before the refresh is scheduled, so the
        /// next refresh copies the updated names into the root.
        /// </summary>
        private void componentCollectionChangedObserver_CameraCollectionChanged(object sender, ComponentCollectionChangedEventArgs<ICamera> e)
        {
            Log.Info("[GroupCacheAsyncStrategy] - componentCollectionChangedObserver_CameraCollectionChanged : processing event");

            e.Component.ArgumentNotNull("Camera");
            if (e.Component.Host.Domain == _domain)
            {
                processCameraCollectionChange(e.Component, e.Action);

                scheduleRefresh();
            }
        }

        private void processCameraCollectionChange(ICamera camera, System.ComponentModel.CollectionChangeAction action)
        {
            Log.Debug("[GroupCacheAsyncStrategy] - processCameraCollectionChange : begin, action = {0}", action);

            if (camera == null)
            {
                Log.Info("[GroupCacheAsyncStrategy] - processCameraCollectionChange : not camera pased through arguments. exit...");
                return;
            }

            // Add and Remove edit the set by name; Refresh rebuilds it from the domain's cameras;
            // any other action leaves the set unchanged.
            switch (action)
            {
                case System.ComponentModel.CollectionChangeAction.Add:
                    _camerasCache.Add(camera.Name);
                    Log.Debug("[GroupCacheAsyncStrategy] - processCameraCollectionChange : camera [{0}] added to cache", camera.Name);
                    break;
                case System.ComponentModel.CollectionChangeAction.Remove:
                    _camerasCache.Remove(camera.Name);
                    Log.Debug("[GroupCacheAsyncStrategy] - processCameraCollectionChange : camera [{0}] removed from cache", camera.Name);
                    break;
                case System.ComponentModel.CollectionChangeAction.Refresh:
                    setCameras(_domain.Cameras.ToList());
                    Log.Debug("[GroupCacheAsyncStrategy] - processCameraCollectionChange : cameras cache refilled");
                    break;
            }
            Log.Debug("[GroupCacheAsyncStrategy] - processCameraCollectionChange : end");
        }

        private void groupManager_ChangedHandler(object sender, EventArgs e)
        {
            Log.Debug("[GroupCacheAsyncStrategy] - groupManager_ChangedHandler : group manaer raised 'changed' event");

            scheduleRefresh();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds a root group named after the domain's display name and commits it in a group
        /// manager transaction. If the commit throws, the error is logged and null is returned for
        /// processCacheUpdate to assert on.
        /// </summary>
        private Group createRootGroup()
        {
            Log.Info("[GroupManagerAdapter] Trying to create root group.");

            string rootGroupName = _domain.GetDisplayName();

            var group = new Group(_rootGroupId, rootGroupName, string.Empty, string.Empty);

            try
            {
                using (var transaction = _groupManager.Begin())
                {
                    transaction.Add(group).Commit();
                    Log.Info("[GroupManagerAdapter] Root group successfully created.");
                }
            }
            catch (Exception ex)
            {
                group = null;
                Log.Error(ex, "[GroupManagerAdapter]: An exception is occurred while creating root group.");
            }

            return group;
        }

        /// <summary>
        /// Refreshes cache with groups.
        /// </summary>
        private void refresh()
        {
            // Shared by all attempts and captured by the asynchronous update below, so it must
            // hold only the entities of the successful attempt.
            var result = new List<GroupCachedEntity>();
            Log.Debug("[GroupCacheAsyncStrategy] - cacheRefresh : trying to make snapshot for groups processing.");

            try
            {
                int attemptCount;
                for (attemptCount = 0; attemptCount < ATTEMPT_COUNT; attemptCount++)
                {
                    try
                    {
                        // The argument is true only before the first update has been processed.
                        using (var snapshot = _groupManager.MakeSnapshot(!_firstCallProcessed))
                        {
                            var rootGroupList = new List<Group>();
                            // Each top-level group becomes an entity with no parent;
                            // getGroupsRecursively adds its descendants to both the entity and the
                            // flat result.
                            foreach (Group group in snapshot.Get(0))
                            {
                                rootGroupList.Add(group);
                                Log.Info("[GroupCacheAsyncStrategy] Root group: id={0}, name='{1}'", group.Id, group.Name.Short);
                                GroupCachedEntity rootEntity = new GroupCachedEntity(group);
                                result.Add(rootEntity);
                                rootEntity.Groups.AddRange(getGroupsRecursively(snapshot, result, rootEntity));
                            }
                            if (rootGroupList.Count > 1)
                            {
                                Log.Warn("Several root groups detected!");
                            }
                        }

                        // Leaving the loop here skips result.Clear, so only a failed attempt
                        // clears the list before the next try.
                        break;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "[GroupCacheAsyncStrategy] MakeSnapshot: attempt={0}", attemptCount + 1);
                        if (attemptCount == ATTEMPT_COUNT - 1)
                        {
                            // Все попытки исчерпаны 
                            throw;
                        }
                    }
                    // очищаем результат предыдущих неудачных попыток
                    result.Clear();
                }

                Log.Info("[GroupCacheAsyncStrategy] - cacheRefresh : snapshot of groups has been built successfully.");

                // The first update runs inline on the refresh call; later ones are handed to
                // CallHelper.AsyncInvoke with the cancellation token, which Dispose cancels.
                if (!_firstCallProcessed)
                {
                    processCacheUpdate(result);
                }
                else
                {
                    CallHelper.AsyncInvoke(() => processCacheUpdate(result), _cancellationToken.Token);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "[GroupCacheAsyncStrategy] - refresh : An error occured in attempt to load snapshot for groups.");

                // Only a failed first load is retried, through scheduleRefresh after
                // CallHelper.Delay; later failures are logged and the previous cache stays in
                // place.
                if (!_firstCallProcessed)
                {//Если первый запуск и не смогли получить первоначальную картину
                    CallHelper.Delay(1000, scheduleRefresh);
                }
            }
        }

        /// <summary>
        /// Builds the children of parent, ordered by short name, each with the camera names the
        /// group manager reports for it, and recurses into them. Descendants are appended to list
        /// before their parents: for root R with child A and grandchild A1, list becomes R, A1, A.
        /// </summary>
        private IEnumerable<GroupCachedEntity> getGroupsRecursively(ISnapshot<Group> snapshot, List<GroupCachedEntity> list, GroupCachedEntity parent)
        {
            List<GroupCachedEntity> tempResult = new List<GroupCachedEntity>();
            Exception ex = null;
            try
            {
                foreach (Group group in snapshot.Children(parent.Group).OrderBy(item => item.Name.Short))
                {
                    GroupCachedEntity entity = new GroupCachedEntity(group);
                    entity.Cameras.AddRange(_groupManager.Objects(group));
                    try
                    {
                        // A failure deeper in the tree is stored and the loop stops; it is
                        // rethrown below without being logged again, so each failure is logged
                        // once, at the level where Children or Objects threw.
                        entity.Groups.AddRange(getGroupsRecursively(snapshot, list, entity));

                    }
                    catch (Exception e)
                    {
                        ex = e;
                        break;
                    }
                    // The parent is set only after the child's subtree has been built, and it is
                    // what processCacheUpdate uses to tell roots from other entities.
                    entity.Parent = parent;
                    tempResult.Add(entity);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "[GroupCacheAsyncStrategy]:  An error occurred while getting children for group: id={0}, name='{1}'", parent.Group.Id, parent.Group.Name.Short);
                throw;
            }

            if (ex != null)
                throw ex;

            Log.Debug("[GroupCacheAsyncStrategy] getGroupsRecursively: group id={0}, name='{1}', child count={2}, cameras count={3}",
                parent.Group.Id, parent.Group.Name.Short, tempResult.Count, parent.Cameras.Count());

            list.AddRange(tempResult);

            return tempResult;
        }

        private void processCacheUpdate(List<GroupCachedEntity> result)
        {
            Log.Debug("[GroupCacheAsyncStrategy] - updating cache from snapshot of groups.");


            // Only top-level snapshot groups have no Parent, because getGroupsRecursively sets
            // Parent on every child it returns.
            var rootGroupList = result.Where(grp=>grp.Parent == null).ToList();

            if (rootGroupList.Count > 1)
            {
                // g1 is kept if it has more cameras, otherwise if it has more child groups,
                // otherwise if its Id hash is larger; in every other case g2 wins. Example: g1
                // with 0 cameras and 3 groups against g2 with 5 cameras and 1 group keeps g1,
                // because the camera test fails and the group test passes.
                _root = rootGroupList.Aggregate((g1, g2) =>//выбор root группы - выбирается та, у которой больше всего камер и дочерних групп
                     g1.Cameras.Count > g2.Cameras.Count ? g1 : g1.Groups.Count > g2.Groups.Count ? g1 : g1.Group.Id.GetHashCode() > g2.Group.Id.GetHashCode() ? g1 : g2);
                Log.Info("[GroupCacheAsyncStrategy] Root group chosen: id={0}, name={1}", _root.Group.Id, _root.Group.Name.Short);

                // The other roots stay in the flat list but now have a Parent, so GetParent
                // reports the chosen root for them and GetGroupsFor on the root includes them.
                foreach (GroupCachedEntity rootGroup in rootGroupList.Where(root => _root != root))
                {
                    //перемещение root групп в дочерние чтобы отобразились хоть где-то
                    rootGroup.Parent = _root;

                    _root.Groups.Add(rootGroup);
                }
            }
            else
            {
                _root = rootGroupList.FirstOrDefault();
            }

            // When the snapshot holds no groups, a root is created and placed at the front of the
            // list that becomes the cache.
            if (_root == null || _root.Group == null)
            {
                Group rootGroup = createRootGroup();

                Guard.LogAndAssert(rootGroup != null, "Root group does not created.");
                
                _root = new GroupCachedEntity(rootGroup);

                result.Insert(0, _root);  // always first element of list
            }

            // The root's cameras come from the domain's camera-name set, not from the group
            // manager, so CollectChanges reports camera additions and removals as a structure
            // change of the root.
            fillRootGroupCameras();

            if (_firstCallProcessed) // skip first call.
            {
                // Если не первый запуск обновляем отдельные группы
                _latestChanges = CollectChanges(_plainCache, result);
                // The diff is taken against the previous list before it is replaced; reversing
                // these steps would compare the new list with itself and find no changes.
                _plainCache = result;
                onCacheRefreshed();
                _cameraCacheInitializedEvent.Set();
            }
            else
            {
                // Если первый запуск инициализируем 
                _plainCache = result;
                // The first update publishes nothing and leaves the wait event alone; only
                // InitCameras or a later update release WaitForCameraCacheInit.
                _firstCallProcessed = true;
            }

            Log.Debug("[GroupCacheAsyncStrategy] - updaitng cache from snapshot of groups is complete.");
        }

        private void fillRootGroupCameras()
        {
            // Replaces rather than merges, so a name removed from the camera set also disappears
            // from the root.
            if (_root != null)
            {
                _root.Cameras.Clear();
                _camerasCache.ForEach(cam => _root.Cameras.Add(cam));
            }
        }

        /// <summary>
        /// Returns given group's parent. If group does not exist or does not contain parent
        /// then <c>null</c> is returned
        /// </summary>
        /// <param name="group">
        /// Group for parent to be returned.
        /// </param>
        /// <returns>
        /// Instance of <see cref="Group"/> which is parent of the given one.
        /// </returns>
        public Group GetParent(Group group)
        {
            Group parent = null;
            // Searches the flat list by Id; unknown groups and roots both give null.
            GroupCachedEntity entity = _plainCache.Find(grp => grp.Group.Id == group.Id);
            if (entity != null)
            {
                parent = (entity.Parent == null) ? null : entity.Parent.Group;
            }
            return parent;
        }

        /// <summary>
        /// Builds the list of changes from the old cache to the new one. If anything throws, it
        /// logs the error and returns the changes collected up to that point.
        /// </summary>
        private static List<KeyValuePair<GroupChange, Group>> CollectChanges(IEnumerable<GroupCachedEntity> oldCache, IEnumerable<GroupCachedEntity> newCache)
        {
            var diff = new List<KeyValuePair<GroupChange,Group>>();
            try
            {
                Log.Debug("[GroupCacheAsyncStrategy] - collectChanges : Trying to collect changes between old and new cache");
                // Entities are matched with GroupCahchedEntityComparer; removed ones are reported
                // with their old Group and added ones with their new Group.
                IEnumerable<GroupCachedEntity> removed = oldCache.Except(newCache, new GroupCahchedEntityComparer());

                IEnumerable<GroupCachedEntity> added = newCache.Except(oldCache, new GroupCahchedEntityComparer());
                IEnumerable<GroupCachedEntity> intersectEntities = oldCache.Intersect(newCache, new GroupCahchedEntityComparer());

                foreach (var entity in removed.ToList())
                {
                    diff.Add(new KeyValuePair<GroupChange,Group>(GroupChange.GroupRemoved, entity.Group));
                }
                foreach (var entity in added.ToList())
                {
                    diff.Add(new KeyValuePair<GroupChange, Group>(GroupChange.GroupAdded, entity.Group));
                }
                foreach (var oldEntity in intersectEntities)
                {
                    // For an entity present in both lists, the new version is found by Id so that
                    // its properties and cameras can be compared with the old ones.
                    GroupCachedEntity newEntity = newCache.First(ent => ent.Group.Id == oldEntity.Group.Id);

                    if (newEntity.Group.Name.Short != oldEntity.Group.Name.Short ||
                        newEntity.Group.Description != oldEntity.Group.Description)
                    {
                        diff.Add(new KeyValuePair<GroupChange, Group>(GroupChange.GroupPropertiesChanged, newEntity.Group));
                    }

                    // Except works on distinct names, so reordering or repeated names do not
                    // count. Old cameras {c1, c2} against new {c2, c3} give added [c3] and removed
                    // [c1], which yield one GroupStructureChange.
                    List<string> added1 = newEntity.Cameras.Except(oldEntity.Cameras).ToList();

                    List<string> removed1 = oldEntity.Cameras.Except(newEntity.Cameras).ToList();

                    if (added1.Count != 0 || removed1.Count != 0)
                    {
                        diff.Add(new KeyValuePair<GroupChange, Group>(GroupChange.GroupStructureChange, newEntity.Group));
                    }
                }

                Log.Info("[GroupCacheAsyncStrategy] - collectChanges : changes processing complete. Diff count={0}", diff.Count);
                // The guard is needed because Aggregate without a seed throws on an empty
                // sequence.
                if (diff.Count > 0)
                {
                    string resultString = diff.Select(dif => string.Format("{0} - {1} (id = {2})", dif.Key, dif.Value.Name.Short, dif.Value.Id))
                        .Aggregate((str1, str2) => str1 + "\r\n" + str2);
                    Log.Debug("[GroupCacheAsyncStrategy] - collectChanges : collected changes: \r\n{0}", resultString);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[GroupCacheAsyncStrategy] - collectChanges : an error occurred in attempt to collect changes");
            }
            return diff;
        }

        private void onCacheRefreshed()
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot leave it null; nothing is raised for an empty change list.
            var notifyEvent = CacheRefreshed;
            if (notifyEvent != null && _latestChanges.Count > 0)
            {
                notifyEvent(this, new GroupChangesArgs(_latestChanges));
            }
        }

        /// <summary>
        /// Returns the only root group in the system.
        /// </summary>
        /// <returns>Root group.</returns>
        public Group GetRootGroup()
        {
            // Null until the first update or InitCameras has produced a root.
            return _root == null ? null : _root.Group;
        }

        /// <summary>
        /// Return <paramref name="id"/> is added to cache
        /// </summary>
        /// <param name="id">Id of group or object to check whether it exists in cache or not.</param>
        /// <returns>True if exists, false - otherwise.</returns>
        public bool ObjectExist(Guid id)
        {
            // Compares only the Ids of cached groups.
            return _plainCache.Any(grp => grp.Group.Id == id);
        }

        public Group GetGroupBy(Guid id)
        {
            if (_root != null)
            {
                GroupCachedEntity entry = _root.GetEntryBy(id);
                if (entry != null)
                {
                    return entry.Group;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns only the direct children of the group. For a group that is not cached it returns
        /// an empty list, and only that path reaches the log line.
        /// </summary>
        public List<Group> GetGroupsFor (Group group)
        {
            var groups = new List<Group>();

            var cached = _plainCache.FirstOrDefault(grp => grp.Group.Id == group.Id);
            if (cached != null)
            {
                return cached.Groups.Select(grp => grp.Group).ToList();
            }

            Log.Debug("[GroupCacheAsyncStrategy] - GetGroupsFor : [{0}] - groups found for [{1}] group", groups.Count, group.Name.Short);
            
            return groups;
        }

        /// <summary>
        /// Returns all cameras associated with the group given group.
        /// </summary>
        /// <param name="group">Given group.</param>
        /// <returns>Cameras associated with the given group.</returns>
        public IEnumerable<ICameraAdapter> GetCamerasFor(Group group)
        {
            // The returned sequence is lazy, so camera names are resolved through the scene each
            // time it is enumerated, and names without an adapter are dropped.
            var cached = _plainCache.FirstOrDefault(grp => grp.Group.Id == group.Id);
            if (cached != null)
            {
                // нужно чтобы камера была не только в кэше но и по факту на системе, иначе переподключение не проходит
                return cached.Cameras.Select(cameraName => _scene.GetCameraAdapter(cameraName))
                    .Where(camera => camera != null);
            }
            return Enumerable.Empty<ICameraAdapter>();
        }

        public List<KeyValuePair<GroupChange, Group>> GetLatestChanges()
        {
            // Returns the list itself, not a copy; a later update assigns a new list to the field
            // and does not change one that was already returned.
            return _latestChanges;
        }

        #endregion

        #region IGroupCacheStrategy implementation

        /// <summary>
        /// Raised from InitCameras on the caller's thread, or from processCacheUpdate on the
        /// refresh thread or the asynchronous update.
        /// </summary>
        public event EventHandler<GroupChangesArgs> CacheRefreshed;

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Cancels pending asynchronous work, detaches all three handlers and sets the wait event
        /// so that no caller stays blocked in WaitForCameraCacheInit; a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            if (_cancellationToken != null)
            {
                _cancellationToken.Cancel();
                _cancellationToken.Dispose();
            }

            _groupManager.ChangedHandler -= groupManager_ChangedHandler;
            _blProvider.ComponentCollectionChangedObserver.CameraCollectionChanged -= componentCollectionChangedObserver_CameraCollectionChanged;
            _blProvider.ComponentCollectionChangedObserver.HostCollectionChanged -= componentCollectionChangedObserver_HostCollectionChanged;

            _cameraCacheInitializedEvent.Set();

            Log.Debug("[GroupCacheAsyncStrategy] - Dispose : cache strategy disposed.");

            _isDisposed = true;
        }

        #endregion
    }
}
