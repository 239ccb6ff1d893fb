using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Logic;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    /// <summary>
    /// The domain's people counters (133 CounterInfo, CounterExtensions, the counter rules): a counter by its id, all of them, its total, its totals
    /// per value combination of the tags it groups by, and its operations (start, stop, cleanup).
    /// </summary>
    public partial interface IDomainServiceProxy
    {
        Task<CounterConfig> GetCounter(string id);

        Task<IReadOnlyList<CounterConfig>> GetCountersAsync(CancellationToken token = default);

        Task<GetCounterStateResponse> GetCounterState(string id);

        Task<GetCounterGroupStateResponse> GetCounterGroupState(string id, IEnumerable<string> tags);

        Task CounterAction(string id, global::Norvivio.Bl.Logic.CounterAction.Types.EOperation operation);
    }
}
