using System.Collections.Generic;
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

        public object[] GetLastEvents()
        {
            return new object[0];
        }

        private System.Collections.Generic.LinkedList<INotificationJob> _clients = new System.Collections.Generic.LinkedList<INotificationJob>();

        private object _lock = new object();

        public void ConnectChannel(garvito.ru.Notification.EventConsumer theChannel)
        {
            object mon;
            System.Threading.Monitor.Enter(mon = _lock);
            try
            {
                AcquireProcessEventsDelegateDelegate acquire = null;
                if (acquire == null)
                {
                    // If creating the sink fails, acquire returns null. The job is given one
                    // reacquire attempt.
                    acquire = ()=>
                    {
                        try
                        {
                            garvito.ru.Notification.EventSink sink = theChannel.CreateSink();
                            return (events) =>
                            {
                                sink.PutEvents(events);
                            };
                        }
                        catch
                        {
                            return null;
                        }
                    };
                }
                INotificationJob job = NotificationWorker.CreateJob(acquire, 1);
                _clients.AddLast(job);
            }
            finally
            {
                System.Threading.Monitor.Exit(mon);
            }
        }

        public void SendEvents(object[] events)
        {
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
                    if (job.IsShutdown())
                    {
                        LinkedListNode<INotificationJob> next = it.Next;
                        _clients.Remove(it);
                        it = next;
                    }
                    else
                    {
                        job.Enqueue(events);
                        it = it.Next;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(mon);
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
            }
            finally
            {
                System.Threading.Monitor.Exit(mon);
            }
            base.Dispose();
        }

    }
}
