/*
 * Supplies the blip-specific parts of a paged asynchronous event search: it builds blip requests
 * and fetches blip events from the system events history manager, and adds no result filtering of
 * its own.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    public class BlipAsyncProcessor : BasePagingSupportAsyncProcessor<BlipQueryParams, IBlipRequest, BlipInfo>,
        IBlipAsyncProcessor
    {
        protected override IBlipRequest CreateRequest(Guid trackId, BlipQueryParams param, ICameraAdapter camera,
            TimeRange range)
        {
            return new BlipRequest(trackId, param, range, camera);
        }

        /// <summary>
        /// The range separator and cancellation token are passed through unchanged;
        /// ConfigureAwait(false) lets the continuation run without returning to the caller's
        /// synchronization context.
        /// </summary>
        protected override async Task<IEnumerable<BlipInfo>> RequestEvents(IBlipRequest request,
            TimeSpan rangeSeparator, CancellationToken token)
        {
            return await SystemEventsHistoryManager.RequestBlipEventsAsync(request, rangeSeparator, token)
                .ConfigureAwait(false);
        }
    }
}
