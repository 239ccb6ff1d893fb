using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Core.Interceptors;
using DRAREREX.Framework.Utility;
using System.Diagnostics;

namespace DRAREREX.BusinessLayer.NblServices.Connection
{
	/// <summary>
	/// The class to intercepting client side connection to Nbl Services. Logs events and processes errors.
	/// </summary>
	/// <seealso cref="Grpc.Core.Interceptors.Interceptor" />
	/// <seealso cref="System.IDisposable" />
	public class GrpcChannelInterceptor : Interceptor, IDisposable
	{
		#region Fields

		private const string ENTRY_KEY_ACCEPT_LANGUAGE = "accept-language";
		private const string ENTRY_KEY_REQUEST_ID = "X-Request-Id";
		/// <summary>
		/// These headers let a caller override the retry counts and delays for a single call; an
		/// unparsable value becomes zero, which disables retries.
		/// </summary>
		private const string ENTRY_KEY_STATUS_RESOURCE_EXHAUSTED_ATTEMPTS = "ui-resource-exhausted-attempts";
		private const string ENTRY_KEY_STATUS_RESOURCE_EXHAUSTED_TIMEOUT_MS = "ui-resource-exhausted-timeout-ms";
		private const string ENTRY_KEY_STATUS_UNAVAILABLE_ATTEMPTS = "ui-unavailable-attempts";
		private const string ENTRY_KEY_STATUS_UNAVAILABLE_TIMEOUT_MS = "ui-unavailable-timeout-ms";
		public const string STREAM_REMOVED_MESSAGE = "Stream removed";

		/// <summary>
		/// Defaults for ResourceExhausted: up to 5 retries with randomized, growing delays from a
		/// 50 ms base.
		/// </summary>
		private const int STATUS_RESOURCE_EXHAUSTED_ATTEMPTS = 5;
		private const int STATUS_RESOURCE_EXHAUSTED_TIMEOUT_MS = 50;
		/// <summary>
		/// Defaults for Unavailable: up to 3 retries with delays of 200, 400 and 600 ms.
		/// </summary>
		private const int STATUS_UNAVAILABLE_ATTEMPTS = 3;
		private const int STATUS_UNAVAILABLE_TIMEOUT_MS = 200;

		private static readonly Framework.BaseUtils.Logging.ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<GrpcChannelInterceptor>();

		private readonly CancellationToken _token;
		private readonly Metadata.Entry _acceptLanguage;
		/// <summary>
		/// Cached lazily without locking; two threads may each build one, which only costs an extra
		/// allocation.
		/// </summary>
		private static Metadata _ignoreHeader;
		private static Metadata _ignoreMultiAttemptsHeader;
		private readonly Random _random = new Random();
		/// <summary>
		/// Never set, so Wait always runs the full timeout; it serves as a blocking sleep for
		/// synchronous retries.
		/// </summary>
		private readonly ManualResetEventSlim _eventSlim = new ManualResetEventSlim(false);

		#endregion Fields

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="GrpcChannelInterceptor"/> class.
		/// </summary>
		/// <param name="token">Token to be use by default in the each call which is not specified token directly in context.</param>
		/// <param name="acceptLanguage">Language to be processed by a server side.</param>
		public GrpcChannelInterceptor(CancellationToken token, string acceptLanguage)
		{
			TokenInvalidated = new Subject<Unit>();
			StreamRemoved = new Subject<Unit>();
			ChannelCorrupted = new Subject<Unit>();
			_token = token;
			_acceptLanguage = new Metadata.Entry(ENTRY_KEY_ACCEPT_LANGUAGE, acceptLanguage);
		}

		#endregion Constructor

		#region Static Methods

		/// <summary>
		/// Gets the ignore unavailable exception processing header.
		/// </summary>
		/// <returns>Metadata header.</returns>
		public static Metadata GetIgnoreUnavailableExceptionProcessingHeader()
		{
			// Zero attempts means the first Unavailable error is not retried.
			return _ignoreHeader ?? (_ignoreHeader = GetUnavailableExceptionProcessingHeader(0, 0));
		}

		/// <summary>
		/// Gets the ignore unavailable exception processing header.
		/// </summary>
		/// <param name="attempts">Number of additional attempts to try if we got StatusCode.Unavailable exception.</param>
		/// <param name="timeoutMs">Timeout between each attempt (total timeout is timeoutMs * attempt).</param>
		/// <returns>Metadata header.</returns>
		public static Metadata GetUnavailableExceptionProcessingHeader(int attempts, int timeoutMs)
		{
			return new Metadata
			{
				new Metadata.Entry( 
					ENTRY_KEY_STATUS_UNAVAILABLE_ATTEMPTS, 
					attempts.ToString()),
				new Metadata.Entry( 
					ENTRY_KEY_STATUS_UNAVAILABLE_TIMEOUT_MS, 
					timeoutMs.ToString()),
			};
		}

		/// <summary>
		/// Gets the ignore multi attempts error header.
		/// </summary>
		/// <returns> Metadata header.</returns>
		public static Metadata GetIgnoreMultiAttemptsHeaderHeader()
		{
			// Zero for both codes turns off all retries for the call that carries this header.
			return _ignoreMultiAttemptsHeader ?? ( _ignoreMultiAttemptsHeader = new Metadata
			{
				new Metadata.Entry( 
					ENTRY_KEY_STATUS_RESOURCE_EXHAUSTED_ATTEMPTS, "0"),
				new Metadata.Entry( 
					ENTRY_KEY_STATUS_RESOURCE_EXHAUSTED_TIMEOUT_MS, "0"),
				new Metadata.Entry( 
					ENTRY_KEY_STATUS_UNAVAILABLE_ATTEMPTS, "0"),
				new Metadata.Entry( 
					ENTRY_KEY_STATUS_UNAVAILABLE_TIMEOUT_MS, "0"),
			} );
		}
		#endregion Static Methods

		#region Events

		/// <summary>
		/// Gets the event indicating that the token expired.
		/// </summary>
		/// <value>
		/// The token invalidated.
		/// </value>
		public Subject<Unit> TokenInvalidated { get; }

		/// <summary>
		/// Gets the channel corrupted event.
		/// Sends to all subscribers if communication channel corrupted and should be restart.
		/// </summary>
		/// <value>
		/// The channel corrupted.
		/// </value>
		public Subject<Unit> ChannelCorrupted { get; }

		/// <summary>
		/// Gets the stream removed subject.
		/// </summary>
		/// <value>The stream removed.</value>
		public Subject<Unit> StreamRemoved { get; }

		#endregion Events

		#region Public Methods

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			// Only TokenInvalidated among the subjects is disposed here.
			_eventSlim.Dispose();
			TokenInvalidated.Dispose();
		}


		/// <summary>
		/// Asynchronously server stream components calling on client side.
		/// </summary>
		/// <typeparam name="TRequest">Type of the request.</typeparam>
		/// <typeparam name="TResponse">Type of the response.</typeparam>
		/// <param name="request">The request.</param>
		/// <param name="context">The context.</param>
		/// <param name="continuation">The continuation.</param>
		/// <returns>Asynchronous server stream.</returns>
		public override AsyncServerStreamingCall<TResponse> AsyncServerStreamingCall<TRequest, TResponse>(
			TRequest request, ClientInterceptorContext<TRequest, TResponse> context, AsyncServerStreamingCallContinuation<TRequest, TResponse> continuation)
		{
			// Streaming calls get no default deadline, because a stream can run far longer than a
			// unary call.
			context = checkContext(context, false);

			var call = continuation(request, context);

			// Only the response stream is wrapped; headers, status and trailers pass through to the
			// original call, and disposal disposes it with any call a retry started.
			var reader = new AsyncStreamReaderWrapper<TRequest, TResponse>(this, call.ResponseStream, context, _token, () => continuation(request, context));
			return new AsyncServerStreamingCall<TResponse>(reader, call.ResponseHeadersAsync, call.GetStatus, call.GetTrailers, () => { call.Dispose(); reader.Dispose(); });
		}

		/// <summary>
		/// Calling asynchronously unary method, processes incoming response from server and extracts empty message from it.
		/// </summary>
		/// <typeparam name="TRequest">Any unary method name.</typeparam>
		/// <typeparam name="TResponse">Any unary method response. Possibly empty.</typeparam>
		/// <param name="request">The request.</param>
		/// <param name="context">The context.</param>
		/// <param name="continuation">The continuation.</param>
		/// <returns>The async unary call executor.</returns>
		public override AsyncUnaryCall<TResponse> AsyncUnaryCall<TRequest, TResponse>(
			TRequest request, ClientInterceptorContext<TRequest, TResponse> context, AsyncUnaryCallContinuation<TRequest, TResponse> continuation)
		{
			// An already cancelled call fails at once, before any headers are added or retry logic
			// runs.
			if (context.Options.CancellationToken.IsCancellationRequested)
			{
				Log.Debug($"Call {getFullMethodName(context.Method)} cancelled.");
				throw new RpcException(Status.DefaultCancelled);
			}

			try
			{
				var wrapper = new AsyncUnaryCallWrapper<TRequest, TResponse>(this, request, checkContext(context), continuation);
				// The wrapper's ResponseAsync starts the call; nothing reaches the server until
				// this task is created.
				return new AsyncUnaryCall<TResponse>(wrapper.ResponseAsync, wrapper.ResponseHeadersAsync, wrapper.GetStatus, wrapper.GetTrailers, wrapper.Dispose);
			}
			catch (Exception e)
			{
				Log.Trace(e, "Error while processing AsyncUnaryCall");
				throw;
			}
		}

		/// <summary>
		/// Calling asynchronously unary method, processes incoming response from server and extracts empty message from it.
		/// </summary>
		/// <typeparam name="TRequest">Any unary method name.</typeparam>
		/// <typeparam name="TResponse">Any unary method response. Possibly empty.</typeparam>
		/// <param name="request">The request.</param>
		/// <param name="context">The context.</param>
		/// <param name="continuation">The continuation.</param>
		/// <returns>The blocking unary call executor. </returns>
		public override TResponse BlockingUnaryCall<TRequest, TResponse>(
			TRequest request, ClientInterceptorContext<TRequest, TResponse> context, BlockingUnaryCallContinuation<TRequest, TResponse> continuation)
		{
			// The request id is taken once here and passed to every recursive retry.
			return blockingUnaryCall(request, context, continuation, GetNextRequestId());
		}

		private TResponse blockingUnaryCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context, BlockingUnaryCallContinuation<TRequest, TResponse> continuation, string requestId, int attempt = 1)
			where TRequest : class
			where TResponse : class
		{
			var watch = Stopwatch.StartNew();
			try
			{
				LogStartingCall(context.Method, requestId);
				// Headers are added anew on each attempt, so each retry gets a new X-Request-Id
				// while the logged request id stays the same.
				context = checkContext(context);
				var response = continuation(request, context);
				LogEndingCall(context.Method, requestId, watch);
				return response;
			}
			catch (RpcException ex)
			{
				// The synchronous path blocks the calling thread during the retry delay.
				if (processRpcExceptionError(context, ex.StatusCode, requestId, attempt, context.Options.CancellationToken))
				{
					attempt += 1;
					// The context passed on already holds the added headers and is wrapped again,
					// so request headers build up with each retry.
					return blockingUnaryCall(request, context, continuation, requestId, attempt);
				}

				ProcessError(ex, context.Method, requestId, watch.ElapsedMilliseconds);
				throw;
			}
		}

		#endregion Public Methods
		#region Internal Methods

		internal void ProcessError<TRequest, TResponse>(RpcException ex, Method<TRequest, TResponse> method, string requestId, long duration)
			where TRequest : class
			where TResponse : class
		{
			switch (ex.StatusCode)
			{
				case StatusCode.DeadlineExceeded:
					Log.Warn($"{requestId} Call {getFullMethodName(method)} deadline Exceeded. Call duration (ms): {duration}");
					break;

				case StatusCode.Cancelled:
					Log.Debug($"{requestId} Call {getFullMethodName(method)} cancelled.");
					break;

				// Unauthenticated only raises TokenInvalidated and is not logged.
				case StatusCode.Unauthenticated:
					TokenInvalidated.OnNext(Unit.Default);
					break;
				case StatusCode.Unknown:
					if (ex.Message.Contains(STREAM_REMOVED_MESSAGE))
					{
						StreamRemoved.OnNext(Unit.Default);
					}

					break;

				default:
					Log.Trace(ex, $"{requestId} Call {getFullMethodName(method)} raise error");
					break;
			}

			// Checked for every status code, so a 502 or stream-removed text signals
			// ChannelCorrupted in addition to the per-code handling above.
			if (ex.Message.Contains("Received http2 header with status: 502") || ex.Message.Contains(STREAM_REMOVED_MESSAGE))
			{
				ChannelCorrupted.OnNext(Unit.Default);
			}
		}

		internal string GetNextRequestId()
		{
			return Log.GetNextTraceId();
		}

		#endregion Methods
		#region Private Methods

		private ClientInterceptorContext<TRequest, TResponse> checkContext<TRequest, TResponse>(ClientInterceptorContext<TRequest, TResponse> context, bool withDeadline = true) 
			where TRequest : class
			where TResponse : class
		{
			// The request id and language come first, then the caller's headers are appended;
			// existing keys are not deduplicated.
			var headers = new Metadata
			{
				{ ENTRY_KEY_REQUEST_ID, Guid.NewGuid().ToString() },
				_acceptLanguage
			};

			if (context.Options.Headers != null)
			{
				headers.AddRange(context.Options.Headers);
			}

			var options = context.Options.WithHeaders(headers);

			//overwrite default deadline
			if (!options.Deadline.HasValue && withDeadline)
			{
				// Set only when the caller gave no deadline, so an explicit deadline always wins.
				options = options.WithDeadline(DeadlineService.DefaultDeadline);
			}


			// A token that cannot be cancelled is replaced by the interceptor's token, so
			// disposing the owner stops calls that have no token of their own.
			if (!options.CancellationToken.CanBeCanceled)
			{
				options = options.WithCancellationToken(_token);
			}

			return new ClientInterceptorContext<TRequest, TResponse>(context.Method, context.Host, options);
		}

		internal async Task<bool> ProcessRpcExceptionErrorAsync<TRequest, TResponse>(ClientInterceptorContext<TRequest, TResponse> context, StatusCode code, string requestId, int attempt, CancellationToken token)
			where TRequest : class
			where TResponse : class
		{
			if (processRpcExceptionError(context, code, requestId, attempt, token, out int timeoutMs))
			{
				// Waits on the call's token, not on the token argument, so a cancelled call throws
				// here instead of returning false.
				await Task.Delay(timeoutMs, context.Options.CancellationToken).ConfigureAwait(false);
				return true;
			}

			return false;
		}

		private bool processRpcExceptionError<TRequest, TResponse>(ClientInterceptorContext<TRequest, TResponse> context, StatusCode code, string requestId, int attempt, CancellationToken token)
			where TRequest : class
			where TResponse : class
		{
			if (processRpcExceptionError(context, code, requestId, attempt, token, out int timeoutMs))
			{
				_eventSlim.Wait(timeoutMs);
				return true;
			}

			return false;
		}

		private bool processRpcExceptionError<TRequest, TResponse>(ClientInterceptorContext<TRequest, TResponse> context, StatusCode code, string requestId, int attempt, CancellationToken token, out int timeoutMs) 
			where TRequest : class
			where TResponse : class
		{
			timeoutMs = 0;
			int attempts;
			switch (code)
			{
				case StatusCode.ResourceExhausted:
					attempts = getParameter(context, ENTRY_KEY_STATUS_RESOURCE_EXHAUSTED_ATTEMPTS, STATUS_RESOURCE_EXHAUSTED_ATTEMPTS);
					timeoutMs = getParameter(context, ENTRY_KEY_STATUS_RESOURCE_EXHAUSTED_TIMEOUT_MS, STATUS_RESOURCE_EXHAUSTED_TIMEOUT_MS);
					// Random jitter in the range [base*attempt, 2*base*attempt); with a 50 ms
					// base, attempt 3 waits 150 to 299 ms. A base of 0 gives 0.
					timeoutMs = _random.Next(timeoutMs * attempt, timeoutMs * attempt * 2);
					break;

				case StatusCode.Unavailable:
					attempts = getParameter(context, ENTRY_KEY_STATUS_UNAVAILABLE_ATTEMPTS, STATUS_UNAVAILABLE_ATTEMPTS);
					timeoutMs = getParameter(context, ENTRY_KEY_STATUS_UNAVAILABLE_TIMEOUT_MS, STATUS_UNAVAILABLE_TIMEOUT_MS);
					// Linear backoff: with 200 ms, attempt 2 waits 400 ms.
					timeoutMs = timeoutMs * attempt;
					break;

				default:
					return false;
			}

			// attempt starts at 1, so attempts = 3 allows three retries after the first failure.
			if (token.IsCancellationRequested || attempt > attempts)
			{
				return false;
			}

			Log.Warn($"{requestId} Call {getFullMethodName(context.Method)}. Get error with code {code}. Retrying with a timeoutMs {timeoutMs} (ms), attempt {attempt}");
			return true;
		}

		private int getParameter<TRequest, TResponse>(ClientInterceptorContext<TRequest, TResponse> context, string name, int defaultValue)
			where TRequest : class
			where TResponse : class
		{
			int value = defaultValue;
			var parameter = context.Options.Headers?.GetValue(name);
			if (!parameter.IsNullOrEmpty())
			{
				// On a parse failure TryParse sets value to 0 rather than keeping the default.
				int.TryParse(parameter, out value);
			}

			return value;
		}

		private void LogEndingCall<TRequest, TResponse>(Method<TRequest, TResponse> method, string requestId, Stopwatch watch)
			where TRequest : class
			where TResponse : class
		{
			traceCall($"{requestId} Ending call {getFullMethodName(method)} duration (ms): {watch.ElapsedMilliseconds}");
		}

		internal void LogStartingCall<TRequest, TResponse>(Method<TRequest, TResponse> method, string requestId)
			where TRequest : class
			where TResponse : class
		{
			traceCall($"{requestId} Starting call {getFullMethodName(method)}. Type: {method.Type}. Request: {typeof(TRequest)}. Response: {typeof(TResponse)}");
		}

		internal void LogStartingStreamCall<TRequest, TResponse>(Method<TRequest, TResponse> method, string requestId)
			where TRequest : class
			where TResponse : class
		{
			traceCall($"{requestId} Starting streaming call {getFullMethodName(method)}. Type: {method.Type}. Request: {typeof(TRequest)}. Response: {typeof(TResponse)}");
		}

		private void traceCall(string text)
		{
			Log.Trace(text);
		}

		private string getFullMethodName<TRequest, TResponse>(Method<TRequest, TResponse> method)
			where TRequest : class
			where TResponse : class
		{
			return method.ServiceName + "." + method.Name;
		}
		#endregion Methods
	}
}
