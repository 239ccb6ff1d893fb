using System;
using System.Collections.Generic;
using System.Threading;
using Norvivio.Bl.Vmda;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    /// <summary>
    /// Searches the metadata (VMDA) of a source over a time range, the range cut into parts of
    /// rangeSeparator; the results come in batches.
    /// </summary>
    public interface IVmdaServiceProxy
    {
        IAsyncEnumerable<IReadOnlyList<ExecuteQueryResponse>> Query(string domain, string nodeName, string vmdaSource, TimeRange timeRange, TimeSpan rangeSeparator, string query, CancellationToken token);

        IAsyncEnumerable<IReadOnlyList<ExecuteQueryResponse>> Query(string domain, string nodeName, string vmdaSource, TimeRange timeRange, TimeSpan rangeSeparator, QueryDescription query, CancellationToken token);
    }
}
