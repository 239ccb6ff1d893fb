/*
 * A reference-counted busy flag exposed as an observable of bool. Start and Stop adjust a counter
 * under a lock, pushing true when it rises from 0 to 1 and false when it falls back to 0.
 * Subscribers receive these values through ObserveOn on the given scheduler, or on a shared
 * event-loop scheduler. The Run overloads wrap an asynchronous action between Start and Stop, and
 * the delayed overload reports progress only if the action outlasts the delay. After Dispose,
 * Start returns false and Stop does nothing.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Component
{
    public class ProgressTracker : IProgressTracker
    {
        private readonly Subject<bool> _notifier = new Subject<bool>();
        private readonly object _gate = new object();
        private readonly IObservable<bool> _changed;
        /// <summary>
        /// Number of unmatched Start calls; it never goes below zero because surplus Stop calls are
        /// ignored.
        /// </summary>
        private int _started;

        private bool isDisposed => _notifier.IsDisposed;

        public ProgressTracker(IScheduler scheduler = null)
        {
            // Notifications are delivered on the scheduler, so subscribers see them asynchronously
            // rather than on the caller's thread.
            _changed = _notifier.ObserveOn(scheduler ?? CallHelper.EventLoopScheduler);
        }

        public bool Start()
        {
            if (isDisposed)
                return false;

            bool notifyStateHasChanged;

            lock (_gate)
            {
                // The check is repeated under the lock; the earlier unlocked check is only a quick
                // exit.
                if (isDisposed)
                    return false;

                _started++;
                // Only the outermost start notifies, for example two Starts and one Stop leave the
                // count at 1 and publish no false.
                notifyStateHasChanged = _started == 1;
            }

            if (notifyStateHasChanged)
            {
                _notifier.OnNext(true);
            }

            return true;
        }

        public void Stop()
        {
            if (isDisposed)
                return;

            var notifyStateHasChanged = false;

            lock (_gate)
            {
                if (isDisposed)
                    return;

                // Surplus Stop calls leave the count at zero and publish nothing.
                if (_started > 0)
                {
                    _started--;
                    notifyStateHasChanged = _started == 0;
                }
            }

            if (notifyStateHasChanged)
            {
                _notifier.OnNext(false);
            }
        }

        public async Task<T> Run<T>(Func<Task<T>> action)
        {
            // When disposed, the action is not run and default is returned.
            if (!Start())
                return default;

            try
            {
                return await action().ConfigureAwait(false);
            }
            finally
            {
                Stop();
            }
        }

        public async Task Run(Func<Task> action)
        {
            if (!Start())
                return;

            try
            {
                await action().ConfigureAwait(false);
            }
            finally
            {
                Stop();
            }
        }

        public async Task<T> Run<T>(Func<Task<T>> action, TimeSpan delay)
        {
            var cancellation = new CancellationDisposable();
            var cancellationToken = cancellation.Token;

            // The action starts at once alongside the delay. For example, with a 300 ms delay an
            // action taking 100 ms publishes nothing, while one taking a second publishes true at
            // about 300 ms and false at the end.
            var delayTask = Task.Delay(delay, cancellationToken);
            var actionTask = action();

            var started = false;
            var task = await Task.WhenAny(delayTask, actionTask).ConfigureAwait(false);
            if (task == delayTask)
            {
                // If the tracker is disposed at this point, default is returned without awaiting
                // the action, which keeps running.
                if (!Start())
                    return default;

                started = true;
            }

            try
            {
                return await actionTask.ConfigureAwait(false);
            }
            finally
            {
                // Cancels the pending delay; Stop runs only if Start was called.
                cancellation.Dispose();
                if (started)
                    Stop();
            }
        }

        public void Dispose()
        {
            _notifier.Dispose();
        }

        public IDisposable Subscribe(IObserver<bool> observer)
        {
            // SubscribeSafe routes exceptions thrown during subscription to the observer's
            // OnError.
            return _changed.SubscribeSafe(observer);
        }
    }
}
