/*
 * Declares a disposable event processor that manages event filters and queries event history.
 * Callers look up filters by query, register them and later unregister them. History requests are
 * asynchronous, take a cancellation token and a time range, and can take an optional separator
 * interval that defaults to null. It also stores a history start time per set of board parameters,
 * which is read back through a Try pattern.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters
{
    public interface IEventProcessor : IDisposable
    {
        bool IsFiltersLoaded { get; }

        IEventFilter AnyFilter { get; }
        /// <summary>
        /// Results are grouped by device filter group, and each group carries its own list of
        /// filters.
        /// </summary>
        IEnumerable<KeyValuePair<DeviceFiltersGroup, IList<IEventFilter>>> SearchEventFilters(EventFilterQuery query);

        event EventHandler AvailableFilterCollectionChanged;
        event DataEventHandler<ISystemEvent> NewErrorMessageReceived;
        Task<IEnumerable<ISystemEvent>> QueryHistoryAsync(
            CancellationToken token,
            TimeRange rangeToRequest,
            IEnumerable<IEventFilter> filters,
            TimeSpan? rangeSeparator = null);

        IEnumerable<IEventFilter> GetEventFilters(IEnumerable<EventFilterQuery> filterQueries);
        /// <summary>
        /// Returns a list instead of echoing the input sequence. UnregisterEventFilters is its
        /// counterpart.
        /// </summary>
        List<IEventFilter> RegisterEventFilters(IEnumerable<IEventFilter> filters);
        void UnregisterEventFilters(IEnumerable<IEventFilter> filters);
        /// <summary>
        /// Follows the Try pattern: the boolean reports whether a history start exists for these
        /// board parameters.
        /// </summary>
        bool TryGetHistoryBegin(IEventBoardParams eventBoardParams, out DateTime historyBegin);
        void UpdateHistoryBegin(IEventBoardParams eventBoardParams, DateTime historyBegin);
    }
}
