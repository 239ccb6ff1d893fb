// Stand-in for the server's event channel: a subscription stays open until the client ends it, and gets each event
// the stand-in sends (EventStore) that one of its filters takes: the filter's event type (none: any) and subject
// (none: any of the event's subjects); when it starts or its filters change, it gets the kept states they take.
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Events;

namespace NgpServer
{
    internal class DomainNotifierImpl : DomainNotifier.DomainNotifierBase
    {
        private class Subscription
        {
            public EventFilters Filters;
            public volatile bool Ended;
            public readonly ConcurrentQueue<Event> Queue = new ConcurrentQueue<Event>();
            public readonly SemaphoreSlim Signal = new SemaphoreSlim(0);
        }

        /// <summary>Open subscriptions, by id.</summary>
        private readonly ConcurrentDictionary<string, Subscription> _subscriptions = new ConcurrentDictionary<string, Subscription>();

        private readonly EventStore _events;

        public DomainNotifierImpl(EventStore events)
        {
            _events = events;
            events.Sent += sent =>
            {
                foreach (var subscription in _subscriptions.Values)
                    offer(subscription, sent);
            };
        }

        private static void offer(Subscription subscription, Event sent)
        {
            if (!subscription.Filters.Include.Any(filter => (filter.EventType == EEventType.Unspecified || filter.EventType == sent.EventType)
                    && (filter.Subject == "" || sent.Subjects.Contains(filter.Subject))))
                return;
            subscription.Queue.Enqueue(sent);
            subscription.Signal.Release();
        }

        public override Task PullEvents(PullEventsRequest request, IServerStreamWriter<Events> responseStream, ServerCallContext context)
        {
            return pull(request, responseStream, context);
        }

        public override Task PullDetailedEvents(PullEventsRequest request, IServerStreamWriter<Events> responseStream, ServerCallContext context)
        {
            return pull(request, responseStream, context);
        }

        public override Task<UpdateSubscriptionResponse> UpdateSubscription(UpdateSubscriptionRequest request, ServerCallContext context)
        {
            if (!_subscriptions.TryGetValue(request.SubscriptionId, out var subscription))
                throw new RpcException(new Status(StatusCode.NotFound, "No subscription " + request.SubscriptionId));
            subscription.Filters = request.Filters ?? new EventFilters();
            foreach (var state in _events.States())
                offer(subscription, state);
            return Task.FromResult(new UpdateSubscriptionResponse());
        }

        public override Task<DisconnectEventChannelResponse> DisconnectEventChannel(DisconnectEventChannelRequest request, ServerCallContext context)
        {
            if (_subscriptions.TryRemove(request.SubscriptionId, out var subscription))
            {
                subscription.Ended = true;
                subscription.Signal.Release();
            }
            return Task.FromResult(new DisconnectEventChannelResponse());
        }

        private async Task pull(PullEventsRequest request, IServerStreamWriter<Events> responseStream, ServerCallContext context)
        {
            var subscription = _subscriptions.GetOrAdd(request.SubscriptionId, _ => new Subscription());
            subscription.Filters = request.Filters ?? new EventFilters();
            foreach (var state in _events.States())
                offer(subscription, state);
            try
            {
                while (!subscription.Ended)
                {
                    await subscription.Signal.WaitAsync(context.CancellationToken);
                    while (!subscription.Ended && subscription.Queue.TryDequeue(out var sent))
                        await responseStream.WriteAsync(new Events { Items = { sent } });
                }
            }
            catch (System.OperationCanceledException)
            {
            }
            ((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<string, Subscription>>)_subscriptions)
                .Remove(new System.Collections.Generic.KeyValuePair<string, Subscription>(request.SubscriptionId, subscription));
        }
    }
}
