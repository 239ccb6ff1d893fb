// Stand-in for the server's event channel: a subscription stays open until the client ends it; the stand-in has no
// devices, so no event comes on it.
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Events;

namespace NgpServer
{
    internal class DomainNotifierImpl : DomainNotifier.DomainNotifierBase
    {
        /// <summary>Open subscriptions, by id, each ended by its source.</summary>
        private readonly ConcurrentDictionary<string, TaskCompletionSource<bool>> _subscriptions = new ConcurrentDictionary<string, TaskCompletionSource<bool>>();

        public override Task PullEvents(PullEventsRequest request, IServerStreamWriter<Events> responseStream, ServerCallContext context)
        {
            return pull(request, context);
        }

        public override Task PullDetailedEvents(PullEventsRequest request, IServerStreamWriter<Events> responseStream, ServerCallContext context)
        {
            return pull(request, context);
        }

        public override Task<UpdateSubscriptionResponse> UpdateSubscription(UpdateSubscriptionRequest request, ServerCallContext context)
        {
            if (!_subscriptions.ContainsKey(request.SubscriptionId))
                throw new RpcException(new Status(StatusCode.NotFound, "No subscription " + request.SubscriptionId));
            return Task.FromResult(new UpdateSubscriptionResponse());
        }

        public override Task<DisconnectEventChannelResponse> DisconnectEventChannel(DisconnectEventChannelRequest request, ServerCallContext context)
        {
            if (_subscriptions.TryRemove(request.SubscriptionId, out var subscription))
                subscription.TrySetResult(true);
            return Task.FromResult(new DisconnectEventChannelResponse());
        }

        private async Task pull(PullEventsRequest request, ServerCallContext context)
        {
            var subscription = _subscriptions.GetOrAdd(request.SubscriptionId, _ => new TaskCompletionSource<bool>());
            using (context.CancellationToken.Register(() => subscription.TrySetResult(false)))
                await subscription.Task;
            _subscriptions.TryRemove(request.SubscriptionId, out _);
        }
    }
}
