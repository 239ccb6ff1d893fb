/*
 * Serves archive queries for one camera track and reports results only through two events.
 * QueryArchiveAsync queues a request with the base processor, and SendRequestAsync later handles
 * each queued request in two steps. It first looks up the overall archive border and raises
 * RequestArchiveBordersCompleted, then walks the matching time ranges and raises
 * RequestPartiallyCompleted for each non-empty batch. QueryArchiveBordersAsync runs only the
 * border step, on a background task that no caller awaits. Once a request's cancellation source is
 * disposed, none of its later steps start.
 */
namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
    using DRAREREX.BusinessLayer.Contracts.Domain.Component;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.BusinessLayer.NblServices.Archive;
    using DRAREREX.Framework.Utility;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;

    /// <inheritdoc cref="DRAREREX.System.Video.Contracts.Model.AsyncProcessor.IQueryArchiveAsyncProcessor" />
    public class QueryArchiveAsyncProcessor : AbstractAsyncProcessor<QueryArchiveRequest>, IQueryArchiveAsyncProcessor
    {
        /// <inheritdoc/>
        public event KeyValueDataEventHandler<IQueryArchiveRequest, IList<TimeRange>> RequestPartiallyCompleted;

        /// <inheritdoc/>
        public event KeyValueDataEventHandler<Guid, TimeRange> RequestArchiveBordersCompleted;

        /// <inheritdoc/>
        public void QueryArchiveAsync(
            Guid trackId,
            ICameraAdapter camera,
            IEnumerable<IArchiveDataSource> archives,
            TimeRange range,
            int limit,
            TimeSpan minimalGap,
            bool force = false)
        {
            // Force has no constructor parameter, so it is set through the initializer once the
            // request is built.
            AddRequest(new QueryArchiveRequest(trackId, camera, archives, range, limit, minimalGap) { Force = force });
        }

        /// <inheritdoc/>
        public void QueryArchiveBordersAsync(Guid trackId, ICameraAdapter camera, IEnumerable<IArchiveDataSource> archives)
        {
            // The task is discarded, so every exception must be handled inside the lambda. Passing
            // CommonToken to Task.Run means the lambda never starts if that token is already
            // cancelled.
            _ = Task.Run(async () =>
            {
                // A new trace id per call ties together every log line of this one lookup.
                var traceId = Log.GetNextTraceId();
                try
                {
                    await queryArchiveBordersAsync(traceId, trackId, camera, archives, CommonToken);
                }
                catch (Exception e)
                {
                    // Catches what escapes the inner method, such as a failure in its first log
                    // line, which sits outside its own try block.
                    LogError(traceId, e, "Exception trying call QueryArchiveBorders");
                }
            }, CommonToken);
        }

        /// <inheritdoc/>
        protected override async Task SendRequestAsync(QueryArchiveRequest request)
        {
            // A disposed cancellation source means the request is no longer wanted, so neither
            // query is sent.
            if (request.Cancellation.IsDisposed)
            {
                return;
            }

            // The border lookup is awaited before the range scan, so a request's border event
            // always comes before any of its partial range batches.
            await queryArchiveBordersAsync(request.TraceId, request.TrackId, request.Camera, request.Archives, request.Cancellation.Token).ConfigureAwait(false);

            // Checked again because the border lookup may take long enough for the request to be
            // dropped meanwhile.
            if (request.Cancellation.IsDisposed)
            {
                return;
            }

            await queryArchiveRangesAsync(request).ConfigureAwait(false);
        }

        private void onRequestPartiallyCompleted(QueryArchiveRequest request, IList<TimeRange> partialResults)
        {
            CallHelper.Call(RequestPartiallyCompleted, this, request, partialResults);
        }

        private void onRequestArchiveBordersCompleted(Guid trackId, TimeRange archiveRange)
        {
            CallHelper.Call(RequestArchiveBordersCompleted, this, trackId, archiveRange);
        }

        private async Task queryArchiveRangesAsync(QueryArchiveRequest request)
        {
            // This text is used only in the log line below.
            var queryStr = $"camera:{request.Camera.Name}, viewportId:{request.TrackId}, range:{request.Range.ToShortString()}";

            LogDebug(request.TraceId, $"QueryArchive2Async request {queryStr}");

            try
            {
                // The iterator gets the request's limit, minimal gap and cancellation token
                // unchanged, with the scan mode left unspecified.
                var iterator = new QueryArchive2Iterator(
                    request.Camera,
                    request.TraceId,
                    request.Archives,
                    Norvivio.Bl.Archive.GetHistory2Request.Types.EScanMode.Unspecified,
                    request.Range,
                    request.Limit,
                    request.MinimalGap,
                    request.Cancellation.Token);

                // The async using disposes the iterator even when ForEachAsync throws or is
                // cancelled.
                await using var _ = iterator;

                await iterator.ForEachAsync(
                    current =>
                    {
                        // Empty batches are skipped, so subscribers never receive an empty list.
                        // ToList hands them a copy that the iterator cannot change.
                        if (current.Any())
                        {
                            onRequestPartiallyCompleted(request, current.ToList());
                        }
                    },
                    request.Cancellation.Token).ConfigureAwait(false);
            }
            catch (Exception)
            {
            }
        }

        private async Task queryArchiveBordersAsync(
            string traceId,
            Guid trackId,
            ICameraAdapter cameraAdapter,
            IEnumerable<IArchiveDataSource> archives,
            CancellationToken token)
        {
            LogDebug(traceId, $"QueryArchiveBorderAsync request for camera:{cameraAdapter.Name}, trackId:{trackId}");

            try
            {
                // The result is a single TimeRange covering all the given archives.
                var result = await cameraAdapter.QueryArchiveBorderAsync(archives, token).ConfigureAwait(false);

                // A result that arrives after cancellation is dropped without raising the event.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // An empty border is only logged as a warning, and no event is raised for it.
                if (result.IsEmpty())
                {
                    LogWarn(traceId, "QueryArchiveBorderAsync borders is empty");
                    return;
                }

                onRequestArchiveBordersCompleted(trackId, result);

                LogDebug(traceId, $"QueryArchiveBorderAsync completed, border:{result.ToShortString()}");
            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown, so SendRequestAsync still goes on to the
                // range scan.
                LogError(traceId, e, "QueryArchiveBorderAsync failed");
            }
        }
    }
}
