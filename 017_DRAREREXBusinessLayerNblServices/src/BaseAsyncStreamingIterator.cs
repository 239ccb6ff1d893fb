/*
 * Reads pages of items from a gRPC server stream and exposes each message's list as one async
 * enumeration step. A subclass supplies the call and a timeout wrapper, and for paging it supplies
 * the next page token and how to copy that token into Request. MoveNext opens a new stream on the
 * first step and whenever the last response named a next page; otherwise it keeps reading the open
 * stream. Disposal, or cancellation of any token passed to MoveNext, cancels the internal token
 * and disposes the stream, and after that MoveNext returns false.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.BusinessLayer.NblServices
{
    public abstract class BaseAsyncStreamingIterator<T, TRequest, TResponse> : IAsyncEnumerable<IReadOnlyList<T>>,
        IAsyncEnumerator<IReadOnlyList<T>>, ICancelable
    {
        private AsyncServerStreamingCall<TResponse> _stream;
        /// <summary>
        /// Holds the internal cancellation source and the stream disposal; once this is disposed,
        /// the iteration has ended for good.
        /// </summary>
        private readonly CompositeDisposable _cleanup;
        private CancellationToken _enumerationToken;

        protected BaseAsyncStreamingIterator(TRequest request)
        {
            Request = request;
            // _cancellationDisposable has a field initializer, so it already exists when this body
            // runs, even though it is declared further down.
            _cleanup = new CompositeDisposable(_cancellationDisposable,
                Disposable.Create(() =>
                {
                    // Disposes whichever stream is current at disposal time, not the first one.
                    _stream?.Dispose();
                }));
        }

        protected abstract AsyncServerStreamingCall<TResponse> Call(CancellationToken cancellationToken);

        protected abstract Task<bool> ConnectionWithTimeout(Task<bool> task, CancellationToken token);

        private readonly CancellationDisposable _cancellationDisposable = new CancellationDisposable();

        /// <summary>
        /// Empty by default, so a subclass that does not override it never pages.
        /// </summary>
        protected virtual string NextPageToken { get; } = string.Empty;
        protected TResponse Response { get; private set; }
        protected TRequest Request { get; }

        protected virtual void SetPageToken()
        {
            /* no-op */
        }

        public virtual IReadOnlyList<T> Current { get; }
        public bool IsDisposed => _cleanup.IsDisposed;

        public async Task<bool> MoveNext(CancellationToken cancellationToken = default)
        {
            if (_cleanup.IsDisposed)
            {
                return false;
            }

            if (cancellationToken.CanBeCanceled)
            {
                // Cancelling the caller's token disposes the whole iterator, not just this step.
                _cleanup.Add(cancellationToken.Register(() =>
                {
                    _cleanup.Dispose();
                }));
            }

            var token = _cancellationDisposable.Token;
            // Example: after a response whose NextPageToken is "p2", the next step copies "p2"
            // into the request and opens a new stream instead of reading the old one.
            if (Response == null || !NextPageToken.IsNullOrEmpty())
            {
                callNextPage(token);
            }

            var res = await moveNext(token);
            if (res && Response == null && !NextPageToken.IsNullOrEmpty())
            {
                callNextPage(token);
                res = await moveNext(token);
            }

            return res;
        }

        private async Task<bool> moveNext(CancellationToken token)
        {
            // False when the stream has ended or the internal token was cancelled during the wait.
            var result = await ConnectionWithTimeout(_stream.ResponseStream.MoveNext(token), token) && !token.IsCancellationRequested;
            if (result)
            {
                Response = _stream.ResponseStream.Current;
            }

            return result;
        }

        private void callNextPage(CancellationToken token)
        {
            if (!NextPageToken.IsNullOrEmpty())
            {
                SetPageToken();
            }

            // The previous stream is disposed before the new call replaces it.
            _stream?.Dispose();
            _stream = Call(token);
        }

        /// <summary>
        /// The current form of the async enumeration over this iterator: the token is passed to every
        /// MoveNext, and disposing the enumerator disposes the iterator.
        /// </summary>
        public IAsyncEnumerator<IReadOnlyList<T>> GetAsyncEnumerator(CancellationToken cancellationToken = default)
        {
            // Only one token is kept, so two enumerations of this instance share one state and use
            // the last token given.
            _enumerationToken = cancellationToken;
            return this;
        }

        public ValueTask<bool> MoveNextAsync()
        {
            return new ValueTask<bool>(MoveNext(_enumerationToken));
        }

        public ValueTask DisposeAsync()
        {
            Dispose();
            return default;
        }

        public IAsyncEnumerator<IReadOnlyList<T>> GetEnumerator()
        {
            return this;
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }
    }
}
