/*
 * Wraps one gRPC channel for either a cloud node or a direct node, attaching per-call metadata and
 * exposing an intercepted CallInvoker for clients. Both constructors go through createGrpcChannel,
 * which builds SSL plus call credentials and wires the ChannelErrorInterceptor's error streams to
 * connectivity checks. For cloud connections, a 60-second timer also rates how often issues occur.
 * Any detected failure is published through ConnectionFailed. Callers create the connection, await
 * ConnectAsync, then call StartWatchDog, which follows channel states, raises ConnectionReady or
 * ConnectionIdle, and pings the server. Dispose stops the timers, loops and subscriptions and
 * shuts the channel down.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using Grpc.Core;
using Grpc.Core.Interceptors;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class Connection : IGrpcConnection
    {
        #region Constants

        /// <summary>
        /// Sampling window for ChannelCorrupted and StreamRemoved on cloud connections, so a burst
        /// of errors inside 1000 ms leads to a single connectivity check.
        /// </summary>
        private const int CLOUD_CHANNEL_CORRUPTED_TIMEOUT_MS = 1000;

        /// <summary>
        /// Used both as the deadline for each state-change wait in waitChannelStateChanged and as
        /// the deadline of the GetVersion ping; cloud connections use the 15-second value instead.
        /// </summary>
        private const int DEFAULT_PING_TIMEOUT_SECONDS = 5;
        private const int CLOUD_PING_TIMEOUT_SECONDS = 15;

        /// <summary>
        /// Period of the timer that runs checkCloudIssues and resets the per-interval issue
        /// counter.
        /// </summary>
        private const int CHECK_ISSUE_INTERVAL_SECONDS = 60;

        /// <summary>
        /// A raw count above 20 in one interval marks the connection unstable and raises a cloud
        /// failure.
        /// </summary>
        private const int BAD_CONNECTION_THRESHOLD = 20;

        /// <summary>
        /// The average number of mistakes for a minute that reduces the connection reliability rating
        /// </summary>
        private const int STABLE_CONNECTION_THRESHOLD = 10;

        /// <summary>
        /// Add cloud credential entry to calGlobally metadata
        /// </summary>
        public const string ENTRY_KEY_AUTH = "X-Cloud-Auth";
        /// <summary>
        /// Add request to supervisor proxy node entry to calGlobally metadata
        /// </summary>
        public const string ENTRY_KEY_SUPERVISOR_PROXY = "ngp-node";
        /// <summary>
        /// Add cloud autority entry to calGlobally metadata
        /// </summary>
        private const string ENTRY_KEY_AUTHORITY = "X-Cloud-Authority";
        /// <summary>
        /// Add cloud connection key entry to calGlobally metadata
        /// </summary>
        private const string ENTRY_KEY_CONNKEY = "X-Cloud-Connkey";
        /// <summary>
        /// Add cloud nbl entry to calGlobally metadata
        /// </summary>
        private const string ENTRY_KEY_NBL = "X-Cloud-Nbl";

        /// <summary>
        /// Carries the UI culture captured when the channel is created.
        /// </summary>
        private const string ENTRY_KEY_ACCEPT_LANGUAGE = "accept-language";

        /// <summary>
        /// Calls to these three methods skip waiting on RenewSessionTask in the auth interceptor,
        /// so the calls that obtain or renew the token are not blocked behind the renewal itself.
        /// </summary>
        private const string RENEW_SESSION_METHOD_NAME = "RenewSession";
        private const string RENEW_SESSION2_METHOD_NAME = "RenewSession2";
        private const string AUTH_METHOD_NAME = "AuthenticateEx";

        #endregion


        /// <summary>
        /// The auth interceptor copies every entry into each cloud call, and IsCloudConnection is
        /// derived from it; SetCloudConnectionData replaces it as a whole.
        /// </summary>
        public Grpc.Core.Metadata CloudMetadata { get; set; }
        public Grpc.Core.Metadata.Entry AcceptLanguage { get; set; }

        /// <summary>
        /// Wraps every call made through CallInvoker; its streams drive the cloud and
        /// supervisor-proxy checks, and it is disposed through _cleanup.
        /// </summary>
        private ChannelErrorInterceptor _channelErrorInterceptor;

        private Grpc.Core.Channel _channel;

        private Metadata.Entry _authToken;
        public Metadata.Entry AuthToken
        {
            get => _authToken;
            set
            {
                // Publishes only on an actual change, sending true when a token is present and
                // false when it is cleared.
                if (_authToken == value) return;
                _authToken = value;
                _authTokenChanged.OnNext(_authToken != null);
            }
        }

        public DateTime TokenExpiresAt { get; set; }

        /// <summary>
        /// The StartWith value is read when this property is evaluated, and the ReplaySubject also
        /// replays its last value, so subscribers see the current token state before later changes;
        /// only transitions to true pass the filter.
        /// </summary>
        public IObservable<Unit> Authenticated =>
            _authTokenChanged
                .StartWith(_authToken != null).Where(b => b)
                .Select(_ => Unit.Default);

        public IObservable<Unit> TokenInvalidated => _channelErrorInterceptor.TokenInvalidated;

        /// <summary>
        /// Intercepted channel
        /// </summary>
        public CallInvoker CallInvoker => _channel.Intercept(_channelErrorInterceptor);


        public string Endpoint { get; set; }
        public string AuthenticationRealm { get; set; }

        public string Certificate { get; set; }

        public bool NeedTraverseNAT { get; set; }

        /// <summary>
        /// Only the cloud constructor fills CloudMetadata, through SetCloudConnectionData.
        /// </summary>
        public bool IsCloudConnection => !CloudMetadata.IsNullOrEmpty();

        public bool IsSupervisorProxyUsed { get; }

        public CancellationToken CancellationToken => _cancellation.Token;

        /// <summary>
        /// Disposing this through _cleanup sets IsDisposed, which ends the watchdog loops and skips
        /// pings; its token also cancels pings and is handed to the interceptor.
        /// </summary>
        private CancellationDisposable _cancellation = new CancellationDisposable();
        private readonly ISubject<bool> _authTokenChanged = new ReplaySubject<bool>(1);
        /// <summary>
        /// Fires on a cloud failure, on a supervisor-proxy stream removal confirmed by a ping, and
        /// when the watchdog's alive check times out.
        /// </summary>
        private readonly Subject<Unit> _connectionFailed = new Subject<Unit>();
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        /// <summary>
        /// Last state seen by the watchdog, used only to log the transition; it starts as
        /// Connecting.
        /// </summary>
        private ChannelState _channelState = ChannelState.Connecting;

        public string NodeName { get; }

        /// <summary>
        /// For every method except the renew and auth calls, the interceptor returns this task, so
        /// those calls wait until the renewal completes.
        /// </summary>
        public Task<bool> RenewSessionTask { get; set; }

        /// <summary>
        /// Unstable cloud connection
        /// </summary>
        public bool UnstableConnection { get; set; }

        /// <summary>
        /// Number of connection issues
        /// </summary>
        public int CloudIssueCount => _cloudAverageIssueCount;

        /// <summary>
        /// Issues counted in the current interval; checkCloudConnectionAsync increments it
        /// atomically and checkCloudIssues resets it every 60 seconds.
        /// </summary>
        private int _cloudIssueCount;

        /// <summary>
        /// Smoothed value exposed as CloudIssueCount, computed as (old + current) / 2 with integer
        /// division; for example, old 10 and current 5 give 7.
        /// </summary>
        private int _cloudAverageIssueCount;

        private CloudConnectionData _cloudConnectionData;


        /// <summary>
        /// Cloud metadata is set before the channel is created because the auth interceptor reads
        /// CloudMetadata on every call; no supervisor proxy is used here.
        /// </summary>
        internal Connection(string connectionNodeName, string endpoint, CloudConnectionData cloudConnectionData)
        {
            NodeName = connectionNodeName;

            SetCloudConnectionData(cloudConnectionData);

            Log.Debug($"Creating cloud connection to {NodeName} whith authority:{cloudConnectionData.CloudAuthority}, connKey:{cloudConnectionData.CloudConnKey}");
            createGrpcChannel(endpoint, cloudConnectionData.CloudCredential.AuthenticationRealm, cloudConnectionData.CloudCredential.Certificate, true);
        }

        /// <summary>
        /// Direct connection: calls carry AuthToken once it is set, plus the node name header when
        /// a supervisor proxy is used.
        /// </summary>
        internal Connection(string connectionNodeName, string endpoint, string realm, string certificate, bool isSupervisorProxyUsed)
        {
            NodeName = connectionNodeName;
            IsSupervisorProxyUsed = isSupervisorProxyUsed;

            createGrpcChannel(endpoint, realm, certificate, false, isSupervisorProxyUsed);
        }

        private void createGrpcChannel(string endpoint, string realm, string certificate, bool isCloudConnection = false, bool isSupervisorProxyUsed = false)
        {
            Endpoint = endpoint;
            AuthenticationRealm = realm;
            Certificate = certificate;

            // The culture is taken from the thread that creates the connection and is not
            // refreshed afterwards.
            AcceptLanguage = new Grpc.Core.Metadata.Entry(ENTRY_KEY_ACCEPT_LANGUAGE, Thread.CurrentThread.CurrentUICulture.ToString());

            // With no certificate, the default SslCredentials are used instead of a pinned
            // certificate.
            var sslCredential = certificate != null ? new SslCredentials(certificate) : new SslCredentials();

            // Runs for every call. Cloud calls get all CloudMetadata entries, while other calls
            // get AuthToken only once it exists. The proxy node header and accept-language are
            // added after those. The returned task holds the call until it completes.
            var authCallCredentials = new AsyncAuthInterceptor((authUri, metadata) =>
            {
                if (isCloudConnection)
                {
                    CloudMetadata.ForEach(o => metadata.Add(o));
                }
                else if (AuthToken != null)
                {
                    metadata.Add(AuthToken);
                }

                if (isSupervisorProxyUsed)
                {
                    metadata.Add(new Metadata.Entry(ENTRY_KEY_SUPERVISOR_PROXY, NodeName));
                }

                metadata.Add(AcceptLanguage);
                //не ждем появления токена для RenewSession
                return authUri.MethodName.In(RENEW_SESSION_METHOD_NAME, AUTH_METHOD_NAME, RENEW_SESSION2_METHOD_NAME) ? Grpc.Core.Utils.TaskUtils.CompletedTask : (RenewSessionTask ?? Grpc.Core.Utils.TaskUtils.CompletedTask);
            });

            // CancellationToken reads _cancellation, which the field initializer has already
            // created, so the interceptor and later calls share one cancellation source.
            _cleanup.Add(_channelErrorInterceptor = new ChannelErrorInterceptor(CancellationToken));
            _cleanup.Add(_cancellation);
            if (isCloudConnection)
            {
                _cleanup.Add(Observable.Interval(TimeSpan.FromSeconds(CHECK_ISSUE_INTERVAL_SECONDS)).Subscribe(_ => checkCloudIssues()));
                // Sample passes at most one event per window, and Concat runs the async checks one
                // after another, so checks never overlap.
                _cleanup.Add(_channelErrorInterceptor.ChannelCorrupted.Sample(TimeSpan.FromMilliseconds(CLOUD_CHANNEL_CORRUPTED_TIMEOUT_MS))
                    .Select(_ => Observable.FromAsync(onCloudChannelCorruptedAsync)).Concat().Subscribe());
                _cleanup.Add(_channelErrorInterceptor.StreamRemoved.Sample(TimeSpan.FromMilliseconds(CLOUD_CHANNEL_CORRUPTED_TIMEOUT_MS))
                    .Select(_ => Observable.FromAsync(onCloudStreamRemovedAsync)).Concat().Subscribe());
            }
            else if (IsSupervisorProxyUsed)
            {
                // The supervisor-proxy path samples stream removals at one second and confirms
                // each one with a ping before failing.
                _cleanup.Add(_channelErrorInterceptor.StreamRemoved.Sample(TimeSpan.FromSeconds(1))
                    .Select(_ => Observable.FromAsync(() => processSupervisorProxyStreamRemovedAsync())).Concat().Subscribe());
            }

            // Attaching the interceptor as call credentials makes metadata get added per call on
            // top of channel TLS.
            ChannelCredentials sslCapeCredentials = ChannelCredentials.Create(sslCredential, CallCredentials.FromInterceptor(authCallCredentials));

            // The endpoint must split into exactly two parts, for example "host:443"; a missing
            // port, or extra colons as in an IPv6 literal, throws here.
            string[] endpointParts = endpoint.Split(':');
            if (endpointParts.Length != 2)
            {
                throw new ApplicationException($"Can't parse endpoint in format ip:port {endpoint}");
            }

            string host = endpointParts[0];
            string port = endpointParts[1];

            // Defaults to true. Only a direct connection without a proxy to a host that
            // AddressParser reports as non-public can override it, through NGP_NEED_TRAVERSE_NAT.
            // A value such as "false" gives false, while a missing or unparsable value keeps true.
            NeedTraverseNAT = true;
            if (!isCloudConnection && !isSupervisorProxyUsed && 
                !AddressParser.IsAddressPublic(host) && 
                bool.TryParse(Environment.GetEnvironmentVariable("NGP_NEED_TRAVERSE_NAT"), out var needTraverseNAT))
            {
                NeedTraverseNAT = needTraverseNAT;
            }

            Log.Debug($"Creating grpc channel whith host:{host}, port:{port}, realm:{realm}, NeedTraverseNAT:{NeedTraverseNAT}");
            // The target name override makes TLS verify the server name against the realm rather
            // than the host; int.Parse throws on a non-numeric port.
            _channel = new Channel(host, int.Parse(port), sslCapeCredentials, new[] { new ChannelOption("grpc.ssl_target_name_override", realm) });
        }

        /// <summary>
        /// Because the interceptor reads CloudMetadata per call, calls made after this runs carry
        /// the new authority, connection key and access token.
        /// </summary>
        public void SetCloudConnectionData(CloudConnectionData cloudConnectionData)
        {
            _cloudConnectionData = cloudConnectionData;

            CloudMetadata = new Grpc.Core.Metadata
                            {
                                new Metadata.Entry(ENTRY_KEY_AUTHORITY, cloudConnectionData.CloudAuthority), 
                                new Metadata.Entry(ENTRY_KEY_CONNKEY, cloudConnectionData.CloudConnKey), 
                                new Metadata.Entry(ENTRY_KEY_AUTH, cloudConnectionData.CloudCredential.AccessToken), 
                                new Metadata.Entry(ENTRY_KEY_NBL, "true")
                            };

            // The expiry comes from the parsed access token; when parsing fails, DateTime.MaxValue
            // marks the token as never expiring.
            TokenExpiresAt = CloudConnectionHelper.TryParseTokenInfo(_cloudConnectionData.CloudCredential.AccessToken, out var tokenInfo) ? tokenInfo.ExpAt : DateTime.MaxValue;
        }

        /// <summary>
        /// Any failure, including the deadline passing, is rethrown as ConnectionFailedException
        /// carrying only the original message.
        /// </summary>
        internal async Task ConnectAsync(int deadlineSeconds)
        {
            try
            {
                await _channel.ConnectAsync(DeadlineService.Deadline(deadlineSeconds)).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                throw new ConnectionFailedException(ex.Message);
            }
        }

        public IObservable<Unit> ConnectionFailed => _connectionFailed;

        private async Task onCloudChannelCorruptedAsync()
        {
            // onCloudConnectionFailed clears CloudConnKey, so after a failure further events are
            // ignored until SetCloudConnectionData supplies a new key.
            if (!IsCloudConnection || _cloudConnectionData.CloudConnKey.IsNullOrEmpty())
            {
                return;
            }

            Log.Trace($"[{NodeName}] Channel corrupted");
            await checkCloudConnectionAsync().ConfigureAwait(false);
        }

        private async Task onCloudStreamRemovedAsync()
        {
            if (!IsCloudConnection || _cloudConnectionData.CloudConnKey.IsNullOrEmpty())
            {
                return;
            }

            Log.Trace($"[{NodeName}] Stream removed");
            await checkCloudConnectionAsync().ConfigureAwait(false);
        }

        private async Task checkCloudConnectionAsync()
        {
            Log.Trace($"[{NodeName}] Channel corrupted");
            // Every check counts as one issue toward the per-minute thresholds, whatever its
            // outcome.
            Interlocked.Increment(ref _cloudIssueCount);

            try
            {
                // An online result ends the check; an offline result raises a cloud failure. An
                // exception from the helper is only logged and does not count as a failure.
                bool isConnectionOnline = await ServiceLocator.GetInstance<CloudConnectionHelper>().IsConnectionOnlineAsync(Endpoint, _cloudConnectionData).ConfigureAwait(false);
                Log.Trace($"[{NodeName}] connection status isOnline:{isConnectionOnline} for the cloud connection endpoint:{Endpoint}, domainId:{_cloudConnectionData.DomainId}, connKey:{_cloudConnectionData.CloudConnKey}");
                if (isConnectionOnline)
                {
                    return;
                }

                onCloudConnectionFailed();
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"[{NodeName}] Failed check connection status for the cloud connection");
            }
        }

        private async Task processSupervisorProxyStreamRemovedAsync()
        {
            try
            {
                // A successful ping means the stream recovered. Only an Unknown RpcException whose
                // message contains "Stream removed" raises a failure; other RpcExceptions are
                // ignored.
                await sendDomainRequestAsync().ConfigureAwait(false);
            }
            catch (RpcException e)
            {
                if (e.StatusCode == StatusCode.Unknown && e.Message.Contains("Stream removed"))
                {
                    onConnectionFailed();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "[ConnectionManager] Check supervisor proxy connection failed");
            }
        }

        /// <summary>
        /// Checks the number of connection errors per minute
        /// </summary>
        private void checkCloudIssues()
        {
            try
            {
                // The average is updated before the thresholds are checked, but the thresholds
                // compare the raw count of this interval.
                _cloudAverageIssueCount = (_cloudAverageIssueCount + _cloudIssueCount) / 2;

                // For example, 25 issues set UnstableConnection and fail the connection, 15 only
                // log and leave UnstableConnection unchanged, and 10 or fewer clear it.
                if (_cloudIssueCount > BAD_CONNECTION_THRESHOLD)
                {
                    UnstableConnection = true;
                    onCloudConnectionFailed();
                }
                else if (_cloudIssueCount > STABLE_CONNECTION_THRESHOLD)
                {
                    Log.Trace($"[{NodeName}] Unstable cloud connection. Number of errors per minute - {_cloudIssueCount}");
                }
                else
                {
                    UnstableConnection = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"[{NodeName}] Failed process connection issues");
            }
            finally
            {
                // Resetting in finally starts the next interval from zero even when processing
                // throws.
                Interlocked.Exchange(ref _cloudIssueCount, 0);
            }
        }

        private void onCloudConnectionFailed()
        {
            // Clearing the key makes the corrupted and stream-removed handlers return early from
            // now on.
            _cloudConnectionData.CloudConnKey = null;
            onConnectionFailed();
        }

        private void onConnectionFailed()
        {
            Log.Error($"[{NodeName}] Channel connection failure.");
            _connectionFailed.OnNext(Unit.Default);
        }

        public event EventHandler ConnectionReady;
        public event EventHandler ConnectionIdle;

        /// <summary>
        /// As an async void method, any exception is caught and traced, which ends the loop.
        /// Connecting and Ready raise ConnectionReady and wait for a change, while Idle and
        /// TransientFailure raise ConnectionIdle and wait for recovery. Shutdown or disposal exits.
        /// </summary>
        public async void StartWatchDog()
        {
            try
            {
                while (!_cancellation.IsDisposed && _channel.State != ChannelState.Shutdown)
                {
                    ChannelState lastChannelState = _channelState;
                    _channelState = _channel.State;
                    var msg = $"[{NodeName}] Channel state is changed to: {lastChannelState} -> {_channelState}";

                    switch (_channelState)
                    {
                        case ChannelState.Connecting:
                        case ChannelState.Ready:
                            Log.Info(msg);
                            CallHelper.Call(this, ConnectionReady);
                            await waitChannelStateChanged(_channelState).ConfigureAwait(false);
                            break;
                        case ChannelState.Idle:
                        case ChannelState.TransientFailure:
                            Log.Warn(msg);
                            CallHelper.Call(this, ConnectionIdle);
                            await checkConnectionAlive().ConfigureAwait(false);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Trace(ex, "");
            }
        }

        private async Task waitChannelStateChanged(ChannelState lastChannelState)
        {
            // Waits in slices of the ping timeout; each slice that ends without a state change
            // sends an unawaited ping on direct connections. For example, a direct channel staying
            // Ready for 12 seconds gets pings at about 5 and 10 seconds.
            while (!_cancellation.IsDisposed && !await _channel.TryWaitForStateChangedAsync(
                lastChannelState, DeadlineService.Deadline(getPingTimeout())).ConfigureAwait(false))
            {
                if (!IsCloudConnection)
                {
                    pingServerAsync();
                }
            }
        }

        private int getPingTimeout()
        {
            if (!IsCloudConnection)
            {
                return DEFAULT_PING_TIMEOUT_SECONDS;
            }
            return CLOUD_PING_TIMEOUT_SECONDS;
        }

        private async Task checkConnectionAlive()
        {
            try
            {
                // The inner loop waits until the channel reaches Ready or Shutdown, pinging
                // whenever it lands in Idle or TransientFailure. The whole wait is bounded by five
                // seconds.
                await WithTimeout(Task.Run(async () =>
                {
                    ChannelState state = _channel.State;
                    while (state != ChannelState.Ready &&
                           state != ChannelState.Shutdown &&
                           !_cancellation.IsDisposed)
                    {
                        await _channel.TryWaitForStateChangedAsync(state, DeadlineService.DEFAULT_DEADLINE).ConfigureAwait(false);
                        state = _channel.State;
                        if (state == ChannelState.Idle || state == ChannelState.TransientFailure)
                        {
                            pingServerAsync();
                        }
                    }

                    return Unit.Default;
                }, _cancellation.Token), DEFAULT_PING_TIMEOUT_SECONDS, _cancellation.Token).ConfigureAwait(false);
            }
            catch (TimeoutException)
            {
                Log.Error($"[{NodeName}] Connection timed out!");
                onConnectionFailed();
                throw;
            }
        }

        /// <summary>
        /// Errors are logged here because callers start this ping without awaiting it.
        /// </summary>
        private async Task pingServerAsync()
        {
            try
            {
                await sendDomainRequestAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Log.Error(e, "[ConnectionManager] Ping server error");
            }
        }

        private async Task sendDomainRequestAsync()
        {
            // After Dispose, no call is made on the shutting-down channel.
            if (_cancellation.IsDisposed)
            {
                return;
            }

            // The client uses the intercepted invoker, so the ping carries the same metadata and
            // error handling as regular calls.
            var domainServiceClient = new DomainService.DomainServiceClient(CallInvoker);

            var getVersionRequest = new GetVersionRequest();

            var deadline = DeadlineService.Deadline(getPingTimeout());
            // GetVersion serves only as a round trip and its response is discarded; the ping
            // deadline and the cancellation token bound it.
            await domainServiceClient.GetVersionAsync(getVersionRequest, ChannelErrorInterceptor.GetIgnoreUnavaliableExceptionProcessingHeader(), deadline, _cancellation.Token).ResponseAsync.ConfigureAwait(false);
        }

        public void Dispose()
        {
            // Disposing _cleanup stops the interceptor, timers and subscriptions and cancels the
            // token, which ends the watchdog loops before the token stream completes.
            _cleanup.Dispose();
            _authTokenChanged.OnCompleted();

            if (_channel != null && _channel.State != ChannelState.Shutdown)
            {
                // The channel is shut down synchronously unless it is already in Shutdown.
                CallHelper.RunSynchronously(() => _channel.ShutdownAsync());
            }
        }

        /// <summary>
        /// Races the task against a delay. Once cancellation is requested, it returns default even
        /// if the task finished. When the delay wins, it attaches exception logging to the
        /// abandoned task and throws TimeoutException. Otherwise it awaits the task so its result
        /// or exception propagates. For example, a 5-second limit on a task taking 8 seconds throws
        /// at 5 seconds.
        /// </summary>
        public static async Task<T> WithTimeout<T>(Task<T> task, int timeoutSeconds, CancellationToken cancellationToken = default)
        {
            var delayTask = Task.Delay(timeoutSeconds * 1000, cancellationToken);
            var completedTask = await Task.WhenAny(task, delayTask).ConfigureAwait(false);

            if (cancellationToken.IsCancellationRequested)
            {
                return default;
            }

            if (completedTask == delayTask)
            {
                task.AddTaskExceptionLogging();
                throw new TimeoutException();
            }

            return await task.ConfigureAwait(false);
        }

        /// <summary>
        /// Same race without cancellation: a timeout throws TimeoutException, and otherwise the
        /// task is awaited so its exception surfaces.
        /// </summary>
        public static async Task WithTimeout(Task task, int timeoutSeconds)
        {
            var delayTask = Task.Delay(timeoutSeconds * 1000);
            var completedTask = await Task.WhenAny(task, delayTask);

            if (completedTask == delayTask)
            {
                task.AddTaskExceptionLogging();
                throw new TimeoutException();
            }

            await task;
        }
    }
}
