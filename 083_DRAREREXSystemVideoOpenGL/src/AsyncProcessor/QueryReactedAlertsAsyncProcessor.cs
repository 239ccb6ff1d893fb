/*
 * Handles queued reacted-alert requests. It widens the request range by the configured alert
 * pending time, queries the camera zone's alerts and the bookmarks for the camera, and filters
 * both by the query text. The results are raised in portions of at most MAX_PORTION_SIZE through
 * RequestAlertPartiallyCompleted and RequestCommentPartiallyCompleted. A query of "*" turns off
 * text matching; in its place, only alerts with a non-empty user comment are kept. After each
 * await, a disposed cancellation source ends the request before any further event.
 */
namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using Norvivio.Bl.Bookmarks;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
    using DRAREREX.BusinessLayer.Contracts.Domain.Component;
    using DRAREREX.Framework.BaseUtils.Extensions;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;

    /// <inheritdoc cref="DRAREREX.System.Video.Contracts.Model.AsyncProcessor.IQueryReactedAlertsAsyncProcessor" />
    public class QueryReactedAlertsAsyncProcessor : AbstractAsyncProcessor<QueryReactedAlertsRequest>, IQueryReactedAlertsAsyncProcessor
    {
        /// <summary>
        /// Upper bound on the number of items in one alert or bookmark event.
        /// </summary>
        private const int MAX_PORTION_SIZE = 200;

        /// <inheritdoc/>
        public event KeyValueDataEventHandler<IQueryReactedAlertsRequest, IEnumerable<IAlert>> RequestAlertPartiallyCompleted;

        /// <inheritdoc/>
        public event KeyValueDataEventHandler<IQueryReactedAlertsRequest, IEnumerable<Bookmark>> RequestCommentPartiallyCompleted;

        /// <inheritdoc/>
        public void QueryAlertsAsync(Guid trackId, ICameraAdapter cameraAdapter, TimeRange range, string query, bool force = false)
        {
            // Force has no constructor parameter, so it is set through the initializer.
            AddRequest(new QueryReactedAlertsRequest(trackId, cameraAdapter, range, query) { Force = force });
        }

        /// <inheritdoc/>
        protected override async Task SendRequestAsync(QueryReactedAlertsRequest request)
        {
            if (request.Cancellation.IsDisposed)
            {
                return;
            }

            // The setting is read again for every request, so a changed configuration applies to
            // the next request.
            int alertPendingMaxTimeInSecons = ServiceLocator
                .GetInstance<IBusinessLayerProvider>()
                .MainConfigurationManager
                .AlertTimeoutSettings
                .AlertPendingMaxTimeInSeconds;
            var range = request.Range;
            // The MinValue and MaxValue ends are left as they are, because shifting them would
            // throw ArgumentOutOfRangeException. With 60 seconds, a 10:00–11:00 range becomes
            // 09:59–11:01.
            range.Begin = range.Begin == DateTime.MinValue ? DateTime.MinValue : range.Begin.AddSeconds(-alertPendingMaxTimeInSecons);
            range.End = range.End == DateTime.MaxValue ? DateTime.MaxValue : range.End.AddSeconds(alertPendingMaxTimeInSecons);
            // A null query becomes empty. "*" is cleared so that it matches everything here; its
            // comment-only rule is applied later in obtainAndProcessAlertResults.
            string filterMessage = request.Query?.Trim() ?? string.Empty;
            if (filterMessage == "*")
            {
                filterMessage = string.Empty;
            }

            var alerts = new List<IAlert>();
            await ExecuteCancellableAction(
                request,
                "QueryAlertsAsync",
                async () =>
                {
                    // Alerts are queried over the widened range. The exact overlap with the
                    // request range is checked later.
                    var result = await request.Camera.Zone.QueryAlertsAsync(range, request.Cancellation.Token).ConfigureAwait(false);
                    if (!filterMessage.IsNullOrEmpty())
                    {
                        // Case-insensitive substring match on the alert's user comment.
                        result = result.Where(ev => ev.UserComment.ContainsIgnoreCase(filterMessage)).ToArray();
                    }

                    alerts.AddRange(result);
                },
                () => { }).ConfigureAwait(false);

            if (request.Cancellation.IsDisposed)
            {
                return;
            }

            // Bookmarks are matched by camera name and message text, and are listed over
            // request.Range rather than the widened range.
            var bookmarkFilter = new Filter { CameraAccessPoints = { request.Camera.Name }, Message = filterMessage };

            var comments =
                await request.Camera.Root.BookmarkService.ListBookmarksAsync(
                    bookmarkFilter,
                    request.Range,
                    request.Cancellation.Token).ConfigureAwait(false);

            if (request.Cancellation.IsDisposed)
            {
                return;
            }

            // Alerts are always passed on, but bookmarks only when at least one was returned.
            obtainAndProcessAlertResults(request, alerts);

            if (comments.Length > 0)
            {
                obtainAndProcessCommentResults(request, comments);
            }
        }

        private void obtainAndProcessAlertResults(QueryReactedAlertsRequest request, IEnumerable<IAlert> results)
        {
            TimeRange reqRange = request.Range;
            // Keeps alerts whose raised-to-classified span overlaps the request range. For
            // 10:00–11:00, an alert raised at 09:58 and classified at 10:01 is kept, while one
            // raised at 11:05 is dropped.
            var filteredResults = results.Where(r => reqRange.End >= r.RaisedAt && reqRange.Begin <= r.ClassifiedAt);

            // Counted before the "*" narrowing, so if that narrowing removes every alert, no alert
            // event is raised at all.
            int totalCount = filteredResults.Count();

            LogDebug(request.TraceId, "Receiving Zone.QueryReactedAlerts results");

            if ((request.Query?.Trim() ?? string.Empty) == "*")
            {
                filteredResults = filteredResults.Where(a => !a.UserComment.IsNullOrEmpty());
            }

            try
            {
                if (totalCount == 0)
                {
                    onRequestAlertPartiallyCompleted(request, Enumerable.Empty<IAlert>());
                }
                else
                {
                    // A lazy query: each pass re-evaluates the filters through the chained Skip
                    // calls. With 450 matches, the portions are 200, 200 and 50.
                    IEnumerable<IAlert> portionResults = filteredResults.Take(MAX_PORTION_SIZE);
                    while (portionResults.Any())
                    {
                        if (request.Cancellation.IsDisposed)
                        {
                            return;
                        }

                        // Logs the size of this portion, not the total.
                        LogDebug(request.TraceId, $"Send result portion. Total count - {portionResults.Count()}");
                        onRequestAlertPartiallyCompleted(request, portionResults);

                        filteredResults = filteredResults.Skip(MAX_PORTION_SIZE);
                        portionResults = filteredResults.Take(MAX_PORTION_SIZE);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(request.TraceId, ex, "Exception trying get alerts.");
            }

            LogDebug(request.TraceId, $"Received Zone.QueryReactedAlerts results: range - {request.Range.ToShortString()}, count - {totalCount}");
        }

        /// <summary>
        /// Groups bookmarks into portions of MAX_PORTION_SIZE in one growing list; skip marks where
        /// the next portion starts. With 450 bookmarks, the loop sends items 0–199 and 200–399, and
        /// the last 50 are sent after the loop.
        /// </summary>
        private void obtainAndProcessCommentResults(QueryReactedAlertsRequest request, IEnumerable<Bookmark> comments)
        {
            LogDebug(request.TraceId, "Receiving user comment results");

            var portionResults = new List<Bookmark>();

            int skip = 0;
            int count = 0;

            try
            {
                foreach (Bookmark comment in comments)
                {
                    if (request.Cancellation.IsDisposed)
                    {
                        return;
                    }

                    portionResults.Add(comment);
                    count++;

                    if (count >= MAX_PORTION_SIZE)
                    {
                        LogDebug(request.TraceId, $"Send result portion. Total count - {portionResults.Count}");
                        onRequestCommentPartiallyCompleted(request, portionResults.GetRange(skip, count));

                        skip += count;
                        count = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(request.TraceId, ex, "Exception trying get comments.");
            }

            // Sends the remainder, also after a caught exception, but not after the early return
            // on disposal.
            if (count > 0)
            {
                onRequestCommentPartiallyCompleted(request, portionResults.GetRange(skip, count));
            }

            // portionResults holds every bookmark added, so this logs the total count.
            LogDebug(request.TraceId, $"Received user comment results: range - {request.Range.ToShortString()}, count - {portionResults.Count}");
        }

        private void onRequestAlertPartiallyCompleted(QueryReactedAlertsRequest request, IEnumerable<IAlert> partialResults)
        {
            CallHelper.Call(RequestAlertPartiallyCompleted, this, request, partialResults);
        }

        private void onRequestCommentPartiallyCompleted(QueryReactedAlertsRequest request, IEnumerable<Bookmark> partialResults)
        {
            CallHelper.Call(RequestCommentPartiallyCompleted, this, request, partialResults);
        }
    }
}
