using System;
using System.Linq;
using System.Threading;
using c_Timer = System.Threading.Timer;
using garvito.ru.Notification;
using garvito.ngp.Common.Logging;
using Ch.Elca.Iiop.MessageHandling;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;

namespace CommonNotification
{
	/// <summary>
	/// Remote push target for one ActiveConsumerImpl. A 10 second watchdog restarts the connection
	/// when no PutEvents call arrived during a whole period.
	/// </summary>
	public sealed class ActiveConsumerSink : MarshalByRefObject, EventSink
	{
        private const int EVENT_NOT_PROCESSING = 0;
        private const int RESTART_REQUARED = -1;

		private readonly ActiveConsumerImpl _consumer;
        private readonly c_Timer _timer;
        private readonly System.Object _lock;
        private bool _disposed;
        /// <summary>
        /// EVENT_NOT_PROCESSING means idle, a positive value counts calls now inside PutEvents, and
        /// RESTART_REQUARED marks a period the timer saw with no call.
        /// </summary>
        private int _putEventProcessing;
		
        public ActiveConsumerSink(ActiveConsumerImpl consumer)
		{
            Log.Debug("Create sink for <{0}> hashCode<{1}>", consumer.Supplier, GetHashCode());
            _lock = new object();
            _disposed = false;
			_consumer = consumer;

            // Published through remoting so the supplier can call PutEvents on it. Destroy undoes
            // this with Disconnect.
            RemotingServices.Marshal(this);

            _timer = new c_Timer(timerCb, null, 10000, 10000); // run timer callback after 10 seconds, period of callback 10 seconds too
		}

        public override object InitializeLifetimeService()
        {
            // A null lease keeps the remoting object alive until Disconnect, so an idle stream is
            // not collected between events.
            return null;
        }

        public void Destroy()
        {
            lock (_lock)
            {
                // Destroy can be reached from the timer and from the consumer's Dispose, so only
                // the first call does the teardown.
                if (_disposed)
                {
                    return;
                }

                Log.Debug("Destroy sink for <{0}> hashCode<{1}>", _consumer.Supplier, GetHashCode());
                _disposed = true;
            }
            
            // The timer, remoting and the consumer's list are torn down outside the lock. Destroy
            // calls RemoveSink, which takes the consumer lock, and the consumer's Dispose calls
            // Destroy while holding that lock.
            _timer.Dispose();

            // unregister this object on the lifetime service
            try { RemotingServices.Disconnect(this); }
            catch { }

            // remove sink from consumer list
            _consumer.RemoveSink(this);
        }

        /// <summary>
        /// Called by the remote supplier. An empty array still counts as activity and resets the
        /// watchdog.
        /// </summary>
        public void PutEvents(_Event[] theEvents)
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }
            }

            // compare exchange: if _putEventProcessing equal RESTART_REQUARED => then _putEventProcessing = EVENT_NOT_PROCESSING else nothing to do
            Interlocked.CompareExchange(ref _putEventProcessing, EVENT_NOT_PROCESSING, RESTART_REQUARED);

            // increment _putEventProcessing while events are handled
            Interlocked.Increment(ref _putEventProcessing);
            
            // Events are queued on the consumer's dispatcher, not handled on this remoting thread.
            if(theEvents.Length != 0)
            {
                _consumer.HandleEvents(theEvents); // event sink is given through MarshalByRefObject, so on server side, it exists 2,3,4... proxies in case of multiple channels
            }

            Interlocked.Decrement(ref _putEventProcessing);
        }

        /// <summary>
        /// At the first tick the counter goes from 0 to -1. If no PutEvents resets it before the
        /// next tick, that tick sees -1 and restarts. So a stall is found after 10 to 20 seconds.
        /// </summary>
        private void timerCb(System.Object o)
        {
            lock(_lock)
            {
                if(_disposed)
                {
                    return;
                }
            }

            // if PutEvent is not actively working than _putEventProcessing equal EVENT_NOT_PROCESSING and must be changed to RESTART_REQUARED
            // otherwise PutEvents is running and RESTART_REQUARED already changed to positive number
            if ( Interlocked.CompareExchange(ref _putEventProcessing, RESTART_REQUARED, EVENT_NOT_PROCESSING) == RESTART_REQUARED )
            {
                Log.Info("Sink for <{0}> hashCode<{1}> need to restart", _consumer.Supplier, GetHashCode());
                
                // dispose sink and it will be recreated by ReinitializeEventHandling
                Destroy();
                // Destroy runs first, so this timer never fires again for this sink. A new sink is
                // expected from the supplier after reconnect.
                _consumer.ReinitializeEventHandling(); // re initialize resets only HandleEvents in events dispatch queue        
            }
		}

    } // end of ActiveConsumerSink class

    internal class SyncActiveConsumerCache
    {
    }
} // end of CommonNotification namespace
