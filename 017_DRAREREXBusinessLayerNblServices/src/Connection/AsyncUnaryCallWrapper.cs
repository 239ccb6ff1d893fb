using Grpc.Core;
using Grpc.Core.Interceptors;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices.Connection
{
	/// <summary>
	/// Wraps the unary call message with response.
	/// </summary>
	public class AsyncUnaryCallWrapper<TRequest, TResponse> where TRequest : class where TResponse : class
	{
		/// <summary>
		/// Not referenced in the loop below; the limit on attempts comes from the interceptor.
		/// </summary>
		private const int MAX_ATTEMPTS = 50;
		private readonly GrpcChannelInterceptor _errorInterceptor;
		private readonly TRequest _request;
		private readonly ClientInterceptorContext<TRequest, TResponse> _context;
		private readonly Interceptor.AsyncUnaryCallContinuation<TRequest, TResponse> _continuation;
		/// <summary>
		/// Replaced on each attempt, so status, trailers and headers always refer to the most
		/// recent call.
		/// </summary>
		private AsyncUnaryCall<TResponse> _call;
		private Task<TResponse> _responseTask;

		/// <summary>
		/// Gets the asynchronous separated headers.
		/// </summary>
		/// <value>
		/// The response headers asynchronous.
		/// </value>
		public Task<Metadata> ResponseHeadersAsync => _call?.ResponseHeadersAsync;

		/// <summary>
		/// Gets the status.
		/// </summary>
		/// <returns>Status for this call.</returns>
		public Status GetStatus() => _call.GetStatus();

		/// <summary>
		/// Gets the trailers.
		/// </summary>
		/// <returns> Trailing headers.</returns>
		public Metadata GetTrailers() => _call.GetTrailers();

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose() { _call?.Dispose(); }

		/// <summary>
		/// Gets the response asynchronous.
		/// </summary>
		/// <value>
		/// The response asynchronous.
		/// </value>
		public Task<TResponse> ResponseAsync => _responseTask ?? (_responseTask = handleResponse());

		/// <summary>
		/// Initializes a new instance of the <see cref="AsyncUnaryCallWrapper{TRequest, TResponse}"/> class.
		/// Wraps all logic for processing response from <see cref="AsyncUnaryCall{TResponse}"/>.
		/// Tracks error and so on.
		/// </summary>
		/// <param name="errorInterceptor">The GRPC channel connection observer.</param>
		/// <param name="request">The request.</param>
		/// <param name="context">The context.</param>
		/// <param name="continuation">The continuation.</param>
		public AsyncUnaryCallWrapper(GrpcChannelInterceptor errorInterceptor, TRequest request, ClientInterceptorContext<TRequest, TResponse> context, Interceptor.AsyncUnaryCallContinuation<TRequest, TResponse> continuation)
		{
			_errorInterceptor = errorInterceptor;
			_request = request;
			_context = context;
			_continuation = continuation;
		}

		/// <summary>
		/// The request id and stopwatch are created once, so all attempts share one id and the
		/// logged duration spans every retry.
		/// </summary>
		private async Task<TResponse> handleResponse()
		{
			var requestId = _errorInterceptor.GetNextRequestId();
			var watch = Stopwatch.StartNew();
			int attempt = 1;
			while (true)
			{
				try
				{
					_errorInterceptor.LogStartingCall(_context.Method, requestId);
					// A fresh call is made per attempt because a failed unary call cannot be
					// reused.
					_call = _continuation(_request, _context);
					return await _call.ResponseAsync.ConfigureAwait(false);
				}
				catch (RpcException ex)
				{
					// The retry delay is cancelled by the call's own token and can throw if
					// cancelled while waiting.
					if (await _errorInterceptor.ProcessRpcExceptionErrorAsync(_context, ex.StatusCode, requestId, attempt, _context.Options.CancellationToken).ConfigureAwait(false))
					{
						attempt += 1;
						continue;
					}

					// Only reached when no retry is allowed: the status code is not retryable,
					// attempts are used up, or the token is cancelled.
					_errorInterceptor.ProcessError(ex, _context.Method, requestId, watch.ElapsedMilliseconds);
					throw;
				}
			}
		}
	}
}
