using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    /// <summary>
    /// Base paging support async processor.
    /// </summary>
    /// <typeparam name="TQueryParam">Query param.</typeparam>
    /// <typeparam name="TRequest">Request.</typeparam>
    /// <typeparam name="TSystemEvent">System event.</typeparam>
    public abstract class BasePagingSupportAsyncProcessor<TQueryParam, TRequest, TSystemEvent>
        : AbstractAsyncProcessor<TRequest>, IPagingSupportAsyncProcessor<TQueryParam, TRequest, TSystemEvent>
        where TQueryParam : IQueryParam<TQueryParam>
        where TRequest : class, ITrackRequest
    {
        #region Public methods
        /// <summary>
        /// Query request.
        /// </summary>
        /// <param name="trackId">Track id.</param>
        /// <param name="query">Query param.</param>
        /// <param name="camera">Camera.</param>
        /// <param name="range">Range.</param>
        public void Query(Guid trackId, TQueryParam query, ICameraAdapter camera, TimeRange range)
        {
            // Every query goes through AddRequest, so duplicate or covered ranges for the same
            // track are dropped unless Force is set.
            AddRequest(CreateRequest(trackId, query, camera, range));
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Create request.
        /// </summary>
        /// <param name="trackId">Track id.</param>
        /// <param name="param">Param.</param>
        /// <param name="camera">Camera.</param>
        /// <param name="range">Range.</param>
        /// <returns>Request.</returns>
        protected abstract TRequest CreateRequest(Guid trackId, TQueryParam param, ICameraAdapter camera, TimeRange range);

        /// <summary>
        /// Request events.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="rangeSeparator">Range separator.</param>
        /// <param name="token">Token.</param>
        /// <returns>Task.</returns>
        protected abstract Task<IEnumerable<TSystemEvent>> RequestEvents(TRequest request, TimeSpan rangeSeparator,
            CancellationToken token);

        /// <summary>
        /// Send request.
        /// </summary>
        /// <param name="request">Request.</param>
        protected override async Task SendRequestAsync(TRequest request)
        {
            // The request may have been cancelled between scheduling and this call.
            if (request.Cancellation.IsDisposed)
                return;

            try
            {
                // The separator is read from configuration on every request, so a settings change
                // applies to the next request.
                var data = await RequestEvents(request, GetDefaultTimeRangeSeparator(), request.Cancellation.Token)
                    .ConfigureAwait(false);
                
                // Results arriving after cancellation are discarded and no batch is reported.
                if (request.Cancellation.IsDisposed)
                    return;

                // Materialised once so the sequence is not enumerated twice. Empty results raise
                // no batch event.
                var results = data.ToArray();

                if (results.Any())
                {
                    ObtainAndProcessResults(request, request.Range, results);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged here and not rethrown, so ExecuteCancellableAction sees
                // success and the request reports Completed.
                LogError(request.TraceId, ex, "Error processing request");
            }

        }

        /// <summary>
        /// Obtains and process results.
        /// </summary>
        /// <param name="request">Request</param>
        /// <param name="range">The range.</param>
        /// <param name="data">The results.</param>
        protected virtual void ObtainAndProcessResults(TRequest request, TimeRange range, TSystemEvent[] data)
        {
            // Subclasses may override to split or filter results, and must call the base method to
            // raise BatchCompleted.
            LogDebug(request.TraceId,
                $"Received results: range - {range.ToShortString()}, count - {data.Length}");

            onRequestPartiallyCompleted(request, data);
        }

        /// <summary>
        /// Executes on request partially completed.
        /// </summary>
        /// <param name="request">The track request.</param>
        /// <param name="data">The temp data.</param>
        private void onRequestPartiallyCompleted(TRequest request, TSystemEvent[] data)
        {
            // The first tuple element carries the request itself despite its name, trackId.
            CallHelper.Call(BatchCompleted, this, (trackId: request, requestResults: data));
        }
        #endregion

        /// <summary>
        /// Occurs when [batch completed].
        /// </summary>
        public event DataEventHandler<(TRequest, TSystemEvent[])> BatchCompleted;
    }
}
