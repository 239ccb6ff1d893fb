/*
 * Tracks camera arm state per access point in a SourceCache of ArmStateComponent. Notification
 * events that have a camera are buffered in 500 ms windows. In each window only the newest event
 * per access point, by parsed timestamp, is applied, and an event whose Guid matches the last one
 * applied for that access point is skipped. SetState sends local changes through the same
 * addOrUpdate path. Watch shares one replaying observable per access point, and a one-minute timer
 * prunes Guid records older than fifteen minutes.
 */
using Norvivio.Bl.Events;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Contracts;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class CameraArmStateService : ICameraArmStateService
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<StateControlStateChangedServiceProxy>();

        /// <summary>
        /// Buffer window length for incoming arm events.
        /// </summary>
        private const int WAIT_MILLISECONDS = 500;
        
        /// <summary>
        /// These prune _processedEvents only; entries in _cache are not removed here.
        /// </summary>
        private const int CHECK_OBSOLETE_CACHE_MINUTES = 1;
        private const int CACHE_TIME_TO_LIVE_MINUTES = 15;

        private readonly SourceCache<ArmStateComponent, string> _cache = 
            new SourceCache<ArmStateComponent, string>(s => s.AccessPoint);

        /// <summary>
        /// Holds one shared observable per access point; an entry is removed when its last
        /// subscriber leaves.
        /// </summary>
        private readonly ConcurrentDictionary<string, IObservable<CameraArmStateEvent.Types.ECameraArmState>> 
            _stateChangedObservables = 
                new ConcurrentDictionary<string, IObservable<CameraArmStateEvent.Types.ECameraArmState>>();

        /// <summary>
        /// The last applied event Guid per access point, used to skip redelivered events.
        /// </summary>
        private readonly ConcurrentDictionary<string, ProcessedArmEvent> _processedEvents =
            new ConcurrentDictionary<string, ProcessedArmEvent>();

        /// <summary>
        /// Emits only when an already cached component changes state, not when a component is first
        /// inserted.
        /// </summary>
        private readonly Subject<ArmStateComponent> _stateChanged = new Subject<ArmStateComponent>();
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        public CameraArmStateService(IRootContainer root)
        {
            _cleanup.Add(_cache);
            _cleanup.Add(_stateChanged);
            
            // Buffer emits a list every window even when no events arrived, so the empty lists are
            // filtered out before processing.
            _cleanup.Add(root.NotificationService.CameraArmStateEvent
                .Connect(null, false)
                .Where(e => e.Camera != null)
                .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .Where(items => items.Count > 0)
                .ObserveOnEventLoop()
                .Subscribe(processEvents));

            _cleanup.Add(Observable.Interval(TimeSpan.FromMinutes(CHECK_OBSOLETE_CACHE_MINUTES))
                .Subscribe(_ => checkObsoleteCache()));
        }

        public IObservable<ArmStateComponent> StateChanged => _stateChanged;

        public IObservable<CameraArmStateEvent.Types.ECameraArmState> Watch(string accessPoint, bool armed)
        {
            // GetOrAdd receives a value, not a factory, so addObservable runs on every call. It
            // may insert a component with the given armed flag even when an observable already
            // exists, and the new observable is then discarded.
            return _stateChangedObservables.GetOrAdd(accessPoint, addObservable(accessPoint, armed));
        }

        public void SetState(ICameraAdapter camera, CameraArmStateEvent.Types.ECameraArmState state)
        {
            Log.Trace($"Update internal arm state {camera.Name}, state={state}");

            // The camera's Name is used as the cache key, the same key space as the access points
            // in events.
            _cache.Edit(updater => addOrUpdate(updater, camera.Name, state));
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }

        private IObservable<CameraArmStateEvent.Types.ECameraArmState> addObservable(string accessPoint, bool armed)
        {
            // Take the cached ArmStateComponent or create a new one and add it to the cache
            ArmStateComponent component = null;
            // Runs outside an Edit, so the insert is published to cache watchers at once.
            _cache.Lookup(accessPoint)
                .IfHasValue(current => component = current)
                .Else(() =>
                {
                    component = new ArmStateComponent(accessPoint, armed);
                    
                    _cache.AddOrUpdate(component);
                });

            // Replay(1) gives late subscribers the latest state. RefCount connects on the first
            // subscription, and the callback lets a later Watch build a fresh replay over the same
            // cached component.
            return new ConnectableObservableWrapper<CameraArmStateEvent.Types.ECameraArmState>(
                    component.StateChanged.Replay(1), ()=>
                        {
                            // Removing the observable from the dictionary when the last subscriber unsubscribes
                            _stateChangedObservables.TryRemove(accessPoint, out _); 
                        }
                    )
                .RefCount();
        }

        private void addOrUpdate(
            ISourceUpdater<ArmStateComponent, string> updater,
            string accessPoint,
            CameraArmStateEvent.Types.ECameraArmState newState)
        {
            updater.Lookup(accessPoint).IfHasValue(component =>
            {
                // An unchanged state triggers neither the component update nor a StateChanged
                // emission.
                if (component.State == newState)
                {
                    return;
                }

                Log.Trace($"Get new arm state for {accessPoint}, state={newState}");
                component.Update(newState);
                _stateChanged.OnNext(component);
            })
            .Else(() =>
            {
                Log.Trace($"Get init arm state for {accessPoint}, state={newState}");
                // The first state for a key only adds a component; StateChanged is not raised for
                // it.
                updater.AddOrUpdate(new ArmStateComponent(accessPoint, newState));
            });
        }

        private void processEvents(IList<CameraArmStateEvent> armEvents)
        {
            if (Log.IsTraceEnabled)
            {
                armEvents.ForEach(e =>
                    Log.Trace($"Received new camera {e.Camera.AccessPoint} arm state {e.State}, id: {e.Guid}"));
            }
            
            _cache.Edit(updater =>
            {
                // Example: a window with A(t1, g1), A(t2, g2) and B(t1, g3) applies g2 to A and g3
                // to B. OrderByDescending is stable, so among equal timestamps the earliest
                // arrival wins.
                armEvents
                    .GroupBy(stateEvent => stateEvent.Camera.AccessPoint)
                    .ForEach(stateEventGroup =>
                    {
                        // Processing the latest event for certain camera in stateEventGroup
                        var latestEvent = stateEventGroup.OrderByDescending(e => parseTimestamp(e.Timestamp)).First();

                        // If event was processed, skip it
                        if (_processedEvents.TryGetValue(stateEventGroup.Key, out var processedEvent) &&
                            processedEvent.Guid == latestEvent.Guid)
                        {
                            // Refreshing the time keeps the record alive while the same event
                            // keeps being redelivered, so it keeps being skipped.
                            processedEvent.Update();
                            return;
                        }

                        // The Guid is recorded before applying, even if addOrUpdate then finds the
                        // state unchanged.
                        _processedEvents[stateEventGroup.Key] = new ProcessedArmEvent(latestEvent);
                        
                        addOrUpdate(updater, stateEventGroup.Key, latestEvent.State);
                    });
            });
        }

        private void checkObsoleteCache()
        {
            var utcNow = DateTime.UtcNow;

            // ToList takes a snapshot before removal. A record last touched 16 minutes before the
            // check exceeds the 15-minute limit and is removed, after which the same Guid would be
            // applied again.
            var obsoleteItems = _processedEvents
                .Where(p => utcNow - p.Value.UpdateTime > TimeSpan.FromMinutes(CACHE_TIME_TO_LIVE_MINUTES))
                .ToList();

            foreach (var item in obsoleteItems)
            {
                _processedEvents.TryRemove(item.Key, out _);
            }
        }
        
        private DateTime parseTimestamp(string timestamp) => timestamp.ParseTimestamp();

        /// <summary>
        /// Pairs an applied event's Guid with the last time it was seen, for duplicate skipping and
        /// pruning.
        /// </summary>
        private class ProcessedArmEvent
        {
            public ProcessedArmEvent(CameraArmStateEvent ev)
            {
                Guid = ev.Guid;
                // Sets UpdateTime so a new record starts its 15-minute lifetime now.
                Update();
            }

            public string Guid { get; }

            public DateTime UpdateTime { get; private set; }

            public void Update()
            {
                UpdateTime = DateTime.UtcNow;
            }
        }
    }
}
