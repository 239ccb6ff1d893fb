using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Logic;

namespace DRAREREX.BusinessLayer.NblServices
{
    /// <summary>
    /// The domain's people counters over the counter service.
    /// </summary>
    public partial class DomainServiceProxy
    {
        /// <summary>
        /// The message has no domain: the proxy's is kept on the counter.
        /// </summary>
        public async Task<CounterConfig> GetCounter(string id)
        {
            var counter = await _root.Grpc.ExecuteAsync((CounterService.CounterServiceClient client) => client.GetCounterAsync(
                new GetCounterRequest { Guid = id },
                deadline: _root.DeadlineService.Deadline(client))).ConfigureAwait(false);
            counter.Domain = _root.DomainName;
            return counter;
        }

        /// <summary>
        /// The message has no domain: the proxy's is kept on each counter.
        /// </summary>
        public async Task<IReadOnlyList<CounterConfig>> GetCountersAsync(CancellationToken token = default)
        {
            var response = await _root.Grpc.ExecuteAsync((CounterService.CounterServiceClient client) => client.ListCountersAsync(
                new ListCountersRequest(),
                deadline: _root.DeadlineService.Deadline(client),
                cancellationToken: token)).ConfigureAwait(false);
            foreach (var counter in response.Items)
                counter.Domain = _root.DomainName;
            return response.Items;
        }

        public Task<GetCounterStateResponse> GetCounterState(string id)
        {
            return _root.Grpc.ExecuteAsync((CounterService.CounterServiceClient client) => client.GetCounterStateAsync(
                new GetCounterStateRequest { Guid = id },
                deadline: _root.DeadlineService.Deadline(client)));
        }

        public Task<GetCounterGroupStateResponse> GetCounterGroupState(string id, IEnumerable<string> tags)
        {
            var request = new GetCounterGroupStateRequest { Guid = id };
            request.Tags.Add(tags);
            return _root.Grpc.ExecuteAsync((CounterService.CounterServiceClient client) => client.GetCounterGroupStateAsync(
                request,
                deadline: _root.DeadlineService.Deadline(client, request)));
        }

        public async Task CounterAction(string id, global::Norvivio.Bl.Logic.CounterAction.Types.EOperation operation)
        {
            await _root.Grpc.ExecuteAsync((CounterService.CounterServiceClient client) => client.CounterActionAsync(
                new global::Norvivio.Bl.Logic.CounterAction { Counter = id, Operation = operation },
                deadline: _root.DeadlineService.Deadline(client))).ConfigureAwait(false);
        }
    }
}
