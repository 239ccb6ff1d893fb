/*
 * Runs a caller-supplied async loader and publishes each loaded collection to subscribers through
 * a subject. An AsyncLazy gives the first Run its result and lets later Runs reuse it until Reset.
 * Reload requests, whether from ReloadAsync or from the optional reloader observable, go through a
 * subject into a pipeline that runs them one at a time in arrival order. Dispose cancels the
 * lazy's token and tears down the reloader and reload subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class LoadItemsTask<T>: IObservable<IReadOnlyCollection<T>>, IDisposable
    {
        private readonly AsyncLazy _listItemsLazy;
        private readonly CompositeDisposable _cleanup;
        private readonly Func<CancellationToken, Task<IReadOnlyCollection<T>>> _taskFunc;
        /// <summary>
        /// Each reload request carries its own completion source; the pipeline completes it when
        /// that reload finishes.
        /// </summary>
        private readonly Subject<TaskCompletionSource<bool>> _reloadRequested = new Subject<TaskCompletionSource<bool>>();
        /// <summary>
        /// Plain Subject, so a subscriber sees only collections loaded after it subscribes.
        /// </summary>
        private readonly Subject<IReadOnlyCollection<T>> _loaded = new Subject<IReadOnlyCollection<T>>();

        public LoadItemsTask(Func<CancellationToken, Task<IReadOnlyCollection<T>>> taskFunc, IObservable<Unit> reloader = null)
        {
            // The token of this disposable goes to the AsyncLazy; disposing _cleanup cancels it.
            var cleanupCancellation = new CancellationDisposable();
            _cleanup = new CompositeDisposable(cleanupCancellation);
            _taskFunc = taskFunc;
            _listItemsLazy = new AsyncLazy(listItemsAsync, cleanupCancellation.Token);

            if (reloader != null)
            {
                // Reloads triggered by the reloader carry a completion source that nobody awaits,
                // so their outcome shows only in the log.
                _cleanup.Add(reloader.Subscribe(_ => _reloadRequested.OnNext(new TaskCompletionSource<bool>())));
            }
 
            var reloadRequesedSub = _reloadRequested
                .Select(request => Observable.FromAsync(() => reloadAsync(request)))
                .RetryWithBackOff((Exception onError, int failureCount) =>
                {
                    Log.Error(onError, "");
                    return TimeSpan.FromSeconds(3.000);
                }).Concat().Subscribe();

            _cleanup.Add(reloadRequesedSub);
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }

        public async Task Run()
        {
            try
            {
                await _listItemsLazy.ConfigureAwaitFalse();
            }
            catch
            {
                // Resetting after a failure lets the next Run start a fresh load instead of
                // replaying the failed one.
                _listItemsLazy.Reset();
                throw;
            }
        }

        public async Task ReloadAsync()
        {
            var request = new TaskCompletionSource<bool>();
            _reloadRequested.OnNext(request);

            await request.Task.ConfigureAwait(false);
        }

        private async Task reloadAsync(TaskCompletionSource<bool> tcs)
        {
            try
            {
                // The reset forces the loader to run again rather than reuse the cached result.
                _listItemsLazy.Reset();
                await Run().ConfigureAwait(false);
                tcs.SetResult(true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // The failure is passed to the ReloadAsync caller but not rethrown, so the reload
                // pipeline keeps running.
                tcs.SetException(exception);
            }
        }

        private async Task listItemsAsync(CancellationToken token)
        {
            var items = await _taskFunc(token).ConfigureAwait(false);

            // Subscribers receive the whole collection once per successful load.
            _loaded.OnNext(items);
        }

        public IDisposable Subscribe(IObserver<IReadOnlyCollection<T>> observer)
        {
            return _loaded.SubscribeSafe(observer);
        }
    }
}
