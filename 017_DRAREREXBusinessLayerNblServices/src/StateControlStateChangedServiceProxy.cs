/*
 * Keeps a cache of on/off switch states keyed by access point and feeds it from two notification
 * streams. State-change events arrive in 750 ms batches, and for each access point only the newest
 * one by timestamp is applied. Detector events on access points containing the ray prefix are
 * turned straight into switch states. Each applied update goes through addOrUpdate, which edits
 * the cache and then pushes the new state to that access point's watch subject, if one exists.
 * Watch creates that subject on first request and seeds it from the cache, adding a default entry
 * when the access point is unknown.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Norvivio.Bl.Events;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.Framework.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Services;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class StateControlStateChangedServiceProxy : CachedObservableServiceProxyBase<StateControlStateChangedServiceProxy.StateComponent, StateControlState>, IStateControlStateChangedServiceProxy
    {
        private const int WAIT_MILLISECONDS = 750;
        private const string RAY_ACCESS_POINT_PREFIX = "EventSupplier.ray";
        /// <summary>
        /// One replaying subject per watched access point. A subject is created only by Watch, so
        /// updates for access points nobody has watched are not pushed anywhere.
        /// </summary>
        private readonly ConcurrentDictionary<string, BehaviorSubject<StateControlState>> _watchStreams;

        /// <summary>
        /// The key selector makes AccessPoint the cache key, and every component and watch subject
        /// is indexed by it.
        /// </summary>
        public StateControlStateChangedServiceProxy(IRootContainer root) : base(component => component.AccessPoint)
        {
            _watchStreams = new ConcurrentDictionary<string, BehaviorSubject<StateControlState>>();

            _cleanup.Add(
                root.NotificationService
                    .StateControlStateChanged.Connect()
                    .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                    .Where(items => items.Count > 0)
                    .Subscribe(processEvents));

            _cleanup.Add(
                root.NotificationService
                    .DetectorEvent
                    .Connect()
                    .Where(detectorEvent => detectorEvent.DetectorExt?.AccessPoint?.Contains(RAY_ACCESS_POINT_PREFIX) ?? false)
                    .Subscribe(processRayEvent));
        }

        private void processEvents(IList<StateControlStateChangeEvent> stateChangedEvents)
        {
            Cache.Edit(updater =>
                stateChangedEvents.GroupBy(stateEvent => stateEvent.ObjectId.AccessPoint)
                    .ForEach(stateEventGroup =>
                    {
                        // Within one batch, if an access point has events stamped t1 and t2 with
                        // t2 later, only the t2 event's state is applied, whatever the arrival
                        // order.
                        var last = stateEventGroup.OrderByDescending(e => parseTimestamp(e.Timestamp)).First();

                        addOrUpdate(updater,
                            stateEventGroup.Key,
                            parseTimestamp(last.Timestamp),
                            last.NewState == StateControlStateChangeEvent.Types.SCSwitch.Switch1
                                ? StateControlSwitch.Switch1
                                : last.NewState == StateControlStateChangeEvent.Types.SCSwitch.Switch2
                                    ? StateControlSwitch.Switch2
                                    : StateControlSwitch.Unknown);
                    }));
        }

        private static DateTime parseTimestamp(string timestamp)
        {
            return timestamp.ParseTimestamp();
        }

        private void processRayEvent(DetectorEvent detectorEvent)
        {
            Cache.Edit(updater =>
                addOrUpdate(updater,
                detectorEvent.DetectorExt.AccessPoint,
                parseTimestamp(detectorEvent.Timestamp),
                detectorEvent.State == DetectorEvent.Types.AlertState.Ended
                    ? StateControlSwitch.Switch2
                    : StateControlSwitch.Switch1));
        }

        private void addOrUpdate(ISourceUpdater<StateComponent, string> updater,
            string accessPoint,
            DateTime timestampUtc,
            StateControlSwitch newState)
        {
            // The predicate, updater and factory are handed to the base helper, which receives the
            // current component for an existing key or creates a new one; the format string keeps
            // a {0} slot for that helper to fill.
            AddOrUpdateComponent(updater,
                accessPoint,
                component => component.State != newState,
                component => component.Update(timestampUtc, newState),
                () => new StateComponent(accessPoint, timestampUtc, newState),
                $"Get {{0}} state for {accessPoint}, state={newState}, timestampUtc={timestampUtc.ToShortString()}");

            // The subject is notified after the cache edit regardless of whether the state
            // differed, so watchers can receive repeated values.
            if (_watchStreams.TryGetValue(accessPoint, out var subject))
            {
                subject.OnNext(new StateControlState(accessPoint, timestampUtc, newState));
            }
        }

        public IObservable<StateControlState> Watch(string accessPoint)
        {
            // GetOrAdd may run the factory more than once under concurrent first calls for one
            // access point, but only one subject is stored and returned. Adding a default Unknown
            // component here means the cache entry exists as soon as anyone watches. AsObservable
            // hides the subject so callers can only read from it.
            return _watchStreams.GetOrAdd(accessPoint, key =>
            {
                var component = Cache.Lookup(key).ValueOrDefault();

                if (component == null)
                {
                    component = new StateComponent(key);
                    Cache.AddOrUpdate(component);
                }

                return new BehaviorSubject<StateControlState>(new StateControlState(component.AccessPoint,
                    component.TimestampUtc,
                    component.State));
            }).AsObservable();
        }

        protected override StateComponent CreateDefaultComponent(string accessPoint)
        {
            return new StateComponent(accessPoint);
        }

        public class StateComponent
        {
            public string AccessPoint { get; }
            public DateTime TimestampUtc { get; private set; }
            public StateControlSwitch State { get; private set; }

            public StateComponent(string accessPoint, DateTime timestampUtc, StateControlSwitch state)
            {
                AccessPoint = accessPoint;
                TimestampUtc = timestampUtc;
                State = state;
            }

            public StateComponent(string accessPoint)
            {
                AccessPoint = accessPoint;
                // A component built without a timestamp is stamped with the current UTC time and
                // Unknown state until a real event arrives.
                TimestampUtc = DateTime.UtcNow;
                State = StateControlSwitch.Unknown;
            }

            public void Update(DateTime timestampUtc, StateControlSwitch state)
            {
                TimestampUtc = timestampUtc;
                State = state;
            }
        }
    }
}
