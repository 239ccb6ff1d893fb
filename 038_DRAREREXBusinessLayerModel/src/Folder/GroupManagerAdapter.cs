using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Global;

namespace DRAREREX.BusinessLayer.Model.Folder
{
    /// <summary>
    /// Адаптер управления иерархией групп
    /// </summary>
    /// <remarks>
    /// Данный адаптер содержит инфраструктурную логику, необходымую для
    /// работы в среде хранения объектов GarviTo(garvito.ngp.foundation)
    /// </remarks>
    public class GroupManagerAdapter : IGroupManagerAdapter
    {
        /// <summary>
        /// Synchronization locker
        /// </summary>
        private readonly object _locker = new object();

        /// <summary>
        ///  Фасад взаимодействия с менеджером групп
        /// </summary>
        private readonly IGroupsManager _groupManager;

        /// <summary>
        /// Текущая транзакция для обработки
        /// </summary>
        private ITransaction<Group> _currentTransaction;

        /// <summary>
        /// Кэш стратегия получения и обработки данных
        /// </summary>
        private readonly IGroupCacheStrategy _cache;

        /// <summary>
        /// Событие изменения конфигурации групп
        /// </summary>
        public event EventHandler<GroupChangesArgs> ConfigurationChanged;

        #region Implementation of IGroupManagerAdapter

        /// <summary>
        /// Конструктор адаптера.
        /// </summary>
        /// <param name="manager">Менеджер объектов групп GarviTo</param>
        /// <param name="scene">Инициализированный объект Scene из BL1.0</param>
        /// <param name="blProvider">Инициализированный объект BLProvider из BL1.0</param>
        /// <param name="domain">Domain</param>
        /// <param name="domainCameras">концигурфция камер в домэйне. Необходимо предзагружать для ускорения последующих методов получения информации</param>
        public GroupManagerAdapter(IGroupsManager manager, DRAREREX.BusinessLayer.Contracts.LogicalObjects.IScene scene, IBusinessLayerProvider blProvider, IDomain domain, List<garvito.ngp.BusinessLayer.ICamera> domainCameras = null)
        {
            // The cache is built here with the same manager, so both share one group source; the
            // subscription below must be undone in Dispose to release this adapter.
            _groupManager = manager.ArgumentNotNull("manager");
            Domain = domain.ArgumentNotNull("domain");
            // Camera configuration passed in is only preloaded to speed later lookups; null leaves
            // loading to the cache.
            _cache = new GroupCacheAsyncStrategy(manager, scene, blProvider, domain, domainCameras);
            _cache.CacheRefreshed += cache_CacheRefreshed;
            Log.Debug("[GroupManagerAdapter] GroupManagerAdapter Created");
        }

        /// <summary>
        /// Инициализация кэша камер.
        /// </summary>
        /// <remarks>
        /// Необходимый вызов для инициализации кэша камер в независимом потоке. Для получения всех камер в группе перед выбором камер.
        /// </remarks>
        public void InitCameras()
        {
            _cache.InitCameras();
        }

        /// <summary>
        /// Получить Domain
        /// </summary>
        /// <returns>Домэйн</returns>
        public IDomain Domain { get; private set; }

        /// <summary>
        /// Ожидание инициализации кэша камер. 
        /// </summary>
        /// <remarks>
        /// Необходимый вызов для инициализации кэша камер в независимом потоке. Для получения всех камер в группе перед выбором камер.
        /// </remarks>
        public void WaitForCameraCacheInit()
        {
            _cache.WaitForCameraCacheInit();
        }

        /// <summary>
        /// Car the groups that exist for the current group object.
        /// </summary>
        /// <param name="group">Group for what will be searched groups.</param>
        /// <returns>Collection of group objects that are subgroups for target group.</returns>
        public IEnumerable<DRAREREX.BusinessLayer.Contracts.Folder.IFolder> GetFoldersFor(Group group)
        {
            // Group must not be null here: its name is read for logging before any check.
            Log.Debug("[GroupManagerAdapter] Trying to get folders for the following group : {0}", group.Name.Short);
            var groups = _cache.GetGroupsFor(group);
            var folders = new List<DRAREREX.BusinessLayer.Contracts.Folder.IFolder>();
            // A null result from the cache yields an empty folder list rather than null.
            if (groups != null)
            {
                folders.AddRange(groups.Select(childGroup => new Folder(childGroup, Domain)).Cast<DRAREREX.BusinessLayer.Contracts.Folder.IFolder>());
            }
            Log.Debug("[GroupManagerAdapter] {0} folders founded for {1} group", folders.Count, group.Name.Short);
            return folders;
        }

        /// <summary>
        /// Checks that target object with provided id is already in configuration.
        /// </summary>
        /// <param name="id">Target object global ID.</param>
        /// <returns>
        /// Returns true if object with provided id is exist in configuration.
        /// </returns>
        public bool IsObjectExists(Guid id)
        {
            return _cache.ObjectExist(id);
        }

        /// <summary>
        /// Gets the group with provided id.
        /// </summary>
        /// <param name="id">Target object global ID.</param>
        /// <returns>Returns Group object</returns>
        public Group GetGroupBy(Guid id)
        {
            return _cache.GetGroupBy(id);
        }

        /// <summary>
        /// Car the parent group for current group
        /// </summary>
        /// <param name="group">Group for what will be searched parent.</param>
        /// <returns>Парент группы для конкретной.</returns>
        public IEnumerable<Group> GetGroupsFor(Group group)
        {
            return _cache.GetGroupsFor(group);
        }

        /// <summary>
        /// Gets the parent group for current group
        /// </summary>
        /// <param name="group">Group for what will be searched parent.</param>
        /// <returns>Returns parent group or null if current group not in configuration or if current group is root group.</returns>
        public Group GetParentGroup(Group @group)
        {
            return _cache.GetParent(@group);
        }

        /// <summary>
        /// Gets all group that exists in system.
        /// </summary>
        /// <returns>
        /// Returns collection of all groups.
        /// </returns>
        public IList<Group> GetAllGroups()
        {
            var collection = new List<Group>();
            // Starts from the root; if the cache has no root, the result is an empty list.
            getAllGroupsFor(GetRootGroup(), collection);
            return collection;
        }

        /// <summary>
        /// Gets all group that exists in system recursively.
        /// </summary>
        /// <param name="group">Target group.</param>
        /// <param name="groups">Collection for result.</param>
        private void getAllGroupsFor(Group @group, List<Group> groups)
        {
            // Stops the recursion when the root is missing; children come from the cache and are
            // walked depth first, parent before child.
            if (group == null)
            {
                return;
            }

            groups.Add(@group);

            // Relies on GetGroupsFor returning a non-null sequence for every group in the tree.
            foreach (var child in GetGroupsFor(@group))
            {
                getAllGroupsFor(child, groups);
            }
        }

        /// <summary>
        /// Car the cameras that are binding to the current group and exist in configuration
        /// </summary>
        /// <param name="group">Group target</param>
        /// <returns>Container with available cameras for current group</returns>
        public IEnumerable<ICameraAdapter> GetCamerasFor(Group group)
        {
            return _cache.GetCamerasFor(group);
        }

        /// <summary>
        /// Carving the root FolderAdapter
        /// </summary>
        /// <returns>Object adapter for root folder</returns>
        public DRAREREX.BusinessLayer.Contracts.Folder.IFolder GetRootFolder()
        {
            Log.Debug("[GroupManagerAdapter] Trying to get root folder");

            var root = GetRootGroup();
            DRAREREX.BusinessLayer.Contracts.Folder.IFolder folder = null;
            // Without a root group the caller gets null, not an empty folder.
            if (root != null)
            {
                folder = new Folder(root, Domain);
            }
            return folder;
        }

        /// <summary>
        /// Gets the root group.
        /// </summary>
        /// <returns>
        /// Returns root group. 
        /// </returns>
        public Group GetRootGroup()
        {
            return _cache.GetRootGroup();
        }

        /// <summary>
        /// Создать объект группы
        /// </summary>
        /// <param name="name">Имя создаваемой группы</param>
        /// <returns>Объект новойгруппы</returns>
        public Group CreateGroup(string name)
        {
            // Each call makes a fresh Guid, so two groups with the same name stay distinct; the
            // group is not stored until AddGroup and a commit.
            var result = new Group(Guid.NewGuid(), name, string.Empty, string.Empty);
            Log.Debug("[GroupManagerAdapter] New group created Name: {0}, Guid : {1}", name, result.Id);
            return result;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Производит освобождение используемых ресурсов.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribed first so no refresh event reaches a half-disposed adapter.
            _cache.CacheRefreshed -= cache_CacheRefreshed;
            // An open transaction is disposed without Commit or Rollback, so its pending changes
            // are not committed here.
            if (_currentTransaction != null)
            {
                _currentTransaction.Dispose();
                _currentTransaction = null;
            }
            // The adapter owns the manager passed to the constructor and disposes it; callers must
            // not use it afterwards.
            _groupManager.Dispose();
            _cache.Dispose();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Handling of UpdateStarted event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Configuration changes</param>
        private void cache_CacheRefreshed(object sender, GroupChangesArgs e)
        {
            Log.Debug("[GroupManagerAdapter] Begin handling of cacheRefreshed event.");

            onConfigurationChanged(e);

            Log.Debug("[GroupManagerAdapter] Handling of cacheRefreshed event is complete.");
        }

        /// <summary>
        /// Method which is raising event about configuration changing.
        /// </summary>
        /// <param name="changes">Configuration changes.</param>
        private void onConfigurationChanged(GroupChangesArgs changes)
        {
            // Subscribers are notified through an asynchronous call, so handlers may run after the
            // cache refresh returns and on another thread.
            CallHelper.AsyncCall(this, ConfigurationChanged, changes);
        }

        /// <summary>
        /// Add new Group to the cashed tree
        /// </summary>
        /// <param name="parent">Group container</param>
        /// <param name="child">Group object to add</param>
        public void AddGroup(Group parent, Group child)
        {
            parent.ArgumentNotNull("parent");
            child.ArgumentNotNull("child");

            Log.Debug("[GroupManagerAdapter] Trying to add group {0} into the {1} group", child.Name.Short, parent.Name.Short);
            lock (_locker)
            {
                // Adding outside a transaction is logged as a failure, then a transaction is
                // opened implicitly and must still be committed.
                checkCurrentTransaction();
                // The child is registered before it is included under the parent, so the link
                // refers to an object already in the transaction.
                _currentTransaction.Add(child);
                _currentTransaction.Include(parent, child);
                Log.Info("[GroupManagerAdapter] Group added to the existing transaction.");
            }
        }

        /// <summary>
        /// Compares existing transaction descriptor with null.
        /// If transaction descriptor equal to null will be log method invoke fail.
        /// If transaction descriptor equal to null transaction will be created via Begin method invoke.
        /// </summary>
        private void checkCurrentTransaction()
        {
            // Guard.LogAndFail runs first; the transaction is opened only if it lets execution
            // continue.
            if (_currentTransaction == null)
            {
                Guard.LogAndFail("[GroupManagerAdapter] Can not add new group without opened transaction. Transaction should be opened before objects manipulating.");
                _currentTransaction = _groupManager.Begin();
            }
        }

        /// <summary>
        /// Binds new cameras to the current group
        /// </summary>
        /// <param name="parent">Group</param>
        /// <param name="newCameraList">List of cameras in ID format</param>
        public void AddCameraRange(Group parent, garvito.ngp.BusinessLayer.ICamera[] newCameraList)
        {
            parent.ArgumentNotNull("parent");
            newCameraList.ArgumentNotNull("newCameraList");

            Log.Debug("[GroupManagerAdapter] Trying to bind {0} camera(s) to the {1} group", newCameraList.Count(), parent.Name.Short);
            // Camera bindings are written through each camera's host, not through the group
            // transaction, so Commit or Rollback does not affect them.
            lock (_locker)
            {
                try
                {
                    foreach (var cameraId in newCameraList)
                    {
                        // Each camera is bound on its own; if one fails, the cameras before it
                        // stay bound and the rest are skipped.
                        cameraId.Host.AddMembership(cameraId, parent.Id);
                    }
                    Log.Debug("[GroupManagerAdapter] ListOf cameras successfully added to the {0} group", parent.Name.Short);
                }
                catch (Exception ex)
                {
                    // Errors are logged and rethrown so the caller learns of a partial
                    // binding.
                    Log.Error(ex, "[GroupManagerAdapter.AddCameraRange] : Can not modify binding camera list.");
                    throw;
                }
            }
        }

        /// <summary>
        /// Изменить некоторые свойства существующей группы
        /// </summary>
        /// <param name="group"></param>
        public void UpdateGroup(Group group)
        {
            group.ArgumentNotNull("group");
            Log.Debug("[GroupManagerAdapter] Trying to update group {0}", group.Name.Short);
            lock (_locker)
            {
                checkCurrentTransaction();
                _currentTransaction.Modify(group);
            }
        }

        /// <summary>
        /// Update camera list for the current group
        /// </summary>
        /// <param name="parent">Group</param>
        /// <param name="newCameraList">List of all cameras that should be binded to the current group in ID format</param>
        public void UpdateCameraRange(Group parent, garvito.ngp.BusinessLayer.ICamera[] newCameraList)
        {
            parent.ArgumentNotNull("parent");
            newCameraList.ArgumentNotNull("newCameraList");

            Log.Debug("[GroupManagerAdapter] Trying to update cameras set for the {0} group", parent.Name.Short);
            lock (_locker)
            {
                try
                {
                    // Current bindings come from the cache, so the diff is only as fresh as the
                    // last refresh.
                    var oldCameraList = _cache.GetCamerasFor(parent).Select(camera =>camera.Camera).ToArray();

                    //очищаем существующий список камер
                    oldCameraList.Except(newCameraList, new CameraNameEqualityComparer()).ForEach(deleted => 
                        deleted.Host.RemoveMembership(deleted, parent.Id));

                    //формируем новый список камер
                    newCameraList.Except(oldCameraList, new CameraNameEqualityComparer()).ForEach(added => added.Host.AddMembership(added, parent.Id));
                    // Cameras are compared by name, so only the difference is changed: old [A,B]
                    // and new [B,C] remove A, add C and leave B untouched.
                    Log.Debug("[GroupManagerAdapter] Set of cameras successfully updated for {0} group", parent.Name.Short);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "[GroupManagerAdapter.UpdateCameraRange] : Can not modify binding camera list.");
                    throw;
                }
            }
        }

        /// <summary>
        /// Remove group from configuration
        /// </summary>
        /// <param name="group">Group to remove</param>
        public void RemoveGroup(Group group)
        {
            group.ArgumentNotNull("group");

            // Reference comparison with the cached root; a different instance of the root group
            // would not be caught.
            var isDeletingRoot = group == GetRootGroup();
            Guard.LogAndAssert(!isDeletingRoot, "Root group can not be deleted");
            // Returns in case the assert lets execution continue, so the root is never removed.
            if (isDeletingRoot)
            {
                return;
            }

            Log.Debug("[GroupManagerAdapter] Trying to delete group");
            lock (_locker)
            {
                // Cameras are unbound through their hosts right away, outside the transaction; a
                // rollback restores only the group links.
                checkCurrentTransaction();

                //очищаем группу от камер
                _cache.GetCamerasFor(group).Select(camera => camera.Camera).ToList().ForEach(deleted =>
                    deleted.Host.RemoveMembership(deleted, group.Id));

                //очищаем группу от подгрупп
                _cache.GetGroupsFor(group).ToList().ForEach(deleted => _currentTransaction.Exclude(@group, deleted));

                // Subgroups are only excluded from this group, not removed, before the group
                // itself is removed.
                _currentTransaction.Remove(group);
            }
        }

        /// <summary>
        /// Begin new configuration transaction, transaction is required for configuration manipulating.
        /// </summary>
        /// <returns>
        /// Returns true if transaction has been opened successfully
        /// </returns>
        public bool BeginTransaction()
        {
            // Only one transaction may be open at a time; a second Begin fails and returns false.
            var isOperationSucceed = false;
            if (_currentTransaction == null)
            {
                _currentTransaction = _groupManager.Begin();
                Log.Info("[GroupManagerAdapter] : New transaction has been created.");
                
                isOperationSucceed = true;
            }
            else
            {
                Guard.LogAndFail("[GroupManagerAdapter] : Can not create new transaction, because current transaction is in active state(maybe wasn't committed properly)");
            }
            return isOperationSucceed;
        }

        /// <summary>
        /// Commit groups transaction - populate changes into the configuration
        /// </summary>
        /// <returns>
        /// Return true if transaction has been committed successfully
        /// </returns>
        public bool CommitTransaction()
        {
            var isOperationSucceed = false;
            if (_currentTransaction != null)
            {
                _currentTransaction.Commit();
                Log.Info("[GroupManagerAdapter] : Group transaction has been committed successfully");

                isOperationSucceed = true;
                // Disposed and cleared only after Commit returns; if Commit throws, the
                // transaction stays open for Rollback.
                _currentTransaction.Dispose();
                _currentTransaction = null;
            }
            else
            {
                Guard.LogAndFail("[GroupManagerAdapter] : Trying to commit empty transaction. Ensure that it was opened early.");
            }
            return isOperationSucceed;
        }

        /// <summary>
        /// Try to rollback all changes that was made into the configuration
        /// </summary>
        /// <returns>
        /// Returns true if rollback succeed
        /// </returns>
        public bool RollbackTransaction()
        {
            var isOperationSucceed = false;
            if (_currentTransaction != null)
            {
                // As with commit, the field is cleared only after a successful rollback so a new
                // transaction can begin.
                _currentTransaction.Rollback();
                Log.Info("[GroupManagerAdapter] : Group transaction has been rolled back successfully");
                
                isOperationSucceed = true;
                _currentTransaction.Dispose();
                _currentTransaction = null;
            }
            else
            {
                Guard.LogAndFail("[GroupManagerAdapter] : Trying to rollback empty transaction. Ensure that it was opened early.");
            }
            return isOperationSucceed;
        }
        #endregion
    }
}
