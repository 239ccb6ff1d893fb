/*
 * Runs paged tampering event searches: it builds tampering requests, fetches tampering events from
 * the system events history manager, and narrows each received batch by the requested tampering
 * types before passing it to the base processor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    public class TamperingAsyncProcessor : BasePagingSupportAsyncProcessor<TamperingQueryParams, ITamperingRequest, IDetectorSystemEvent>,
        ITamperingAsyncProcessor
    {
        protected override ITamperingRequest CreateRequest(Guid trackId, TamperingQueryParams param, ICameraAdapter camera,
            TimeRange range)
        {
            return new TamperingRequest(trackId, param, range, camera);
        }

        /// <summary>
        /// The range separator and token are passed through unchanged.
        /// </summary>
        protected override async Task<IEnumerable<IDetectorSystemEvent>> RequestEvents(ITamperingRequest request,
            TimeSpan rangeSeparator, CancellationToken token)
        {
            return await SystemEventsHistoryManager.RequestTamperingEventsAsync(request, rangeSeparator, token)
                .ConfigureAwait(false);
        }

        protected override void ObtainAndProcessResults(ITamperingRequest request, TimeRange range,
            IDetectorSystemEvent[] data)
        {
            List<IDetectorSystemEvent> records = new List<IDetectorSystemEvent>(data);
            // With a default query, only events carrying an ETamperingInfo detail are kept.
            if (request.Query.Equals(default(TamperingQueryParams)))
                base.ObtainAndProcessResults(request, range,
                    records.Where(r => r.Details.Details.Any(d => d is ETamperingInfo)).ToArray());
            else
            {
                // An event stays when any ETamperingInfo detail has a type, cast to int, that
                // IsIntersectWith finds in TamperingType. When TamperingType is null, the records
                // go on as received, without the ETamperingInfo check.
                if (request.Query.TamperingType != null)
                    records = records
                        .Where(r => r.Details.Details.Any(d => d is ETamperingInfo info && info.Types.Select(t => (int)t).IsIntersectWith(request.Query.TamperingType)))
                        .ToList();

                base.ObtainAndProcessResults(request, range, records.ToArray());
            }
        }
    }
}
