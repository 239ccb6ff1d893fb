/*
 * Builds heatmap requests for the gRPC HeatMapService. BuildEventsHeatMapAsync makes a single call
 * with a time range and search filters and returns the heatmap values. The two QueryAsync
 * overloads build a typed or a string query request for one VMDA source and return iterator
 * objects over batches of responses. All times are converted with ToUtcTimestamp before they are
 * sent.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using Norvivio.Bl.Vmda;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices.Iterators;
using Norvivio.Bl.Heatmap;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class HeatMapServiceProxy : IHeatMapServiceProxy
    {
        private readonly IBaseRootContainer _root;


        public HeatMapServiceProxy(IBaseRootContainer root) => _root = root;


        public async Task<IEnumerable<uint>> BuildEventsHeatMapAsync(TimeRange timeRange, SearchFilterArray filters, CancellationToken token)
        {
            // The deadline is taken from DeadlineService for the HeatMaps operation, and the token
            // can cancel the call.
            var result = await _root.Grpc.ExecuteAsync((HeatMapService.HeatMapServiceClient client) => client.BuildEventsHeatmapAsync(new BuildEventsHeatmapRequest
            {
                DtStartTime = timeRange.Begin.ToUtcTimestamp(),
                DtEndTime = timeRange.End.ToUtcTimestamp(),
                Filters = filters,
                ResultType = EResultType.Count
            }, default, _root.DeadlineService.Deadline(client, Contracts.DeadlineService.EServiceOpertions.HeatMaps), token)).ConfigureAwait(false);

            // The uint values from the response are returned without change.
            return result.Heatmap;
        }


        public IAsyncEnumerable<IReadOnlyList<ExecuteHeatmapQueryResponse>> QueryAsync(string domain, string nodeName, string vmdaSource, TimeRange timeRange, QueryDescription query, CancellationToken token)
        {
            // vmdaSource is sent as CameraID.
            var request = new ExecuteHeatmapQueryTypedRequest
            {
                CameraID = vmdaSource,
                DtPosixStartTime = timeRange.Begin.ToUtcTimestamp(),
                DtPosixEndTime = timeRange.End.ToUtcTimestamp(),
                Query = query
            };

            // This method makes no call itself. The request and token are handed to the iterator.
            return new HeatMapQueryTypedIterator(_root, request, token);
        }


        /// <summary>
        /// This overload matches the typed one but sends the query as a plain string and uses
        /// HeatMapQueryIterator.
        /// </summary>
        public IAsyncEnumerable<IReadOnlyList<ExecuteHeatmapQueryResponse>> QueryAsync(string domain, string nodeName, string vmdaSource, TimeRange timeRange, string query, CancellationToken token)
        {
            var request = new ExecuteHeatmapQueryRequest
            {
                CameraID = vmdaSource,
                DtPosixStartTime = timeRange.Begin.ToUtcTimestamp(),
                DtPosixEndTime = timeRange.End.ToUtcTimestamp(),
                Query = query
            };

            return new HeatMapQueryIterator(_root, request, token);
        }
    }
}
