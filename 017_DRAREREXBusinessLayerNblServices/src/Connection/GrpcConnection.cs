/*
 * Wraps a gRPC channel to one node and tracks that channel's health. createGrpcChannel builds a
 * GrpcInvoker whose per-call credential hook attaches either cloud metadata or AuthToken, adds the
 * supervisor-proxy header, and holds ordinary calls until RenewSessionTask finishes. GrpcState
 * republishes the invoker's General channel states. On cloud connections, interceptor events start
 * online checks, and a one-minute timer turns the count of those checks into a Failure state.
 * Every subscription, the interceptor and the cancellation source go into _cleanup, so a single
 * Dispose or DisposeAsync tears them down.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using ILogger = DRAREREX.Framework.BaseUtils.Logging.ILogger;
using Metadata = Grpc.Core.Metadata;

namespace DRAREREX.BusinessLayer.NblServices.Connection
{
	public class GrpcConnection : IGrpcConnection, IDisposable
	{
		private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<GrpcConnection>();

		/// <summary>
		/// Used as the one-second Sample window for interceptor events, and also as the
		/// seconds-to-milliseconds multiplier in getPingTimeoutMs.
		/// </summary>
		private const int CLOUD_CHANNEL_CORRUPTED_TIMEOUT_MS = 1000;
		
		private const int DEFAULT_PING_TIMEOUT_SECONDS = 10;
		private const int CLOUD_PING_TIMEOUT_SECONDS = 20;
		private const int DEBUG_PING_TIMEOUT_SECONDS = 120;

		/// <summary>
		/// Issue counts are gathered over each CHECK_ISSUE_INTERVAL_SECONDS window. A count above
		/// 20 marks the connection unstable and failed, 11 to 20 is only logged, and 10 or fewer
		/// clears UnstableConnection.
		/// </summary>
		private const int CHECK_ISSUE_INTERVAL_SECONDS = 60;
		private const int BAD_CONNECTION_THRESHOLD = 20;
		private const int STABLE_CONNECTION_THRESHOLD = 10;

		/// <summary>
		/// Passed as grpc.max_receive_message_length; gRPC treats -1 as no limit.
		/// </summary>
		private const int NGP_GRPC_MAX_RECEIVE_MESSAGE_LENGTH = -1;
		public const string ENTRY_KEY_AUTH = "X-Cloud-Auth";
		public const string ENTRY_KEY_SUPERVISOR_PROXY = "ngp-node";

		private const string ENTRY_KEY_AUTHORITY = "X-Cloud-Authority";
		private const string ENTRY_KEY_CONNKEY = "X-Cloud-Connkey";
		private const string ENTRY_KEY_NBL = "X-Cloud-Nbl";
		private const string ENTRY_KEY_ACCEPT_LANGUAGE = "accept-language";

		/// <summary>
		/// Calls to these methods skip the wait on RenewSessionTask, so a renewal never waits on
		/// itself.
		/// </summary>
		private const string RENEW_SESSION_METHOD_NAME = "RenewSession";
		private const string RENEW_SESSION2_METHOD_NAME = "RenewSession2";
		private const string AUTH_METHOD_NAME = "AuthenticateEx";

        private readonly CancellationDisposable _cancellation = new CancellationDisposable();
		/// <summary>
		/// The replay buffer of one hands the latest token-present flag to late subscribers.
		/// </summary>
		private readonly ISubject<bool> _authTokenChanged = new ReplaySubject<bool>(1);
		/// <summary>
		/// Fed both by the invoker's General channel states and by Failure values raised here
		/// directly.
		/// </summary>
		private readonly Subject<GrpcChannelState> _grpcState = new Subject<GrpcChannelState>();

		private GrpcChannelInterceptor _interceptor;
		private GrpcInvoker _grpcInvoker;
		private Metadata.Entry _authToken;
		private CloudConnectionData _cloudConnectionData;

		/// <summary>
		/// Raw count of cloud checks in the current minute; it is incremented with Interlocked and
		/// reset after each checkCloudIssues run.
		/// </summary>
		private int _cloudIssueCount;
		/// <summary>
		/// Running halving average. For example, an average of 10 and a minute with 30 issues give
		/// (10 + 30) / 2 = 20.
		/// </summary>
		private int _cloudAverageIssueCount;
		
		/// <summary>
		/// Each subscriber sees a value only when it differs from the previous one, so repeated
		/// Failure pushes collapse into one.
		/// </summary>
		public IObservable<GrpcChannelState> GrpcState =>
			_grpcState.DistinctUntilChanged();

		public Metadata CloudMetadata { get; set; }

		public Metadata.Entry AuthToken
		{
			get => _authToken;
			set
			{
				// The comparison is by reference, so assigning a new entry with equal content
				// still notifies subscribers.
				if (!ReferenceEquals(_authToken, value))
				{
					_authToken = value;
					_authTokenChanged.OnNext(_authToken != null);
				}
			}
		}

		/// <summary>
		/// Время истечения срока содержимого токена
		/// </summary>
		public DateTime TokenExpiresAt { get; set; }

		/// <summary>
		/// The StartWith value is read when this property is read, not when it is subscribed.
		/// </summary>
		public IObservable<Unit> Authenticated => _authTokenChanged
			.StartWith(_authToken != null)
			.Where(b => b)
			.Select(_ => Unit.Default);

		/// <summary>
		/// _interceptor is assigned in createGrpcChannel, which both constructors call.
		/// </summary>
		public IObservable<Unit> TokenInvalidated => _interceptor.TokenInvalidated;

		public string Endpoint { get; private set; }
		public string AuthenticationRealm { get; private set; }
		public string Certificate { get; private set; }
		public bool NeedTraverseNAT { get; private set; }
		/// <summary>
		/// CloudMetadata is set only by SetCloudConnectionData, which always adds the NBL entry, so
		/// connections built with cloud data report true here.
		/// </summary>
		public bool IsCloudConnection => !CloudMetadata.IsNullOrEmpty();
		public bool IsSupervisorProxyUsed { get; }
		public CancellationToken CancellationToken => _cancellation.Token;
		public string NodeName { get; }
		public Task<bool> RenewSessionTask { get; set; }
		public bool UnstableConnection { get; private set; }
		public int CloudIssueCount => _cloudAverageIssueCount;

		private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        /// <summary>
        /// SetCloudConnectionData runs before createGrpcChannel so that IsCloudConnection is
        /// already true when the ping timeout is chosen there.
        /// </summary>
        internal GrpcConnection(
            string connectionNodeName,
            string endpoint,
			CloudConnectionData cloudConnectionData,
			string pinnedCertificate
        )
		{
			NodeName = connectionNodeName;
			SetCloudConnectionData(cloudConnectionData);

			Log.Debug($"Creating cloud connection to {NodeName} with authority:{cloudConnectionData.CloudAuthority}, connKey:{cloudConnectionData.CloudConnKey}");
			// The realm is the lower-cased host part of the endpoint, so "Host:443" gives "host".
			var realm = endpoint.Split(separator: ':')[0].ToLower(); 
			createGrpcChannel(endpoint, realm, pinnedCertificate, true);
		}

		internal GrpcConnection(
			string connectionNodeName,
			string endpoint,
			string realm,
			string certificate,
			bool isSupervisorProxyUsed
		)
		{
			NodeName = connectionNodeName;
			IsSupervisorProxyUsed = isSupervisorProxyUsed;
			createGrpcChannel(endpoint, realm, certificate, false, isSupervisorProxyUsed);
		}

		private void createGrpcChannel(
			string endpoint,
			string realm,
			string certificate,
			bool isCloudConnection = false,
			bool isSupervisorProxyUsed = false)
		{
			Endpoint = endpoint;
			AuthenticationRealm = realm;
			Certificate = certificate;
			// An empty certificate falls back to SslCredentials with default root certificates
			// instead of a pinned one.
			var sslCredentials = !certificate.IsNullOrEmpty()
				? new SslCredentials(certificate)
				: new SslCredentials();
			// Runs before every call on the channel. Cloud metadata takes precedence, and
			// AuthToken is attached only on non-cloud connections.
			var asyncAuthInterceptor = new AsyncAuthInterceptor(
				async (authUri, metadata) =>
				{
					if (IsCloudConnection)
					{
						await DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<CloudConnectionHelper>()
							.PopulateMetadataAsync(NodeName, Endpoint, _cloudConnectionData, metadata).ConfigureAwait(false);
					}
					else if (AuthToken != null)
					{
						metadata.Add(AuthToken);
					}

					if (isSupervisorProxyUsed)
					{
						metadata.Add(new Metadata.Entry(ENTRY_KEY_SUPERVISOR_PROXY, NodeName));
					}

					// Calls other than the authentication and renewal ones wait for a pending renewal.
					if (!authUri.MethodName.In(RENEW_SESSION_METHOD_NAME, AUTH_METHOD_NAME, RENEW_SESSION2_METHOD_NAME) && RenewSessionTask != null)
					{
						await RenewSessionTask.ConfigureAwait(false);
					}
				});

			AcceptLanguage = new Metadata.Entry(ENTRY_KEY_ACCEPT_LANGUAGE, CultureInfo.DefaultThreadCurrentUICulture.ToString());
			_cleanup.Add(_interceptor = new GrpcChannelInterceptor(CancellationToken, AcceptLanguage.Value));
			_cleanup.Add(_cancellation);

			if (isCloudConnection)
			{
				// Every minute the issue counter is evaluated and reset.
				_cleanup.Add(Observable.Interval(TimeSpan.FromSeconds(CHECK_ISSUE_INTERVAL_SECONDS))
					.Subscribe(_ => checkCloudIssues()));
				// Sample lets through at most one event per second, and Concat runs each async
				// check only after the previous one has finished, so checks never overlap.
				_cleanup.Add(_interceptor.ChannelCorrupted
					.Sample(TimeSpan.FromMilliseconds(CLOUD_CHANNEL_CORRUPTED_TIMEOUT_MS))
					.Select(_ => Observable.FromAsync(onCloudChannelCorruptedAsync)).Concat()
					.Subscribe());
				_cleanup.Add(_interceptor.StreamRemoved
					.Sample(TimeSpan.FromMilliseconds(CLOUD_CHANNEL_CORRUPTED_TIMEOUT_MS))
					.Select(_ => Observable.FromAsync(onCloudStreamRemovedAsync)).Concat()
					.Subscribe());
			}
			else if (IsSupervisorProxyUsed)
			{
				// Over a supervisor proxy, a removed stream triggers a health check rather than
				// the cloud online check.
				_cleanup.Add(_interceptor.StreamRemoved
					.Sample(TimeSpan.FromSeconds(1))
					.Select(_ => Observable.FromAsync(processSupervisorProxyStreamRemovedAsync))
					.Concat()
					.Subscribe());
			}
			
			var channelCredentials = ChannelCredentials.Create(sslCredentials,
				CallCredentials.FromInterceptor(asyncAuthInterceptor));
			
			// The endpoint must contain exactly one colon; anything else throws before the channel
			// is created.
			var endpointParts = endpoint.Split(separator: ':');
			if(endpointParts.Length != 2)
			{
				throw new ApplicationException("Can't parse endpoint in format ip:port " + endpoint);
			}

			var host = endpointParts[0];
			var port = endpointParts[1];
			// Stays true unless this is a direct, non-proxy connection to a non-public host and
			// NGP_NEED_TRAVERSE_NAT parses as a bool.
			NeedTraverseNAT = true;
			
			if (!isCloudConnection && !isSupervisorProxyUsed && !ConnectionManager.IsAddressPublic(host) && 
			    bool.TryParse(Environment.GetEnvironmentVariable("NGP_NEED_TRAVERSE_NAT"), out var needTraverseNAT))
			{
				NeedTraverseNAT = needTraverseNAT;
			}

			Log.Debug(string.Format("Creating grpc channel with host:{0}, port:{1}, realm:{2}, NeedTraverseNAT:{3}",
				host, port, realm, NeedTraverseNAT));
			var options = new List<ChannelOption>
			{
				new ChannelOption(
					"grpc.max_receive_message_length",
					NGP_GRPC_MAX_RECEIVE_MESSAGE_LENGTH
				)
			};

			if (!realm.IsNullOrEmpty())
			{
				// The TLS certificate is checked against the realm name instead of the host in the
				// endpoint.
				options.Add(new ChannelOption("grpc.ssl_target_name_override", realm));
			}

			// Sets the process-wide gRPC logger again each time a channel is created.
			GrpcEnvironment.SetLogger(new GrpcLoggerAdapter());
			
			// Gives 20 × 1000 = 20000 ms for cloud connections and 10 × 1000 = 10000 ms otherwise.
			var pingTimeoutMs = getPingTimeoutMs();
			_grpcInvoker = new GrpcInvoker
			(
				NodeName,
				host + ":" + port,
				channelCredentials, options,
				_interceptor,
				pingTimeoutMs
			);
			// Only General channel states reach GrpcState; states of other channel types are
			// dropped.
			_cleanup.Add(_grpcInvoker.GrpcState.Where(item => item.Item1 == GrpcChannelType.General).Subscribe(item =>
				setGrpcState(item.Item2)));
			_cleanup.Add(_grpcState);
		}

		public IGrpcInvoker Invoker => _grpcInvoker;

		/// <summary>
		/// Invoker of one connected channel of the pool, for clients made on a CallInvoker.
		/// </summary>
		public CallInvoker CallInvoker => _grpcInvoker.CallInvoker;

		public Metadata.Entry AcceptLanguage { get; private set; }

		public IObservable<Unit> ConnectionFailed => GrpcState.Where(state => state == GrpcChannelState.Failure).Select(_ => Unit.Default);

		public event EventHandler ConnectionReady;
		public event EventHandler ConnectionIdle;

		/// <summary>
		/// Raises ConnectionReady when the general channel connects and ConnectionIdle when it
		/// drops, until the connection is disposed.
		/// </summary>
		public void StartWatchDog()
		{
			// Each call adds one more subscription, so calling this twice raises each event twice.
			_cleanup.Add(GrpcState.Subscribe(state =>
			{
				if (state == GrpcChannelState.Connected)
				{
					CallHelper.Call(this, ConnectionReady);
				}
				else if (state == GrpcChannelState.Disconnected)
				{
					CallHelper.Call(this, ConnectionIdle);
				}
			}));
		}
		
		/// <summary>
		/// Rebuilds CloudMetadata from scratch. TokenExpiresAt stays DateTime.MaxValue when there
		/// is no access token or the token cannot be parsed.
		/// </summary>
		public void SetCloudConnectionData(CloudConnectionData cloudConnectionData)
		{
			_cloudConnectionData = cloudConnectionData;
			
			CloudMetadata = new Metadata {{ENTRY_KEY_NBL, "true"}};

			if (cloudConnectionData.CloudAuthority != null)
			{
				CloudMetadata.Add(new Metadata.Entry(ENTRY_KEY_AUTHORITY, cloudConnectionData.CloudAuthority));
			}

			if (cloudConnectionData.CloudConnKey != null)
			{
				CloudMetadata.Add(new Metadata.Entry(ENTRY_KEY_CONNKEY, cloudConnectionData.CloudConnKey));
			}

			TokenExpiresAt = DateTime.MaxValue;
			if (cloudConnectionData.CloudCredential?.AccessToken != null)
			{
				CloudMetadata.Add(new Metadata.Entry(ENTRY_KEY_AUTH, cloudConnectionData.CloudCredential.AccessToken));
				if (CloudConnectionHelper.TryParseTokenInfo(cloudConnectionData.CloudCredential.AccessToken, out var tokenInfo))
				{
					TokenExpiresAt = tokenInfo.ExpAtUtc;
				}
			}
		}

		private async Task onCloudChannelCorruptedAsync()
		{
			// onCloudConnectionFailed clears CloudConnKey, so after a failure these handlers stay
			// idle until new connection data is set.
			if (!IsCloudConnection || _cloudConnectionData.CloudConnKey.IsNullOrEmpty())
			{
				return;
			}

			Log.Trace($"({NodeName}) Channel corrupted");
			await checkCloudConnectionAsync().ConfigureAwait(false);
		}

		private async Task onCloudStreamRemovedAsync()
		{
			if (!IsCloudConnection || _cloudConnectionData.CloudConnKey.IsNullOrEmpty())
			{
				return;
			}

			Log.Trace($"({NodeName}) Stream removed");
			await checkCloudConnectionAsync().ConfigureAwait(false);
		}

		private async Task checkCloudConnectionAsync()
		{
			// Counted before the check, so every attempt adds to the issue total, including ones
			// that throw.
			Interlocked.Increment(ref _cloudIssueCount);
			try
			{
				var isOnline = await DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<CloudConnectionHelper>()
					.IsConnectionOnlineAsync(Endpoint, _cloudConnectionData).ConfigureAwait(false);
				// An exception from the online check is only logged and does not raise Failure.
				Log.Trace($"({NodeName}) connection status isOnline:{isOnline} for the cloud connection endpoint:{Endpoint}, domainId:{_cloudConnectionData.DomainId}, connKey:{_cloudConnectionData.CloudConnKey}");
				if (isOnline)
				{
					return;
				}
				onCloudConnectionFailed();
			}
			catch (Exception e)
			{
				Log.Error(e, $"({NodeName}) Failed check connection status for the cloud connection");
			}
		}

		private async Task processSupervisorProxyStreamRemovedAsync()
		{
			try
			{
				await _grpcInvoker.HealthCheckAsync(GrpcChannelType.General, _cancellation.Token).ConfigureAwait(false);
			}
			catch (RpcException e)
			{
				// Only an Unknown status whose message contains "Stream removed" raises Failure;
				// other RpcExceptions are ignored.
				if (e.StatusCode == StatusCode.Unknown && e.Message.Contains("Stream removed"))
				{
					onConnectionFailed();
				}
			}
			catch (Exception e)
			{
				Log.Error(e, $"Check supervisor proxy connection failed");
			}
		}

		private void checkCloudIssues()
		{
			try
			{
				// The average is updated before the thresholds are checked, but the thresholds use
				// the raw count. For example, 25 issues give UnstableConnection = true and a
				// Failure.
				_cloudAverageIssueCount = (_cloudAverageIssueCount + _cloudIssueCount) / 2;
				
				if (_cloudIssueCount > BAD_CONNECTION_THRESHOLD)
				{
					UnstableConnection = true;
					onCloudConnectionFailed();
				}
				else if (_cloudIssueCount > STABLE_CONNECTION_THRESHOLD)
				{
					Log.Trace($"({NodeName}) Unstable cloud connection. Number of errors per minute - {_cloudIssueCount}");
				}
				else
				{
					UnstableConnection = false;
				}
			}
			catch (Exception e)
			{
				Log.Error(e, $"({NodeName}) Failed process connection issues");
			}
			finally
			{
				// The reset runs even when handling throws, so each minute starts again from zero.
				Interlocked.Exchange(ref _cloudIssueCount, 0);
			}
		}

		private void onCloudConnectionFailed()
		{
			// Предполагаем, что проблемы с ключом соединения.
			// Перезаписываем ключ, чтобы в следующий раз сразу его обновить.
			_cloudConnectionData.CloudConnKey = null;

			// Only the key is cleared here; the remaining connection data is kept for later use.
			onConnectionFailed();
		}

		private void onConnectionFailed()
		{
			// Bypasses setGrpcState, so failures raised here are not logged as a connection
			// failure.
			_grpcState.OnNext(GrpcChannelState.Failure);
		}

		private void setGrpcState(GrpcChannelState value)
		{
			if (value == GrpcChannelState.Failure)
			{
				Log.Error($"({NodeName}) Connection failure.");
			}
			else
			{
				Log.Debug($"({NodeName}) Changed grpc state={value}.");
			}
			
			_grpcState.OnNext(value);
		}
		
		private int getPingTimeoutMs()
		{
			return (IsCloudConnection ? CLOUD_PING_TIMEOUT_SECONDS : DEFAULT_PING_TIMEOUT_SECONDS) * CLOUD_CHANNEL_CORRUPTED_TIMEOUT_MS;
		}

		public void Dispose()
		{
			// _cleanup doubles as the disposed flag, so a second call returns at once.
			if (_cleanup.IsDisposed)
			{
				return;
			}

			_cleanup.Dispose();
			_authTokenChanged.OnCompleted();
			// Blocks until the invoker has finished disposing.
			CallHelper.RunSynchronously(async () =>
			{
				try
				{
					await _grpcInvoker.DisposeAsync().ConfigureAwait(false);
					_grpcInvoker = null;
				}
				catch (Exception e)
				{
					Log.Error(e, $"({NodeName}) IGrpcChannelManager DisposeAsync error.");
				}
			});
		}

		public async Task DisposeAsync()
		{
			if (_cleanup.IsDisposed)
			{
				return;
			}

			// Disposes the subscriptions, interceptor, cancellation source and _grpcState before
			// the invoker shuts down.
			_cleanup.Dispose();
			_authTokenChanged.OnCompleted();
			try
			{
				await _grpcInvoker.DisposeAsync().ConfigureAwait(false);
				_grpcInvoker = null;
			}
			catch (Exception e)
			{
				Log.Error(e, $"({NodeName}) IGrpcChannelManager DisposeAsync error.");
			}

			Log.Debug($"({NodeName}) Connection shut down.");
		}

		/// <summary>
		/// The task's result, or TimeoutException when it takes longer than timeoutSeconds. Once
		/// cancelled, returns default instead of throwing, even when the task already completed.
		/// </summary>
		public static async Task<T> WithTimeout<T>(Task<T> task, int timeoutSeconds, CancellationToken cancellationToken = default)
		{
			// timeoutSeconds is turned into milliseconds, and the token cancels the delay, so
			// cancellation also ends the WhenAny wait.
			var delayTask = Task.Delay(timeoutSeconds * 1000, cancellationToken);
			var completedTask = await Task.WhenAny(task, delayTask).ConfigureAwait(false);

			if (cancellationToken.IsCancellationRequested)
			{
				return default;
			}

			if (completedTask == delayTask)
			{
				// The timed-out task keeps running; any fault it ends with later is logged rather
				// than left unobserved.
				CallHelper.AddTaskExceptionLogging(task);
				throw new TimeoutException();
			}

			return await task.ConfigureAwait(false);
		}
	}
}
