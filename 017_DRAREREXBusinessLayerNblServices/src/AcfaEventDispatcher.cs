/*
 * Collects ACFA events from the notification stream into one queue per access point as they
 * arrive. On each 500 ms tick it empties every queue and pushes the events as one list to that
 * access point's subject, which callers get through WatchBatched. Events for an access point that
 * nobody has asked to watch are drained and dropped, and the empty queue is then removed. The
 * timer is static and shared through Publish/RefCount, so all instances use one interval while any
 * of them is subscribed.
 */
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace DRAREREX.BusinessLayer.NblServices
{
    /// <summary>
    /// Dispatcher for ACFA events from gRPC streaming into reactive notification streams.
    /// Events are collected and delivered in batches on a shared timer.
    /// Buffering are per access point.
    /// </summary>
    public class AcfaEventDispatcher : IAcfaEventDispatcher
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AcfaEventDispatcher>();
        /// <summary>
        /// Subjects keyed by access point, created only by WatchBatched and kept until Dispose.
        /// </summary>
        private readonly ConcurrentDictionary<string, Subject<IList<ACFAEvent>>> _eventStreams;
        /// <summary>
        /// Filled by onEventReceived and drained by the timer callback; ConcurrentQueue lets the
        /// two run at the same time.
        /// </summary>
        private readonly ConcurrentDictionary<string, ConcurrentQueue<ACFAEvent>> _pendingEvents;
        private readonly CompositeDisposable _cleanup;

        // Shared timer for all access points
        private static readonly IObservable<long> _sharedBufferTimer =
            Observable.Interval(TimeSpan.FromMilliseconds(500)).Publish().RefCount();

        public AcfaEventDispatcher(IRootContainer root)
        {
            _eventStreams = new ConcurrentDictionary<string, Subject<IList<ACFAEvent>>>();
            _pendingEvents = new ConcurrentDictionary<string, ConcurrentQueue<ACFAEvent>>();
            _cleanup = new CompositeDisposable();

            _cleanup.Add(
                root.NotificationService.AcfaEvent
                    .Connect(null, true)
                    .Subscribe(onEventReceived));

            // This joins the shared RefCount timer, so disposing it leaves the interval running
            // for other instances.
            _cleanup.Add(
                _sharedBufferTimer
                    .Subscribe(_ => processBufferedEvents()));
        }

        private void onEventReceived(ACFAEvent acfaEvent)
        {
            var accessPoint = acfaEvent.ObjectId?.AccessPoint;
            // There is no key to batch under, so the event is dropped without a log entry.
            if (string.IsNullOrEmpty(accessPoint))
            {
                return;
            }

            _pendingEvents.GetOrAdd(accessPoint, _ => new ConcurrentQueue<ACFAEvent>())
                .Enqueue(acfaEvent);
        }

        private void processBufferedEvents()
        {
            // A ConcurrentDictionary may be enumerated while other threads change it; a key added
            // during the loop may be skipped until the next tick.
            foreach (var entry in _pendingEvents)
            {
                processEventsForAccessPoint(entry.Key, entry.Value);
            }
        }

        private void processEventsForAccessPoint(string accessPoint, ConcurrentQueue<ACFAEvent> queue)
        {
            // Drains only what is queued at that moment; later events wait for the next tick.
            var events = dequeueAllEvents(queue);
            if (events.Count > 0)
            {
                // With no subject for this access point, the batch is discarded inside the
                // dispatch call.
                dispatchEventsToSubscribers(accessPoint, events);
            }
            else if (!_eventStreams.ContainsKey(accessPoint))
            {
                // Drops idle, unwatched queues so keys from past events do not pile up.
                _pendingEvents.TryRemove(accessPoint, out _);
            }
        }

        private static List<ACFAEvent> dequeueAllEvents(ConcurrentQueue<ACFAEvent> queue)
        {
            var events = new List<ACFAEvent>();
            while (queue.TryDequeue(out var evt))
            {
                events.Add(evt);
            }
            return events;
        }

        private void dispatchEventsToSubscribers(string accessPoint, List<ACFAEvent> events)
        {
            if (!_eventStreams.TryGetValue(accessPoint, out var subject))
            {
                return;
            }

            try
            {
                // Observers run synchronously on the timer thread. Catching here lets the other
                // access points still get their batch in the same tick.
                subject.OnNext(events);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Error dispatching ACFA event batch for {accessPoint}");
            }
        }

        /// <summary>
        /// Batched events arrive in chunks of our buffering interval. 
        /// </summary>
        public IObservable<IList<ACFAEvent>> WatchBatched(string accessPoint)
        {
            // Every caller for the same access point shares one subject and the same list per
            // batch. AsObservable keeps callers from pushing into it.
            return _eventStreams.GetOrAdd(accessPoint, key => new Subject<IList<ACFAEvent>>())
                .AsObservable();
        }

        public void Dispose()
        {
            // Stops event intake and timer ticks first, so no batch reaches a subject after it has
            // completed.
            _cleanup.Dispose();
            foreach (var subject in _eventStreams.Values)
            {
                try
                {
                    subject.OnCompleted();
                    subject.Dispose();
                }
                catch { }
            }
            _eventStreams.Clear();
        }
    }
}
