/*
 * Runs paged vehicle event searches: it builds vehicle requests and fetches vehicle events from
 * the system events history manager. When the query names colours or an axle count, it filters
 * each received batch in steps, logging counts under the request's trace id, before the base
 * processor takes the batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    public class VehicleAsyncProcessor : BasePagingSupportAsyncProcessor<VehicleQueryParams, IVehicleRequest, IDetectorSystemEvent>,
        IVehicleAsyncProcessor
    {
        protected override IVehicleRequest CreateRequest(Guid trackId, VehicleQueryParams param, ICameraAdapter camera,
            TimeRange range)
        {
            return new VehicleRequest(trackId, param, range, camera);
        }

        protected override async Task<IEnumerable<IDetectorSystemEvent>> RequestEvents(IVehicleRequest request,
            TimeSpan rangeSeparator, CancellationToken token)
        {
            return await SystemEventsHistoryManager.RequestVehicleEventsAsync(request, rangeSeparator, token)
                .ConfigureAwait(false);
        }

        protected override void ObtainAndProcessResults(IVehicleRequest request, TimeRange range,
            IDetectorSystemEvent[] data)
        {
            // With neither filter set, the batch goes to the base unchanged; unlike the PAR and
            // tampering processors, no detail-type check is made here.
            if (request.Query.Colors == null && request.Query.VehicleAxleCount == null)
            {
                base.ObtainAndProcessResults(request, range, data);
                return;
            }

            var records = new List<IDetectorSystemEvent>(data);
            var initialAmount = data.Length;
            // Nothing has been removed yet, so both logged counts equal data.Length.
            LogDebug(request.TraceId, $"AccessPoint filter: received - {initialAmount} events. Filtered - {records.Count}");

            // An event needs an EVehicleInfo detail whose colour is non-null and found in Colors.
            // Example: if 10 events are received and 6 match, the log shows 10 received and 6
            // filtered.
            if (request.Query.Colors != null)
            {
                initialAmount = records.Count;
                records = records
                    .Where(r => r.Details.Details.Any(d => d is EVehicleInfo info && info.VehicleColor != null &&
                                                           request.Query.Colors.Contains(info.VehicleColor.Value)))
                    .ToList();
                LogDebug(request.TraceId, $"Color filter: received - {initialAmount} events. Filtered - {records.Count}");
            }

            // This step works on what the colour step left; AxleAmount must be non-null and equal
            // VehicleAxleCount. Continuing the example, it would log 6 received and, say, 2 kept.
            if (request.Query.VehicleAxleCount != null)
            {
                initialAmount = records.Count;
                records = records
                    .Where(r => r.Details.Details.Any(d =>
                        d is EVehicleInfo info && info.AxleAmount != null && info.AxleAmount == request.Query.VehicleAxleCount))
                    .ToList();
                LogDebug(request.TraceId, $"Vehicle axle count filter: received - {initialAmount} events. Filtered - {records.Count}");
            }
            base.ObtainAndProcessResults(request, range, records.ToArray());
        }
    }
}
