using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
    /// <summary>
    /// Base for paged server-streaming lists over the connection's invoker: each page is one server
    /// stream, read to its end; the next stream starts while a page token remains (NextPageToken, or
    /// one that MoveToNextPageToken loads). The object is its own enumerator.
    /// </summary>
    public abstract class BaseAsyncStreamingIterator<T, TRequest, TResponse> : IAsyncEnumerable<IReadOnlyList<T>>,
        IAsyncEnumerator<IReadOnlyList<T>>, IAsyncDisposable
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<BaseAsyncStreamingIterator<T, TRequest, TResponse>>();

        private readonly CancellationToken _token;
        private IStreamCall<TResponse> _call;
        private GrpcChannelIdentity _channelId;
        private bool _ended;

        protected readonly IBaseRootContainer Root;

        protected BaseAsyncStreamingIterator(IBaseRootContainer root, TRequest request, CancellationToken token)
        {
            Root = root;
            Request = request;
            _token = token;
        }

        protected TRequest Request { get; }

        protected virtual TResponse Response { get; set; }

        protected virtual string NextPageToken => string.Empty;

        public IReadOnlyList<T> Current { get; private set; }

        protected abstract IStreamCall<TResponse> Call(CancellationToken token, out GrpcChannelIdentity channelId);

        protected abstract IEnumerable<T> CurrentItems { get; }

        protected abstract string RequestToString();

        /// <summary>
        /// Applied to each item of a page before the page is handed out.
        /// </summary>
        protected virtual T Transform(T item) => item;

        protected virtual void SetPageToken() { }

        /// <summary>
        /// Loads a page token once a stream has ended without one; false when none remains.
        /// </summary>
        protected virtual bool MoveToNextPageToken() => false;

        /// <summary>
        /// True once the last stream has ended and no page token remains.
        /// </summary>
        protected virtual bool EndOfReader() => _ended;

        protected virtual void LogMoveNext()
        {
            LogTrace($"MoveNext completed: items={Current.Count}");
        }

        protected void LogTrace(string message)
        {
            if (Log.IsTraceEnabled)
                Log.Trace($"{GetType().Name}({RequestToString()}): {message}");
        }

        public async ValueTask<bool> MoveNextAsync()
        {
            try
            {
                while (!_token.IsCancellationRequested && !EndOfReader())
                {
                    if (_call == null)
                    {
                        if (!NextPageToken.IsNullOrEmpty())
                            SetPageToken();
                        _call = Call(_token, out _channelId);
                    }

                    if (await Root.Grpc.MoveNext(_channelId, _call).ConfigureAwait(false))
                    {
                        Response = _call.ResponseStream.Current;
                        Current = CurrentItems?.Select(Transform).ToList() ?? new List<T>();
                        LogMoveNext();
                        return true;
                    }

                    _call.Dispose();
                    _call = null;
                    if (NextPageToken.IsNullOrEmpty() && !MoveToNextPageToken())
                        _ended = true;
                }
            }
            catch (RpcException rpcEx) when (rpcEx.Status.StatusCode == StatusCode.Cancelled && _token.IsCancellationRequested)
            {
            }
            return false;
        }

        public IAsyncEnumerator<IReadOnlyList<T>> GetAsyncEnumerator(CancellationToken cancellationToken = default) => this;

        public ValueTask DisposeAsync()
        {
            _call?.Dispose();
            _call = null;
            return default;
        }
    }
}
