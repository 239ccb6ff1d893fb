using System.Collections.Concurrent;
using System.Reactive.Disposables;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// A synchronization context that queues posted work and runs it only when the owning thread
    /// drains the queue, so continuations of an awaited task come back to that thread. Nested runs
    /// share one context, counted by AddRef.
    /// </summary>
    internal class ExclusiveSynchronizationContext : SynchronizationContext
    {
        private readonly BlockingCollection<KeyValuePair<SendOrPostCallback, object>> _items =
            new BlockingCollection<KeyValuePair<SendOrPostCallback, object>>();
        private readonly SynchronizationContext _previousContext;
        private int _references;

        public ExclusiveSynchronizationContext(SynchronizationContext previousContext)
        {
            _previousContext = previousContext;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            _items.Add(new KeyValuePair<SendOrPostCallback, object>(d, state));
        }

        /// <summary>
        /// Sending from the owning thread would wait on itself, so it is refused.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            throw new NotSupportedException("Send is not supported by the exclusive synchronization context.");
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>
        /// Waits for the next posted item and runs it on the calling thread.
        /// </summary>
        public void DrainNext()
        {
            var item = _items.Take();
            item.Key(item.Value);
        }

        public IDisposable AddRef()
        {
            Interlocked.Increment(ref _references);
            return Disposable.Create(() =>
            {
                // The last run to finish hands any work still queued to the context it replaced.
                if (Interlocked.Decrement(ref _references) == 0)
                {
                    while (_items.TryTake(out var item))
                    {
                        if (_previousContext != null)
                        {
                            _previousContext.Post(item.Key, item.Value);
                        }
                        else
                        {
                            ThreadPool.QueueUserWorkItem(_ => item.Key(item.Value));
                        }
                    }
                }
            });
        }
    }
}
