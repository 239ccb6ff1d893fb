/*
 * Maintains one notification connection per supplier name and passes received event batches on to
 * subscribers. ActiveConsumerImpl resolves the supplier through the container. It either registers
 * itself with the supplier as the channel consumer or, when NGP_POLL_EVENTS is "1", polls an event
 * poller on a timer. Batches arriving through sinks, polling or scheduled local events are all
 * enqueued to a dispatcher job whose handler, onReceive, forwards bodies to Receive and records
 * cacheable payloads for ReceiveCacheUpdate. ActiveConsumerFactory shares each ActiveConsumerImpl
 * across callers by counting references per supplier, and disposes it when the count drops to
 * zero. ActiveConsumer is the caller-facing handle: Run acquires a shared instance and re-raises
 * its events with itself as sender, and Dispose releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvito.ru.Notification;
using System.Threading;
using garvito.ngp.Common.Logging;
using System.Collections.Concurrent;
using garvito.ngp.Common;
using garvito.ngp.Application;
using c_Timer = System.Threading.Timer;
using Ch.Elca.Iiop.MessageHandling;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;

namespace CommonNotification
{
    /// <summary>
    /// Shared, remotely reachable consumer for one supplier. _lock guards _disposed, _dispatcher
    /// and _sinks, while the event cache has its own lock, so cache reads and writes never wait on
    /// dispatcher or sink changes.
    /// </summary>
    public class ActiveConsumerImpl : MarshalByRefObject, EventConsumer, IDisposable
	{
        /// <summary>
        /// Period of the poll timer in polling mode; the first poll runs immediately, because the
        /// timer's due time is 0.
        /// </summary>
        private const int EVENT_POLLING_TIMEOUT_MS = 500;
		private readonly string _suppierName;
        private readonly IContainer _container;
        private readonly Object _lock;
        private bool _disposed;

        private INotificationJob _dispatcher;
        /// <summary>
        /// Latest payload event per CacheableEvent tag, merged from every batch; sendCache reads it
        /// only as a copy.
        /// </summary>
        private Dictionary<string, _Event> _cachedEvents;
        private readonly Object _eventsCacheLock;
        /// <summary>
        /// Sinks created through CreateSink; each one removes itself through RemoveSink when
        /// destroyed.
        /// </summary>
        private List<ActiveConsumerSink> _sinks;
        private c_Timer _pollEventsTimer;
        private Robust<EventSupplier> _eventSupplier;
        private string _id;
        private bool _pollEvents;

		public ActiveConsumerImpl(IContainer container, string supplierName)
		{
            _lock = new object();
            _cachedEvents = new Dictionary<string, _Event>();
            _eventsCacheLock = new object();
            _sinks = new List<ActiveConsumerSink>();

            // create uniq active consumer id
            var newGuid = System.Guid.NewGuid();
            _id = newGuid.ToString();

            Log.Info("Create and run for supplier: {0}, HashCode is: {1}", supplierName, GetHashCode());

            _suppierName = supplierName;
            _container = container;
            
            ///////////////////////////////////////////////////////////////////////////
            string strBool = Environment.GetEnvironmentVariable("NGP_POLL_EVENTS");
            // Only the exact value "1" selects polling. An unset variable or any other value keeps
            // push mode, where the supplier is given this object through ConnectChannel.
            if (!string.IsNullOrEmpty(strBool))
            {
                try
                {
                    _pollEvents = ("1" == strBool);
                }
                catch
                {

                }
            }
            ///////////////////////////////////////////////////////////////////////////
            
            recreateDispatcher(null);
        }

        /// <summary>
        /// Timer callback in polling mode; the state argument is the Robust&lt;EventPoller&gt;
        /// built in recreateDispatcher. A successful poll hands the batch to HandleEvents. A failed
        /// poll stops this timer and rebuilds the whole connection through
        /// ReinitializeEventHandling.
        /// </summary>
        private void pollCallback(object o)
        {
            _Event[] theEvents =  new _Event[0];

            var eventPoller = o as Robust<EventPoller>;

            if (eventPoller != null)
            {
                // try to poll events
                eventPoller.ExecuteMethod(
                    poller =>
                    {
                        theEvents = poller.PollEvents();
                    },
                    e =>
                    {
                        // something wrong with channels need to reinitialize
                        Log.Warn("Can't poll events from: {0} channel. HashCode: {1}, err-{2}", _suppierName, GetHashCode(), e);
                        // The timer is disposed before reinitializing so the broken poller is not
                        // polled again; the setup of the rebuilt dispatcher creates a new poller
                        // and timer.
                        _pollEventsTimer.Dispose();
                        ReinitializeEventHandling();
                    }
                    );
            }
            
            // theEvents stays the empty array when the state is not a poller or the poll failed,
            // so nothing is enqueued; empty polls are skipped as well.
            if(theEvents.Length != 0)
            {
                 HandleEvents(theEvents);
            }
        }

        /// <summary>
        /// Replaces _dispatcher with a new job seeded with initEvents, which is null on first start
        /// or holds the unprocessed batches of the previous job. The setup lambda passed to
        /// CreateJob connects to the supplier and returns the handler for each dequeued batch,
        /// which is onReceive.
        /// </summary>
        private void recreateDispatcher(ConcurrentQueue<_Event[]> initEvents)
        {
            _dispatcher = NotificationWorkerFactory.CreateJob(
                initEvents,
                () => 
                {
                    // The resolver swallows lookup exceptions and returns null, so a missing
                    // supplier surfaces as the NullReferenceException thrown inside ExecuteMethod
                    // below.
                    _eventSupplier = new Robust<EventSupplier>(
                        () => 
                        {
                            EventSupplier eventSupplierRaw = null;

                            try
                            {
                                eventSupplierRaw = _container.FindExternalObject(_suppierName) as EventSupplier;
                            }
                            catch (Exception)
                            {
                                Log.Warn("Can't find external object name of event supplier: {0} channel. HashCode: {1}. Reconnect is expecting", _suppierName, GetHashCode());
                            }

                            return eventSupplierRaw;
                        }
                        );
                    
                    // Push mode registers this object with the supplier; polling mode instead
                    // fetches an EventPoller and starts _pollEventsTimer.
                    if (!_pollEvents)
                    {
                        Log.Debug("Connecting event supplier {0} channel. HashCode: {1}", _suppierName, GetHashCode());
                         // connect event suplier
                        _eventSupplier.ExecuteMethod(
                                (EventSupplier eventSupplierRaw) =>
                                {
                                    if (eventSupplierRaw == null)
                                    {
                                        throw new NullReferenceException(string.Format("<eventSupplierRaw> parameter is null means <_container> didn't resolved <_supplierName>: {0}", _suppierName));
                                    }

                                    eventSupplierRaw.ConnectChannel(this);
                                }
                                ,
                                e =>
                                {
                                    // needs to reinitialize active object
                                    Log.Warn("Acquiring delegate in recreateDispatcher call: Error while ConnectChannel calling on event suplier: {0}. Exception type is: {1}. Exception message is: {2}. HashCode is: {3}", _suppierName, e.GetType().ToString(), e.Message, GetHashCode());
                                    // Rethrown after logging, so the connection failure leaves the
                                    // setup lambda rather than being swallowed here.
                                    throw e;
                                }
                        );
                    }
                    else
                    {
                        Log.Debug("Getting event poller {0} for channel. HashCode: {1}", _suppierName, GetHashCode());

                        // connect event suplier
                        _eventSupplier.ExecuteMethod(
                                (EventSupplier eventSupplierRaw) =>
                                {
                                    if (eventSupplierRaw == null)
                                    {
                                        throw new NullReferenceException(string.Format("<eventSupplierRaw> parameter is null means <_container> didn't resolved <_supplierName>: {0}", _suppierName));
                                    }

                                    // The first argument returns null, so this wrapper only holds
                                    // the poller obtained here. Recovery after a failed poll goes
                                    // through the error handler in pollCallback instead.
                                    var eventPoller = new Robust<EventPoller>(
                                                                () => { return null; },
                                                                eventSupplierRaw.GetEventPoller());

                                    // The poller is passed as the timer state, so pollCallback
                                    // receives it on every tick.
                                    _pollEventsTimer = new c_Timer(pollCallback, eventPoller, 0, EVENT_POLLING_TIMEOUT_MS);

                                }
                                ,
                                e =>
                                {
                                    // needs to reinitialize active object
                                    Log.Warn("Acquiring delegate in recreateDispatcher call: Error while ConnectChannel calling on event suplier: {0}. Exception type is: {1}. Exception message is: {2}. HashCode is: {3}", _suppierName, e.GetType().ToString(), e.Message, GetHashCode());
                                    throw e;
                                }
                        );
                    }
                    // Each batch the job dispatches is handed to onReceive.
                    return (_Event[] events) =>
                    {
                        onReceive(events);
                    };
                }
                );
        }

        internal string Supplier
        {
            get { return _suppierName; }
        }
        
        /// <summary>
        /// Rebuilds the connection after a failure. It is called by pollCallback when polling
        /// fails, and by an ActiveConsumerSink whose watchdog timer finds no PutEvents call since
        /// its previous tick. It does nothing once disposed. The queue taken from the old job seeds
        /// the new one, so batches not yet handled are kept.
        /// </summary>
        internal void ReinitializeEventHandling()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }
 
                ConcurrentQueue<_Event[]> eventsQueue = null;

                if (_dispatcher != null)
                {
                    eventsQueue = _dispatcher.ShutdownAndGetQueue();
                }
                
                recreateDispatcher(eventsQueue);
            }

            // Reconnected is raised after the lock is released, so its handlers run without
            // holding _lock.
            onReconnected();
        }

        /// <summary>
        /// Idempotent under _lock: stops polling, disconnects this object from remoting, shuts the
        /// dispatcher down and destroys every sink.
        /// </summary>
        public void Dispose()
        {
            lock(_lock)
            {
                if(_disposed)
                {
                    return;
                }

                if( _pollEventsTimer != null)
                {
                    _pollEventsTimer.Dispose();
                }

                RemotingServices.Disconnect(this);


                Log.Info("[ActiveConsumerImpl] Dispose ActiveConsumerImpl object id={0}", this.GetHashCode());

                if (_dispatcher != null)
                {
                    _dispatcher.Shutdown();
                    _dispatcher = null;
                }

                // Iterates a copy because each sink's Destroy calls RemoveSink, which removes from
                // _sinks. That call re-enters _lock on the same thread, which Monitor allows.
                _sinks.ToList().ForEach(sink => sink.Destroy());

                _disposed = true;
            }
        }

        /// <summary>
        /// In case a new consumer or event consumer was created need to get real time updates from cache - call ScheduleSyncCache
        /// </summary>
        public void ScheduleSyncCache()
        {
            ScheduleServiceEvent(new SyncActiveConsumerCache());
        }

        public void ScheduleServiceEvent(Object e)
        {
            // Wraps a local object in a node-scoped _Event with empty name fields and sends it
            // through the same dispatcher queue as remote events, so onReceive sees it as a batch
            // of one.
            _Event item = new _Event(EEventScope.SCOPE_NODE, string.Empty, new[] { string.Empty }, e, false);

            HandleEvents(new[] { item });
        }
        #region Get/Update/Send cache from/to underlying event consumer
        
        /// <summary>
        /// Cacheable events come in pairs: a CacheableEvent body marks that the event right after
        /// it is the payload to cache under the marker's Tag. For [M(tag "a"), P, X] the result is
        /// {"a": P} and scanning resumes at X. A transient marker is skipped, but the event after
        /// it is still examined as a possible marker. A marker in the last position is ignored, and
        /// a later pair with the same tag overwrites an earlier one.
        /// </summary>
        private Dictionary<string, _Event> getCacheables(_Event[] events)
        {
            Dictionary<string, _Event> ret = new Dictionary<string, _Event>();
            for (int i = 0; i < events.Length; i++)
            {
                if (events[i].Body is CacheableEvent && i+1 < events.Length)
                {
                    CacheableEvent b = (CacheableEvent)events[i].Body;
                    if (!b.IsTransient)
                    {
                        // The pre-increment both selects the payload and skips past it, so a
                        // payload is never itself read as a marker.
                        ret[b.Tag] = events[++i];
                    }
                }
            }
            return ret;
        }
        
        private void updateCachedEvents(Dictionary<string, _Event> events)
        {
            lock (_eventsCacheLock)
            {
                foreach (KeyValuePair<string, _Event> item in events)
                {
                    _cachedEvents[item.Key] = item.Value;
                }
            }
        }

        /// <summary>
        /// Sends the whole cache: the bodies to Receive and the tag map to ReceiveCacheUpdate. The
        /// copy is taken under _eventsCacheLock and the handlers run after the lock is released, so
        /// they work on a snapshot and do not run while holding it.
        /// </summary>
        private void sendCache()
        {
            Dictionary<string, _Event> values;
            lock (_eventsCacheLock)
            {
                values = new Dictionary<string, _Event>(_cachedEvents);
            }
            
            ReceiveDelegate d = Receive;
            if (d != null)
            {
                d(this, values.Values.Select(e => e.Body).ToArray());
            }

            ReceiveCacheUpdateDelegate p = ReceiveCacheUpdate;
            if (p != null)
            {
                p(values);
            }
        }

        #endregion

        #region Event handling
        // Execution in single thread

        private void onReceive(_Event[] input)
        {
            // A batch that is exactly one SyncActiveConsumerCache marker, as enqueued by
            // ScheduleSyncCache, replays the cache instead of being forwarded, so the marker
            // itself never reaches subscribers.
            if (input.Length == 1 && input[0].Body is SyncActiveConsumerCache)
            {
                sendCache();
                return;
            }

            // Subscribers receive the bodies of the whole batch, including the cacheable markers.
            ReceiveDelegate d = Receive;
            if (d != null)
            {
                d(this, input.Select(e => e.Body).ToArray());
            }

            // Cacheable pairs are extracted only after Receive has seen the batch;
            // ReceiveCacheUpdate gets just this batch's new entries, not the whole cache.
            var cacheables = getCacheables(input);

            // if we have at least one cacheable event
            if( cacheables.Count > 0)
            {
                // update events cache
                updateCachedEvents(cacheables);

                // run event notification to subscribed Active Age.
                ReceiveCacheUpdateDelegate p = ReceiveCacheUpdate;

                if (p != null)
                {
                    p(cacheables);
                }
            }
        }

        private void onReconnected()
        {
            EventHandler t = Reconnected;
            if (t != null)
            {
                t(this, new EventArgs());
            }
        }

        #endregion

        /// <summary>Create new sink for given event consumer</summary>
        /// <exception cref="ObjectDisposedException"></exception>
        public EventSink CreateSink()
        {
            // Refuses new sinks after Dispose, so no sink escapes the cleanup that Dispose
            // performs.
            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                var sink = new ActiveConsumerSink(this);
                _sinks.Add(sink);

                return sink;
            }
        }

        /// <summary>Remove given sink of event consumer</summary>
        public void RemoveSink(ActiveConsumerSink sink)
        {
            lock (_lock)
            {
                _sinks.Remove(sink);
            }
        }

        /// <summary>
        /// Entry point for all incoming batches; batches arriving after Dispose, or while no
        /// dispatcher exists, are dropped silently.
        /// </summary>
        internal void HandleEvents(_Event[] theEvents)
        {
            lock (_lock)
            {
                if (!_disposed && _dispatcher != null)
                {
                    _dispatcher.Enqueue(theEvents);
                }
            }
        }

        #region Public API

        /// <summary>Callback when consumer receive events</summary>
        public event ReceiveDelegate Receive;

        /// <summary>Callback for getup event cache from event consumer</summary>
        public event ReceiveCacheUpdateDelegate ReceiveCacheUpdate;

        /// <summary>Callback when consumer reconnect to remote service</summary>
        public event EventHandler Reconnected;
        #endregion


	} // end of ActiveConsumerImpl class
    
    /// <summary>
    /// Keeps at most one ActiveConsumerImpl per supplier name and counts how many ActiveConsumer
    /// handles use it.
    /// </summary>
    public class ActiveConsumerFactory: IDisposable
    {
        IContainer _container;
        public ActiveConsumerFactory(IContainer container)
        {
            _container = container;
        }

        public ActiveConsumer Create()
        {
            return new ActiveConsumer(this);
        }

        /// <summary>
        /// g_consumers and g_counters are kept in step under g_lock: each impl in one map has an
        /// entry in the other.
        /// </summary>
        private Dictionary<string, ActiveConsumerImpl> g_consumers = new Dictionary<string, ActiveConsumerImpl>();
        private Dictionary<ActiveConsumerImpl, Int32> g_counters = new Dictionary<ActiveConsumerImpl, Int32>();
        private Object g_lock = new object();

        public void Dispose()
        {
            // Swaps the live map for an empty one under the lock and disposes the old impls after
            // releasing it. The factory stays usable, and the impls' Dispose calls do not run
            // under g_lock. Later Stop calls for those impls find no counter and return.
            Dictionary<string, ActiveConsumerImpl> prev = new Dictionary<string, ActiveConsumerImpl>();

            lock( g_lock )
            {
                swap(ref prev, ref g_consumers);
                g_counters.Clear();
            }

            foreach( var impl in prev.Values )
            {
                impl.Dispose();
            }
        }

        private static void swap<T>(ref T lhs, ref T rhs)
        {
            var tmp = lhs;
            lhs = rhs;
            rhs = tmp;
        }

        /// <summary>
        /// Returns the shared impl for supplier, creating it on first use, and increments its
        /// count; for example, two Start("A") calls return the same object with count 2.
        /// </summary>
        internal ActiveConsumerImpl Start(string supplier)
        {
            ActiveConsumerImpl impl = null;
            lock (g_lock)
            {
                if (!g_consumers.TryGetValue(supplier, out impl))
                {
                    impl = new ActiveConsumerImpl(_container, supplier);
                    g_consumers[supplier] = impl;
                    g_counters[impl] = 0;
                }
                g_counters[impl]++;
            }
            return impl;
        }

        /// <summary>
        /// Decrements the count; at zero the impl is removed from both maps and disposed while
        /// g_lock is held. Continuing the example, the second Stop takes the count from 1 to 0 and
        /// disposes the impl. Null or unknown impls are ignored.
        /// </summary>
        internal void Stop(ActiveConsumerImpl impl)
        {
            if (impl == null)
            {
                return;
            }
            lock (g_lock)
            {
                int val;
                if (!g_counters.TryGetValue(impl, out val))
                {
                    return;
                }
                g_counters[impl] = --val;
                if (val == 0)
                {
                    g_consumers.Remove(impl.Supplier);
                    g_counters.Remove(impl);
                    impl.Dispose();
                }
            }
        }
    } // end of ActiveConsumerFactory class

    /// <summary>
    /// Caller-facing handle over a shared ActiveConsumerImpl. It forwards the impl's events with
    /// this handle as sender and releases its reference on a rerun or on Dispose.
    /// </summary>
    public class ActiveConsumer: IDisposable
    {
        private ActiveConsumerImpl _impl;
        private ActiveConsumerFactory _factory;
        private bool _ownFactory;
        private Object _lockThis = new Object();

        internal ActiveConsumer(ActiveConsumerFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// A consumer not made by a factory; it gets a factory of its own, bound to the container
        /// given to Run, and disposes it with itself.
        /// </summary>
        public ActiveConsumer()
        {
        }

        /// <summary>
        /// Creates an owned factory only when none exists; a handle built by a factory keeps that
        /// factory and ignores container.
        /// </summary>
        public void Run(IContainer container, string supplier)
        {
            if (_factory == null)
            {
                _factory = new ActiveConsumerFactory(container);
                _ownFactory = true;
            }
            Run(supplier);
        }

        /// <summary>
        /// Needs _factory to be set, either by the factory constructor or by Run(container,
        /// supplier). Any previous impl is released first, so rerunning with a new supplier
        /// switches connections.
        /// </summary>
        public void Run(string supplier)
        {
            reset();
            ActiveConsumerImpl impl = _factory.Start(supplier);
            impl.Receive += onReceive;
            impl.ReceiveCacheUpdate += onReceiveCacheUpdate;
            impl.Reconnected += onReconnected;
            lock (_lockThis)
            {
                _impl = impl;
            }
        }
        public void SyncCache()
        {
            // _impl is read under _lockThis and used outside it, so the call does not hold the
            // lock; before Run or after Dispose this does nothing.
            ActiveConsumerImpl impl = null;

            lock (_lockThis)
            {
                impl = _impl;
            }

            if(impl != null)
            {
                impl.ScheduleSyncCache();
            }
        }

        public void ScheduleServiceEvent(Object e)
        {
            ActiveConsumerImpl impl = null;
            lock (_lockThis)
            {
                impl = _impl;
            }

            if (impl != null)
            {
                impl.ScheduleServiceEvent(e);
            }
        }

        public event ReceiveDelegate Receive;
        public event ReceiveCacheUpdateDelegate ReceiveCacheUpdate;
        public event EventHandler Reconnected;

        private void onReceive(Object sender, object[] events)
        {
            ReceiveDelegate p = Receive;
            if (p != null)
            {
                p(this, events);
            }
        }

        private void onReceiveCacheUpdate(Dictionary<string, _Event> items)
        {
            ReceiveCacheUpdateDelegate p = ReceiveCacheUpdate;
            if (p != null)
            {
                p(items);
            }
        }

        private void onReconnected(Object sender, EventArgs args)
        {
            EventHandler p = Reconnected;
            if (p != null)
            {
                p(this, args);
            }
        }

        /// <summary>
        /// Clears _impl under the lock, then unsubscribes and returns the reference to the factory,
        /// which disposes the impl when this handle was its last user.
        /// </summary>
        private void reset()
        {
            ActiveConsumerImpl impl = null;
            lock (_lockThis)
            {
                impl = _impl;
                _impl = null;
            }
            if (impl != null)
            {
                impl.Receive -= onReceive;
                impl.ReceiveCacheUpdate -= onReceiveCacheUpdate;
                impl.Reconnected -= onReconnected;
                _factory.Stop(impl);
            }
        }

        /// <summary>
        /// An owned factory is disposed after reset, which disposes any impls it still holds.
        /// </summary>
        public void Dispose()
        {
            reset();
            if (_ownFactory)
            {
                _factory.Dispose();
            }
        }
    } // end of ActiveConsumer class

} // end of CommonNotification namespace
