/*
 * Runs paged PAR event searches: it builds requests from PAR query parameters, fetches events from
 * the system events history manager, and narrows each received batch by the query's attribute
 * filters before the base processor handles it.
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
    public class PARAsyncProcessor : BasePagingSupportAsyncProcessor<PARQueryParams, IPARRequest, IDetectorSystemEvent>,
        IPARAsyncProcessor
    {
        protected override IPARRequest CreateRequest(Guid trackId, PARQueryParams param, ICameraAdapter camera,
            TimeRange range)
        {
            return new PARRequest(trackId, param, range, camera);
        }

        protected override async Task<IEnumerable<IDetectorSystemEvent>> RequestEvents(IPARRequest request,
            TimeSpan rangeSeparator, CancellationToken token)
        {
            return await SystemEventsHistoryManager.RequestPAREventsAsync(request, rangeSeparator, token)
                .ConfigureAwait(false);
        }

        protected override void ObtainAndProcessResults(IPARRequest request, TimeRange range,
            IDetectorSystemEvent[] data)
        {
            var records = new List<IDetectorSystemEvent>(data);
            // A query equal to its type's default value carries no criteria, so the batch is only
            // reduced to events that have at least one EPARInfo detail.
            if (request.Query.Equals(default(PARQueryParams)))
                base.ObtainAndProcessResults(request, range,
                    records.Where(r => r.Details.Details.Any(d => d is EPARInfo)).ToArray());
            else
            {
                // Each non-null list narrows the result of the previous step, so the criteria
                // combine as AND, and a null list skips that criterion. Every test runs its own
                // Any, so two criteria may be met by different EPARInfo details of one event.
                // Example: Ages [1, 2] keeps an event whose info.Age casts to 2.
                if (request.Query.Ages != null)
                    records = records
                        .Where(r => r.Details.Details.Any(d => d is EPARInfo info && request.Query.Ages.Contains((int)info.Age)))
                        .ToList();
                if (request.Query.Genders != null)
                    records = records
                        .Where(r => r.Details.Details.Any(d => d is EPARInfo info && request.Query.Genders.Contains((int)info.Gender)))
                        .ToList();
                // A detail holds several clothes values, so they are cast to int and checked
                // against the query list with IsIntersectWith instead of Contains.
                if (request.Query.Clothes != null)
                    records = records
                        .Where(r => r.Details.Details.Any(d => d is EPARInfo info && info.Clothes.Select(c => (int)c).IsIntersectWith(request.Query.Clothes)))
                        .ToList();
                if (request.Query.Orientations != null)
                    records = records
                        .Where(r => r.Details.Details.Any(d => d is EPARInfo info && request.Query.Orientations.Contains((int)info.Orientation)))
                        .ToList();
                base.ObtainAndProcessResults(request, range, records.ToArray());
            }
        }
    }
}
