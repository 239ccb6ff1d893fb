/*
 * Keeps a pool of gRPC channels to one target, grouped by channel type, and sends each client call
 * to a Connected channel chosen round-robin. StartAsync fills the pool and probes the ping channel
 * once. It then starts a background loop that repeats the probe every _healthCheckTimeoutMs and
 * from time to time logs request and error metrics per type. A failed probe starts a retry chain
 * bounded by attempts and elapsed time. When that chain runs out, or a call finds no Connected
 * channel, every channel is closed and the invoker disposes itself, so later calls throw
 * ObjectDisposedException. Clients are built once per call invoker and client type, then cached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Grpc.Health.V1;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Connection;

/// <summary>
/// Обработчик соединения
/// </summary>
public partial class GrpcInvoker : IGrpcInvoker, IAsyncDisposable
{
    /// <summary>
    /// Lower bound for the Any pool: with a thread pool size of 6, Math.Max(6 - 5, 4) gives 4
    /// channels.
    /// </summary>
    private const int MIN_SERVICES_POOL_SIZE = 4;
    /// <summary>
    /// Limits one renew chain: a failed first probe leads to retries with attempt 2 to 5, so at
    /// most five probes run before the connection is declared failed.
    /// </summary>
    private const int MAX_RENEW_ATTEMPTS = 4;
    /// <summary>
    /// Time budget for a renew chain, measured by _renewStopwatch, which the loop restarts before
    /// each probe; before the loop starts the stopwatch reads zero, so only the attempt limit
    /// applies then.
    /// </summary>
    private const int MAX_RENEW_ELAPSED_MS = 75000;
    /// <summary>
    /// Labels used in the statistics log lines built by metricToString.
    /// </summary>
    private const string METRIC_REQUEST_NAME = "req";
    private const string METRIC_REQUEST_DIFF_NAME = "diff";
    private const string METRIC_HEALTH_ERROR_NAME = "err";

    /// <summary>
    /// Shared logger for every instance; each instance prefixes its lines with its own _traceId.
    /// </summary>
    private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext($@"Grpc");

    /// <summary>
    /// Объекты пула соединений
    /// </summary>
    private readonly ConcurrentDictionary<GrpcChannelIdentity, GrpcChannel> _channelPool = new();

    /// <summary>
    /// Состояние соединений пула 
    /// </summary>
    public IObservable<(GrpcChannelType type, GrpcChannelState state)> GrpcState => _grpcState.DistinctUntilChanged();

    /// <summary>
    /// Источник состояния соединений пула
    /// </summary>
    private readonly BehaviorSubject<(GrpcChannelType type, GrpcChannelState state)> _grpcState = new(default);

    /// <summary>
    /// Размера пула каждого типа канала
    /// </summary>
    private readonly Dictionary<GrpcChannelType, int> _poolSize;

    /// <summary>
    /// Соединение отдельное для еднодушеной проверки
    /// </summary>
    private GrpcChannel? _pingChannel;

    /// <summary>
    /// Механизм очистки ресурсов сервиса
    /// </summary>
    private readonly global::System.Reactive.Disposables.CompositeDisposable _cleanup;

    /// <summary>
    /// Механизм очистки ресурсов управления сервисом
    /// </summary>
    private global::System.Reactive.Disposables.CompositeDisposable? _startCleanup;

    /// <summary>
    /// Токен отмены проверки состояния
    /// </summary>
    private global::System.Reactive.Disposables.CancellationDisposable _healthCheckToken = new();

    /// <summary>
    /// Время восстановления соединения
    /// </summary>
    private readonly Stopwatch _renewStopwatch = new();

    /// <summary>
    /// Поддерживается ли сервис проверки состояния
    /// </summary>
    private bool _isHealthCheckSupported = true;

    /// <summary>
    /// Сервис запущен
    /// </summary>
    private bool _isStarted = false;

    /// <summary>
    /// Имя ноды
    /// </summary>
    private readonly string _nodeName;

    /// <summary>
    /// Индекс для перебора каналов
    /// </summary>
    private int _invokerIndex = 0;

    /// <summary>
    /// Индекс для перебора каналов
    /// </summary>
    private int _statisticIndex = 0;

    /// <summary>
    /// Целевой сервер
    /// </summary>
    private readonly string _target;

    /// <summary>
    /// Контекст аутентификации на сервере
    /// </summary>
    private readonly ChannelCredentials _credentials;

    /// <summary>
    /// Опции соединения с сервером
    /// </summary>
    private readonly IEnumerable<ChannelOption> _options;

    /// <summary>
    /// Идентификатор трассировки
    /// </summary>
    private readonly string _traceId;

    /// <summary>
    /// Таймаут проверки состояния
    /// </summary>
    private readonly int _healthCheckTimeoutMs;

    /// <summary>
    /// Обработчик состояния соединения
    /// </summary>
    private readonly Interceptor _interceptor;

    /// <summary>
    /// Счетчик операций проверки состояния
    /// </summary>
    private int _statisticsCounter;

    /// <summary>
    /// Количество проверок между записями статистики
    /// </summary>
    private readonly int _statisticBufferSignalCount;

    /// <summary>
    /// Заголовок для запроса проверки соединения
    /// </summary>
    private readonly Metadata _healthCheckHeaders;

    /// <summary>
    /// Конструктор 
    /// </summary>
    public GrpcInvoker(string nodeName, string target, ChannelCredentials credentials, IEnumerable<ChannelOption> options, Interceptor interceptor, int healthCheckMilliseconds)
    {
        _target = target;
        _credentials = credentials;
        _options = options;
        _healthCheckTimeoutMs = healthCheckMilliseconds;
        _interceptor = interceptor;
        // Extra metadata sent with every health probe, both the Health service check and the
        // DomainService fallback.
        _healthCheckHeaders = GrpcChannelInterceptor.GetIgnoreMultiAttemptsHeaderHeader();

        // The number of health-check iterations between statistics writes depends on the log
        // level: 1 for OFF, 10 for DEBUG, 5 otherwise.
        _statisticBufferSignalCount = DRAREREX.Framework.BaseUtils.Logging.Log.GetCurrentLogLevel() switch
        {
            LogLevel.OFF => 1,
            LogLevel.DEBUG => 10,
            _ => 5
        };

        // The Any pool grows with the thread pool size; every other type gets exactly one channel.
        var threadPoolSize = CallHelper.GetThreadPoolSize();
        _poolSize = new Dictionary<GrpcChannelType, int>
        {
            { GrpcChannelType.PingCommon, 1 },
            { GrpcChannelType.Event, 1 },
            { GrpcChannelType.Server, 1 },
            { GrpcChannelType.Archive, 1 },
            { GrpcChannelType.Export, 1 },
            { GrpcChannelType.Any, Math.Max(threadPoolSize - 5, MIN_SERVICES_POOL_SIZE) }
        };

        // One trace id per invoker ties all of its log lines together.
        _traceId = Log.GetNextTraceId();
        Log.Debug($"{_traceId} Create, target={_target}");

        // Disposing this composite marks the invoker as disposed, which every public method
        // checks. It also stops a running start, begins channel shutdown and writes the final
        // statistics. It holds the token created here; StartAsync replaces _healthCheckToken with
        // a new one that lives in _startCleanup.
        _cleanup = new global::System.Reactive.Disposables.CompositeDisposable
        {
            _grpcState,
            _healthCheckToken,
            global::System.Reactive.Disposables.Disposable.Create(() =>
            {
                // Cancels the current health-check loop through _startCleanup and starts shutting
                // down the pooled channels.
                stopManager();
                writeStatistics(true);
                Log.Debug($"{_traceId} Disposed");
            })
        };

        _nodeName = nodeName;
    }

    /// <summary>
    /// Закрытие соединения
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        // Runs stopManager, which clears the pool before its first await.
        _cleanup.Dispose();
        // Because the pool was already cleared, this call normally stops at the empty-pool check.
        await disposeChannelsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Установка соединения
    /// </summary>
    public async Task<bool> TryConnectAsync(int timeoutMs, int maxAttempts, CancellationToken token)
    {
        // A disposed invoker makes no new connection attempts.
        if (_cleanup.IsDisposed)
        {
            return false;
        }

        // The probe uses a standalone channel that is never added to _channelPool, so it does not
        // affect the pool or the round-robin order.
        var pingIdentify = new GrpcChannelIdentity(GrpcChannelType.PingCommon, 1);
        var channel = new GrpcChannel { Id = pingIdentify, Target = _target };

        // The channel is created with the same target, credentials, options and interceptor as the
        // pooled channels.
        var grpcChannel = createChannel(out var callInvoker);
        channel.Channel = grpcChannel;
        channel.Invoker = callInvoker;

        Log.Trace($"{_traceId} TryConnect, channel={channel.Id}, timeoutMs={timeoutMs}ms, maxAttempts={maxAttempts}");

        try
        {
            // A failed probe goes through the same retry chain as the pool. It uses the shared
            // _renewStopwatch for its time limit. If the chain runs out, onConnectionFailed also
            // disposes this invoker.
            await healthCheckAsync(channel, timeoutMs, maxAttempts, token).ConfigureAwait(false);
            Log.Trace($"{_traceId} TryConnect completed, channel={channel.Id}, state={grpcChannel.State}");
            // Success is judged by the native gRPC connectivity state after the probe, not by the
            // health response itself.
            return grpcChannel.State == ChannelState.Ready;
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"{_traceId} TryConnect error, channel={channel.Id}");
        }
        finally
        {
            // The probe's getClient call cached clients under this invoker; removing them keeps
            // the cache from holding clients of a channel that is about to be shut down.
            _clientCache.TryRemove(callInvoker, out _);
            // Shutdown runs in the background, so the result is returned without waiting for the
            // channel to close.
            channelShutdown(grpcChannel, token);
        }

        return false;
    }

    /// <summary>
    /// Проверка состояния соединения
    /// </summary>
    public async Task<bool> HealthCheckAsync(GrpcChannelType type, CancellationToken token)
    {
        if (_cleanup.IsDisposed || !_isStarted)
        {
            return false;
        }

        // Picks the first pooled channel of that type in enumeration order. This is a single probe
        // with no retries and no state update.
        var identification = _channelPool.Keys.FirstOrDefault(identity => identity.Type == type);
        if (identification == null)
        {
            // Throws when the type has no pooled channel.
            throw new ArgumentException($@"Channel with type={type} not found");
        }

        // Failures such as an exceeded deadline surface as exceptions from this call, not as
        // false.
        var response = await executeHealthCheckAsync(_channelPool[identification], _healthCheckTimeoutMs, token).ConfigureAwait(false);
        return response.Status == HealthCheckResponse.Types.ServingStatus.Serving;
    }

    /// <summary>
    /// Запуск проверки соединения
    /// </summary>
    public async Task StartAsync()
    {
        // Repeated calls while the invoker is started do nothing.
        if (_cleanup.IsDisposed || _isStarted)
        {
            return;
        }

        // Releases what an earlier start left behind before new resources are created.
        _startCleanup?.Dispose();
        // A disposed CancellationDisposable stays cancelled, so each start needs a fresh token for
        // its loop.
        _healthCheckToken = new global::System.Reactive.Disposables.CancellationDisposable();
        _startCleanup = new global::System.Reactive.Disposables.CompositeDisposable
        {
            _healthCheckToken,
            global::System.Reactive.Disposables.Disposable.Create(() =>
            {
                // Runs when the start is stopped. It flushes statistics and clears the started
                // flag, so Execute and streaming calls begin to throw.
                writeStatistics(true);
                Log.Info($"{_traceId} Stop invoker, nodeName={_nodeName}, target={_target}");
                _isStarted = false;
            })
        };

        var configPoolSize = _poolSize.Select(item => $@"{item.Key}={item.Value}").JoinToString(", ");
        Log.Info($"{_traceId} Start invoker, nodeName={_nodeName}, target={_target}, processorCount={Environment.ProcessorCount}, {configPoolSize}");

        // Adds only the identities that are still missing, so channels already in the pool are
        // kept.
        createAllChannels();

        // The first probe is awaited so the ping channel's state is known before the loop and the
        // started flag are set. Errors are logged, not thrown.
        await healthCheckAsync(_healthCheckToken.Token).ConfigureAwait(false);
        runHealthCheckLoop(_healthCheckToken.Token);
        // If the first probe ended in onConnectionFailed, this throws ObjectDisposedException out
        // of StartAsync. In that case the loop's token was already cancelled by stopManager.
        checkDisposed();

        // Set last, so until now getNextInvoker rejects calls through checkStarted.
        _isStarted = true;
    }

    /// <summary>
    /// Выполнить запрос
    /// </summary>
    public TResponse Execute<TClient, TResponse>(Func<TClient, TResponse> operation) where TClient : ClientBase
    {
        return Execute<TClient, TResponse>(GrpcChannelType.Any, operation);
    }

    /// <summary>
    /// Выполнить запрос
    /// </summary>
    public TResponse Execute<TClient, TResponse>(GrpcChannelType type, Func<TClient, TResponse> operation) where TClient : ClientBase
    {
        // Throws if the invoker is not started. If no channel is Connected, the invoker disposes
        // itself and this throws ObjectDisposedException.
        var client = getClient<TClient>(type, out var grpcChannel);

        try
        {
            return operation(client);
        }
        catch (Exception)
        {
            // Exceptions thrown by the operation are counted as errors on the channel that served
            // the call, then rethrown unchanged.
            grpcChannel?.Metrics.IncrementError();
            throw;
        }
    }

    /// <summary>
    /// Выполнить запрос
    /// </summary>
    public Task<TResponse> ExecuteAsync<TClient, TResponse>(Func<TClient, AsyncUnaryCall<TResponse>> operation) where TClient : ClientBase
    {
        return ExecuteAsync<TClient, TResponse>(GrpcChannelType.Any, operation);
    }

    /// <summary>
    /// Выполнить запрос
    /// </summary>
    public async Task<TResponse> ExecuteAsync<TClient, TResponse>(GrpcChannelType type, Func<TClient, AsyncUnaryCall<TResponse>> operation) where TClient : ClientBase
    {
        var client = getClient<TClient>(type, out var grpcChannel);

        try
        {
            // Both a synchronous failure of the operation and a failed response are counted as
            // errors before being rethrown.
            return await operation(client).ResponseAsync.ConfigureAwait(false);
        }
        catch (Exception)
        {
            grpcChannel?.Metrics.IncrementError();
            throw;
        }
    }

    /// <summary>
    /// Выполнить запрос
    /// </summary>
    public AsyncServerStreamingCall<TResponse> GetEventStreamingCall<TClient, TResponse>(Func<TClient, AsyncServerStreamingCall<TResponse>> operation, out GrpcChannelIdentity channelId) where TClient : ClientBase
    {
        // Event streams prefer the Event channel and fall back to other types by the rules in
        // getNextInvoker.
        var client = getClient<TClient>(GrpcChannelType.Event, out var grpcChannel);
        var response = operation(client);
        // The caller passes this id back to MoveNext or WriteAsync; those look the channel up in
        // the pool to record metrics.
        channelId = grpcChannel.Id;
        return response;
    }

    /// <summary>
    /// Выполнить запрос потокового получения данных
    /// </summary>
    public IStreamCall<TResponse> GetStreamingCall<TClient, TResponse>(Func<IGrpcClient<TClient>, AsyncServerStreamingCall<TResponse>> operation, IDeadlineService deadlineService, CancellationToken token, out GrpcChannelIdentity channelId) where TClient : ClientBase
    {
        return GetStreamingCall<TClient, TResponse>(GrpcChannelType.Any, operation, deadlineService, token, out channelId);
    }

    /// <summary>
    /// Выполнить запрос потокового получения данных
    /// </summary>
    public IStreamCall<TResponse> GetStreamingCall<TClient, TResponse>(GrpcChannelType type, Func<IGrpcClient<TClient>, AsyncServerStreamingCall<TResponse>> operation, IDeadlineService deadlineService, CancellationToken token, out GrpcChannelIdentity channelId) where TClient : ClientBase
    {
        var client = getClient<TClient>(type, out var grpcChannel);

        // The stream token is built from the caller's token and the Start timeout from the
        // deadline service.
        var deadlineToken = new StreamDeadlineToken(token, deadlineService.Timeout(client, EServiceOpertions.Start));
        var deadlineDate = deadlineService.Deadline(client, EServiceOpertions.Streaming);

        // The Streaming deadline travels with the client wrapper, so the operation can apply it to
        // the call.
        var response = operation(new GrpcClient<TClient>(client, deadlineDate));
        channelId = grpcChannel.Id;
        // MoveNext(IStreamCall) later reads with this token and calls ExpandToken after each step.
        return new StreamCall<TResponse>(response, deadlineToken);
    }

    /// <summary>
    /// Выполнить запрос потокового передачи данных
    /// </summary>
    public AsyncClientStreamingCall<TRequest, TResponse> GetClientStreamingCall<TClient, TRequest, TResponse>(Func<TClient, AsyncClientStreamingCall<TRequest, TResponse>> operation, out GrpcChannelIdentity channelId) where TClient : ClientBase
    {
        var client = getClient<TClient>(GrpcChannelType.Any, out var grpcChannel);
        var response = operation(client);
        channelId = grpcChannel.Id;
        return response;
    }

    /// <summary>
    /// Выполнить запрос потоковой передачи данных
    /// </summary>
    public AsyncDuplexStreamingCall<TRequest, TResponse> GetDuplexStreamingCall<TClient, TRequest, TResponse>(Func<TClient, AsyncDuplexStreamingCall<TRequest, TResponse>> operation, out GrpcChannelIdentity channelId) where TClient : ClientBase
    {
        // Duplex calls prefer the Export channel.
        var client = getClient<TClient>(GrpcChannelType.Export, out var grpcChannel);
        var response = operation(client);
        channelId = grpcChannel.Id;
        return response;
    }

    /// <summary>
    /// Проверить возможность перехода к следующему значению в потоке
    /// </summary>
    public async Task<bool> MoveNext<TResponse>(GrpcChannelIdentity channelId, IStreamCall<TResponse> streamCall)
    {
        var result = await moveNextAsync(channelId, streamCall.ResponseStream, streamCall.Token).ConfigureAwait(false);
        // Runs after every completed step, whether or not an item was read; it is skipped only
        // when the read throws.
        streamCall.ExpandToken();
        return result;
    }

    /// <summary>
    /// Проверить возможность перехода к следующему значению в потоке
    /// </summary>
    public Task<bool> MoveNext<TResponse>(GrpcChannelIdentity channelId, AsyncServerStreamingCall<TResponse> call, CancellationToken token)
    {
        return moveNextAsync(channelId, call.ResponseStream, token);
    }

    /// <summary>
    /// Проверить возможность перехода к следующему значению в потоке
    /// </summary>
    public Task<bool> MoveNext<TRequest, TResponse>(GrpcChannelIdentity channelId, AsyncDuplexStreamingCall<TRequest, TResponse> call, CancellationToken token)
    {
        return moveNextAsync(channelId, call.ResponseStream, token);
    }

    /// <summary>
    /// Выполнить переход к следующему значения в потоке
    /// </summary>
    private async Task<bool> moveNextAsync<TResponse>(GrpcChannelIdentity channelId, IAsyncStreamReader<TResponse> stream, CancellationToken token)
    {
        // Returns false instead of throwing when the invoker is disposed or stopped, the token is
        // cancelled, or the channel has left the pool, so callers simply end their read loop.
        if (_cleanup.IsDisposed || !_isStarted || token.IsCancellationRequested || !_channelPool.TryGetValue(channelId, out var grpcChannel))
        {
            return false;
        }

        // Every read step counts as one request on the channel.
        grpcChannel.Metrics.IncrementRequest();

        bool hasNext;
        try
        {
            hasNext = await stream.MoveNext(token).ConfigureAwait(false);
        }
        catch (Exception)
        {
            grpcChannel.Metrics.IncrementError();
            throw;
        }

        // A cancellation seen after a successful read still ends the loop, even though an item
        // arrived.
        return hasNext && !token.IsCancellationRequested;
    }

    /// <summary>
    /// Запись данных в поток
    /// </summary>
    public Task WriteAsync<TRequest, TResponse>(GrpcChannelIdentity channelId, AsyncClientStreamingCall<TRequest, TResponse> call, TRequest request)
    {
        return writeAsync(channelId, call.RequestStream, request);
    }

    /// <summary>
    /// Запись данных в поток
    /// </summary>
    public Task WriteAsync<TRequest, TResponse>(GrpcChannelIdentity channelId, AsyncDuplexStreamingCall<TRequest, TResponse> call, TRequest request)
    {
        return writeAsync(channelId, call.RequestStream, request);
    }

    /// <summary>
    /// Выполнить запись
    /// </summary>
    private Task writeAsync<TRequest>(GrpcChannelIdentity channelId, IClientStreamWriter<TRequest> stream, TRequest request)
    {
        // The write is silently skipped under the same conditions that make moveNextAsync return
        // false.
        if (_cleanup.IsDisposed || !_isStarted || !_channelPool.TryGetValue(channelId, out var grpcChannel))
        {
            return Task.CompletedTask;
        }

        grpcChannel.Metrics.IncrementRequest();
        // Errors from the write reach the caller without being counted as channel errors.
        return stream.WriteAsync(request);
    }

    /// <summary>
    /// Завершить сервис
    /// </summary>
    private void stopManager()
    {
        // Cancels the loop token and clears _isStarted through the stop action registered in
        // StartAsync.
        _startCleanup?.Dispose();
        // Not awaited; the pool is cleared at once while the channels close in the background.
        disposeChannelsAsync();
    }

    /// <summary>
    /// Запустить обработку состояния в пуле 
    /// </summary>
    private void runHealthCheckLoop(CancellationToken token)
    {
        // Task.Run gets the token, so a loop whose token is already cancelled never starts.
        CallHelper.AddTaskExceptionLogging(Task.Run(async () =>
        {
            try
            {
                Log.Info($@"{_traceId} HealthCheck start, bufferSignalCount={_statisticBufferSignalCount}, timeout={_healthCheckTimeoutMs}ms");
                while (!token.IsCancellationRequested)
                {
                    // writeStatistics logs when this counter is a multiple of
                    // _statisticBufferSignalCount and then resets it to 0. With a count of 5, the
                    // counter goes 1, 2, 3, 4, 5, logs on 5 and starts over.
                    Interlocked.Increment(ref _statisticsCounter);
                    try
                    {
                        writeStatistics();
                        // Restarting here makes MAX_RENEW_ELAPSED_MS count from this iteration's
                        // probe.
                        _renewStopwatch.Restart();
                        await healthCheckAsync(token).ConfigureAwait(false);
                    }
                    catch (Exception exception)
                    {
                        // A failed iteration is only logged, so the loop keeps probing.
                        Log.Error(exception, $"{_traceId} HealthCheck error iteration");
                    }

                    // When the token is cancelled during the delay, TaskCanceledException is
                    // thrown and caught outside, which ends the loop.
                    await Task.Delay(_healthCheckTimeoutMs, token).ConfigureAwait(false);
                }
            }
            catch (TaskCanceledException)
            {
                //ignored
            }
            catch (Exception exception)
            {
                Log.Error(exception, $"{_traceId} HealthCheck error task");
            }

            // Statistics are always flushed once the loop ends.
            writeStatistics(true);
            Log.Info($"{_traceId} HealthCheck stop");
        }, token));
    }

    /// <summary>
    /// Обработка состояния пула соединений 
    /// </summary>
    private async Task healthCheckAsync(CancellationToken token)
    {
        if (token.IsCancellationRequested)
            return;

        try
        {
            // Only the ping channel is probed; the state of the other pooled channels is not
            // updated by this loop.
            await healthCheckAsync(_pingChannel, _healthCheckTimeoutMs, maxAttempts: MAX_RENEW_ATTEMPTS, token).ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            Log.Error(exception, $"{_traceId} HealthCheck channels error.");
        }
    }

    /// <summary>
    /// Обработка состояния пула соединений 
    /// </summary>
    private async Task healthCheckAsync(GrpcChannel channel, int timeoutMs, int maxAttempts, CancellationToken token, int attempt = 1)
    {
        if (token.IsCancellationRequested)
            return;

        // Remembered so that a state change caused by this probe is logged once.
        GrpcChannelState prevChannelState = channel.State.Value;
        try
        {
            // Each probe counts as one request on the channel.
            channel.Metrics.IncrementRequest();
            var response = await executeHealthCheckAsync(channel, timeoutMs, token).ConfigureAwait(false);
            // Only Serving maps to Connected; Unknown or NotServing mark the channel Disconnected
            // and start a retry below.
            channel.State.OnNext(response.Status == HealthCheckResponse.Types.ServingStatus.Serving ? GrpcChannelState.Connected : GrpcChannelState.Disconnected);
        }
        catch (TaskCanceledException)
        {
            //ignored
        }
        catch (Exception ex)
        {
            channel.Metrics.IncrementError();

            // Errors that are not RpcException are logged with their stack trace; RpcException is
            // logged with its status code only.
            if (ex is not RpcException rpcEx)
            {
                Log.Warn(ex, $"{_traceId} HealthCheck error, channel={channel.Id}" + (attempt > 1 ? @$", attempt={attempt}" : string.Empty));
            }
            else if (rpcEx.StatusCode == StatusCode.Cancelled)
            {
                // A Cancelled status ends the probe with no state change and no retry.
                return;
            }
            else
            {
                Log.Warn($"{_traceId} HealthCheck error, statusCode={rpcEx.StatusCode}, channel={channel.Id}" + (attempt > 1 ? @$", attempt={attempt}" : string.Empty));
            }

            // Every other failure marks the channel Disconnected, which leads to the retry below.
            channel.State.OnNext(GrpcChannelState.Disconnected);
        }

        // Stops here if cancellation arrived during the probe, so no retry starts.
        if (token.IsCancellationRequested)
            return;

        var curChannelState = channel.State.Value;
        // Transitions into Connected are logged as info; any other change is logged as a warning.
        if (prevChannelState != curChannelState)
        {
            if (channel.State.Value == GrpcChannelState.Connected)
            {
                Log.Info($"{_traceId} HealthCheck changed, channel={channel.Id}, state[{prevChannelState} -> {curChannelState}]");
            }
            else
            {
                Log.Warn($"{_traceId} HealthCheck changed, channel={channel.Id}, state[{prevChannelState} -> {curChannelState}]");
            }
        }

        // A Connected channel ends the retry chain.
        if (curChannelState == GrpcChannelState.Connected)
        {
            return;
        }

        // Retries never use a longer deadline or delay than the configured check timeout: a
        // TryConnectAsync timeout of 10000 ms with a configured 3000 ms retries with 3000 ms.
        var grpcTimeout = Math.Min(timeoutMs, _healthCheckTimeoutMs);
        await retryHealthCheckAsync(channel, timeoutMs: grpcTimeout, maxAttempts, token, attempt).ConfigureAwait(false);
    }

    /// <summary>
    /// Повторная проверка
    /// </summary>
    private async Task retryHealthCheckAsync(GrpcChannel grpcChannel, int timeoutMs, int maxAttempts, CancellationToken token, int attempt = 1)
    {
        // Also covers a probe that ended by TaskCanceledException without changing state. Each
        // retry adds one error, so a failed probe can count two.
        grpcChannel.State.OnNext(GrpcChannelState.Disconnected);
        grpcChannel.Metrics.IncrementError();

        // Logged once, at the start of a renew chain.
        if (attempt == 1)
        {
            Log.Info($@"{_traceId} HealthCheck renew started, channel={grpcChannel.Id}, maxAttempts={maxAttempts}, maxElapsed={MAX_RENEW_ELAPSED_MS}ms");
        }

        try
        {
            var elapsedMs = _renewStopwatch.ElapsedMilliseconds;
            // Example with maxAttempts 4: retries run with attempt 1 to 4, starting probes 2 to 5.
            // Retry 5 exceeds the limit and fails the connection, unless 75 seconds have passed
            // first.
            if (attempt <= maxAttempts && (elapsedMs == 0 || elapsedMs < MAX_RENEW_ELAPSED_MS))
            {
                writeTraceStatistics(grpcChannel.Id.Type);
                Log.Trace($"{_traceId} HealthCheck renew connection, channel={grpcChannel.Id}, timeout={timeoutMs}ms, elapsed={elapsedMs}ms" + (attempt > 1 ? @$", attempt={attempt}" : string.Empty));

                // At the last allowed retry, probing switches for good to the DomainService
                // fallback. The flag stays false, so later probes, including HealthCheckAsync and
                // TryConnectAsync, use the fallback too.
                if (_isHealthCheckSupported && attempt == maxAttempts)
                {
                    Log.Trace($"{_traceId} HealthCheck try use obsolete check");
                    _isHealthCheckSupported = false;
                }

                // The first retry runs at once; later ones wait the capped timeout first.
                if (attempt > 1)
                {
                    await Task.Delay(timeoutMs, token).ConfigureAwait(false);
                }

                // The attempt counter is incremented before the recursive probe, which starts
                // another retry if it fails.
                await healthCheckAsync(grpcChannel, timeoutMs, maxAttempts, token, attempt: ++attempt).ConfigureAwait(false);
            }
            else
            {
                Log.Error($"{_traceId} HealthCheck renew failed, channel={grpcChannel.Id}. Allowed number expired or time has elapsed, attempts={attempt}, elapsed={elapsedMs}ms");
                // Once the retries are used up, all channels are closed and the invoker disposes
                // itself.
                onConnectionFailed();
            }
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested)
        {
            //ignored
        }
        catch (Exception exception)
        {
            // Any other error in the retry also fails the whole connection.
            Log.Error(exception, $"{_traceId} HealthCheck renew failed, channel={grpcChannel.Id}");
            onConnectionFailed();
        }
    }

    /// <summary>
    /// Invoker of the next connected channel of the pool, for clients made on a CallInvoker
    /// </summary>
    public CallInvoker CallInvoker => getNextInvoker(GrpcChannelType.Any)?.Invoker;

    /// <summary>
    /// Выполнить проверку состояния соединения через сервис проверки состояния, или через метод
    /// domain service, если сервер его не поддерживает
    /// </summary>
    private Task<HealthCheckResponse> executeHealthCheckAsync(GrpcChannel channel, int timeoutMs, CancellationToken token)
    {
        if (!_isHealthCheckSupported)
        {
            // Chosen when the Health service was given up on in retryHealthCheckAsync.
            return executeHealthCheckObsoleteAsync(channel, timeoutMs, token);
        }

        // The Health client comes from the same per-invoker cache as the service clients, and the
        // deadline is set from timeoutMs.
        return getClient<Health.HealthClient>(channel)
            .CheckAsync(
                new HealthCheckRequest(),
                headers: _healthCheckHeaders,
                deadline: DeadlineService.ManualDeadline(TimeSpan.FromMilliseconds(timeoutMs)),
                cancellationToken: token)
            .ResponseAsync;
    }

    /// <summary>
    /// Выполнить проверку состояния соединения через метод domain service
    /// </summary>
    private async Task<HealthCheckResponse> executeHealthCheckObsoleteAsync(GrpcChannel channel, int timeoutMs, CancellationToken token)
    {
        try
        {
            // Logged on every fallback probe, not just once.
            Log.Warn($@"{_traceId} HealthCheck is not supported. Use DomainService to check connection health");

            var client = getClient<DomainService.DomainServiceClient>(channel);
            var request = new GetVersionRequest();

            var response = await client
                .GetVersionAsync(
                    request,
                    headers: _healthCheckHeaders,
                    deadline: DeadlineService.ManualDeadline(TimeSpan.FromMilliseconds(timeoutMs)),
                    cancellationToken: token)
                .ResponseAsync
                .ConfigureAwait(false);

            // An empty version maps to Unknown, which healthCheckAsync treats as Disconnected.
            return new HealthCheckResponse()
            {
                Status = (response.Version.IsNullOrEmpty()
                    ? HealthCheckResponse.Types.ServingStatus.Unknown
                    : HealthCheckResponse.Types.ServingStatus.Serving)
            };
        }
        catch (RpcException e) when (e.StatusCode == StatusCode.Unauthenticated)
        {
            // A server that rejects the call as Unauthenticated still counts as Serving.
            return new HealthCheckResponse()
            {
                Status = HealthCheckResponse.Types.ServingStatus.Serving
            };
        }
    }

    /// <summary>
    /// Закрытие соединения
    /// </summary>
    private void channelShutdown(Channel channel, CancellationToken token)
    {
        // Shutdown is not awaited by the caller; the wait is bounded by the close timeout and the
        // token, and its errors are ignored.
        Task.Run(() =>
        {
            try
            {
                channel.ShutdownAsync().Wait(DeadlineService.CLOSE_SESSION_TIMEOUT.Milliseconds, token);
            }
            catch (Exception)
            {
                //ignore
            }
        });
    }

    /// <summary>
    /// Создание каналов связи
    /// </summary>
    private void createAllChannels()
    {
        // Channels are created first; then each channel's state stream is forwarded to _grpcState,
        // tagged with its type. The subscriptions end when _cleanup is disposed.
        _poolSize.ForEach(item => createChannels(item.Key, item.Value));
        _channelPool.Values.ForEach(c => _cleanup.Add(c.State.Subscribe((state) => _grpcState.OnNext((c.Id.Type, state)))));
    }

    /// <summary>
    /// Создание пула каналов связи определеного типа
    /// </summary>
    private void createChannels(GrpcChannelType type, int poolSize)
    {
        // Only the missing indexes are created. With an Any pool of 4 and no channels yet, indexes
        // 0 to 3 are added.
        var counter = _channelPool.Keys.Where(id => id.Type == type).Count();
        if (counter >= poolSize)
            return;

        for (var i = counter; i < poolSize; i++)
            createChannel(type, i);

        Log.Info($@"{_traceId} Create channel={type}, count={_channelPool.Keys.Where(id => id.Type == type).Count()}");
    }

    /// <summary>
    /// Создание объекта для взаимодействия с сервисом
    /// </summary>
    private void createChannel(GrpcChannelType type, int index)
    {
        GrpcChannel grpcChannel = new GrpcChannel { Id = new GrpcChannelIdentity(type, index), Target = _target };
        // TryAdd leaves an existing entry with the same identity untouched, and no new gRPC
        // channel is created for it.
        if (_channelPool.TryAdd(grpcChannel.Id, grpcChannel))
        {
            setupChannelInvoker(grpcChannel);
            if (type == GrpcChannelType.PingCommon)
            {
                // The PingCommon channel, index 0, becomes the target of the loop's probes.
                _pingChannel = grpcChannel;
            }
        }
    }

    /// <summary>
    /// Attaches a new gRPC channel and invoker to a pool entry. When the channel shuts down, the
    /// pool entry that still holds it is marked Closed; if the entry was already removed, nothing
    /// is marked.
    /// </summary>
    private void setupChannelInvoker(GrpcChannel grpcChannel)
    {
        var channel = createChannel(out CallInvoker callInvoker);
        channel.ShutdownToken.Register(() =>
            _channelPool.Values.FirstOrDefault(c => c.Channel == channel)?.State.OnNext(GrpcChannelState.Closed));

        // Clients cached for the entry's previous invoker are dropped, so they are not reused
        // after the invoker is replaced.
        if (grpcChannel.Invoker != null)
        {
            _clientCache.TryRemove(grpcChannel.Invoker, out _);
        }

        grpcChannel.Channel = channel;
        grpcChannel.Invoker = callInvoker;
    }

    /// <summary>
    /// Создание канала связи
    /// </summary>
    private Channel createChannel(out CallInvoker invoker)
    {
        var channel = new Channel(_target, _credentials, _options);
        // The intercepted invoker is what clients are built on, and it is the key of _clientCache.
        invoker = channel.Intercept(_interceptor);
        return channel;
    }

    /// <summary>
    /// Закрыть соединение
    /// </summary>
    private async ValueTask disposeChannelsAsync()
    {
        // A snapshot is taken so the channels can still be shut down after the pool is cleared.
        var channels = _channelPool.Values.ToArray();
        if (channels.Length == 0) return;

        try
        {
            // Cleared before shutdown, so getNextInvoker, moveNextAsync and writeAsync stop
            // finding these channels at once.
            _pingChannel = null;
            _channelPool.Clear();
            _clientCache.Clear();

            Log.Info($"{_traceId} Clear channels, count={channels.Length}");
            // Shutdowns run in parallel; a channel whose shutdown cannot start is skipped.
            await Task.WhenAll(channels.Select(c => c).Select(c =>
            {
                try
                {
                    return c.Channel.ShutdownAsync();
                }
                catch (Exception)
                {
                }

                return null;
            })).ConfigureAwait(false);
            Log.Info($"{_traceId} Channels shutdown, count={channels.Length}");
        }
        catch (Exception e)
        {
            Log.Error(e, $"{_traceId} Channels shutdown error.");
        }
    }

    /// <summary>
    /// Получить объект для взаимодействия с сервисом
    /// </summary>
    private GrpcChannel getNextInvoker(GrpcChannelType type)
    {
        // Throws ObjectDisposedException after disposal, or a plain Exception if the invoker is
        // only stopped.
        checkStarted();
        var all = _channelPool.Values;

        // Fallback order: the requested type, then any type other than the requested one and
        // PingCommon, then PingCommon. A Disconnected Event channel sends the call to a Connected
        // channel of another type.
        var grpcChannel = getNextInvoker(all.Where(key => key.Id.Type == type).ToArray());
        if (grpcChannel == null)
        {
            grpcChannel = getNextInvoker(all.Where(key => !key.Id.Type.In(GrpcChannelType.PingCommon, type)).ToArray());
        }

        if (grpcChannel == null)
        {
            grpcChannel = getNextInvoker(all.Where(key => key.Id.Type == GrpcChannelType.PingCommon).ToArray());
        }

        if (grpcChannel == null)
        {
            // onConnectionFailed disposes _cleanup, so after this point checkStarted throws
            // ObjectDisposedException on every call. This call throws the same exception.
            onConnectionFailed();
            throw new ObjectDisposedException(nameof(GrpcInvoker));
        }

        // Counted at selection time, so each Execute call adds one request to the chosen channel.
        grpcChannel.Metrics.IncrementRequest();
        return grpcChannel;
    }

    /// <summary>
    /// Получить объект для взаимодействия с сервисом
    /// </summary>
    private GrpcChannel getNextInvoker(GrpcChannel[] channels)
    {
        GrpcChannel? result = null;
        for (var i = 0; i < channels.Length && result == null; i++)
        {
            // One counter is shared by all types and callers, so consecutive picks rotate.
            // Math.Abs keeps the index in range after the counter wraps to negative values: with 3
            // channels, a counter of 8 picks index 2.
            var grpcChannel = channels[Math.Abs(Interlocked.Increment(ref _invokerIndex) % channels.Length)];
            if (grpcChannel.State.Value == GrpcChannelState.Connected)
            {
                // Only Connected channels are returned; if none is Connected after channels.Length
                // tries, null is returned.
                result = grpcChannel;
            }
        }

        return result;
    }

    /// <summary>
    /// Обработка отсутствия соединений
    /// </summary>
    private void onConnectionFailed()
    {
        Log.Warn($"{_traceId} Cannot connect to any channels. Connection failed");
        // Marking every channel Closed publishes Closed through GrpcState before the pool is
        // cleared.
        _channelPool.Values.ForEach(c => c.State.OnNext(GrpcChannelState.Closed));

        stopManager();
        // After this, every public method sees the invoker as disposed.
        _cleanup.Dispose();

        Log.Info($"{_traceId} BreakConnection");
    }

    #region Client cache
    /// <summary>
    /// Кеш объектов для каждого канала
    /// </summary>
    private readonly ConcurrentDictionary<CallInvoker, ConcurrentDictionary<Type, ClientBase>> _clientCache = new();

    /// <summary>
    /// Получить объект для взаимодействия с сервисом
    /// </summary>
    /// <typeparam name="TClient">Тип клиента</typeparam>
    private TClient getClient<TClient>(GrpcChannelType type, out GrpcChannel grpcChannel) where TClient : ClientBase
    {
        grpcChannel = getNextInvoker(type);
        return getClient<TClient>(grpcChannel);
    }

    /// <summary>
    /// Получить объект для взаимодействия с сервисом
    /// </summary>
    /// <typeparam name="TClient">Тип клиента</typeparam>
    private TClient getClient<TClient>(GrpcChannel grpcChannel) where TClient : ClientBase
    {
        // The cache is keyed by invoker instance, so a replaced invoker gets new clients. If two
        // threads miss at the same time, TryAdd keeps the first entry and the second thread uses
        // its own object only for that call.
        if (!_clientCache.TryGetValue(grpcChannel.Invoker, out var cache))
        {
            cache = new ConcurrentDictionary<Type, ClientBase>();
            _clientCache.TryAdd(grpcChannel.Invoker, cache);
        }

        var type = typeof(TClient);
        if (!cache.TryGetValue(type, out var client))
        {
            // Clients are built by reflection and must have a constructor that takes a
            // CallInvoker.
            var constructor = typeof(TClient).GetConstructor(new Type[] { typeof(CallInvoker) });
            if (constructor == null)
            {
                throw new InvalidOperationException($"Client type {typeof(TClient)} does not have a constructor that takes CallInvoker.");
            }

            client = (ClientBase)constructor.Invoke(new object[] { grpcChannel.Invoker });
            cache.TryAdd(type, client);
        }

        return (TClient)client;
    }
    #endregion

    #region Check
    private void checkStarted()
    {
        checkDisposed();
        if (_isStarted)
            return;

        // A stopped but not disposed invoker throws a plain Exception, not
        // ObjectDisposedException.
        throw new Exception("The service GrpcInvoker has been stopped");
    }

    private void checkDisposed()
    {
        if (!_cleanup.IsDisposed)
            return;

        throw new ObjectDisposedException(nameof(GrpcInvoker));
    }
    #endregion

    #region Statistics
    /// <summary>
    /// Выполнить запись статистики
    /// </summary>
    private void writeStatistics(bool force = false)
    {
        // Unforced writes run only on multiples of the buffer count: with 5, a counter of 3
        // returns, a counter of 5 writes. Forced writes ignore the counter.
        if (!force && _statisticsCounter % _statisticBufferSignalCount != 0)
        {
            return;
        }

        var groups = _channelPool.GroupBy(c => c.Key.Type).ToArray();
        // An empty pool, for example after the channels were cleared, logs nothing and only resets
        // the counter.
        if (groups.Length == 0)
        {
            Interlocked.Exchange(ref _statisticsCounter, 0);
            return;
        }

        Dictionary<GrpcChannelType, GrpcChannelMetrics[]> metrics;
        if (force)
        {
            // Forced writes log every channel type at once.
            metrics = new Dictionary<GrpcChannelType, GrpcChannelMetrics[]>();
            groups.ForEach(group => metrics.Add(group.Key, group.Select(c => c.Value.Metrics).ToArray()));
        }
        else
        {
            // Unforced writes log one type per call, rotating through the current groups with
            // _statisticIndex.
            var group = groups[Math.Abs(Interlocked.Increment(ref _statisticIndex) % groups.Length)];
            metrics = new Dictionary<GrpcChannelType, GrpcChannelMetrics[]>
            {
                { group.Key, group.Select(c => c.Value.Metrics).ToArray() }
            };
        }

        // Types are logged in enum order. Metrics are reset after logging, so each line covers the
        // time since that type was last written.
        metrics.Keys.OrderBy(type => type).ForEach(type =>
        {
            Log.Info($"{_traceId} Statistics: channel={type}, {metricToString(metrics[type])}{(force ? ", force=true" : string.Empty)}");
            metrics[type].ForEach(m => m.Reset());
        });

        // Resetting here starts the next count from zero.
        Interlocked.Exchange(ref _statisticsCounter, 0);
    }

    /// <summary>
    /// Logs the metrics of one type without resetting them, so the periodic statistics still
    /// include these counts.
    /// </summary>
    private void writeTraceStatistics(GrpcChannelType type)
    {
        var metrics = _channelPool
            .Where(c => c.Key.Type == type)
            .Select(c => c.Value.Metrics)
            .ToArray();

        Log.Trace($"{_traceId} Statistics: channel={type}, {metricToString(metrics)}");
    }

    /// <summary>
    /// Конвертировать статистическую информацию
    /// </summary>
    private string metricToString(GrpcChannelMetrics[] metrics)
    {
        if (metrics.IsNullOrEmpty())
            return "empty";

        // Sums requests and errors with their latest dates. With more than one channel it adds a
        // diff entry: the gap between the busiest and least used channel, e.g. counts 10, 4 and 7
        // give cnt=6, and the milliseconds between the newest and oldest request dates.
        return new[]
        {
            metricToString(METRIC_REQUEST_NAME, metrics.Sum(m => m.RequestsCounter), metrics.Select(m => m.RequestsDate).Max()),
            metricToString(METRIC_HEALTH_ERROR_NAME, metrics.Sum(m => m.ErrorCounter), metrics.Select(m => m.ErrorDate).Max()),
            metrics.Length > 1
                ? metricToString(METRIC_REQUEST_DIFF_NAME, metrics.Max(m => m.RequestsCounter) - metrics.Min(m => m.RequestsCounter), (metrics.Max(m => m.RequestsDate) - metrics.Min(m => m.RequestsDate)).TotalMilliseconds)
                : string.Empty,
        }.JoinToString(@", ");
    }

    private string metricToString(string name, long count, DateTime date)
    {
        return $"{name}[cnt={count}, dateUtc={metricToString(date)}]";
    }

    private string metricToString(string name, long count, double ms)
    {
        return $"{name}[cnt={count}, date={ms}ms]";
    }

    /// <summary>
    /// DateTime.MinValue means nothing has been recorded yet, so it prints "empty".
    /// </summary>
    private string metricToString(DateTime date) => date == DateTime.MinValue ? "empty" : date.ToShortString();
    #endregion
}
