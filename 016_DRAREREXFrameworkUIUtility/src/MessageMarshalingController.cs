/*
 * Collects items from any thread into a locked list and delivers them in batches on the thread
 * behind the given ISynchronizeInvoke, where MarshalToUICompleted is raised. When listening is
 * off, AddObject switches it on and queues a thread-pool worker. That worker repeatedly takes and
 * clears the list under the lock, posts any non-empty batch, then waits on the auto-reset event
 * that AddObject and Dispose signal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Buffers messages and marshal them to the thread, which owns reciever's window handle
    /// </summary>
    /// <typeparam name="T">Type of messages in queue</typeparam>
    public class MessageMarshalingController<T>
    {
        /// <summary>
        /// Starts true so the first AddObject launches the worker; Dispose sets it back so the
        /// worker leaves its loop on its next wake-up.
        /// </summary>
        private bool _isListenCanceled;
        private readonly ISynchronizeInvoke _syncInvoke;
        private readonly IList<T> _eventCollection;
        private readonly object _eLock = new object();
        /// <summary>
        /// Several Sets before the worker waits release it only once, which is enough because each
        /// pass takes the whole list.
        /// </summary>
        private readonly AutoResetEvent _resetEvent = new AutoResetEvent(false);
        private CultureInfo _mainThreadCulture;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageMarshalingController{T}"/> class.
        /// </summary>
        /// <param name="syncInvoke">A control on which <see cref="MarshalToUICompleted"/> invokes</param>
        public MessageMarshalingController(ISynchronizeInvoke syncInvoke)
        {
            _syncInvoke = Guard.ArgumentNotNull(syncInvoke, "syncInvoke");
            _eventCollection = new List<T>();
            _isListenCanceled = true;
        }

        /// <summary>
        /// Occurs when queued messages are marshaled to a UI thread
        /// </summary>
        public event DataEventHandler<IEnumerable<T>> MarshalToUICompleted;

        public void Clear()
        {
            lock (_eLock)
            {
                _eventCollection.Clear();
            }
        }

        public void Dispose()
        {
            stop();
        }

        /// <summary>
        /// Adds message to queue
        /// </summary>
        public void AddObject(T newObject)
        {
            lock (_eLock)
            {
                if (_isListenCanceled)
                {
                    // Runs inside the lock, so concurrent first callers cannot queue two workers.
                    start();
                }

                Log.Debug("[AsyncCommandProcessor]: new command added, type - {0}, queue size - {1}", newObject.GetType(), _eventCollection.Count);
                _eventCollection.Add(newObject);
            }
            _resetEvent.Set();
        }

        private void processQueue(object state)
        {
            LocalizedInvoker.SetUICulture(_mainThreadCulture);

            while (!_isListenCanceled)
            {
                IEnumerable<T> frozenCommandCollection;
                lock (_eLock)
                {
                    // Taken under the same lock AddObject uses, so no addition can happen between
                    // taking the batch and clearing the list.
                    frozenCommandCollection = _eventCollection.CreateBufferedIterator();
                    _eventCollection.Clear();
                }

                // A wake-up after the list was already drained finds nothing and posts nothing.
                if (frozenCommandCollection != null && frozenCommandCollection.Count() > 0)
                {
                    _syncInvoke.AsyncMarshalToUIThreadIfRequired(onMarshalToUICompleted, frozenCommandCollection);
                }

                _resetEvent.WaitOne();
            }
           
        }

        private void onMarshalToUICompleted(IEnumerable<T> objectCollection)
        {
            // Copied to a local so that a handler removed on another thread after the null check
            // is not invoked as null.
            var commandListRaiseEvent = MarshalToUICompleted;
            if (commandListRaiseEvent != null)
            {
                commandListRaiseEvent(this, new DataEventArgs<IEnumerable<T>>(objectCollection));
            }
        }

        private void stop()
        {
            // Pending items are dropped, not delivered; the Set wakes the worker so it sees the
            // flag and exits.
            Clear();
            _isListenCanceled = true;
            _resetEvent.Set();
        }

        private void start()
        {
            _isListenCanceled = false;
            _mainThreadCulture = Thread.CurrentThread.CurrentUICulture;
            ThreadPool.QueueUserWorkItem(processQueue);
        }
    }
}
