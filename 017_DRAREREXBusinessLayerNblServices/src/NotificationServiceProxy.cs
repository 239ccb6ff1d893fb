/*
 * Spreads one server-side event pull subscription across typed per-event-type channels. Each
 * public property calls getChannel, which creates a channel once, caches it and registers it under
 * every event type it accepts. Connecting to a channel adds reference-counted EventFilters. Each
 * change in filter count is throttled and turns into a serialized updateSubscriptionAsync call.
 * That call sends the union of all channels' filters to the current EventIterator, or builds a new
 * one. Incoming batches are grouped by event type and pushed into each registered channel, which
 * unpacks the body and filters it by subject. A connection suspend drops the iterator, and a
 * connection ready rebuilds it with the filters still held.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EventTypeChannelCache = System.Collections.Concurrent.ConcurrentDictionary<Norvivio.Bl.Events.EEventType, DRAREREX.BusinessLayer.Contracts.IEventChannel>;
using EventTypeCache = System.Collections.Concurrent.ConcurrentDictionary<Norvivio.Bl.Events.EEventType, System.Collections.Generic.List<DRAREREX.BusinessLayer.Contracts.IEventChannel>>;

using Norvivio.Bl.Events;
using Google.Protobuf;
using DynamicData.Kernel;
using EventFilter = Norvivio.Bl.Events.EventFilter;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class NotificationServiceProxy : INotificationServiceProxy
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<NotificationServiceProxy>();

        private readonly IBaseRootContainer _root;
        private readonly CancellationToken _cancellationToken;
        private readonly CompositeDisposable _cleanup;
        private EventIterator _eventIterator;
        private IDisposable _eventIteratorObserver;
        /// <summary>
        /// One channel per requested event type. Unspecified and ObjectActivated map to special
        /// subclasses, and the rest map to a plain EventChannel&lt;T&gt;.
        /// </summary>
        private readonly EventTypeChannelCache _eventChannels = new EventTypeChannelCache();
        /// <summary>
        /// Reverse index from an event type to every channel that accepts it. A channel appears
        /// under each of its SupportedTypes, so the Unspecified channel is listed under almost
        /// every type.
        /// </summary>
        private readonly EventTypeCache _eventSubscribes = new EventTypeCache();
        /// <summary>
        /// Fires whenever any channel's filter count changes. The payload is dropped, because only
        /// the fact of a change matters.
        /// </summary>
        private readonly ISubject<Unit> _filerCountChanged = new Subject<Unit>();
        /// <summary>
        /// Fires when the server subscription must be refreshed, either directly on connection
        /// ready or after throttling.
        /// </summary>
        private readonly ISubject<Unit> _onUpdateSubscription = new Subject<Unit>();


        public NotificationServiceProxy(IBaseRootContainer root)
        {
            _root = root;

            // Disposing this as part of _cleanup cancels _cancellationToken, which stops later
            // updates and is handed to each EventIterator.
            var cts = new CancellationDisposable();
            _cancellationToken = cts.Token;
            _cleanup = new CompositeDisposable
            {
                cts,
                Disposable.Create(() =>
                {
                    _root.ConnectionReady -= root_ConnectionReady;
                    _root.ConnectionSuspend -= root_ConnectionSuspend;
                    _eventChannels.Values.ForEach(ch => ch.Dispose());
                    _eventChannels.Clear();
                    _eventSubscribes.Clear();
                })
            };

            _root.ConnectionReady += root_ConnectionReady;
            _root.ConnectionSuspend += root_ConnectionSuspend;

            // Concat runs each FromAsync only after the previous one has finished, so two
            // updateSubscriptionAsync calls never work on _eventIterator at the same time.
            _cleanup.Add(_onUpdateSubscription
                .ObserveOnEventReader()
                .Select(macroEvent => Observable.FromAsync(updateSubscriptionAsync, CallHelper.EventLoopScheduler))
                .Concat()
                .Subscribe(_ => { }, ex => { Log.Error(ex, string.Empty); })
            );

            // Throttle waits until 500 ms pass without a change. For example, changes at 0, 100
            // and 200 ms produce a single update at about 700 ms.
            _cleanup.Add(_filerCountChanged
                .Throttle(TimeSpan.FromMilliseconds(500))
                .Subscribe(_ => { _onUpdateSubscription.OnNext(Unit.Default); })
            );
        }

        private void root_ConnectionSuspend(object sender, EventArgs e)
        {
            // Only the iterator is dropped. The channels keep their filters, so the next ready
            // event resubscribes with the same set.
            disconnectSubscription();
        }

        private void root_ConnectionReady(object sender, EventArgs e)
        {
            // Skips the throttle so that reconnection starts right away.
            _onUpdateSubscription.OnNext(Unit.Default);
        }

        /// <summary>
        /// Raw Event stream for all event types except BookmarkChangedEvent and Undefined, as set
        /// up by EventChannelUnspecified.
        /// </summary>
        public IEventChannel<Event> Events => getChannel<Event>(EEventType.Unspecified);

        public IEventChannel<Alert> Alert => getChannel<Alert>(EEventType.Alert);

        public IEventChannel<AlertState> AlertStateChanged => getChannel<AlertState>(EEventType.AlertState);

        public IEventChannel<HostStatus> HostStatus => getChannel<HostStatus>(EEventType.HostStatus);

        public IEventChannel<SItemStatus> ItemStatus => getChannel<SItemStatus>(EEventType.ItemStatus);

        public IEventChannel<DetectorEvent> DetectorEvent => getChannel<DetectorEvent>(EEventType.Detectorevent);

        public IEventChannel<MapsChangedEvent> MapsChanged => getChannel<MapsChangedEvent>(EEventType.MapsChanged);

        public IEventChannel<MapProviderChangedEvent> MapProviderChanged => getChannel<MapProviderChangedEvent>(EEventType.MapProviderChanged);

        public IEventChannel<CameraChangedEvent> CameraChanged => getChannel<CameraChangedEvent>(EEventType.CameraChanged);

        public IEventChannel<ComponentChangedEvent> ComponentChanged => getChannel<ComponentChangedEvent>(EEventType.ComponentChanged);

        public IEventChannel<CommonDeviceChangedEvent> CommonDeviceChanged => getChannel<CommonDeviceChangedEvent>(EEventType.CommonDeviceChanged);

        public IEventChannel<AcfaComponentChangedEvent> AcfaComponentChanged => getChannel<AcfaComponentChangedEvent>(EEventType.AcfaComponentChanged);

        public IEventChannel<CameraArmStateEvent> CameraArmStateEvent => getChannel<CameraArmStateEvent>(EEventType.CameraArmState);

        public IEventChannel<ExternalMacroEvent> ExternalMacroEvent => getChannel<ExternalMacroEvent>(EEventType.ExternalMacro);

        public IEventChannel<LayoutsChangedEvent> LayoutsChanged => getChannel<LayoutsChangedEvent>(EEventType.LayoutsChanged);

        public IEventChannel<ObjectActivatedEvent> ObjectActivated => getChannel<ObjectActivatedEvent>(EEventType.ObjectActivated);

        public IEventChannel<ControlPanelStateEvent> ControlPanelStateEvent => getChannel<ControlPanelStateEvent>(EEventType.ControlPanelState);

        public IEventChannel<GroupMembershipChangedEvent> GroupMembershipChanged => getChannel<GroupMembershipChangedEvent>(EEventType.GroupMembershipChanged);

        public IEventChannel<StateControlStateChangeEvent> StateControlStateChanged => getChannel<StateControlStateChangeEvent>(EEventType.StateControlState);

        public IEventChannel<CloudConfigurationChangedEvent> CloudConfigurationChanged => getChannel<CloudConfigurationChangedEvent>(EEventType.CloudConfigurationChanged);

        public IEventChannel<CounterEvent> CounterEvent => getChannel<CounterEvent>(EEventType.Counter);

        public IEventChannel<VideowallStatusEvent> VideoWallStatusEvent => getChannel<VideowallStatusEvent>(EEventType.VideowallStatusEvent);

        public IEventChannel<VideowallChangeEvent> VideoWallChangeEvent => getChannel<VideowallChangeEvent>(EEventType.VideowallChangeEvent);

        public IEventChannel<VideowallControlDataEvent> VideoWallControlDataEvent => getChannel<VideowallControlDataEvent>(EEventType.VideowallControlDataEvent);

        public IEventChannel<ConfigChangedEvent> ConfigChanged => getChannel<ConfigChangedEvent>(EEventType.ConfigChanged);

        public IEventChannel<ConfigLinkageChangedEvent> ConfigLinkageChanged => getChannel<ConfigLinkageChangedEvent>(EEventType.ConfigLinkageChanged);

        public IEventChannel<ACFAEvent> AcfaEvent => getChannel<ACFAEvent>(EEventType.Acfa);

        public IEventChannel<LicenseServiceEvent> LicenseServiceEvent => getChannel<LicenseServiceEvent>(EEventType.LicenseServiceEvent);

        public IEventChannel<RRListChangedEvent> RealtimeRecognizerListChangedEvent => getChannel<RRListChangedEvent>(EEventType.RealtimeRecognizerListChanged);

        public IEventChannel<ArchiveChangedEvent> ArchiveChangedEvent => getChannel<ArchiveChangedEvent>(EEventType.ArchiveChanged);

        public IEventChannel<TextEvent> TextEvent => getChannel<TextEvent>(EEventType.Text);

        public IEventChannel<Norvivio.Bl.Mmexport.ExportEvent> ExportEvent => getChannel<Norvivio.Bl.Mmexport.ExportEvent>(EEventType.ExportEvent);

        public IEventChannel<Norvivio.Bl.Settings.ExportSettingsChanged> ExportSettingsChanged => getChannel<Norvivio.Bl.Settings.ExportSettingsChanged>(EEventType.ExportSettingsChanged);

        public IEventChannel<Norvivio.Bl.Settings.BookmarkSettingsChanged> BookmarkSettingsChanged => getChannel<Norvivio.Bl.Settings.BookmarkSettingsChanged>(EEventType.BookmarkSettingsChanged);

        public IEventChannel<Norvivio.Bl.Settings.GDPRSettingsChanged> GDPRSettingsChanged => getChannel<Norvivio.Bl.Settings.GDPRSettingsChanged>(EEventType.GdprSettingsChanged);

        public IEventChannel<Norvivio.Bl.Watermarks.WatermarkActivePresetChanged> WatermarkActivePresetChanged => getChannel<Norvivio.Bl.Watermarks.WatermarkActivePresetChanged>(EEventType.WatermarkActivePresetChanged);

        public IEventChannel<Norvivio.Bl.Events.BookmarkChangedEvent> BookmarkChanged => getChannel<Norvivio.Bl.Events.BookmarkChangedEvent>(EEventType.BookmarkChangedEvent);

        public IEventChannel<Norvivio.Bl.Events.ArchiveReplicationProgressEvent> ArchiveReplicationProgressEvent => getChannel<Norvivio.Bl.Events.ArchiveReplicationProgressEvent>(EEventType.ArchiveReplicationProgressEvent);

        public IEventChannel<Norvivio.Bl.Events.LDAPSynchronizationStateChangedEvent> LDAPSynchronizationStateChangedEvent => getChannel<Norvivio.Bl.Events.LDAPSynchronizationStateChangedEvent>(EEventType.LdapSynchronizationStateChangedEvent);

        public IEventChannel<Norvivio.Bl.Events.ArpAgentStateChangedEvent> ArpAgentStateChangedEvent => getChannel<Norvivio.Bl.Events.ArpAgentStateChangedEvent>(EEventType.ArpAgentStateChanged);

        public IEventChannel<Norvivio.Bl.Events.SharedConfigChangedEvent> SharedConfigChanged => getChannel<Norvivio.Bl.Events.SharedConfigChangedEvent>(EEventType.SharedConfigChanged);

        private IEventChannel<T> getChannel<T>(EEventType eventType)
            where T : IMessage, new()
        {
            // Lock-free create-or-get. Two threads can both miss here and each build a channel,
            // but only the TryAdd winner is kept.
            if (!_eventChannels.TryGetValue(eventType, out var eventChannel))
            {
                // For the two special types the subclass's message type must equal T. The
                // properties above always pair them that way, with Event and ObjectActivatedEvent.
                var created = eventType switch
                {
                    EEventType.Unspecified => new EventChannelUnspecified().As<EventChannel<T>>(),
                    EEventType.ObjectActivated => new EventChannelObjectActivated().As<EventChannel<T>>(),
                    _ => new EventChannel<T>(eventType),
                };

                if (_eventChannels.TryAdd(eventType, created))
                {
                    created.SupportedTypes.ForEach(supportedType =>
                    {
                        // Makes sure a list exists for the type, then fetches whichever list ended
                        // up stored and appends the channel to it.
                        if (!_eventSubscribes.TryGetValue(supportedType, out _))
                            _eventSubscribes.TryAdd(supportedType, new List<IEventChannel>());

                        if (_eventSubscribes.TryGetValue(supportedType, out var subscribers))
                            subscribers.Add(created);
                    });

                    // The count value itself is ignored. Any change just feeds the throttled
                    // refresh trigger.
                    created.FilterCountChanged
                        .ObserveOnEventLoop()
                        .Subscribe(count => { _filerCountChanged.OnNext(Unit.Default); });
                }
                else created.Dispose();

                eventChannel = _eventChannels[eventType];
            }

            return eventChannel.As<IEventChannel<T>>();
        }

        private void disconnectSubscription()
        {
            // The count logged here is the number of channels, not the number of filters.
            Log.Warn($"DisconnectSubscription(id: {_eventIterator?.SubscriptionId ?? ""}), EventFilters count = {_eventChannels.Values.Count}");
            disconnectEventIterator();
        }

        private void disconnectEventIterator()
        {
            // Stops receiving before tearing down the iterator. Nulling both fields makes the next
            // updateSubscriptionAsync build a fresh iterator.
            _eventIteratorObserver?.Dispose();
            _eventIteratorObserver = null;

            _eventIterator?.Dispose();
            _eventIterator = null;
        }

        private async Task updateSubscriptionAsync()
        {
            // True after Dispose has disposed _cleanup, so queued updates do nothing.
            if (_cancellationToken.IsCancellationRequested)
                return;

            try
            {
                var eventFilters = new EventFilters();
                // Filters are concatenated across channels without merging. If Events and Alert
                // are both connected without subjects, an Alert filter with the same fields
                // appears twice.
                eventFilters.Include.AddRange(_eventChannels.Values.SelectMany(ch => ch.Filters));

                // With a live iterator the filter set is first updated in place. If that reports
                // failure, the iterator is dropped and the block below creates a new one with the
                // same filters.
                if (_eventIterator != null)
                {
                    Log.Info($"UpdateSubscription(id: {_eventIterator.SubscriptionId}) - eventFilters count = {eventFilters.Include.Count}");

                    var success = await _eventIterator.UpdateSubscriptionAsync(eventFilters).ConfigureAwait(false);
                    if (!success)
                    {
                        if (_eventIterator?.SubscriptionId != null)
                        {
                            Log.Warn($"Can't exec operation UpdateSubscription(id: {_eventIterator.SubscriptionId})." +
                                $" Subscription will be renewed");
                        }
                        disconnectEventIterator();
                    }
                }

                if (_eventIterator == null)
                {
                    Log.Info($"PullEvents - EventFilters count = {eventFilters.Include.Count}");
                    _eventIterator = new EventIterator(_root, eventFilters, _cancellationToken);
                    // Retry delay by failure count: 1→500 ms, 2→1000, 3→1500, 4→2000, 5→2500, and
                    // 10000 ms from the sixth failure on.
                    _eventIteratorObserver = _eventIterator.Run().RetryWithBackOff((Exception onError, int failureCount) => TimeSpan.FromMilliseconds(failureCount <= 5 ? 500 * failureCount : 10000))
                        .ObserveOnEventReader()
                        .Subscribe(items =>
                        {
                            // Catching here keeps one bad batch from reaching onError and ending
                            // the pull subscription.
                            try
                            {
                                var eventsInfo = new StringBuilder();
                                var eventsCount = 0;

                                // Event types with no registered channel are dropped without
                                // notice.
                                items.GroupBy(e => e.EventType).ForEach(eventGroup =>
                                {
                                    if (_eventSubscribes.TryGetValue(eventGroup.Key, out var subscribers))
                                    {
                                        // Distinct relies on the value equality of protobuf
                                        // messages, so identical events in one batch are delivered
                                        // once.
                                        var groupEvents = eventGroup.Distinct().ToArray();
                                        // The counters are only kept up when trace logging is on,
                                        // so eventsCount stays 0 otherwise.
                                        if (Log.IsTraceEnabled)
                                        {
                                            eventsInfo.Append($"{eventGroup.Key}={groupEvents.Length};");
                                            eventsCount += groupEvents.Length;
                                        }
                                        // Every channel listed for the type gets the same array.
                                        // For example, an Alert event reaches both the Alert
                                        // channel and the Unspecified channel.
                                        subscribers.ForEach(subscriber => { subscriber.InvokeNext(groupEvents); });
                                    }
                                });

                                if (Log.IsTraceEnabled)
                                    Log.Trace($"Received {eventsCount} events: {eventsInfo}");
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "Error while processing events");
                            }
                        }, onPullEventsError);

                    // Ensures that disposing the proxy also disposes this iterator.
                    _cleanup.Add(_eventIterator);
                }
            }
            catch (Exception e)
            {
                onUpdateSubscriptionError(e);
            }
        }

        private void onUpdateSubscriptionError(Exception ex)
        {
            Log.Error(ex, "Update event(id: " + _eventIterator?.SubscriptionId + ") subscription failed.");
        }

        private void onPullEventsError(Exception ex)
        {
            Log.Error(ex, "Pull events(id: " + _eventIterator?.SubscriptionId + ") failed.");
        }

        public void Dispose()
        {
            // Drops the iterator first. _cleanup then cancels the token, unhooks the connection
            // events and disposes every channel.
            disconnectSubscription();
            _cleanup.Dispose();
        }

        /// <summary>
        /// Each channel drops its filters on the subjects; the changed filter count renews the subscription.
        /// </summary>
        public Task Filter(IEnumerable<string> subjects)
        {
            // Materialized once so that every channel checks the same list.
            var gone = subjects.ToList();
            // Every EventChannel implements ISubjectsChannel, so all cached channels are visited.
            foreach (var channel in _eventChannels.Values.OfType<ISubjectsChannel>())
                channel.RemoveSubjects(gone);
            return Task.CompletedTask;
        }

        private interface ISubjectsChannel
        {
            void RemoveSubjects(ICollection<string> subjects);
        }

        /// <summary>
        /// Typed event stream for one or more event types. All subscribers share one Subject, and
        /// each distinct EventFilter is held in a reference-counted entry that is removed when its
        /// last subscriber goes away.
        /// </summary>
        private class EventChannel<T> : IEventChannel<T>, ISubjectsChannel
            where T : IMessage, new()
        {
            /// <summary>
            /// Keeps the generic Event next to the unpacked message, so that the subject check can
            /// still read Subjects after unpacking.
            /// </summary>
            private class EventProxy
            {
                public T ConcreteEvent { get; set; }

                public Event GenericEvent { get; set; }
            }

            private readonly EEventType[] _eventTypes;

            public EEventType[] SupportedTypes => _eventTypes;

            public EventChannel(EEventType eventType) : this(new[] { eventType }) { }

            /// <summary>
            /// Guards _filters during subscribe, unsubscribe, RemoveSubjects and the Filters
            /// snapshot.
            /// </summary>
            private readonly object _lock = new object();
            private readonly Subject<EventProxy> _source = new Subject<EventProxy>();

            private readonly Dictionary<EventFilter, RefCountDisposable> _filters = new Dictionary<EventFilter, RefCountDisposable>();
            private readonly ISubject<int> _filerCountChanged = new Subject<int>();
            private readonly CompositeDisposable _cleanup = new CompositeDisposable();
            /// <summary>
            /// Caches one observable per subjects and domainWide key, so repeated Connect calls
            /// with the same arguments return the same instance.
            /// </summary>
            private readonly ConcurrentDictionary<string, IObservable<T>> _subscribes = new ConcurrentDictionary<string, IObservable<T>>();

            protected EventChannel(EEventType[] eventTypes)
            {
                _eventTypes = eventTypes;

                // Disposing the channel completes its filter count stream.
                _cleanup.Add(Disposable.Create(() => { _filerCountChanged.OnCompleted(); }));
            }

            public IEnumerable<EventFilter> Filters
            {
                get
                {
                    lock (_lock)
                    {
                        // Returns a copy so that updateSubscriptionAsync can enumerate it while
                        // other threads subscribe.
                        return _filters.Keys.ToArray();
                    }
                }
            }

            /// <summary>
            /// Equal consecutive counts are suppressed. For example, a second subscriber to an
            /// existing filter leaves the count unchanged, so no refresh follows.
            /// </summary>
            public IObservable<int> FilterCountChanged => _filerCountChanged.DistinctUntilChanged();

            public virtual IObservable<T> Connect(IList<string> subjects = null, bool domainWide = false)
            {
                // Subjects are sorted, so ["b","a"] and ["a","b"] both give
                // "domainWide=False;a;b". Null subjects give "domainWide=False;".
                var key = $"domainWide={domainWide};" + subjects?.OrderBy(v => v).JoinToString(";");

                // The cached observable is created with Observable.Create, so each Subscribe still
                // runs subscribe and adds its own filter references.
                if (_subscribes.TryGetValue(key, out var observable))
                    return observable;

                observable = CreateEventObservable(subjects, domainWide);
                // If another thread stored a key first, this observable is still returned but is
                // not cached.
                _subscribes.TryAdd(key, observable);

                return observable;
            }

            protected virtual IObservable<T> CreateEventObservable(IList<string> subjects, bool domainWide)
            {
                return Observable.Create<T>(observer =>
                {
                    lock (_lock)
                    {
                        // Each subscription is set up under the lock, so filter lookup, insertion
                        // and the count notification happen atomically.
                        return subscribe(observer, subjects, domainWide);
                    }
                });
            }

            private IDisposable subscribe(IObserver<T> observer, IList<string> subjects, bool domainWide = false)
            {
                // A null or empty list means no subject restriction. Filters are then built per
                // event type only.
                var isEmptyFilter = subjects == null || subjects.Count == 0;

                // Finally calls observer.OnCompleted when _source ends or when the subscription is
                // disposed. The Where clause passes an event if any of its subjects is in the
                // list, so subjects {"x","y"} match the filter ["y"].
                var disposable = _source.Finally(observer.OnCompleted)
                    .Where(ev => isEmptyFilter || ev.GenericEvent.Subjects.Intersect(subjects).Any())
                    .Select(o => o.ConcreteEvent)
                    .SubscribeSafe(observer);

                // An empty disposable means nothing was attached, so no filters are registered for
                // it.
                if (disposable == Disposable.Empty)
                    return disposable;

                // Without subjects there is one filter per event type. With subjects there is one
                // filter per subject and type, so 2 subjects on a 3-type channel give 6 filters.
                var filters = isEmptyFilter ?
                    _eventTypes.Select(eventType => new EventFilter { EventType = eventType, DomainWide = domainWide }) :
                    subjects.SelectMany(s => _eventTypes.Select(eventType => new EventFilter { EventType = eventType, Subject = s, DomainWide = domainWide }));

                var subscriptions = filters.Select(filter =>
                    {
                        // An existing filter gets a dependent handle, which raises its reference
                        // count.
                        if (_filters.TryGetValue(filter, out var disposableRef))
                            return disposableRef.GetDisposable();

                        // The entry leaves _filters only after the primary handle and all
                        // dependent handles have been disposed.
                        disposableRef = new RefCountDisposable(Disposable.Create(() => { _filters.Remove(filter); }));
                        _filters[filter] = disposableRef;
                        return disposableRef;
                    });

                disposable = new CompositeDisposable(new[] { disposable }.Concat(subscriptions));
                _filerCountChanged.OnNext(_filters.Count);
                // Disposing removes the event subscription and releases the filter references
                // under the lock. It then publishes the new count, which may trigger a refresh.
                return Disposable.Create(() =>
                {
                    lock (_lock)
                    {
                        disposable.Dispose();
                    }
                    _filerCountChanged.OnNext(_filters.Count);
                });
            }

            public void InvokeNext(IReadOnlyList<Event> source)
            {
                // A disposed channel ignores every batch.
                if (_cleanup.IsDisposed)
                    return;

                foreach (var ev in source)
                {
                    if (_source.IsDisposed)
                        return;

                    try
                    {
                        // Events whose body does not unpack to T are skipped, and the rest of the
                        // batch continues.
                        if (TryUnpack(ev, out var concreteEvent))
                            _source.OnNext(new EventProxy { GenericEvent = ev, ConcreteEvent = concreteEvent });
                    }
                    catch (ObjectDisposedException)
                    {
                        // Ends the batch if the Subject has been torn down during delivery.
                        return;
                    }
                }
            }

            protected virtual bool TryUnpack(Event ev, out T result)
            {
                // Unpacks the protobuf Any body. This returns false when the packed type is not T.
                return ev.Body.TryUnpack<T>(out result);
            }

            public void Dispose()
            {
                _cleanup.Dispose();
            }

            public void RemoveSubjects(ICollection<string> subjects)
            {
                lock (_lock)
                {
                    // Removes every entry whose Subject is in the list, whatever its reference
                    // count. Filters without a subject stay.
                    foreach (var filter in _filters.Keys.Where(filter => subjects.Contains(filter.Subject)).ToList())
                        _filters.Remove(filter);
                }
                // The new count feeds the throttled refresh, so the server subscription loses
                // these subjects.
                _filerCountChanged.OnNext(_filters.Count);
            }
        }

        /// <summary>
        /// Channel whose message type is the generic Event itself, accepting almost every event
        /// type.
        /// </summary>
        private class EventChannelUnspecified : EventChannel<Event>
        {
            /// <summary>
            /// Distinct guards against duplicate entries that Enum.GetValues can return for enum
            /// members sharing a value.
            /// </summary>
            private static readonly EEventType[] _supportedTypes = ((EEventType[])Enum.GetValues(typeof(EEventType)))
                .Where(val => val != EEventType.BookmarkChangedEvent && val != EEventType.Undefined)
                .Distinct()
                .ToArray();

            public EventChannelUnspecified() : base(_supportedTypes) { }

            /// <summary>
            /// Every event passes unchanged, so no event of an accepted type is skipped.
            /// </summary>
            protected override bool TryUnpack(Event ev, out Event result)
            {
                result = ev;
                return true;
            }
        }

        /// <summary>
        /// ObjectActivated channel whose streams replay their latest event to late subscribers.
        /// </summary>
        private class EventChannelObjectActivated : EventChannel<ObjectActivatedEvent>
        {
            public EventChannelObjectActivated() : base(new[] { EEventType.ObjectActivated })
            { }

            protected override IObservable<ObjectActivatedEvent> CreateEventObservable(IList<string> subjects, bool domainWide)
            {
                // Replay(1) lets a subscriber joining later still receive the most recent
                // activation. RefCount keeps one underlying subscription, and so one set of filter
                // references, shared while any subscriber remains.
                return base.CreateEventObservable(subjects, domainWide).Replay(1).RefCount();
            }
        }
    }
}
