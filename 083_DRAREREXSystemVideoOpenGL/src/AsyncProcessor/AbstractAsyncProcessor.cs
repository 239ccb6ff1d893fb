/*
 * Schedules per-track time-range requests and runs them in the background, with at most a set
 * number running at once. AddRequest skips requests already covered by a live one, registers the
 * rest in _requestMap under a new trace id, and files them either in a per-track list of small
 * requests or in a stack of large ones. It raises the Started event and then signals
 * _processQueueRequested. That signal starts a single drain loop, which hands requests to
 * processRequest until no slot or no live request is left. When SendRequestAsync ends, the request
 * is removed, its working slot is released, and Completed or Canceled is raised. _requestMap is
 * the registry of live requests, and queued entries missing from it are skipped.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    /// <summary>
    /// Base class for asynchronous query history event.
    /// </summary>
    /// <typeparam name="T">Request type.</typeparam>
    public abstract class AbstractAsyncProcessor<T> : IAsyncProcessor where T : class, ITrackRequest
    {
        /// <summary>
        /// Request size threshold.
        /// </summary>
        private static readonly TimeSpan REQUEST_SIZE_THRESHOLD = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Logger.
        /// </summary>
        protected readonly ILogger Log;

        /// <summary>
        /// Small requests.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, List<T>> _smallRequests;

        /// <summary>
        /// Large requests.
        /// </summary>
        private readonly ConcurrentStack<T> _largeRequests;

        /// <summary>
        /// Request mapping.
        /// </summary>
        private readonly ConcurrentDictionary<string, T> _requestMap;

        /// <summary>
        /// Holds the token source and the subject so that Dispose releases both in one call.
        /// </summary>
        private readonly CompositeDisposable _cleanUp;

        /// <summary>
        /// Number of requests in progress.
        /// </summary>
        private int _workingThreadCount;

        /// <summary>
        /// Cancelled only by Dispose and exposed to subclasses as CommonToken; each request also
        /// has its own separate Cancellation token.
        /// </summary>
        private readonly CancellationTokenSource _cancellationToken = new CancellationTokenSource();
        /// <summary>
        /// Each OnNext asks for one more drain of the queues; the constructor's pipeline makes sure
        /// drains never overlap.
        /// </summary>
        private readonly Subject<Unit> _processQueueRequested = new Subject<Unit>();

        /// <summary>
        /// Flag of cancellation in progress.
        /// </summary>
        private int _isCancelling;

        /// <summary>
        /// 0 while live, 1 after Dispose. Other methods read it with CompareExchange(ref x, 0, 0),
        /// which returns the current value without changing it.
        /// </summary>
        private int _isDisposed;
        /// <summary>
        /// Upper limit on requests marked IsWorking at the same time, compared against
        /// _workingThreadCount in processRequestQueueAsync.
        /// </summary>
        private readonly int _threadCount;

        #region Events

        /// <summary>
        /// Notifies about request state changes.
        /// </summary>
        public event DataEventHandler<RequestStateEventArgs> RequestStateChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractAsyncProcessor{T}"/> class.
        /// </summary>
        protected AbstractAsyncProcessor()
        {
            Log = Framework.BaseUtils.Logging.Log.WithContext(this);

            _smallRequests = new ConcurrentDictionary<Guid, List<T>>();
            _largeRequests = new ConcurrentStack<T>();
            _requestMap = new ConcurrentDictionary<string, T>();

            // GetThreadCount is virtual and runs here, during base construction, so an override
            // must not depend on fields that the derived constructor assigns.
            _threadCount = GetThreadCount();

            // Throttle merges signals that arrive within 1 ms of each other into one. Select turns
            // each signal into a deferred drain, and Concat subscribes to the drains one after
            // another, so two processRequestQueueAsync loops never run together. Catch logs a
            // failed drain and ends it empty, so later signals still start new drains.
            _processQueueRequested
                .Throttle(TimeSpan.FromMilliseconds(1))
                .Select(_ => Observable
                    .FromAsync(processRequestQueueAsync)
                    .Catch((Exception ex) =>
                    {
                        Log.Error(ex, "Error while processing request queue.");
                        return Observable.Empty<Unit>();
                    }))
                .Concat()
                .Subscribe();

            // The subscription itself is not stored. After this subject is disposed, calling
            // OnNext on it throws, which is why AddRequest checks _isDisposed before signalling.
            _cleanUp = new CompositeDisposable(_cancellationToken, _processQueueRequested);
        }

        /// <summary>
        /// Gets system events history manager.
        /// </summary>
        protected ISystemEventsHistoryManager SystemEventsHistoryManager =>
            ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>()?.SystemEventsHistoryManager;

        /// <summary>
        /// Gets separator.
        /// </summary>
        protected TimeSpan GetDefaultTimeRangeSeparator()
        {
            // The configured value goes into the minutes slot of the TimeSpan. When UIOptions or
            // the setting is null it falls back to 60, which gives a one-hour separator.
            var seconds = ((int?)ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>()
                    .MainConfigurationManager?.UIOptions
                    ?.SearchTimeRangeSeparatorMinutes)
                .GetValueOrDefault(60);

            // TimeSpan(hours, minutes, seconds): for example, 60 gives 01:00:00 and 15 gives
            // 00:15:00.
            return new TimeSpan(0, seconds, 0);
        }

        /// <summary>
        /// Gets count of thread for async operation.
        /// </summary>
        protected virtual int GetThreadCount()
        {
            // By default requests run one at a time; a subclass can return a larger number to
            // allow more concurrent SendRequestAsync calls.
            return 1;
        }
        #endregion

        /// <summary>
        /// Gets a value indicating whether updating.
        /// </summary>
        public bool IsUpdating
        {
            // A request counts as active until its Cancellation is disposed. Null entries are
            // skipped because null?.IsDisposed is null, which is not equal to false.
            get { return _requestMap.Values.Any(req => req?.Cancellation.IsDisposed == false); }
        }

        /// <summary>
        /// Gets cancellation token.
        /// </summary>
        protected CancellationToken CommonToken => _cancellationToken.Token;

        /// <summary>
        /// Dispose query.
        /// </summary>
        public virtual void Dispose()
        {
            // Only the first caller moves the flag from 0 to 1; any later call returns here.
            if (Interlocked.CompareExchange(ref _isDisposed, 1, 0) != 0)
                return;

            // The shared token is cancelled before disposal, so subclass work that observes
            // CommonToken stops.
            _cancellationToken.Cancel();
            _cleanUp.Dispose();

            // Values of a ConcurrentDictionary is a snapshot, so cancelRequest can remove entries
            // while this loop runs. Each live request gets a Canceled event.
            _requestMap.Values.ForEach(cancelRequest);
            _smallRequests.Clear();
            _largeRequests.Clear();
            _requestMap.Clear();
        }

        /// <summary>
        /// Checks if is request in progress.
        /// </summary>
        /// <param name="trackId">The track id.</param>
        /// <param name="rangeToCheck">The range to check.</param>
        /// <returns>
        /// True or false.
        /// </returns>
        public bool IsRangeLoading(Guid trackId, TimeRange rangeToCheck)
        {
            return _requestMap.Values.Any(req => req?.Cancellation.IsDisposed == false && req.TrackId == trackId
                                                    && rangeToCheck.IsIntersectWithoutOverlap(req.Range));
        }

        /// <summary>
        /// Cancels requests.
        /// </summary>
        /// <param name="trackId">Track id.</param>
        public virtual void CancelRequests(Guid trackId)
        {
            // This is a read-only check; after Dispose, cancelling per track does nothing.
            if (Interlocked.CompareExchange(ref _isDisposed, 0, 0) != 0)
                return;

            cancelRequests(trackId);
        }

        /// <summary>
        /// Cancels requests.
        /// </summary>
        /// <param name="trackId">Track id.</param>
        private void cancelRequests(Guid trackId)
        {
            // Only one cancellation sweep runs at a time; a call that arrives during a sweep
            // returns at once without cancelling anything.
            if (Interlocked.CompareExchange(ref _isCancelling, 1, 0) != 0)
                return;

            try
            {
                // The list is copied first because cancelRequest removes entries from _requestMap
                // while the loop runs.
                _requestMap.Values.Where(req => req.TrackId == trackId)
                    .ToList()
                    .ForEach(cancelRequest);
            }
            finally
            {
                // The flag is reset in finally, so an exception thrown by an event handler cannot
                // leave cancellation blocked.
                Interlocked.Exchange(ref _isCancelling, 0);
            }

        }

        /// <summary>
        /// Cancels request.
        /// </summary>
        /// <param name="request">The request.</param>
        private void cancelRequest(T request)
        {
            // Requests whose Cancellation is already disposed are skipped, so this method raises
            // Canceled at most once per request.
            if (request == null || request.Cancellation.IsDisposed)
                return;

            // Removing the request before disposing its Cancellation releases its working slot.
            // Later, the end callback in processRequest reaches finishCanceledRequest, finds no
            // map entry, and raises no second event.
            removeRequest(request);

            // Disposing a CancellationDisposable cancels its token, which stops a running
            // SendRequestAsync that observes it.
            request.Cancellation.Dispose();

            LogDebug(request.TraceId, "Cancel request");

            onRequestCanceled(request);
        }

        /// <summary>
        /// Add request for query.
        /// </summary>
        /// <param name="request">Request.</param>
        protected void AddRequest(T request)
        {
            // After Dispose, new requests are ignored and no events are raised.
            if (Interlocked.CompareExchange(ref _isDisposed, 0, 0) != 0)
                return;

            // Unless Force is set, the request is dropped when a live request Equals it, or when a
            // live request on the same track has a range that IsWiderOrEqual to the new one.
            if (!request.Force && _requestMap.Values.Any(req => !req.Cancellation.IsDisposed && (request.Equals(req) || (request.TrackId == req.TrackId && req.Range.IsWiderOrEqual(request.Range)))))
                return;

            // The new trace id keys _requestMap and prefixes every log line for this request.
            request.TraceId = Log.GetNextTraceId();

            // This is computed before the request is inserted, so it is true only when no other
            // live request exists for the track; in that case StartedFirst is raised.
            var first = !_requestMap.Values.Any(req => req.TrackId == request.TrackId && !req.Cancellation.IsDisposed);

            _requestMap[request.TraceId] = request;

            // Requests shorter than five minutes count as small: a 4-minute range goes to the
            // per-track list, while a range of exactly 5 minutes goes to the large stack.
            if (isSmallRequest(request))
            {
                // Between GetOrAdd and taking the lock, another thread may remove this track's
                // list because it became empty. The identity check under the lock catches that,
                // and the loop retries with a fresh list so the request is never added to a list
                // that is no longer in the dictionary.
                while (true)
                {
                    List<T> requestList = _smallRequests.GetOrAdd(request.TrackId, _ => new List<T>());

                    lock (requestList)
                    {
                        if (!_smallRequests.TryGetValue(request.TrackId, out var currentList) || currentList != requestList)
                            continue;

                        requestList.Add(request);
                        break;
                    }
                }

                LogDebug(request.TraceId,
                    $"Add small request for camera={request.Camera.Name}, viewportId={request.TrackId}, {request.Range.ToShortString()}");
            }
            else
            {
                // Large requests are kept on a stack, so the most recently added large request is
                // taken first.
                _largeRequests.Push(request);

                LogDebug(request.TraceId,
                    $"Add large request for camera={request.Camera.Name}, viewportId={request.TrackId}, {request.Range.ToShortString()}");
            }

            onRequestStarted(request, first);

            // After Dispose the subject is disposed, and OnNext would throw.
            if (Interlocked.CompareExchange(ref _isDisposed, 0, 0) == 0)
            {
                _processQueueRequested.OnNext(Unit.Default);
            }

        }

        /// <summary>
        /// Executes when request is finished.
        /// </summary>
        /// <param name="request">Request.</param>
        private void finishRequest(T request)
        {
            // Removal releases the working slot before Completed is raised.
            removeRequest(request);

            onRequestCompleted(request);
        }

        /// <summary>
        /// Executes when track started.
        /// </summary>
        /// <param name="request">Request</param>
        /// <param name="first">Is first.</param>
        private void onRequestStarted(ITrackRequest request, bool first)
        {
            // StartedFirst marks the first live request for a track; every later one gets Started.
            var state = first ? RequestState.StartedFirst : RequestState.Started;
            RequestStateChanged.Call(this, new RequestStateEventArgs(request, state));
        }

        /// <summary>
        /// Executes when track completed.
        /// </summary>
        /// <param name="request">Request</param>
        private void onRequestCompleted(ITrackRequest request)
        {
            RequestStateChanged.Call(this, new RequestStateEventArgs(request, RequestState.Completed));
        }

        /// <summary>
        /// Call event RequestCanceled.
        /// </summary>
        /// <param name="request">Request.</param>
        private void onRequestCanceled(ITrackRequest request)
        {
            RequestStateChanged.Call(this, new RequestStateEventArgs(request, RequestState.Canceled));
        }

        /// <summary>
        /// Remove request.
        /// </summary>
        /// <param name="request">Request.</param>
        private void removeRequest(T request)
        {
            if (request == null)
                return;

            // Once the entry is gone, any copy still in a queue is skipped by
            // processRequestQueueAsync.
            _requestMap.TryRemove(request.TraceId, out _);

            if (isSmallRequest(request)
                && _smallRequests.TryGetValue(request.TrackId, out var requestList))
            {

                lock (requestList)
                {
                    requestList.Remove(request);

                    // An emptied list is removed under its lock; AddRequest's identity check
                    // relies on this.
                    if (requestList.Count == 0)
                    {
                        _smallRequests.TryRemove(request.TrackId, out _);
                    }
                }
            }

            // Only a request that took a slot gives one back. Clearing IsWorking makes sure the
            // slot is released only once, even when both cancelRequest and an end callback reach
            // this method.
            if (request.IsWorking)
            {
                request.IsWorking = false;
                Interlocked.Decrement(ref _workingThreadCount);
            }
        }

        /// <summary>
        /// Finish request.
        /// </summary>
        /// <param name="request">Request.</param>
        private void finishCanceledRequest(T request)
        {
            // If cancelRequest or Dispose has already removed the request, its Canceled event has
            // been raised, so nothing is done here.
            if (_requestMap.ContainsKey(request.TraceId))
            {
                removeRequest(request);

                onRequestCanceled(request);
            }
        }

        /// <summary>
        /// Process queue request in other thread.
        /// </summary>
        private void processRequest(T request)
        {
            // The started task is not awaited, so the drain loop moves on while the request runs.
            // If the request's token is already cancelled, the delegate never runs; cancelRequest
            // has already freed the slot in that case.
            Task.Factory.StartNew(async () =>
            {
                if (!request.Cancellation.IsDisposed)
                {
                    LogDebug(request.TraceId, "Start request");

                    // The end callback runs whether SendRequestAsync succeeds, throws or is
                    // cancelled, so every started request ends in either finishRequest or
                    // finishCanceledRequest.
                    await this.ExecuteCancellableAction(request, "SendRequestAsync",
                        () => this.SendRequestAsync(request),
                        () =>
                        {
                            // Completion versus cancellation is decided by the state of the
                            // request's Cancellation at the moment the action ends.
                            if (!request.Cancellation.IsDisposed)
                            {
                                LogDebug(request.TraceId, "End request");
                                finishRequest(request);
                            }
                            else
                            {
                                LogDebug(request.TraceId, "Request canceled");
                                finishCanceledRequest(request);
                            }
                        })
                    .ConfigureAwait(false);
                }
            }, request.Cancellation.Token);
        }

        /// <summary>
        /// Send request.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>Task.</returns>
        protected abstract Task SendRequestAsync(T request);

        /// <summary>
        /// Execute cancellable operatoin and log messages.
        /// </summary>
        /// <param name="request">Request</param>
        /// <param name="actionName">Action name.</param>
        /// <param name="executeAction">Execution action.</param>
        /// <param name="finallyAction">Finally action.</param>
        /// <returns>Task.</returns>
        protected async Task ExecuteCancellableAction(T request, string actionName,
            Func<Task> executeAction, Action finallyAction)
        {
            // Exceptions are logged, never rethrown, so the caller's await always completes
            // normally.
            try
            {
                // A request cancelled before the call skips executeAction but still runs
                // finallyAction.
                if (!request.Cancellation.IsDisposed)
                {
                    await executeAction().ConfigureAwait(false);
                }
            }
            catch (TaskCanceledException)
            {
                LogTrace(request.TraceId, $"Is cancellation {actionName} requested");
            }
            catch (RpcException rpcexception)
            {
                // A gRPC call cancelled through its token surfaces as StatusCode.Cancelled and is
                // logged only as trace; any other status is logged as an error.
                if (rpcexception.StatusCode == StatusCode.Cancelled)
                {
                    LogTrace(request.TraceId, $"Is cancellation {actionName} requested");
                }
                else
                {
                    LogError(request.TraceId, rpcexception,$"RpcException during execute action {actionName}");
                }
            }
            catch (Exception ex)
            {
                // Errors thrown after the request was cancelled are treated as a result of the
                // cancellation and logged at trace level.
                if (!request.Cancellation.IsDisposed)
                {
                    LogError(request.TraceId, ex, $"Exception during execute action {actionName}");
                }
                else
                {
                    LogTrace(request.TraceId, $"Is cancellation {actionName} requested");
                }
            }
            finally
            {
                finallyAction();
            }
        }

        /// <summary>
        /// Log error.
        /// </summary>
        /// <param name="traceId">Trace id.</param>
        /// <param name="ex">Exception.</param>
        /// <param name="message">Message.</param>
        protected void LogError(string traceId, Exception ex, string message)
        {
            Log.Error(ex, logMessage(traceId, message));
        }

        /// <summary>
        /// Log debug.
        /// </summary>
        /// <param name="traceId">Trace id.</param>
        /// <param name="message">Message.</param>
        protected void LogDebug(string traceId, string message)
        {
            Log.Debug(logMessage(traceId, message));
        }

        /// <summary>
        /// Log warning.
        /// </summary>
        /// <param name="traceId">Trace id.</param>
        /// <param name="message">Message.</param>
        protected void LogWarn(string traceId, string message)
        {
            Log.Warn(logMessage(traceId, message));
        }

        /// <summary>
        /// Log trace.
        /// </summary>
        /// <param name="traceId">Trace id.</param>
        /// <param name="message">Message.</param>
        protected void LogTrace(string traceId, string message)
        {
            Log.Trace(logMessage(traceId, message));
        }

        /// <summary>
        /// Builds log message with trace id.
        /// </summary>
        /// <param name="traceId">Trace id.</param>
        /// <param name="message">Message.</param>
        /// <returns>Log message.</returns>
        private string logMessage(string traceId, string message)
        {
            // For example, trace id "abc" and "Start request" give "abc Start request"; a null
            // trace id gives " Start request".
            return traceId + " " + message;
        }

        /// <summary>
        /// Check is small request.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns> True or false.</returns>
        private bool isSmallRequest(T request)
        {
            // The comparison is strict: a span equal to REQUEST_SIZE_THRESHOLD is large.
            return request.Range.Span < REQUEST_SIZE_THRESHOLD;
        }

        /// <summary>
        /// Processes all queued requests.
        /// </summary>
        private async Task processRequestQueueAsync()
        {
            do
            {
                // The short delay yields between passes, so waiting for a slot does not block a
                // thread.
                await Task.Delay(1).ConfigureAwait(false);

                // With _threadCount 1 and one request working, 1 − 1 = 0, so this pass only waits;
                // continue jumps to the loop condition and the loop retries while the queues still
                // hold entries.
                if (_threadCount - _workingThreadCount <= 0)
                    continue;

                T request = default(T);

                // Large requests take priority. Popped entries that are no longer registered or
                // are already cancelled are discarded.
                while (_largeRequests.TryPop(out var req))
                {
                    if (!_requestMap.ContainsKey(req.TraceId) || req.Cancellation.IsDisposed)
                        continue;

                    request = req;
                    break;
                }

                if (request == null)
                {
                    // Otherwise, the first live entry is taken from the first small list in
                    // enumeration order; stale entries are dropped as they are met.
                    foreach (var requestList in _smallRequests.Values)
                    {
                        T singleRequest = null;

                        lock (requestList)
                        {
                            while (requestList.Count > 0)
                            {
                                T nextRequest = requestList[0];
                                requestList.RemoveAt(0);

                                if (nextRequest.Cancellation.IsDisposed
                                    || !_requestMap.ContainsKey(nextRequest.TraceId))
                                    continue;

                                singleRequest = nextRequest;
                                break;
                            }

                            // The track's list is removed once taking this request has emptied it.
                            if (requestList.Count == 0 && singleRequest != null)
                            {
                                _smallRequests.TryRemove(singleRequest.TrackId, out _);
                            }
                        }

                        if (singleRequest != null)
                        {
                            request = singleRequest;
                            break;
                        }
                    }
                }

                // With nothing runnable the drain ends, even if queues still hold entries; the
                // next AddRequest signal starts a new drain.
                if (request == null)
                    break;

                if (!request.Cancellation.IsDisposed && !request.IsWorking)
                {
                    // The slot is counted before the task starts, and IsWorking records that this
                    // request owns it so removeRequest can release it.
                    Interlocked.Increment(ref _workingThreadCount);
                    request.IsWorking = true;
                    processRequest(request);
                }
            }
            while (!_smallRequests.IsEmpty || !_largeRequests.IsEmpty);
        }
    }
}
