/*
 * Runs face-contact queries through the paging processor. It takes the same FaceQueryParams and
 * FaceRequest as FaceAsyncProcessor, but RequestEvents calls RequestFaceContactEventsAsync and
 * yields IDetectorSystemEvent items. The inherited code queues each request, runs it with the
 * configured range separator, and raises BatchCompleted with any non-empty result.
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
    /// FaceContactAsyncProcessor class.
    /// </summary>
    public class FaceContactAsyncProcessor : BasePagingSupportAsyncProcessor<FaceQueryParams, IFaceRequest, IDetectorSystemEvent>, IFaceContactAsyncProcessor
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
            // AddRequest takes this object directly from Query and registers it under a new trace
            // id.
            return new FaceRequest(trackId, param, range, camera);
        }

        /// <summary>
        /// Request events.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="rangeSeparator">Range separator.</param>
        /// <param name="token">Token.</param>
        /// <returns>Task.</returns>
        protected override async Task<IEnumerable<IDetectorSystemEvent>> RequestEvents(IFaceRequest request, TimeSpan rangeSeparator,
            CancellationToken token)
        {
            // The separator comes from configuration (60 minutes by default), and the token is
            // this request's own. Any exception is logged by SendRequestAsync rather than
            // rethrown.
            return await SystemEventsHistoryManager.RequestFaceContactEventsAsync(request, rangeSeparator, token)
                .ConfigureAwait(false);
        }
        #endregion
    }
}
