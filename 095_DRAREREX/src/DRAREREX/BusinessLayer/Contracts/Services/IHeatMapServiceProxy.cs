/*
 * Heat map contract: one call builds event heat-map values as unsigned integers from a time range
 * and search filters. The two QueryAsync overloads stream batches of responses for a VMDA source
 * on a node.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using Norvivio.Bl.Heatmap;
using Norvivio.Bl.Vmda;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    public interface IHeatMapServiceProxy
    {
        Task<IEnumerable<UInt32>> BuildEventsHeatMapAsync(TimeRange timeRange, SearchFilterArray filters, CancellationToken token);

        IAsyncEnumerable<IReadOnlyList<ExecuteHeatmapQueryResponse>> QueryAsync(
            string domain,
            string nodeName,
            string vmdaSource,
            TimeRange timeRange,
            string query,
            CancellationToken token);

        /// <summary>
        /// Same as the overload above, but the query is a structured QueryDescription instead of a
        /// string.
        /// </summary>
        IAsyncEnumerable<IReadOnlyList<ExecuteHeatmapQueryResponse>> QueryAsync(
            string domain,
            string nodeName,
            string vmdaSource,
            TimeRange timeRange,
            QueryDescription query,
            CancellationToken token);
    }
}
