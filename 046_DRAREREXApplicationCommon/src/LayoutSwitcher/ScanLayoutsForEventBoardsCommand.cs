/*
 * Scans a set of layouts for event and message boards whose open-layout flag is set. Each board's
 * query strings are turned into event filters through the filter builder. For every layout this
 * yields a map from filter to board type. Only layouts with at least one filter are kept, and the
 * whole result is raised once through LayoutBoardFiltersGot on the UI thread. ExecuteAsync simply
 * runs the synchronous Execute and returns a completed task.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.BaseUtils;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    /// <summary>
    /// Command retrieves filers for event boards that are located on the layouts.
    /// </summary>
    public class ScanLayoutsForEventBoardsCommand : ICommand
    {
        #region Fields
        private readonly IEnumerable<ILayout> _layouts;
        private readonly EventFilterBuilder _eventFilterBuilder;
        #endregion

        #region Public properties
        /// <summary>
        /// Occurs when board parameters for layout are retrieved.
        /// </summary>
        public event DataEventHandler<IDictionary<ILayout, IDictionary<IEventFilter, BoardType>>> LayoutBoardFiltersGot;
        #endregion

        #region Ctor
        public ScanLayoutsForEventBoardsCommand(IEnumerable<ILayout> layouts, EventFilterBuilder eventFilterBuilder)
        {
            _layouts = Guard.ArgumentNotNull(layouts, "layouts");
            _eventFilterBuilder = Guard.ArgumentNotNull(eventFilterBuilder, "eventFilterBuilder");
        }
        #endregion

        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        #region ICommand Members
        /// <summary>
        /// Executes the command.
        /// </summary>
        public void Execute()
        {
            // The result maps each layout to its own filter-to-board-type dictionary.
            IDictionary<ILayout, IDictionary<IEventFilter, BoardType>> results = new Dictionary<ILayout, IDictionary<IEventFilter, BoardType>>();

            foreach (ILayout layout in _layouts)
            {
                IDictionary<IEventFilter, BoardType> eventsBoard = new Dictionary<IEventFilter, BoardType>();
                
                // Event cells are processed before message cells. Because later writes overwrite
                // earlier ones, a filter produced by both kinds of board ends up mapped to
                // BoardType.Message.
                foreach (ICell cell in layout.Cells.Where(cell => cell.BoardSettings != null && cell.BoardSettings.BoardParams != null && cell.BoardSettings.BoardParams.BoardType == BoardType.Event))
                {
                    // A cell typed Event whose parameters do not implement IEventBoardParams is
                    // skipped by the null check.
                    var eventParams = cell.BoardSettings.BoardParams as IEventBoardParams;

                    if (eventParams != null && eventParams.OpenLayoutFlag)
                    {
                        getBoardFilters(eventParams.EventQueries.Select(query => query.QueryString).ToList(), eventParams.BoardType, eventsBoard);
                    }
                }

                foreach (ICell cell in layout.Cells.Where(cell => cell.BoardSettings != null && cell.BoardSettings.BoardParams != null && cell.BoardSettings.BoardParams.BoardType == BoardType.Message))
                {
                    var messageParams = cell.BoardSettings.BoardParams as IMessageBoardParams;

                    if (messageParams != null && messageParams.OpenLayoutFlag)
                    {
                        getBoardFilters(messageParams.EventQueries.Select(query => query.QueryString).ToList(), messageParams.BoardType, eventsBoard);
                    }
                }

                // Layouts without any qualifying board are left out, so the result is empty when
                // no layout matches.
                if (eventsBoard.Count > 0)
                {
                    results[layout] = eventsBoard;
                }
            }

            onLayoutFiltersGot(results);
        }

        private void getBoardFilters(IList<string> selectedFilters, BoardType boardType, IDictionary<IEventFilter, BoardType> boardEvents)
        {
            var filters = _eventFilterBuilder.GetEventFiltersFor(selectedFilters);

            foreach (var eventFilter in filters)
            {
                // The indexer overwrites rather than throwing, so duplicate filters from several
                // boards keep the type of the last board processed.
                boardEvents[eventFilter] = boardType;
            }
        }

        private void onLayoutFiltersGot(IDictionary<ILayout, IDictionary<IEventFilter, BoardType>> results)
        {
            // The delegate is copied to a local so that an unsubscribe between the null check and
            // the call cannot null it.
            DataEventHandler<IDictionary<ILayout, IDictionary<IEventFilter, BoardType>>> layoutFiltersGot = LayoutBoardFiltersGot;

            if (layoutFiltersGot != null)
            {
                ISynchronizeInvoke synchronizeInvoke = DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>();
                // If marshalling was needed, this call re-enters on the UI thread and this
                // invocation returns; with no subscribers no marshalling happens at all.
                if (synchronizeInvoke.SyncMarshalToUIThreadIfRequired(onLayoutFiltersGot, results))
                    return;

                layoutFiltersGot(this, new DataEventArgs<IDictionary<ILayout, IDictionary<IEventFilter, BoardType>>>(results));
            }
        }
        #endregion
    }

}
