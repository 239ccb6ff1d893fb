/*
 * Runs one asynchronous unary gRPC call for ChannelErrorInterceptor and retries it for as long as
 * the interceptor allows. The interceptor builds one wrapper per call and passes its
 * ResponseAsync, ResponseHeadersAsync, GetStatus, GetTrailers and Dispose into a new
 * AsyncUnaryCall. The status, trailers, headers and dispose members all act on _call, which holds
 * the attempt that was started last.
 */
using System;
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class AsyncUnaryCallWrapper<TRequest, TResponse>
        where TRequest : class
        where TResponse : class
    {
        private readonly ChannelErrorInterceptor _errorInterceptor;
        private readonly TRequest _request;
        private readonly ClientInterceptorContext<TRequest, TResponse> _context;
        private readonly Interceptor.AsyncUnaryCallContinuation<TRequest, TResponse> _continuation;
        /// <summary>
        /// Set by handleResponse before its first await and replaced on each retry; null until
        /// ResponseAsync is first read.
        /// </summary>
        private AsyncUnaryCall<TResponse> _call;
        /// <summary>
        /// The interceptor reads this after ResponseAsync, and by then _call has been set
        /// synchronously.
        /// </summary>
        public Task<Metadata> ResponseHeadersAsync => _call.ResponseHeadersAsync;

        public AsyncUnaryCallWrapper(
            ChannelErrorInterceptor errorInterceptor,
            TRequest request,
            ClientInterceptorContext<TRequest, TResponse> context,
            Interceptor.AsyncUnaryCallContinuation<TRequest, TResponse> continuation)
        {
            _errorInterceptor = errorInterceptor;
            _request = request;
            _context = context;
            _continuation = continuation;
        }

        public Status GetStatus()
        {
            return _call.GetStatus();
        }

        public Metadata GetTrailers()
        {
            return _call.GetTrailers();
        }

        public void Dispose()
        {
            _call?.Dispose();
        }

        /// <summary>
        /// Every read starts a new call chain from attempt 1 with a fresh request id.
        /// </summary>
        public Task<TResponse> ResponseAsync => handleResponse();

        /// <summary>
        /// Each attempt takes a new request id and a new stopwatch, so logs and the duration passed
        /// to ProcessError cover only the last attempt. On RpcException the interceptor applies its
        /// back-off delay and then decides whether to recurse with attempt + 1; otherwise the error
        /// is reported and rethrown with its original stack.
        /// </summary>
        private async Task<TResponse> handleResponse(int attempt = 1)
        {
            var watch = Stopwatch.StartNew();
            var requestId = _errorInterceptor.GetNextRequestId();
            try
            {
                _errorInterceptor.LogStartingCall(_context.Method, requestId);
                _call = _continuation(_request, _context);
                var result = await _call.ResponseAsync;
                _errorInterceptor.LogEndingCall(_context.Method, requestId, watch);
                return result;
            }
            catch (RpcException ex)
            {
                if (await _errorInterceptor.ProcessRpcExceptionErrorAsync(_context, ex.StatusCode, requestId, attempt))
                {
                    return await handleResponse(attempt + 1);
                }

                _errorInterceptor.ProcessError(ex, _context.Method, requestId, watch.ElapsedMilliseconds);
                throw;
            }
        }
    }
}
