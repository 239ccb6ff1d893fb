/*
 * Tracks, per access point, whether an object is activated, using a keyed cache of
 * ActivatedComponent entries fed from the notification service's object-activated stream. Incoming
 * events are batched for 750 ms and reduced to the latest state per access point. That state is
 * written to the cache in one edit and pushed to any BehaviorSubject registered for the access
 * point. Watch creates or reuses such a subject, seeding it from the cache or an initial value,
 * while IsActivated reads the cache directly and treats unknown access points as not activated.
 */
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class ObjectActivatedServiceProxy : CachedObservableServiceProxyBase<ObjectActivatedServiceProxy.ActivatedComponent, bool>, IObjectActivatedServiceProxy
    {
        public class ActivatedComponent
        {
            public string AccessPoint { get; }
            public bool IsActivated { get; set; }

            public ActivatedComponent(string accessPoint)
            {
                AccessPoint = accessPoint;
            }

            public ActivatedComponent(string accessPoint, bool isActivated)
            {
                AccessPoint = accessPoint;
                IsActivated = isActivated;
            }
        }

        private const int WAIT_MILLISECONDS = 750;
        private const string EVENT_SOURCE = "event";
        private const string DOMAIN_SOURCE = "domain";
        /// <summary>
        /// One subject per access point: Watch adds entries and addOrUpdate pushes into them. A
        /// subject's current value is what each new subscriber receives first.
        /// </summary>
        private readonly ConcurrentDictionary<string, BehaviorSubject<bool>> _watchStreams;

        /// <summary>
        /// Cache entries are keyed by their access point string through the selector passed to the
        /// base.
        /// </summary>
        public ObjectActivatedServiceProxy(IRootContainer root)
            : base(component => component.AccessPoint)
        {
            _watchStreams = new ConcurrentDictionary<string, BehaviorSubject<bool>>();
            // Buffer emits empty lists for quiet 750 ms windows, and the Where drops them. The
            // subscription is added to _cleanup alongside the proxy's other disposables.
            _cleanup.Add(
                // Since row events can come too often and the same component state can come
                // several times in a row, volume of work can be significantly reduced by buffering
                // incoming events and processing them in a single update call.
                // This reduces client CPU utilization and reduce signalling in case of large updates on
                // the server side.
                root.NotificationService.ObjectActivated
                    .Connect()
                    .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                    .Where(items => items.Count > 0)
                    .Subscribe(processEvents));
        }

        private void processEvents(global::System.Collections.Generic.IList<Norvivio.Bl.Events.ObjectActivatedEvent> stateChangedEvents)
        {
            // All updates of a batch go through one Cache.Edit, so cache observers see a single
            // change set per batch.
            Cache.Edit(updater =>
            {
                // We are using a LatestOf for multiple event cases as it is described in the specification
                // for RegGetObjectActivatedChanges.
                stateChangedEvents.GroupBy(stateEvent => stateEvent.ObjectIdExt.AccessPoint)
                    .ForEach(stateEvent =>
                    {
                        // Only the newest event per access point counts: for events (t=1, true)
                        // and (t=2, false) on the same access point, the state becomes false.
                        // OrderByDescending is stable, so on equal timestamps the earliest event
                        // in the buffer wins.
                        var isActivated = stateEvent.OrderByDescending(e => e.Timestamp).First().IsActivated;
                        addOrUpdate(updater, stateEvent.Key, isActivated);
                    });
            });
        }

        private void addOrUpdate(ISourceUpdater<ActivatedComponent, string> updater, string accessPoint, bool isActivated)
        {
            // The predicate compares the stored state with the new one, and createComponent builds
            // an entry already holding the new state.
            AddOrUpdateComponent(updater,
                accessPoint: accessPoint,
                component => component.IsActivated != isActivated,
                updateAction: component => component.IsActivated = isActivated,
                createComponent: () => new ActivatedComponent(accessPoint, isActivated),
                logMessage: $"Get {{0}} state for {accessPoint}, IsActivated={isActivated}, source={EVENT_SOURCE}");

            // The subject is pushed after the cache write, inside the same edit, and even when the
            // state is unchanged, so watchers can see repeated values.
            if (_watchStreams.TryGetValue(accessPoint, out var subj))
            {
                subj.OnNext(isActivated);
            }
        }

        public IObservable<bool> Watch(string accessPoint, bool? initActivated = null)
        {
            // With an initial value, a missing entry is created from it first, so the factory
            // below finds that entry. An entry already in the cache wins over initActivated.
            if (initActivated.HasValue)
            {
                ensureComponentExistsWithInitValue(accessPoint, initActivated.Value);
            }

           // GetOrAdd may run the factory more than once under concurrent calls for one key, but
           // it keeps only one subject. For an unknown key with no initial value, the factory adds
           // a cache entry set to false.
           var subject = _watchStreams.GetOrAdd(accessPoint, key => 
           {
               bool activatedStateValue;

               var component = Cache.Lookup(key).ValueOrDefault();
               if (component is not null)
               {                   
                   activatedStateValue = component.IsActivated;
               }
               else
               {
                   activatedStateValue = initActivated ?? false;

                   Cache.AddOrUpdate(new ActivatedComponent(key, activatedStateValue));

                   Log.Trace($"Get init state for {key}, IsActivated={activatedStateValue}, source={DOMAIN_SOURCE}");
               }

               return new BehaviorSubject<bool>(activatedStateValue); 

           });

           // Align the stream with the cache in case a batch ran while the stream was being created.
           Cache.Edit(updater =>
           {
               // Only a state that differs from the subject's current value is pushed, so a stream
               // that is already aligned emits nothing extra.
               var current = updater.Lookup(accessPoint).ValueOrDefault();
               if (current is not null && current.IsActivated != subject.Value)
               {
                   subject.OnNext(current.IsActivated);
               }
           });

           // AsObservable hides the subject, so callers cannot push values into it.
           return subject.AsObservable();
        }

        public bool IsActivated(string accessPoint)
        {
            // Unknown access points read as not activated, and no cache entry is added.
            return Cache.Lookup(accessPoint).ValueOrDefault()?.IsActivated ?? false;
        }

        /// <summary>
        /// Default entries start not activated and are logged with the domain source, as in the
        /// init paths of Watch.
        /// </summary>
        protected override ActivatedComponent CreateDefaultComponent(string accessPoint)
        {
            Log.Trace($"Get init state for {accessPoint}, IsActivated=false, source={DOMAIN_SOURCE}");
            return new ActivatedComponent(accessPoint, false);
        }

        private void ensureComponentExistsWithInitValue(string accessPoint, bool initActivated)
        {
            // An existing entry is left untouched, so a state already received from events is not
            // overwritten by the initial value.
            if (Cache.Lookup(accessPoint).HasValue)
                return;

            Log.Trace($"Get init state for {accessPoint}, IsActivated={initActivated}, source={DOMAIN_SOURCE}");
            Cache.AddOrUpdate(new ActivatedComponent(accessPoint, initActivated));
        }
    }
}
