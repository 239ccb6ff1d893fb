using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using Ch.Elca.Iiop.Idl;

namespace CommonNotification
{
    /// <summary>
    /// Еще один интерфейс для системы обмена сообщениями о событиях
    /// </summary>
    public class DynamicSupplier : garvito.ngp.Application.BaseCorbaService, garvito.ru.Notification.EventSupplier, IIdlEntity
    {
        private System.Threading.Timer _timer = null;

        public DynamicSupplier()
        {
            // Sends an empty batch every 5 seconds, both as a keep-alive and so that clients which
            // have shut down are pruned in SendEvents.
            _timer = new System.Threading.Timer(timerCb, null, 5 * 1000, 5 * 1000);
        }

        private void timerCb(object o)
        {
                SendEvents(new  object[0]);
        }

        public garvito.ru.Notification._Event[] GetLastEvents_method_is_obsolete()
        {
            return new garvito.ru.Notification._Event[0];
        }

        private System.Collections.Generic.LinkedList<INotificationJob> _clients = new System.Collections.Generic.LinkedList<INotificationJob>();

        /// <summary>Filters of the clients connected with an id; a job without an entry here gets every event.</summary>
        private Dictionary<INotificationJob, garvito.ru.Notification.Filter> _filters = new Dictionary<INotificationJob, garvito.ru.Notification.Filter>();

        private Dictionary<string, INotificationJob> _clientIds = new Dictionary<string, INotificationJob>();

        private LinkedList<EventPollerImpl> _pollers = new LinkedList<EventPollerImpl>();

        private object _lock = new object();

        public void ConnectChannel(garvito.ru.Notification.EventConsumer theChannel)
        {
            object mon;
            System.Threading.Monitor.Enter(mon = _lock);
            try
            {
                _clients.AddLast(CreateClientJob(theChannel));
            }
            finally
            {
                System.Threading.Monitor.Exit(mon);
            }
        }

        /// <summary>
        /// If creating the sink fails, acquire returns null. The job is given one reacquire attempt;
        /// after a second failure in a row the client counts as gone and its job is shut down.
        /// </summary>
        private static INotificationJob CreateClientJob(garvito.ru.Notification.EventConsumer theChannel)
        {
            INotificationJob job = null;
            int failures = 0;
            bool connecting = true;
            AcquireProcessEventsDelegateDelegate acquire = ()=>
            {
                // The job's constructor asks first, inside ConnectChannel, while the consumer may hold the lock
                // its CreateSink takes (ActiveConsumerImpl.ReinitializeEventHandling): a worker makes the sink.
                if (connecting)
                {
                    connecting = false;
                    return null;
                }
                if (failures > 1)
                {
                    job.Shutdown();
                    return null;
                }
                try
                {
                    garvito.ru.Notification.EventSink sink = theChannel.CreateSink();
                    failures = 0;
                    return (events) =>
                    {
                        sink.PutEvents(events);
                    };
                }
                catch
                {
                    failures++;
                    return null;
                }
            };
            job = NotificationWorkerFactory.CreateJob(null, acquire);
            return job;
        }

        /// <summary>Connects a consumer that gets only the events its filter lets through; the id names it for UpdateChannelFilter.</summary>
        public void ConnectFilteredChannel(garvito.ru.Notification.EventConsumer consumer, string clientId, garvito.ru.Notification.Filter f)
        {
            if (string.IsNullOrEmpty(clientId))
            {
                throw new garvito.ru.Notification.InvalidClientId();
            }
            lock (_lock)
            {
                INotificationJob previous;
                if (_clientIds.TryGetValue(clientId, out previous))
                {
                    // A client that connects again under its id replaces its earlier connection.
                    previous.Shutdown();
                }
                INotificationJob job = CreateClientJob(consumer);
                _clients.AddLast(job);
                _clientIds[clientId] = job;
                _filters[job] = f;
            }
        }

        public void UpdateChannelFilter(string clientId, garvito.ru.Notification.Filter f)
        {
            lock (_lock)
            {
                INotificationJob job;
                if (clientId == null || !_clientIds.TryGetValue(clientId, out job) || job.IsShutdown)
                {
                    throw new garvito.ru.Notification.InvalidClientId();
                }
                _filters[job] = f;
            }
        }

        /// <summary>A poller that keeps every event sent from now on until it is polled.</summary>
        public garvito.ru.Notification.EventPoller GetEventPoller()
        {
            EventPollerImpl poller = new EventPollerImpl();
            lock (_lock)
            {
                _pollers.AddLast(poller);
            }
            return poller;
        }

        /// <summary>Sends the bodies as events (see Utility.MakeEvents).</summary>
        public void SendEvents(params object[] events)
        {
            garvito.ru.Notification._Event[] batch = Utility.MakeEvents(events);

            object mon;
            System.Threading.Monitor.Enter(mon = _lock);
            try
            {
                // Clients that have shut down are removed while walking the list; the next node is
                // taken before Remove, which invalidates the current one.
                LinkedListNode<INotificationJob> it = _clients.First;
                while (it != null)
                {
                    INotificationJob job = it.Value;
                    if (job.IsShutdown)
                    {
                        LinkedListNode<INotificationJob> next = it.Next;
                        _clients.Remove(it);
                        _filters.Remove(job);
                        it = next;
                    }
                    else
                    {
                        garvito.ru.Notification.Filter filter;
                        job.Enqueue(_filters.TryGetValue(job, out filter) ? Array.FindAll(batch, e => Passes(filter, e)) : batch);
                        it = it.Next;
                    }
                }

                // Pollers not polled for a heartbeat period are taken to be abandoned.
                LinkedListNode<EventPollerImpl> p = _pollers.First;
                while (p != null)
                {
                    LinkedListNode<EventPollerImpl> next = p.Next;
                    if (p.Value.IdleFor > TimeSpan.FromMilliseconds(garvito.ru.Notification.HEARTBEAT_TIMEOUT_MS.ConstVal))
                    {
                        _pollers.Remove(p);
                        RemotingServices.Disconnect(p.Value);
                    }
                    else
                    {
                        p.Value.Add(batch);
                    }
                    p = next;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(mon);
            }
        }

        /// <summary>
        /// An event passes when some Include item matches it (or there are none) and no Exclude item
        /// does. An item matches when its Type and Subject are empty or equal the event's type and
        /// one of its subjects.
        /// </summary>
        private static bool Passes(garvito.ru.Notification.Filter filter, garvito.ru.Notification._Event e)
        {
            bool included = filter.Include == null || filter.Include.Length == 0 || Array.Exists(filter.Include, item => Matches(item, e));
            return included && (filter.Exclude == null || !Array.Exists(filter.Exclude, item => Matches(item, e)));
        }

        private static bool Matches(garvito.ru.Notification.FilterItem item, garvito.ru.Notification._Event e)
        {
            return (string.IsNullOrEmpty(item.Type) || item.Type == e.Type) &&
                   (string.IsNullOrEmpty(item.Subject) || (e.Subjects != null && Array.IndexOf(e.Subjects, item.Subject) >= 0));
        }

        /// <summary>Keeps the events sent since the last poll.</summary>
        private sealed class EventPollerImpl : MarshalByRefObject, garvito.ru.Notification.EventPoller
        {
            private readonly List<garvito.ru.Notification._Event> _events = new List<garvito.ru.Notification._Event>();
            private DateTime _lastPoll = DateTime.UtcNow;

            public override object InitializeLifetimeService()
            {
                return null;
            }

            public TimeSpan IdleFor
            {
                get { lock (_events) { return DateTime.UtcNow - _lastPoll; } }
            }

            public void Add(garvito.ru.Notification._Event[] batch)
            {
                lock (_events)
                {
                    _events.AddRange(batch);
                }
            }

            public garvito.ru.Notification._Event[] PollEvents()
            {
                lock (_events)
                {
                    _lastPoll = DateTime.UtcNow;
                    garvito.ru.Notification._Event[] result = _events.ToArray();
                    _events.Clear();
                    return result;
                }
            }
        }

        /// <summary>
        /// The timer is disposed first so no further batches are queued during shutdown. Every
        /// client job is then shut down and the list cleared under the lock.
        /// </summary>
        public override void Dispose()
        {
            object mon;
            System.Threading.Monitor.Enter(mon = _lock);
            try
            {
                _timer.Dispose();
                foreach (NotificationJob job in _clients)
                {
                    job.Shutdown();
                }
                _clients.Clear();
                _filters.Clear();
                _clientIds.Clear();
                foreach (EventPollerImpl poller in _pollers)
                {
                    RemotingServices.Disconnect(poller);
                }
                _pollers.Clear();
            }
            finally
            {
                System.Threading.Monitor.Exit(mon);
            }
            base.Dispose();
        }

    }
}
