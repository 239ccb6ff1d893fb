/*
 * Opens a server-streaming gRPC pull of domain events under a newly generated subscription id and
 * exposes the received batches as an observable, dropping three cache-related event types before
 * they reach subscribers. The caller's token and Dispose both cancel one internal token, which the
 * stream call, each read and subscription updates all use. Run opens the call and must come before
 * any reading. UpdateSubscriptionAsync changes the server-side filters of the same subscription.
 * Dispose flushes statistics, asks the server to disconnect the channel, then disposes the call
 * and the token source. Read times and event counts are accumulated and logged in batches.
 */
using Norvivio.Bl.Events;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

#nullable enable
namespace DRAREREX.BusinessLayer.NblServices
{
    public class EventIterator : IDisposable
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<EventIterator>();

        /// <summary>
        /// Counts every received batch for the iterator's lifetime, while _statisticsCounter counts
        /// only batches since the last statistics log and is reset there.
        /// </summary>
        private int _signalCounter;
        private int _statisticsCounter;
        /// <summary>
        /// Number of batches between periodic statistics logs, fixed in the constructor from the
        /// current log level.
        /// </summary>
        private readonly int _statisticBufferSignalCount;

        /// <summary>
        /// Keys are full Any type URLs compared with each event body's TypeUrl; only the presence
        /// of a key matters, not its value.
        /// </summary>
        private readonly Dictionary<string, bool> _ignoredEventTypes = new();

        private readonly Stopwatch _readStopwatch = new();

        private readonly IBaseRootContainer _root;

        private AsyncServerStreamingCall<Events>? _call;
        private PullEventsRequest? _pullRequest;
        private GrpcChannelIdentity? _channelId;

        /// <summary>
        /// Holds the cancellation source, the registration on the caller's token and, once Run has
        /// been called, the streaming call; disposing it cancels _token.
        /// </summary>
        private readonly CompositeDisposable _cleanup;

        private readonly CancellationToken _token;

        public string SubscriptionId => _pullRequest?.SubscriptionId ?? string.Empty;

        private const string EVENT_TYPE_PREFIX = @"type.googleapis.com";

        private readonly string _traceId;

        public EventIterator(IBaseRootContainer root, EventFilters filters, CancellationToken token = default)
        {
            _root = root;

            _pullRequest = new PullEventsRequest
            {
                SubscriptionId = Guid.NewGuid().ToString(),
                Filters = filters
            };

            // Prefix plus the protobuf descriptor's full name is the form an Any TypeUrl takes, so
            // the lookup in Run matches events of these cache types exactly.
            _ignoredEventTypes.Add($@"{EVENT_TYPE_PREFIX}/{CacheableEvent.Descriptor.FullName}", true);
            _ignoredEventTypes.Add($@"{EVENT_TYPE_PREFIX}/{RenewCachedEvent.Descriptor.FullName}", true);
            _ignoredEventTypes.Add($@"{EVENT_TYPE_PREFIX}/{WithdrawCachedEvent.Descriptor.FullName}", true);

            var cancelable = new CancellationDisposable();

            _cleanup = new CompositeDisposable
            {
                cancelable
            };

            // Only a token that can be cancelled needs a registration; when it fires, the
            // CancellationDisposable is disposed, which cancels _token.
            if (token.CanBeCanceled)
            {
                _cleanup.Add(token.Register(() => { cancelable.Dispose(); }));
            }

            _token = cancelable.Token;

            _traceId = Log.GetNextTraceId();

            // For example, TRACE logs statistics every 50 batches, WARN every 300, and any other
            // level every 150.
            _statisticBufferSignalCount = Framework.BaseUtils.Logging.Log.GetCurrentLogLevel() switch
            {
                LogLevel.TRACE
                    => 50,
                LogLevel.WARN
                    => 300,
                _
                    => 150
            };

            Log.Info($"{_traceId} host.name={root.ConnectionNode.HostName}, filters.Count={filters.Include.Count}, subscriptionId={SubscriptionId}");

            printLogFilterDetails(filters);
        }

        private void printLogFilterDetails(EventFilters filters)
        {
        }

        public IObservable<IEnumerable<Event>> Run()
        {
            // Uses PullDetailedEvents unless the root reports the 460 branch, then PullEvents; the
            // channel identity returned here is what moveNext later reads through.
            _call = _root.Grpc.GetEventStreamingCall<DomainNotifier.DomainNotifierClient, Events>(client => !NgpVersion.Is460Branch(_root)
                ? client.PullDetailedEvents(_pullRequest!, GrpcChannelInterceptor.GetIgnoreMultiAttemptsHeaderHeader(), cancellationToken: _token)
                : client.PullEvents(_pullRequest!, GrpcChannelInterceptor.GetIgnoreMultiAttemptsHeaderHeader(), cancellationToken: _token), out _channelId);

            // Registered for cleanup so that Dispose also tears down the streaming call.
            _cleanup.Add(_call);

            // The call is opened eagerly above, but reading only starts when the observable is
            // subscribed, and every subscription reads from this same call.
            return Observable.Create<IEnumerable<Event>>(async observer =>
            {
                try
                {
                    Log.Info($"{_traceId} Start watcher, channel={_channelId}, bufferSignalCount={_statisticBufferSignalCount}");

                    while (await moveNext().ConfigureAwait(false))
                    {
                        Interlocked.Increment(ref _signalCounter);
                        Interlocked.Increment(ref _statisticsCounter);

                        // Copied before filtering, so _dataLength counts all events, including
                        // those dropped below.
                        var events = _call.ResponseStream.Current.Items.ToArray();
                        _dataLength += events.Length;

                        // After cancellation is requested, a batch still counts toward statistics
                        // but is no longer pushed to the observer.
                        if (!_token.IsCancellationRequested)
                        {
                            var filteredEvents = events
                                .Where(ev => !_ignoredEventTypes.ContainsKey(ev.Body.TypeUrl))
                                .ToArray();

                            // A batch that filtering empties is not emitted, so subscribers never
                            // receive empty arrays.
                            if (filteredEvents.Length != 0)
                            {
                                _fltDataLength += filteredEvents.Length;
                                observer.OnNext(filteredEvents);
                            }
                        }

                        writeStatistics();
                    }
                }
                catch (TaskCanceledException)
                {
                }
                catch (Exception e)
                {
                    // A cancelled RPC returns straight from the callback: the finally block still
                    // runs, but neither OnError nor OnCompleted is signalled.
                    if ((e as RpcException)?.StatusCode == StatusCode.Cancelled)
                    {
                        return;
                    }

                    Log.Error($"{_traceId} Error");

                    observer.OnError(e);
                }
                finally
                {
                    writeStatistics(true);

                    Log.Info($"{_traceId} End watcher");
                }

                observer.OnCompleted();
            });
        }

        private void writeStatistics(bool force = false)
        {
            // Logs only when forced or when the counter reaches a multiple of the batch size, and
            // never with zero reads, which also keeps the average below from dividing by zero;
            // with a batch size of 150, the 150th read logs and resets the counter to zero.
            if (_statisticsCounter == 0 || !force && _statisticsCounter % _statisticBufferSignalCount != 0)
            {
                return;
            }

            Log.Info(
                $"{_traceId} Statistics: " +
                $"events=[all: {_dataLength}; flt: {_fltDataLength}], " +
                $"read=[avg: {_readElapsedMs / _statisticsCounter}ms], " +
                $"force={force}");

            // Resetting every accumulator makes each log line cover only the reads since the
            // previous one.
            _dataLength = 0;
            _fltDataLength = 0;
            _readElapsedMs = 0;
            Interlocked.Exchange(ref _statisticsCounter, 0);
        }

        /// <summary>
        /// Returns true once the server accepts the new filters, false when Grpc is null or an
        /// RpcException was logged; any other exception propagates. Statistics are flushed first,
        /// so logs separate the periods before and after the filter change.
        /// </summary>
        public async Task<bool> UpdateSubscriptionAsync(EventFilters filters)
        {
            try
            {
                writeStatistics(true);

                if (_root.Grpc is not null)
                {
                    await _root.Grpc
                        .ExecuteAsync<DomainNotifier.DomainNotifierClient, UpdateSubscriptionResponse>(client => client
                            .UpdateSubscriptionAsync(new UpdateSubscriptionRequest
                            {
                                SubscriptionId = _pullRequest!.SubscriptionId,
                                Filters = filters
                            },
                            cancellationToken: _token))
                        .ConfigureAwait(false);

                    Log.Info($"{_traceId} Subscription updated, filters.Count={filters.Include.Count}");

                    printLogFilterDetails(filters);

                    return true;
                }
            }
            catch (Exception e)
            {
                if (e is RpcException rpcEx)
                {
                    Log.Error($"{_traceId} Can't exec operation UpdateSubscription, subscriptionId={SubscriptionId}, statusCode={rpcEx.StatusCode}");
                }
                else
                {
                    throw;
                }
            }

            return false;
        }

        public void Dispose()
        {
            // A repeated Dispose returns here because the composite is already disposed.
            if (_cleanup.IsDisposed)
            {
                return;
            }

            try
            {
                writeStatistics(true);

                // The disconnect request is skipped while the root is suspended; if it fails, the
                // error is logged and disposal continues.
                if (!_root.IsSuspended)
                {
                    _root?.Grpc.Execute<DomainNotifier.DomainNotifierClient, DisconnectEventChannelResponse>(client => client.DisconnectEventChannel(new DisconnectEventChannelRequest
                        {
                            SubscriptionId = _pullRequest!.SubscriptionId
                        }));
                }

                Log.Info($"{_traceId} Disposed");
            }
            catch (Exception e)
            {
                Log.Error(e, $"{_traceId} DisconnectEventChannelAsync failure: subscriptionId={_pullRequest!.SubscriptionId}");
            }

            // Runs even after a failed disconnect, cancelling _token and disposing the streaming
            // call.
            _cleanup.Dispose();
        }

        private long _dataLength;
        private long _fltDataLength;
        private long _readElapsedMs;

        /// <summary>
        /// Times each read with a stopwatch that is restarted per call; it returns false when the
        /// stream ends, cancellation is requested or the RPC reports Cancelled, and rethrows any
        /// other RpcException to the catch in Run.
        /// </summary>
        private async Task<bool> moveNext()
        {
            _readStopwatch.Restart();

            try
            {
                // Even when a message did arrive, a cancellation requested in the meantime stops
                // the loop in Run.
                return await _root.Grpc.MoveNext(_channelId!, _call!, _token).ConfigureAwait(false) && !_token.IsCancellationRequested;
            }
            catch (RpcException e)
            {
                if (e.Status.StatusCode == StatusCode.Cancelled)
                {
                    return false;
                }

                throw;
            }
            finally
            {
                // Added in finally so the time of failed and cancelled reads is counted as well.
                _readElapsedMs += _readStopwatch.ElapsedMilliseconds;
            }
        }
    }
}
