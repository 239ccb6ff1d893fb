/*
 * Runs an async task to completion on the calling thread by installing an exclusive
 * synchronization context and pumping it until the task signals it is done. The constructor
 * installs that context at once. Each Run subscription posts the task, blocks in the pump loop and
 * delivers the result or error before Subscribe returns. Disposing the subscription restores the
 * previous context and releases the reference taken in the constructor.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.Framework.Utility
{
    // Context for async task which must be completed within "current" context.
    internal class SynchronousTaskContext
    {
        private readonly ExclusiveSynchronizationContext _currentContext;
        private readonly SynchronizationContext _previousContext;
        private readonly IDisposable _cleanup;
        /// <summary>
        /// Set by a callback run through the pumped context and read by the loop, hence volatile.
        /// </summary>
        private volatile bool _done;

        internal SynchronousTaskContext()
        {
            _previousContext = SynchronizationContext.Current;
            // An already installed exclusive context is reused, so nested instances share it and
            // each holds its own reference from AddRef.
            _currentContext = _previousContext as ExclusiveSynchronizationContext ?? new ExclusiveSynchronizationContext(_previousContext);
            _cleanup = _currentContext.AddRef();
            SynchronizationContext.SetSynchronizationContext(_currentContext);
        }

        public IObservable<Unit> Run(Func<Task> taskFactory)
            => Observable.Create<Unit>(observer => postAction<Unit>(async () =>
                {
                    await taskFactory();
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }, observer));

        public IObservable<T> Run<T>(Func<Task<T>> taskFactory)
            => Observable.Create<T>(observer => postAction<T>(async () =>
            {
                var result = await taskFactory();
                observer.OnNext(result);
                observer.OnCompleted();
            }, observer));

        private void endMessageLoop() => _currentContext.Post(_ => _done = true, null);

        private void beginMessageLoop()
        {
            while (!_done)
            {
                _currentContext.DrainNext();
            }
        }

        private IDisposable postAction<T>(Func<Task> action, IObserver<T> observer)
        {
            _currentContext.Post(async _ =>
            {
                try
                {
                    await action();
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                }
                finally
                {
                    // Runs on success and on failure alike; the flag is set through a posted
                    // callback, so the loop exits only after that callback has run.
                    endMessageLoop();
                }
            }, null);

            try
            {
                beginMessageLoop();
            }
            catch (Exception ex)
            {
                observer.OnError(ex);
            }

            return Disposable.Create(() =>
            {
                SynchronizationContext.SetSynchronizationContext(_previousContext); // restore saved context after work
                _cleanup.Dispose();
            });
        }
    }
}
