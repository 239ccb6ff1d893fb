/*
 * Reads historical events as an async enumeration. The requested range is split into time slices,
 * each slice is fetched through the subclass's ReadEventsAsync, and each raw item is converted
 * with TryConvertGrpcEvent. Events that were already yielded are skipped, and BatchCompleted is
 * raised as each slice finishes. The instance is its own enumerator, so the slice stack, the
 * current enumerator and the dedup cache are shared state for one pass. The stack is only filled
 * in the constructor, so an instance covers its range once. Every log line is prefixed with the
 * request id.
 */
namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    using global::System;
    using global::System.Collections.Concurrent;
    using global::System.Collections.Generic;
    using global::System.Diagnostics;
    using global::System.Linq;
    using global::System.Threading;
    using global::System.Threading.Tasks;

    using Contracts;
    using Contracts.Connection;
    using Contracts.SystemEvents;
    using Framework.BaseUtils.Logging;
    using Framework.Utility;
    using Grpc.Core;

    public abstract partial class BaseSystemEventsHistory<TNblEvents, TSystemEvent, TSearchFilter>
        : IPagingSupportSystemEventsHistory<TSystemEvent>
    {
        /// <summary>
        /// Holds every event yielded during this pass, across all slices, so an event returned by
        /// two slices is yielded only once. It relies on TSystemEvent's equality and is cleared
        /// only by clearReader.
        /// </summary>
        private readonly HashSet<TSystemEvent> _rangeEventsCache = new HashSet<TSystemEvent>();
        private readonly TimeRange _filterRange;
        private readonly ConcurrentStack<TimeRange> _filterRangeStack;
        private readonly int _pageTotals;
        /// <summary>
        /// Times only the ReadEventsAsync calls. The time spent enumerating results is not counted
        /// in _totalReadElapsed.
        /// </summary>
        private readonly Stopwatch _readStopwatch = new Stopwatch();
        private readonly bool _pagingSupported;
        private readonly CancellationToken _token;
        private readonly string _domain;
        private readonly string _requestId;

        private IEnumerator<TNblEvents> _events;
        private bool _completed;
        private TimeRange _requestRange;
        private int _readCount;
        private int _totalReadCount;
        private long _totalReadElapsed;
        private int _disposedAsync;

        protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        protected IRootContainer Root { get; }

        protected TSearchFilter Filters { get; }

        public event DataEventHandler<(string RequestId, TimeRange Range)> BatchCompleted;

        protected BaseSystemEventsHistory(string requestId,
            IRootContainer root,
            DateTime from,
            DateTime to,
            TSearchFilter filters,
            CancellationToken token,
            bool pagingSupported = true,
            TimeSpan? rangeSeparator = default)
        {
            _domain = root.DomainName;
            _token = token;
            Root = root;
            var timeRangeSeparator = rangeSeparator ?? getDefaultTimeRangeSeparator();
            _filterRange = new TimeRange(from, to);
            // Slices are stacked oldest-first, so TryPop hands them out newest-first, as each slice's
            // events are read newest-first. For example, a 3-hour range with a 60-minute separator
            // yields 3 slices, and the latest is read first.
            _filterRangeStack = new ConcurrentStack<TimeRange>(_filterRange.Split(timeRangeSeparator).OrderBy(r => r.Begin));
            // The slice count, used only in the creation log line.
            _pageTotals = _filterRangeStack.Count;
            Filters = filters;
            _pagingSupported = pagingSupported;

            // A null or empty id is replaced by a fresh trace id from the logger, so log lines
            // from concurrent requests can still be told apart.
            _requestId = requestId.IsNullOrEmpty() ? Log.GetNextTraceId() : requestId;
            logInfo($"Create request: range={_filterRange.ToShortString()}, separator={timeRangeSeparator.TotalMinutes}m, paging={pagingSupported}, paging.Count={_pageTotals}, filters={Filters}");
        }

        /// <summary>
        /// Drains the server stream through Root.Grpc.MoveNext and appends the events of every
        /// response message to one list. The call is disposed once the stream ends, and the whole
        /// slice is returned at once rather than streamed.
        /// </summary>
        protected async Task<IEnumerable<TNblEvents>> ReadBatchEvents<TResponse>(GrpcChannelIdentity channelId, IStreamCall<TResponse> call, Func<TResponse, Google.Protobuf.Collections.RepeatedField<TNblEvents>> getBatchEvents)
        {
            var result = new List<TNblEvents>();
            logTrace($"ReadBatchEvents, channel={channelId}");
            while (await Root.Grpc.MoveNext(channelId, call).ConfigureAwait(false))
            {
                result.AddRange(getBatchEvents(call.ResponseStream.Current));
            }
            call.Dispose();
            return result;
        }

        protected abstract Task<IEnumerable<TNblEvents>> ReadEventsAsync(Norvivio.Bl.Primitive.TimeRange requestRange, CancellationToken token);

        protected abstract bool TryConvertGrpcEvent(TNblEvents blEvent, string domain, out TSystemEvent systemEvent);

        /// <summary>
        /// Each pass through the loop either starts a slice, when _events is null, or advances the
        /// current one. A converted, new event returns true. An event that fails conversion or is a
        /// duplicate loops again to the next item. When a slice finishes, BatchCompleted is raised
        /// and the next slice is popped. Returning false also resets the reader.
        /// </summary>
        public async ValueTask<bool> MoveNextAsync()
        {
            do
            {
                try
                {
                    if (_events == null)
                    {
                        if (_filterRangeStack.TryPop(out _requestRange))
                        {
                            logTrace($"Call request: Range={_requestRange.ToShortString()}");
                            Interlocked.Exchange(ref _readCount, 0);

                            _readStopwatch.Restart();
                            try
                            {
                                var events = await ReadEventsAsync(new Norvivio.Bl.Primitive.TimeRange
                                {
                                    BeginTime = _requestRange.Begin.ToUtcTimestamp(),
                                    EndTime = _requestRange.End.ToUtcTimestamp()
                                }, _token).ConfigureAwait(false);

                                // MoveNext is called here, so the enumerator is already on its
                                // first item. An empty slice sets _completed, and the commit block
                                // below then moves on to the next slice.
                                _events = events.GetEnumerator();
                                _completed = !_events.MoveNext();
                            }
                            catch (Exception ex) when (!(ex is RpcException e) || e.StatusCode != StatusCode.Cancelled)
                            {
                                logError(ex, "Error while read events");
                                _completed = true;
                            }
                            catch (Exception)
                            {
                                logTrace("Cancelled");
                                _completed = true;
                            }
                            finally
                            {
                                _readStopwatch.Stop();
                                _totalReadElapsed += _readStopwatch.ElapsedMilliseconds;
                            }

                        }
                        else
                        {
                            _completed = true;
                        }
                    }
                    else if (!_events.MoveNext())
                    {
                        if (_pagingSupported)
                        {
                            commitCurrentReader(_requestRange, _readCount);
                            continue;
                        }
                        _completed = true;
                    }

                    if (!_requestRange.IsEmpty())
                    {
                        if (_completed)
                        {
                            commitCurrentReader(_requestRange, _readCount);
                            if (_filterRangeStack.Any())
                            {
                                // _completed is cleared so that the loop condition lets the next
                                // slice start.
                                _completed = false;
                                continue;
                            }
                            break;
                        }

                        if (_events != null && TryConvertGrpcEvent(_events.Current, _domain, out var systemEvent) && _rangeEventsCache.Add(systemEvent))
                        {
                            Current = systemEvent;
                            Interlocked.Increment(ref _readCount);
                            Interlocked.Increment(ref _totalReadCount);
                            return true;
                        }
                    }
                }
                catch (Exception ex) when (!(ex is RpcException e) || e.StatusCode != StatusCode.Cancelled)
                {
                    logError(ex, "Error while read events");
                    break;
                }
                catch (Exception)
                {
                    logInfo("Cancelled");
                    break;
                }
            }
            while (!_completed && !_token.IsCancellationRequested);

            // Reached on exhaustion, error or cancellation. It also empties the dedup cache, so
            // the cache lives for one enumeration.
            clearReader();
            return false;
        }

        private TimeSpan getDefaultTimeRangeSeparator()
        {
            // A null configuration manager, null UI options or unset setting each fall back to 60
            // minutes.
            var separatorMinutes = Framework.Utility.DependencyInjector.ServiceLocator
                .GetInstanceOrDefault<IBusinessLayerProvider>()
                .MainConfigurationManager
                ?.UIOptions
                ?.SearchTimeRangeSeparatorMinutes;

            return TimeSpan.FromMinutes(separatorMinutes ?? 60);
        }

        private void commitCurrentReader(TimeRange range, int readCount)
        {
            logTrace($"Commit request: Range={range.ToShortString()}, readCount={readCount}");
            // Clearing _events before the event is raised makes the next MoveNextAsync iteration
            // pop a new slice.
            clearEvents();
            BatchCompleted.Call(this, (_requestId, range));
        }

        private void clearEvents()
        {
            Current = default;
            _events?.Dispose();
            _events = null;
        }

        private void clearReader()
        {
            Interlocked.Exchange(ref _readCount, 0);
            _readStopwatch.Reset();
            _requestRange = TimeRange.Empty;
            clearEvents();
            _rangeEventsCache.Clear();
        }

        public TSystemEvent Current { get; private set; }

        /// <summary>
        /// The token passed here is ignored. Cancellation comes only from the token given to the
        /// constructor.
        /// </summary>
        public IAsyncEnumerator<TSystemEvent> GetAsyncEnumerator(CancellationToken token = default)
        {
            return this;
        }

        public ValueTask DisposeAsync()
        {
            // The exchange makes the log line and the reset run only once, even if DisposeAsync is
            // called repeatedly or concurrently.
            if (Interlocked.Exchange(ref _disposedAsync, 1) == 1)
            {
                return default;
            }
            logInfo($"Destroyed, totalReadCount={_totalReadCount}, totalRuntime={_totalReadElapsed}ms");
            clearReader();
            return default;
        }

        private void logTrace(string message)
        {
            Log.Trace($"{_requestId} {message}");
        }

        private void logInfo(string message)
        {
            Log.Info($"{_requestId} {message}");
        }

        private void logError(Exception ex, string message)
        {
            Log.Error(ex, $"{_requestId} {message}");
        }
    }
}
