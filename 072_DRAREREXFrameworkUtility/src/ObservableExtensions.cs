/*
 * Extension methods that move an observable's notifications or subscription onto a scheduler or
 * context held by CallHelper, plus a BufferAsync operator that gathers items over a time window
 * and passes each batch to an async action, emitting the action's results. Each subscription gets
 * its own Buffer, which holds the pending list, a BehaviorSubject of trigger observables and a
 * cancellation token. The first item after idle arms a timer. Each tick swaps out the list and
 * starts the action, and the action's end, no sooner than one window after it started, triggers
 * the next tick. A tick with nothing collected pushes null and the buffer goes idle again.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.Framework.Utility
{
    public static class ObservableExtensions
    {
        /// <summary>
        /// Each of these one-liners only applies ObserveOn or SubscribeOn with the matching
        /// scheduler or context from CallHelper.
        /// </summary>
        public static IObservable<TSource> ObserveOnDefault<TSource>(this IObservable<TSource> source) => source.ObserveOn(CallHelper.DefaultScheduler);
        public static IObservable<TSource> ObserveOnMain<TSource>(this IObservable<TSource> source) => source.ObserveOn(CallHelper.UiSynchronizationContext);
        public static IObservable<TSource> ObserveOnBackground<TSource>(this IObservable<TSource> source) => source.ObserveOn(CallHelper.BackgroundScheduler);
        public static IObservable<TSource> ObserveOnEventReader<TSource>(this IObservable<TSource> source) => source.ObserveOn(CallHelper.EventReaderScheduler);
        public static IObservable<TSource> ObserveOnMonitor<TSource>(this IObservable<TSource> source) => source.ObserveOn(CallHelper.MonitorScheduler);
        public static IObservable<TSource> ObserveOnEventLoop<TSource>(this IObservable<TSource> source) => source.ObserveOn(CallHelper.EventLoopScheduler);
        public static IObservable<TSource> SubscribeOnBackground<TSource>(this IObservable<TSource> source) => source.SubscribeOn(CallHelper.BackgroundScheduler);
        public static IObservable<TSource> SubscribeEventLoop<TSource>(this IObservable<TSource> source) => source.SubscribeOn(CallHelper.EventLoopScheduler);

        /// <summary>
        /// Wraps a result-less action so that each finished batch emits Unit.Default, reusing the
        /// generic implementation.
        /// </summary>
        public static IObservable<Unit> BufferAsync<TSource>(this IObservable<TSource> source, Func<IList<TSource>, CancellationToken, Task> actionAsync, TimeSpan timeSpan)
            => BufferAsyncImpl<TSource, Unit>.Create(source, async (items, token) => { await actionAsync(items, token); return Unit.Default; }, timeSpan);

        public static IObservable<TResult> BufferAsync<TSource, TResult>(this IObservable<TSource> source, Func<IList<TSource>, CancellationToken, Task<TResult>> actionAsync, TimeSpan timeSpan)
            => BufferAsyncImpl<TSource, TResult>.Create(source, actionAsync, timeSpan);

        private static class BufferAsyncImpl<TSource, TResult>
        {
            public static IObservable<TResult> Create(IObservable<TSource> source, Func<IList<TSource>, CancellationToken, Task<TResult>> actionAsync, TimeSpan timeSpan)
            {
                if (source is null)
                {
                    throw new ArgumentNullException(nameof(source));
                }

                if (actionAsync is null)
                {
                    throw new ArgumentNullException(nameof(actionAsync));
                }

                // Every subscriber gets its own Buffer and its own source subscription, and
                // disposing the returned composite releases both and cancels the token handed to
                // running actions.
                return Observable.Create<TResult>(observer =>
                {
                    var buffer = new Buffer(observer, timeSpan, actionAsync);
                    var sourceSubscription = source.Subscribe(buffer.OnNext);
                    return new CompositeDisposable(sourceSubscription, buffer);
                });
            }

            private class Buffer : IDisposable
            {
                private readonly Func<IList<TSource>, CancellationToken, Task<TResult>> _actionAsync;
                private readonly TimeSpan _timeSpan;
                private readonly object _locker = new object();
                private readonly ILogger Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<Buffer>();

                private List<TSource> _list;
                /// <summary>
                /// Holds the observable that will fire the next tick; null means idle, so the next
                /// incoming item has to arm a fresh timer.
                /// </summary>
                private readonly BehaviorSubject<IObservable<Unit>> _onNextTimeout;
                private readonly CompositeDisposable _cleanup;

                public Buffer(IObserver<TResult> observer, TimeSpan timeSpan, Func<IList<TSource>, CancellationToken, Task<TResult>> actionAsync)
                {
                    _timeSpan = timeSpan;
                    _actionAsync = actionAsync;
                    _list = new List<TSource>();
                    _onNextTimeout = new BehaviorSubject<IObservable<Unit>>(null);

                    var cancellation = new CancellationDisposable();
                    var token = cancellation.Token;
                    var timeoutSubscriptionWrapper = new SerialDisposable();
                    // SerialDisposable keeps only the latest trigger subscribed and disposes the
                    // previous one when a new one is assigned; null is filtered out, so pushing it
                    // arms nothing.
                    var timeoutSubscription = _onNextTimeout.Where(value => value != null).Subscribe(next => timeoutSubscriptionWrapper.Disposable = next.Subscribe(_ => tick(observer, token)));

                    _cleanup = new CompositeDisposable(cancellation, timeoutSubscriptionWrapper, timeoutSubscription);
                }

                public void OnNext(TSource item)
                {
                    lock (_locker)
                    {
                        // Only the first item after idle starts the timer; later items just join
                        // the list until that tick.
                        if (_onNextTimeout.Value == null)
                        {
                            timer();
                        }
                        _list.Add(item);
                    }
                }

                public void Dispose() => _cleanup.Dispose();

                private void timer() => _onNextTimeout.OnNext(Observable.Timer(_timeSpan).Select(_ => Unit.Default));

                /// <summary>
                /// Example with a one-second window: items at 0, 0.2 and 0.5 s are taken together
                /// at 1 s; if the action then takes 0.3 s the next tick comes at 2 s, if it takes
                /// 1.5 s at 2.5 s, and a tick that finds the list empty goes idle.
                /// </summary>
                private void tick(IObserver<TResult> observer, CancellationToken token)
                {
                    IList<TSource> items = null;
                    IObservable<Unit> actionObservable = null;

                    lock (_locker)
                    {
                        if (_list.Count > 0)
                        {
                            // The list is swapped rather than cleared because the action keeps the
                            // old instance while new items go into the fresh one.
                            items = _list;
                            _list = new List<TSource>();
                        }

                        if (items != null)
                        {
                            actionObservable = fromAsync(items, observer, token);
                        }

                        // Pushing null when nothing was collected returns to idle; otherwise the
                        // action observable becomes the next trigger, so at most one batch action
                        // runs at a time.
                        _onNextTimeout.OnNext(actionObservable);
                    }
                }

                private IObservable<Unit> fromAsync(IList<TSource> items, IObserver<TResult> observer, CancellationToken token)
                {
                    return Observable.FromAsync(async () =>
                    {
                        try
                        {
                            // Waiting on both the delay and the action keeps batches at least one
                            // window apart and never starts the next batch before this one ends;
                            // cancellation on dispose ends the wait quietly.
                            await Task.WhenAll(
                                Task.Delay(_timeSpan, token),
                                doActionAsync(items, observer, token)
                            ).ConfigureAwait(continueOnCapturedContext: false);
                        }
                        catch (TaskCanceledException)
                        {
                        }
                    });
                }

                private async Task doActionAsync(IList<TSource> items, IObserver<TResult> observer, CancellationToken token)
                {
                    try
                    {
                        var actionResult = await _actionAsync(items, token).ConfigureAwait(continueOnCapturedContext: false);
                        observer.OnNext(actionResult);
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        // A failed action is logged and sent to the subscriber as an error without
                        // being rethrown, so the surrounding wait still completes and the next
                        // tick follows.
                        Log.Error(ex, "");
                        observer.OnError(ex);
                    }
                }
            }
        }
    }
}
