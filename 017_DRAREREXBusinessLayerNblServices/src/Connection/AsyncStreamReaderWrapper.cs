using Grpc.Core;
using Grpc.Core.Interceptors;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices.Connection
{
	/// <summary>
	/// The class that decorates the original <see cref="AsyncServerStreamingCall{TResponse}"/> to process incoming responses.
	/// </summary>
	/// <typeparam name="TRequest">Any type that an Grpc channel can call.</typeparam>
	/// <typeparam name="TResponse">Any type that an Grpc channel can respond.</typeparam>
	/// <seealso cref="Grpc.Core.IAsyncStreamReader{TResponse}" />
	public class AsyncStreamReaderWrapper<TRequest, TResponse> : IAsyncStreamReader<TResponse> where TRequest : class where TResponse : class
	{
		private readonly GrpcChannelInterceptor _errorInterceptor;
		private IAsyncStreamReader<TResponse> _streamReader;
		private readonly Func<AsyncServerStreamingCall<TResponse>> _startCall;
		private AsyncServerStreamingCall<TResponse> _restartedCall;
		private bool _received;
		private readonly CancellationToken _token;
		private readonly ClientInterceptorContext<TRequest, TResponse> _context;
		private readonly string _requestId;

		/// <inheritdoc />
		public TResponse Current => _streamReader.Current;

		/// <inheritdoc />
		public async Task<bool> MoveNext(CancellationToken cancellationToken)
		{
			return await moveNext(cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Each retry recurses with the attempt number raised by one; the retry count is bounded by
		/// the attempts limit in the interceptor.
		/// </summary>
		private async Task<bool> moveNext(CancellationToken token, int attempt = 1)
		{
			var watch = Stopwatch.StartNew();
			try
			{
				// The caller's token governs the read itself.
				var moved = await _streamReader.MoveNext(token).ConfigureAwait(false);
				_received |= moved;
				return moved;
			}
			catch (RpcException ex)
			{
				// Retry eligibility is checked against the stream's own token, not the per-read
				// token, so cancelling the stream stops retries.
				// Once a response has been read, a new call would repeat it, so only a stream that
				// has read nothing yet is retried.
				if (!_received && await _errorInterceptor.ProcessRpcExceptionErrorAsync(_context, ex.StatusCode, _requestId, attempt, _token).ConfigureAwait(false))
				{
					attempt += 1;
					// A failed reader only repeats its error, so the retry reads from a new call.
					_restartedCall?.Dispose();
					_restartedCall = _startCall();
					_streamReader = _restartedCall.ResponseStream;
					return await moveNext(token, attempt).ConfigureAwait(false);
				}

				// The elapsed time covers only the final failing read.
				_errorInterceptor.ProcessError(ex, _context.Method, _requestId, watch.ElapsedMilliseconds);
				throw;
			}
		}

		/// <summary>
		/// Disposes the call a retry started; the first call is disposed with the streaming call.
		/// </summary>
		public void Dispose()
		{
			_restartedCall?.Dispose();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AsyncStreamReaderWrapper{TRequest, TResponse}"/> class.
		/// Wraps all logic for processing responses from <see cref="AsyncServerStreamingCall{TResponse}"/>.
		/// Tracks error and so on.
		/// </summary>
		/// <param name="errorInterceptor">The GRPC channel connection observer.</param>
		/// <param name="streamReader">The stream reader.</param>
		/// <param name="context">Grpc interceptor context.</param>
		/// <param name="token">Cancellation token.</param>
		/// <param name="startCall">Starts the call anew for a retry.</param>
		public AsyncStreamReaderWrapper(GrpcChannelInterceptor errorInterceptor, IAsyncStreamReader<TResponse> streamReader, ClientInterceptorContext<TRequest, TResponse> context, CancellationToken token, Func<AsyncServerStreamingCall<TResponse>> startCall)
		{
			_errorInterceptor = errorInterceptor;
			_streamReader = streamReader;
			_startCall = startCall;
			_context = context;
			_token = token;

			// One request id is taken when the reader is built and reused for every read and retry
			// on this stream.
			_requestId = _errorInterceptor.GetNextRequestId();
			_errorInterceptor.LogStartingStreamCall(_context.Method, _requestId);
		}
	}
}
