/*
 * Scans layouts for status-board cells and builds a case-insensitive map from each server those
 * boards list to the layouts that should open for it. Execute runs synchronously, and ExecuteAsync
 * only calls it and returns a completed task. The result is delivered by raising LayoutServersGot
 * through the synchronous UI-thread marshalling helper of ISynchronizeInvoke.
 */
namespace DRAREREX.Application.Common.LayoutSwitcher
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Contracts;
    using DRAREREX.Framework.Utility.DependencyInjector;

    public class ScanLayoutsForStatusBoardsCommand : ICommand
    {
        private readonly IEnumerable<ILayout> layouts;

        public ScanLayoutsForStatusBoardsCommand(IEnumerable<ILayout> layouts)
        {
            this.layouts = Guard.ArgumentNotNull(layouts, "layouts");
        }

        public event DataEventHandler<IDictionary<string, IList<ILayout>>> LayoutServersGot;

        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            var results = new Dictionary<string, IList<ILayout>>(StringComparer.InvariantCultureIgnoreCase);

            foreach (var layout in this.layouts)
            {
                var layoutServers = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);

                // Only cells whose board type is StatusBoard and whose params implement
                // IStatusBoardParams add servers; all other cells are skipped.
                foreach (var cell in layout.Cells.Where(cell => cell.BoardSettings != null && cell.BoardSettings.BoardParams != null && cell.BoardSettings.BoardParams.BoardType == BoardType.StatusBoard))
                {
                    var statusBoardParams = cell.BoardSettings.BoardParams as IStatusBoardParams;

                    if (statusBoardParams != null)
                    {
                        this.getBoardServers(statusBoardParams.SelectedServerList, layoutServers, statusBoardParams.OpenLayoutFlag);
                    }
                }

                // A server becomes a key even if no board set the open flag for it, and its list
                // then stays empty. Example: layout A lists S1 with the flag off and s1 and S2
                // with it on, so S1 and S2 both map to A. Layout B, listing only S3 with the flag
                // off, adds the key S3 with an empty list.
                if (layoutServers.Count > 0)
                {
                    foreach (var pair in layoutServers)
                    {
                        IList<ILayout> layoutCollection;
                        if (!results.TryGetValue(pair.Key, out layoutCollection))
                        {
                            layoutCollection = new List<ILayout>();
                            results[pair.Key] = layoutCollection;
                        }

                        if (pair.Value)
                        {
                            layoutCollection.Add(layout);
                        }
                    }
                }
            }

            this.onLayoutServersGot(results);
        }

        private void getBoardServers(IEnumerable<string> servers, IDictionary<string, bool> layoutServers, bool openLayoutFlag)
        {
            // Flags for the same server across boards in one layout are ORed, so one board with
            // the open flag is enough for the layout to be added.
            foreach (var server in servers)
            {
                bool existingOpenFlag;
                if (layoutServers.TryGetValue(server, out existingOpenFlag))
                {
                    layoutServers[server] = existingOpenFlag | openLayoutFlag;
                }
                else
                {
                    layoutServers[server] = openLayoutFlag;
                }
            }
        }

        private void onLayoutServersGot(IDictionary<string, IList<ILayout>> results)
        {
            ServiceLocator.GetInstance<ISynchronizeInvoke>().SyncMarshalToUIThreadIfRequired(() => CallHelper.Call(this.LayoutServersGot, this, results));
        }
    }
}
