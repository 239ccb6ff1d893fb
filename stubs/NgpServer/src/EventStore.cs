// Stand-in for the server's event journal and its delivery: each event the stand-in raises is kept with its time for
// the history service (EventHistoryServiceImpl) and sent at once to the event channel (DomainNotifierImpl); a
// notification that the server journals not (a bookmark's change) is only sent. A state (an archive source's recording)
// is sent and kept, the last for each object, for the subscriptions that start or change later. The stand-in has no devices: at its
// start each event a detector of the seed cameras describes (its id the event's type) has triggered (began, and ended ten
// seconds later) every twenty minutes of the three hours before the start, from ten minutes past the first. A journaled
// event carries its description, as a server localizes it (the journal's Description column, 038 SystemEvent.LocalizationText).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Norvivio.Bl.Events;

namespace NgpServer
{
    internal class EventStore
    {
        private readonly List<(DateTime Time, Event Event)> _journal = new List<(DateTime, Event)>();
        private readonly Dictionary<string, Event> _states = new Dictionary<string, Event>();

        /// <summary>Each event sent, journaled or not.</summary>
        public event Action<Event> Sent;

        public EventStore(State state)
        {
            var start = DateTime.UtcNow;
            foreach (var camera in state.Cameras.Items)
                foreach (var detector in camera.Detectors)
                    foreach (var described in detector.Events)
                    for (var time = start.AddMinutes(-170); time < start; time = time.AddMinutes(20))
                        foreach (var (moment, phase) in new[] { (time, DetectorEvent.Types.AlertState.Began), (time.AddSeconds(10), DetectorEvent.Types.AlertState.Ended) })
                            Raise(moment, EEventType.EtDetectorEvent, new DetectorEvent
                            {
                                Guid = Guid.NewGuid().ToString(),
                                Timestamp = Timestamp(moment),
                                State = phase,
                                OriginExt = new ComponentRef { AccessPoint = camera.AccessPoint, FriendlyName = camera.DisplayName },
                                DetectorExt = new ComponentRef { AccessPoint = detector.AccessPoint, FriendlyName = detector.DisplayName },
                                NodeInfo = new NodeRef { Name = state.Node.Status.NodeName, FriendlyName = state.Node.Status.NodeName },
                                EventType = described.Id
                            }, $"{detector.DisplayName} on {camera.DisplayName}: {described.Id} {(phase == DetectorEvent.Types.AlertState.Began ? "began" : "ended")}", camera.AccessPoint, detector.AccessPoint);
        }

        /// <summary>Journals the event, which took place at the moment (UTC), with its description, and sends it.</summary>
        public Event Raise(DateTime time, EEventType type, IMessage body, string description, params string[] subjects)
        {
            var raised = send(type, body, new Localization { Text = description }, subjects);
            lock (_journal)
                _journal.Add((time, raised));
            return raised;
        }

        /// <summary>Sends the event on the event channel.</summary>
        public Event Send(EEventType type, IMessage body, params string[] subjects) => send(type, body, null, subjects);

        private Event send(EEventType type, IMessage body, Localization localization, string[] subjects)
        {
            var sent = new Event { EventType = type, Subject = subjects.FirstOrDefault() ?? "", Body = Any.Pack(body), Subjects = { subjects }, Localization = localization };
            Sent?.Invoke(sent);
            return sent;
        }

        /// <summary>Sends the object's new state and keeps it.</summary>
        public void SetState(string objectName, EEventType type, IMessage body, params string[] subjects)
        {
            lock (_states)
                _states[objectName] = Send(type, body, subjects);
        }

        /// <summary>The last state of each object.</summary>
        public Event[] States()
        {
            lock (_states)
                return _states.Values.ToArray();
        }

        /// <summary>The journaled events from begin to end (server time texts) that match, oldest first or newest first.</summary>
        public List<Event> Read(Norvivio.Bl.Primitive.TimeRange range, Func<Event, bool> match, bool descending)
        {
            var (begin, end) = (Time(range?.BeginTime ?? "", DateTime.MinValue), Time(range?.EndTime ?? "", DateTime.MaxValue));
            lock (_journal)
            {
                var found = _journal.Where(entry => entry.Time >= begin && entry.Time <= end && match(entry.Event));
                return (descending ? found.OrderByDescending(entry => entry.Time) : found.OrderBy(entry => entry.Time)).Select(entry => entry.Event.Clone()).ToList();
            }
        }

        /// <summary>The server's time text of a UTC moment.</summary>
        public static string Timestamp(DateTime utc) => utc.ToString("yyyyMMdd'T'HHmmss.ffffff", CultureInfo.InvariantCulture);

        /// <summary>The UTC moment of a server time text; an empty one is the given moment.</summary>
        public static DateTime Time(string timestamp, DateTime empty) => timestamp == "" ? empty : DateTime.ParseExact(timestamp,
            new[] { "yyyyMMdd'T'HHmmss.ffffff", "yyyyMMdd'T'HHmmss.fff", "yyyyMMdd'T'HHmmss" }, CultureInfo.InvariantCulture,
            DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
    }
}
