/*
 * Wraps a gRPC response stream reader so every read is logged and timed through a shared
 * ChannelErrorInterceptor, and a failed read can be retried. MoveNext takes a fresh request id
 * from the interceptor and hands it to moveNext. moveNext logs the start, awaits the inner reader,
 * then logs the end with the stopwatch. On an RpcException the interceptor decides whether to
 * retry; if it does not, the error is recorded and rethrown.
 */
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace DRAREREX.BusinessLayer.NblServices
{
	public class AsyncStreamReaderWrapper<TRequest, TResponse> : IAsyncStreamReader<TResponse>
		where TRequest : class
		where TResponse : class
	{
		private ChannelErrorInterceptor _errorInterceptor;
		private IAsyncStreamReader<TResponse> _streamReader;
		private CancellationToken _token;
		private ClientInterceptorContext<TRequest, TResponse> _context;

		public TResponse Current => _streamReader.Current;

		public async Task<bool> MoveNext(CancellationToken cancellationToken)
		{
			return await moveNext(cancellationToken, _errorInterceptor.GetNextRequestId()).ConfigureAwait(false);
		}

		async Task<bool> moveNext(CancellationToken cancellationToken, int requestId, int attempt = 1)
		{
			var watch = Stopwatch.StartNew();
			try
			{
				// A token that can never be canceled, such as default or CancellationToken.None,
				// is replaced by the token given to the constructor.
				if (!cancellationToken.CanBeCanceled)
					cancellationToken = _token;
				_errorInterceptor.LogStartingCall<TRequest, TResponse>(_context.Method, requestId);
				var res = await _streamReader.MoveNext(cancellationToken).ConfigureAwait(false);
				_errorInterceptor.LogEndingCall<TRequest, TResponse>(_context.Method, requestId, watch);
				return res;
			}
			catch (RpcException ex)
			{
				if (await _errorInterceptor.ProcessRpcExceptionErrorAsync<TRequest, TResponse>(_context, ex.StatusCode, requestId, attempt).ConfigureAwait(false))
					return await moveNext(cancellationToken, requestId, ++attempt).ConfigureAwait(false);
				_errorInterceptor.ProcessError<TRequest, TResponse>(ex, _context.Method, requestId, watch.ElapsedMilliseconds);
				// A bare throw keeps the original stack trace after the error has been recorded.
				throw;
			}
		}

		public void Dispose()
		{
			// Disposes the wrapped stream reader; the shared interceptor stays alive for other calls.
			(_streamReader as global::System.IDisposable)?.Dispose();
		}

		public AsyncStreamReaderWrapper(ChannelErrorInterceptor errorInterceptor, IAsyncStreamReader<TResponse> streamReader, ClientInterceptorContext<TRequest, TResponse> context, CancellationToken token)
		{
			_errorInterceptor = errorInterceptor;
			_streamReader = streamReader;
			_context = context;
			_token = token;
		}
	}
}
