/*
 * Intercepts client gRPC calls to add a request id header, a default deadline and a fallback
 * cancellation token. It retries ResourceExhausted and Unavailable failures after a delay, and
 * turns other failures into log lines and subject notifications. Unary async calls go to
 * AsyncUnaryCallWrapper, which calls back into GetNextRequestId, the logging methods,
 * ProcessRpcExceptionErrorAsync and ProcessError. Blocking unary calls follow the same sequence
 * here, but wait on the thread instead of using Task.Delay. Server streaming calls get the headers
 * and the token but no default deadline, and their response stream is wrapped. Request headers can
 * override retry limits and delays per call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Core.Interceptors;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class ChannelErrorInterceptor : Interceptor, IDisposable
    {
        /// <summary>
        /// Header keys that tryGetParameter reads to override, per call, the retry count and base
        /// delay for each status.
        /// </summary>
        private const string ENTRY_KEY_STATUS_RESOURCE_EXHAUSTED_ATTEMPTS = "ui-resource-exhausted-attempts";
        private const string ENTRY_KEY_STATUS_RESOURCE_EXHAUSTED_TIMEOUT_MS = "ui-resource-exhausted-timeout-ms";
        private const string ENTRY_KEY_STATUS_UNAVAILABLE_ATTEMPTS = "ui-unavaliable-attempts";
        private const string ENTRY_KEY_STATUS_UNAVAILABLE_TIMEOUT_MS = "ui-unavaliable-timeout-ms";
        public const string STREAM_REMOVED_MESSAGE = "Stream removed";
        /// <summary>
        /// Defaults used when a call has no override header: ResourceExhausted may retry 5 times
        /// from a 50 ms base, and Unavailable may retry 3 times from a 200 ms base.
        /// </summary>
        private const int STATUS_RESOURCE_EXHAUSTED_ATTEMPTS = 5;
        private const int STATUS_RESOURCE_EXHAUSTED_TIMEOUT_MS = 50;
        private const int STATUS_UNAVAILABLE_ATTEMPTS = 3;
        private const int STATUS_UNAVAILABLE_TIMEOUT_MS = 200;

        private readonly CancellationToken _token;
        private readonly Random _random = new Random();
        /// <summary>
        /// Nothing in this class ever sets it, so Wait on it just blocks the thread for the
        /// requested time.
        /// </summary>
        private readonly ManualResetEventSlim _eventSlim = new ManualResetEventSlim();
        /// <summary>
        /// Built lazily on the first request and then shared by all callers.
        /// </summary>
        private static Metadata _ignoreHeader = null;
        private FreeIdPool _freeIdPool = new FreeIdPool();

        public ChannelErrorInterceptor(CancellationToken token)
        {
            TokenInvalidated = new Subject<Unit>();
            StreamRemoved = new Subject<Unit>();
            ChannelCorrupted = new Subject<Unit>();
            _token = token;
        }

        /// <summary>
        /// Headers with 0 attempts and 0 ms. The first attempt number is 1 and 1 &gt; 0, so an
        /// Unavailable failure on a call carrying these headers is not retried.
        /// </summary>
        public static Metadata GetIgnoreUnavaliableExceptionProcessingHeader()
        {
            return _ignoreHeader ?? (_ignoreHeader = GetUnavaliableExceptionProcessingHeader(0, 0));
        }

        /// <summary>
        /// Only the Unavailable keys are written; a ResourceExhausted failure on such a call still
        /// uses the defaults.
        /// </summary>
        public static Metadata GetUnavaliableExceptionProcessingHeader(int attempts, int timeoutMs)
        {
            return new Metadata
            {
                new Metadata.Entry(ENTRY_KEY_STATUS_UNAVAILABLE_ATTEMPTS, attempts.ToString()),
                new Metadata.Entry(ENTRY_KEY_STATUS_UNAVAILABLE_TIMEOUT_MS, timeoutMs.ToString())
            };
        }

        /// <summary>
        /// ProcessError raises these three subjects: TokenInvalidated on Unauthenticated,
        /// StreamRemoved on Unknown with a Stream removed message, and ChannelCorrupted on a 502
        /// header or a Stream removed message.
        /// </summary>
        public Subject<Unit> TokenInvalidated { get; }
        public Subject<Unit> StreamRemoved { get; }
        public Subject<Unit> ChannelCorrupted { get; }

        public void Dispose()
        {
            _eventSlim.Dispose();
            TokenInvalidated.Dispose();
        }

        public override AsyncServerStreamingCall<TResponse> AsyncServerStreamingCall<TRequest, TResponse>(
            TRequest request,
            ClientInterceptorContext<TRequest, TResponse> context,
            AsyncServerStreamingCallContinuation<TRequest, TResponse> continuation)
        {
            // No default deadline is added here, only the request id header and the fallback
            // token, and this method does not retry streaming calls.
            context = checkContext(context, false);
            var call = continuation(request, context);
            // Status, trailers, headers and Dispose pass straight through to the inner call; only
            // the response stream is wrapped.
            var wrapper = new AsyncStreamReaderWrapper<TRequest, TResponse>(this, call.ResponseStream, context, _token);
            return new AsyncServerStreamingCall<TResponse>(wrapper, call.ResponseHeadersAsync,
                call.GetStatus, call.GetTrailers, call.Dispose);
        }

        public override AsyncUnaryCall<TResponse> AsyncUnaryCall<TRequest, TResponse>(
            TRequest request,
            ClientInterceptorContext<TRequest, TResponse> context,
            AsyncUnaryCallContinuation<TRequest, TResponse> continuation)
        {
            // A call whose token is already cancelled fails at once with a Cancelled status,
            // before any request is sent or any id is taken.
            if (context.Options.CancellationToken.IsCancellationRequested)
            {
                Log.Debug("[ChannelErrorInterceptor]: Call " + getFullMethodName(context.Method) + " cancelled.");
                throw new RpcException(Status.DefaultCancelled);
            }

            try
            {
                // checkContext runs once here, so every retry of this call sends the same
                // X-Request-Id.
                var wrapper = new AsyncUnaryCallWrapper<TRequest, TResponse>(
                    this, request, checkContext(context), continuation);
                // ResponseAsync is evaluated before ResponseHeadersAsync; that starts the first
                // attempt and sets the wrapper's call before its headers task is read.
                return new AsyncUnaryCall<TResponse>(wrapper.ResponseAsync, wrapper.ResponseHeadersAsync,
                    wrapper.GetStatus,
                    wrapper.GetTrailers,
                    wrapper.Dispose);
            }
            catch (Exception e)
            {
                // Only exceptions thrown while the call object is being built arrive here;
                // failures of the call itself surface through ResponseAsync.
                Log.Error(e, "ChannelErrorInterceptor]: Error while processing AsyncUnaryCall");
                throw;
            }
        }

        public override TResponse BlockingUnaryCall<TRequest, TResponse>(
            TRequest request,
            ClientInterceptorContext<TRequest, TResponse> context,
            BlockingUnaryCallContinuation<TRequest, TResponse> continuation)
        {
            // Takes one request id for the whole call; unlike the async path, retries keep this
            // id.
            return blockingUnaryCall(request, context, continuation, GetNextRequestId());
        }

        private TResponse blockingUnaryCall<TRequest, TResponse>(
            TRequest request,
            ClientInterceptorContext<TRequest, TResponse> context,
            BlockingUnaryCallContinuation<TRequest, TResponse> continuation,
            int requestId,
            int attempt = 1)
            where TRequest : class
            where TResponse : class
        {
            var watch = Stopwatch.StartNew();
            try
            {
                LogStartingCall(context.Method, requestId);
                context = checkContext(context);
                var result = continuation(request, context);
                LogEndingCall(context.Method, requestId, watch);
                return result;
            }
            catch (RpcException ex)
            {
                // When a retry is granted, this has already blocked the thread for the back-off
                // delay.
                if (processRpcExceptionError(context, ex.StatusCode, requestId, attempt))
                {
                    // The recursive call starts a new stopwatch, so the duration reported on final
                    // failure covers only the last attempt.
                    return blockingUnaryCall(request, context, continuation, requestId, ++attempt);
                }

                ProcessError(ex, context.Method, requestId, watch.ElapsedMilliseconds);
                throw;
            }
        }

        internal void ProcessError<TRequest, TResponse>(RpcException ex, Method<TRequest, TResponse> method,
            int requestId, long duration)
            where TRequest : class
            where TResponse : class
        {
            // Only Unauthenticated, and Unknown carrying Stream removed, raise subjects here.
            // DeadlineExceeded is logged as a warning and Cancelled at debug level. Other Unknown
            // errors are not logged, and every other status is logged as an error.
            switch (ex.StatusCode)
            {
                case StatusCode.DeadlineExceeded:
                    Log.Warn(
                        $"[GrpcCallInvoker#{requestId}]: Call {getFullMethodName(method)} deadline Exceeded. Call duration (ms): {duration}");
                    break;
                case StatusCode.Cancelled:
                    Log.Debug($"[GrpcCallInvoker#{requestId}]: Call {getFullMethodName(method)} cancelled.");
                    break;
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
                    Log.Error(ex, $"[GrpcCallInvoker#{requestId}]: Call {getFullMethodName(method)} raise error");
                    break;
            }

            // This check is independent of the status, so an Unknown Stream removed error raises
            // both StreamRemoved and ChannelCorrupted.
            if (ex.Message.Contains("Received http2 header with status: 502") ||
                ex.Message.Contains(STREAM_REMOVED_MESSAGE))
            {
                ChannelCorrupted.OnNext(Unit.Default);
            }
        }

        internal int GetNextRequestId()
        {
            return _freeIdPool.GetNextId();
        }

        private ClientInterceptorContext<TRequest, TResponse> checkContext<TRequest, TResponse>(
            ClientInterceptorContext<TRequest, TResponse> context, bool withDeadline = true)
            where TRequest : class
            where TResponse : class
        {
            // The request id is a fresh GUID and comes first. Caller headers follow, including any
            // retry override keys, so the retry logic can still read them from the returned
            // context.
            var headers = new Metadata
            {
                new Metadata.Entry("X-Request-Id", Guid.NewGuid().ToString())
            };

            if (context.Options.Headers != null)
            {
                headers.AddRange(context.Options.Headers);
            }

            var options = context.Options.WithHeaders(headers);
            // Fills in a deadline only when one is missing; a deadline set by the caller is kept.
            if (!options.Deadline.HasValue && withDeadline)
            {
                options = options.WithDeadline(DeadlineService.DefaultDeadline);
            }

            // A caller token that can never be cancelled is replaced by the interceptor-wide
            // token, so cancelling that token also stops calls made without a token of their own.
            if (!options.CancellationToken.CanBeCanceled)
            {
                options = options.WithCancellationToken(_token);
            }

            return new ClientInterceptorContext<TRequest, TResponse>(context.Method, context.Host, options);
        }

        internal async Task<bool> ProcessRpcExceptionErrorAsync<TRequest, TResponse>(
            ClientInterceptorContext<TRequest, TResponse> context, StatusCode code, int requestId, int attempt)
            where TRequest : class
            where TResponse : class
        {
            int timeoutMs;
            // Makes the same decision as the blocking path, but waits with Task.Delay without
            // resuming on the captured context, instead of blocking a thread.
            if (processRpcExceptionError(context, code, requestId, attempt, out timeoutMs))
            {
                await Task.Delay(timeoutMs).ConfigureAwait(false);
                return true;
            }

            return false;
        }

        private bool processRpcExceptionError<TRequest, TResponse>(
            ClientInterceptorContext<TRequest, TResponse> context, StatusCode code, int requestId, int attempt)
            where TRequest : class
            where TResponse : class
        {
            int timeoutMs;
            if (processRpcExceptionError(context, code, requestId, attempt, out timeoutMs))
            {
                _eventSlim.Wait(timeoutMs);
                return true;
            }

            return false;
        }

        private bool processRpcExceptionError<TRequest, TResponse>(
            ClientInterceptorContext<TRequest, TResponse> context, StatusCode code, int requestId, int attempt,
            out int timeoutMs)
            where TRequest : class
            where TResponse : class
        {
            // Example for Unavailable with defaults: attempt 1 waits 200 ms, attempt 2 waits 400
            // ms and attempt 3 waits 600 ms, and attempt 4 returns false, so the call runs at most
            // four times.
            timeoutMs = 0;
            int attepmpts;
            switch (code)
            {
                case StatusCode.ResourceExhausted:
                    tryGetParameter(context, ENTRY_KEY_STATUS_RESOURCE_EXHAUSTED_ATTEMPTS, STATUS_RESOURCE_EXHAUSTED_ATTEMPTS,
                        out attepmpts);
                    tryGetParameter(context, ENTRY_KEY_STATUS_RESOURCE_EXHAUSTED_TIMEOUT_MS, STATUS_RESOURCE_EXHAUSTED_TIMEOUT_MS,
                        out timeoutMs);
                    // The delay is randomized and grows with each attempt: attempt 3 with the 50
                    // ms default waits from 150 ms up to, but not including, 300 ms. With a 0 ms
                    // override both bounds are 0, so the delay is 0.
                    timeoutMs = _random.Next(timeoutMs * attempt, timeoutMs * attempt * 2);
                    break;
                case StatusCode.Unavailable:
                    tryGetParameter(context, ENTRY_KEY_STATUS_UNAVAILABLE_ATTEMPTS, STATUS_UNAVAILABLE_ATTEMPTS, out attepmpts);
                    tryGetParameter(context, ENTRY_KEY_STATUS_UNAVAILABLE_TIMEOUT_MS, STATUS_UNAVAILABLE_TIMEOUT_MS,
                        out timeoutMs);
                    timeoutMs = timeoutMs * attempt;
                    break;
                // No other status is retried.
                default:
                    return false;
            }

            // A failure is retried while its attempt number is at most the allowed count.
            if (attempt > attepmpts)
            {
                return false;
            }

            Log.Warn(
                $"[GrpcCallInvoker#{requestId}]: Call {getFullMethodName(context.Method)}. Get error with code {code}. Retrying with a timeoutMs {timeoutMs} (ms), attempt {attempt}");
            return true;
        }

        private bool tryGetParameter<TRequest, TResponse>(
            ClientInterceptorContext<TRequest, TResponse> context, string name, int defaultValue, out int value)
            where TRequest : class
            where TResponse : class
        {
            // int.TryParse writes 0 when it fails, so a header that is present but not an integer
            // gives 0, not the default; callers ignore the bool result.
            value = defaultValue;
            var raw = context.Options.Headers?.GetValue(name);
            return !raw.IsNullOrEmpty() && int.TryParse(raw, out value);
        }

        internal void LogEndingCall<TRequest, TResponse>(Method<TRequest, TResponse> method, int requestId, Stopwatch watch)
            where TRequest : class
            where TResponse : class
        {
            traceCall(
                $"[GrpcCallInvoker#{requestId}]: ending call {getFullMethodName(method)} duration (ms): {watch.ElapsedMilliseconds}");
        }

        internal void LogStartingCall<TRequest, TResponse>(Method<TRequest, TResponse> method, int requestId)
            where TRequest : class
            where TResponse : class
        {
            traceCall(
                $"[GrpcCallInvoker#{requestId}]: starting call {getFullMethodName(method)}. Type: {method.Type}. Request: {typeof(TRequest)}. Response: {typeof(TResponse)}");
        }

        private void traceCall(string text)
        {
            Log.Trace(text);
        }

        private string getFullMethodName<TRequest, TResponse>(Method<TRequest, TResponse> method)
            where TRequest : class
            where TResponse : class
        {
            // Produces "Service.Method" for log lines.
            return method.ServiceName + "." + method.Name;
        }
    }
}
