using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer.Global;

namespace DRAREREX.BusinessLayer.Model.Folder
{
    /// <summary>
    /// Command, that provides group's cache updating.
    /// </summary>
    public class CacheUpdateCommand : ICommand
    {
        /// <summary>
        /// Manager for updating the groups in cache.
        /// </summary>
        private readonly IGroupsManager _groupManager;

        /// <summary>
        /// Indicates whether we should proceed with syncronization to GUI thread or not.
        /// </summary>
        private readonly bool _syncWithGuiThread;

        /// <summary>
        /// Occurs when command is complete.
        /// </summary>
        public event DataEventHandler<List<GroupCachedEntity>> CommandComplete;

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheUpdateCommand"/> class.
        /// </summary>
        /// <param name="groupManager">The group manager.</param>
        /// <param name="syncWithGUIThread">if set to <c>true</c> [sync with GUI thread].</param>
        public CacheUpdateCommand(IGroupsManager groupManager, bool syncWithGUIThread)
        {
            // The flag is kept for the completion step, which decides there whether to marshal the
            // event raise onto the UI thread.
            _groupManager = groupManager;
            _syncWithGuiThread = syncWithGUIThread;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            Log.Debug("[CacheUpdateCommand]: Command execution started.");

            try
            {
                // cacheRefresh catches its own exceptions, so a failed refresh still raises
                // CommandComplete, with an empty or partial list.
                List<GroupCachedEntity> resultData = cacheRefresh();

                Log.Debug("[CacheUpdateCommand] - Execute : Command is almost complete. Trying to raise completed event.");
                onCommandComplete(resultData);
                Log.Debug("[CacheUpdateCommand] - Execute : Event raised successfully. Command execution complete.");
            }
            catch (Exception exception)
            {
                // Errors are only logged, never rethrown, so a caller learns of a failure only
                // when CommandComplete is not raised.
                Log.Debug(exception, "[CacheUpdateCommand] - Execute : An error occurred in attempt to execute command.");
            }
        }

        /// <summary>
        /// Updates the cache. Note: Root group isn't added to return list
        /// </summary>
        /// <returns>All available groups.</returns>
        private List<GroupCachedEntity> cacheRefresh()
        {
            List<GroupCachedEntity> resultList = new List<GroupCachedEntity>();
            try
            {
                Log.Debug("[CacheUpdateCommand] - cacheRefresh : trying to make snapshot for groups processing");
                using (ISnapshot<Group> shshot = _groupManager.MakeSnapshot())
                {
                    // get root group object
                    IEnumerable<Group> groups = shshot.Get(0);
                    // Only the first group returned for id 0 is used as the root; if there is
                    // none, the guard throws and the outer catch returns an empty list.
                    Group rootGroup = groups.FirstOrDefault();
                    DRAREREX.Framework.BaseUtils.Guard.ArgumentNotNull(rootGroup, "group in [CacheUpdateCommand] - cacheRefresh");
                    GroupCachedEntity rootGroupCache = new GroupCachedEntity(rootGroup);
                    // Descendants are appended to resultList during this call, in depth-first
                    // order, with each child added after its own subgroups.
                    rootGroupCache.Groups.AddRange(getGroupsRecursively(shshot, resultList, rootGroupCache));

                    // The root goes in at index 0 after the walk, so the list always starts with
                    // the root whenever the build succeeds, even though the summary says
                    // otherwise.
                    resultList.Insert(0, rootGroupCache);
                }

                Log.Debug("[CacheUpdateCommand] - cacheRefresh : group cache has been built successfully");
            }
            catch (Exception exception)
            {
                Log.Debug(exception, "[CacheUpdateCommand]: Exception occurs in method GetRootGroup");
            }

            return resultList;
        }

        /// <summary>
        /// Recursively gets all groups and subgroups.
        /// </summary>
        /// <param name="snapshot">The snapshot.</param>
        /// <param name="list">The group list.</param>
        /// <param name="parent">The parent.</param>
        /// <remarks>
        /// ! Note that recursion is here for more readable code. Consider rewrite in non-recursive
        /// way if it will hurt performance or something.
        /// </remarks>
        /// <returns>collection of GroupCachedEntity (with pre-filled cameras attached)</returns>
        private IEnumerable<GroupCachedEntity> getGroupsRecursively(ISnapshot<Group> snapshot, List<GroupCachedEntity> list, GroupCachedEntity parent)
        {
            var entities = new List<GroupCachedEntity>();
            // Children are sorted by short name, so sibling order in the cache is stable. A child
            // with a null Name would throw here, outside the try block.
            IEnumerable<Group> children = snapshot.Children(parent.Group).OrderBy(item => item.Name.Short);
            try
            {
                // get objects for current group
                // get all subgroups for current group
                foreach (var child in children)
                {
                    var groupWithItsSubgroups = new GroupCachedEntity(child) { Parent = parent };
                    // Cameras are filled only for child groups; the root entity in cacheRefresh
                    // gets no cameras attached.
                    groupWithItsSubgroups.Cameras.AddRange(_groupManager.Objects(child));
                    groupWithItsSubgroups.Groups.AddRange(getGroupsRecursively(snapshot, list, groupWithItsSubgroups));
                    entities.Add(groupWithItsSubgroups);
                    // Each entity is added both to its parent's list and to the shared flat list;
                    // an exception partway through leaves the siblings gathered so far in both
                    // lists.
                    list.Add(groupWithItsSubgroups);
                }
            }
            catch (Exception exception)
            {
                Log.Debug(exception, "[CacheUpdateCommand]: An error occurred in attempt to get children for group : {0}({1})", parent.Group.Name, parent.Group.Id);
            }

            return entities;
        }

        /// <summary>
        /// Handles the completed actions.
        /// </summary>
        /// <param name="resultData">Command execution result.</param>
        private void onCommandComplete(List<GroupCachedEntity> resultData)
        {
            if (_syncWithGuiThread)
            {
                var ssi = ServiceLocator.GetInstance<ISynchronizeInvoke>();
                // If marshalling is needed, this same method runs again on the UI thread and
                // raises the event there, so this call returns early to avoid raising it twice.
                if (ssi.SyncMarshalToUIThreadIfRequired(onCommandComplete, resultData))
                    return;
            }

            // The handler is copied to a local first, so an unsubscribe from another thread
            // between the check and the call cannot cause a null reference.
            DataEventHandler<List<GroupCachedEntity>> handler = CommandComplete;
            if (handler != null)
            {
                handler(this, new DataEventArgs<List<GroupCachedEntity>>(resultData));
            }
        }
    }
}
