/*
 * Barcode variant of the paging processor. CreateRequest wraps the query parameters in a
 * BarcodeRequest, and RequestEvents fetches barcode detector events for its range from the system
 * events history manager. Queueing, concurrency, cancellation and the BatchCompleted event come
 * from BasePagingSupportAsyncProcessor and AbstractAsyncProcessor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    /// <summary>
    /// Barcode async processor.
    /// </summary>
    public class BarcodeAsyncProcessor : BasePagingSupportAsyncProcessor<BarcodeQueryParams, IBarcodeRequest, IDetectorSystemEvent>, IBarcodeAsyncProcessor
    {
        #region Methods
        /// <summary>
        /// Create barcode request.
        /// </summary>
        /// <param name="trackId">Track  id.</param>
        /// <param name="param">Param.</param>
        /// <param name="camera">Camera.</param>
        /// <param name="range">Range.</param>
        /// <returns>Request.</returns>
        protected override IBarcodeRequest CreateRequest(Guid trackId, BarcodeQueryParams param, ICameraAdapter camera, TimeRange range)
        {
            // Query in the base class passes this object straight to AddRequest, which assigns its
            // trace id, dedupes it, and uses its Range span to file it as small or large.
            return new BarcodeRequest(trackId, param, range, camera);
        }

        /// <summary>
        /// Request events.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="rangeSeparator">Range separator.</param>
        /// <param name="token">Token.</param>
        /// <returns>Task.</returns>
        protected override async Task<IEnumerable<IDetectorSystemEvent>> RequestEvents(IBarcodeRequest request, TimeSpan rangeSeparator,
            CancellationToken token)
        {
            // SendRequestAsync calls this with the separator from GetDefaultTimeRangeSeparator and
            // the request's own token, so cancelling the request cancels this query. Exceptions
            // are logged there, and a non-empty result is raised as BatchCompleted.
            return await SystemEventsHistoryManager.RequestBarcodeEventsAsync(request, rangeSeparator, token)
                .ConfigureAwait(false);
        }
        #endregion
    }
}
