/*
 * Loads the full macro list over gRPC and publishes each loaded list through Result. The first
 * load runs through an AsyncLazy, so concurrent EnsureMacrosLoaded callers share one listing.
 * Reload requests pass through a subject and run one after another; each resets the lazy, loads
 * again and completes its TaskCompletionSource. Dispose cancels the load token and ends the reload
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Logic;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.NblServices.Iterators;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Iterator;

namespace DRAREREX.BusinessLayer.NblServices
{
    internal class LoadMacrosTask : IDisposable
    {
        private readonly IRootContainer _root;
        /// <summary>
        /// Each request carries a TaskCompletionSource so that ReloadAsync can await the outcome.
        /// The one created by Reload is never awaited.
        /// </summary>
        private readonly Subject<TaskCompletionSource<bool>> _reloadRequested = new();
        private readonly AsyncLazy _listMacrosTask;
        private readonly CompositeDisposable _cleanup;
        /// <summary>
        /// A plain Subject does not replay, so a subscriber that attaches after a load misses that
        /// list.
        /// </summary>
        private readonly Subject<IReadOnlyCollection<IMacro>> _macrosLoaded = new();

        public LoadMacrosTask(IRootContainer root)
        {
            _root = root;

            var cancellation = new CancellationDisposable();
            _cleanup = new CompositeDisposable { cancellation };

            // The token belongs to the CancellationDisposable in _cleanup, so Dispose cancels a
            // listing that is still running.
            _listMacrosTask = new AsyncLazy(listMacrosAsync, cancellation.Token);

            // Each request is wrapped in a deferred FromAsync, and Concat subscribes to these one
            // at a time, so reloads run in arrival order without overlapping. The retry delegate
            // logs the error and returns a 5-second delay.
            var sub = _reloadRequested
                .Select(request => Observable.FromAsync(() => reloadMacrosAsync(request)))
                .RetryWithBackOff<IObservable<Unit>, Exception>(
                    (onError, _) =>
                    {
                        Log.Error(onError, "");
                        return TimeSpan.FromSeconds(5);
                    })
                .Concat()
                .Subscribe();

            _cleanup.Add(sub);
        }

        public IObservable<IReadOnlyCollection<IMacro>> Result => _macrosLoaded.AsObservable();

        public void Dispose()
        {
            _cleanup.Dispose();
        }


        public async Task EnsureMacrosLoaded()
        {
            try
            {
                await _listMacrosTask;
            }
            catch
            {
                // Resetting on failure makes the next await run the listing again instead of
                // rethrowing the cached failure.
                _listMacrosTask.Reset();
                throw;
            }
        }

        public void Reload()
        {
            _reloadRequested.OnNext(new TaskCompletionSource<bool>());
        }

        public async Task ReloadAsync()
        {
            var request = new TaskCompletionSource<bool>();
            _reloadRequested.OnNext(request);
            await request.Task;
        }

        private async Task reloadMacrosAsync(TaskCompletionSource<bool> tcs)
        {
            try
            {
                // The reset comes first, so a fresh listing runs even after an earlier load
                // succeeded.
                _listMacrosTask.Reset();
                await EnsureMacrosLoaded().ConfigureAwait(false);
                tcs.SetResult(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Loading macros failure.");
                tcs.SetException(ex);
            }
        }

        private async Task listMacrosAsync(CancellationToken token)
        {
            var request = new ListMacrosRequest
            {
                View = ListMacrosRequest.Types.EViewMode.Full,
                PageSize = 5000
            };
            await using var iterator = new ListMacroIterator(_root, request, token);
            var macros = await iterator.Traverse().ToListAsync(token).ConfigureAwait(false);
            // A list is published only once it is complete, so a failed load emits nothing.
            _macrosLoaded.OnNext(macros);
        }
    }
}
