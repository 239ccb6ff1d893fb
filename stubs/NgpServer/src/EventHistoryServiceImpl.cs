// Stand-in for the server's event history: the journaled events (EventStore) within the range that one of the
// request's filters takes (its type, none: any; its subjects, none: any; its texts, each in the event's text form, as the
// client matches its live events, 038 SystemEvent.Match), or all when there is no filter; the alerts with their states
// as they are now. Offset and limit are kept; the values of a filter are not searched.
using System;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf.Collections;
using Grpc.Core;
using Norvivio.Bl.Events;

namespace NgpServer
{
    internal class EventHistoryServiceImpl : EventHistoryService.EventHistoryServiceBase
    {
        private readonly EventStore _events;

        public EventHistoryServiceImpl(EventStore events)
        {
            _events = events;
        }

        public override async Task ReadEvents(ReadEventsRequest request, IServerStreamWriter<ReadEventsResponse> responseStream, ServerCallContext context)
        {
            var filters = request.Filters?.Filters ?? new RepeatedField<SearchFilter>();
            var found = page(_events.Read(request.Range, e => filters.Count == 0 || filters.Any(f =>
                (f.Type == EEventType.Unspecified || f.Type == e.EventType) && matches(f.Subjects, e) && f.Texts.All(text => e.ToString().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)), request.Descending), request.Offset, request.Limit);
            if (found.Length > 0)
                await responseStream.WriteAsync(new ReadEventsResponse { Items = { found } });
        }

        public override async Task ReadAlerts(ReadAlertsRequest request, IServerStreamWriter<ReadAlertsResponse> responseStream, ServerCallContext context)
        {
            var filters = request.Filters?.Filters ?? new RepeatedField<AlertsSearchFilter>();
            var found = page(_events.Read(request.Range, e => e.EventType == EEventType.EtAlert
                && (filters.Count == 0 || filters.Any(f => matches(f.Subjects, e))), request.Descending), request.Offset, request.Limit);
            if (found.Length > 0)
                await responseStream.WriteAsync(new ReadAlertsResponse { Items = { found } });
        }

        private static bool matches(RepeatedField<string> subjects, Event e) => subjects.Count == 0 || subjects.Any(e.Subjects.Contains);

        private static Event[] page(System.Collections.Generic.IEnumerable<Event> events, ulong offset, ulong limit)
        {
            var rest = events.Skip((int)offset);
            return (limit > 0 ? rest.Take((int)Math.Min(limit, int.MaxValue)) : rest).ToArray();
        }
    }
}
