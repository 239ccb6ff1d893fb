using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
    /// <summary>
    /// Queues history requests for system events to the servers and hands back the events found.
    /// </summary>
    public interface ISystemEventsHistoryManager
    {
        /// <summary>
        /// Events of one domain between begin and end that match any of the filters.
        /// </summary>
        Task<IEnumerable<ISystemEvent>> RequestEventsAsync(IRootContainer root, DateTime begin, DateTime end, SearchFilterArray filters, CancellationToken token);

        /// <summary>
        /// Cancels the requests that wait in the queue.
        /// </summary>
        void CancelQueuedRequests();
    }
}
