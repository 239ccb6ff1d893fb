/*
 * Face variant of the paging processor. It builds a FaceRequest from FaceQueryParams and fetches
 * FaceDetectedInfo results for the request's range from the system events history manager. The
 * inherited base classes handle queueing, deduplication, concurrency limits, cancellation and
 * delivery of each non-empty result through BatchCompleted.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    /// <summary>
    /// Face async processor.
    /// </summary>
    public class FaceAsyncProcessor : BasePagingSupportAsyncProcessor<FaceQueryParams, IFaceRequest, FaceDetectedInfo>, IFaceAsyncProcessor
    {
        #region Methods
        /// <summary>
        /// Create face request.
        /// </summary>
        /// <param name="trackId">Track  id.</param>
        /// <param name="param">Param.</param>
        /// <param name="camera">Camera.</param>
        /// <param name="range">Range.</param>
        /// <returns>Request.</returns>
        protected override IFaceRequest CreateRequest(Guid trackId, FaceQueryParams param, ICameraAdapter camera, TimeRange range)
        {
            // The same request type is built by FaceContactAsyncProcessor; the two processors
            // differ only in the history query they run.
            return new FaceRequest(trackId, param, range, camera);
        }

        /// <summary>
        /// Request events.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="rangeSeparator">Range separator.</param>
        /// <param name="token">Token.</param>
        /// <returns>Task.</returns>
        protected override async Task<IEnumerable<FaceDetectedInfo>> RequestEvents(IFaceRequest request, TimeSpan rangeSeparator,
            CancellationToken token)
        {
            // The token belongs to this request, so disposing its Cancellation ends the query.
            // Failures are caught and logged by the inherited SendRequestAsync.
            return await SystemEventsHistoryManager.RequestFaceEventsAsync(request, rangeSeparator, token)
                .ConfigureAwait(false);
        }
        #endregion
    }
}
