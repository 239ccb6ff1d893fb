/*
 * Drives paged unary gRPC listing as a single-use async enumerator. Each MoveNextAsync awaits the
 * subclass's Call and stores the reply in Response. Before every call after the first,
 * SetPageToken lets the subclass copy the previous reply's page token into the shared Request.
 * Iteration ends on cancellation, on an empty next-page token, or when the call fails with a
 * Cancelled RPC status.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
    public abstract class BaseListIterator<TData, TRequest, TResponse> : IAsyncEnumerable<IReadOnlyList<TData>>, IAsyncEnumerator<IReadOnlyList<TData>>, IAsyncDisposable {
        private readonly CancellationToken _token;

        protected readonly IBaseRootContainer Root;
        protected readonly TRequest           Request;
        protected          TResponse          Response;

        protected BaseListIterator(IBaseRootContainer root, TRequest request, CancellationToken token) {
            Root   = root;
            Request = request;
            _token = token;
        }

        protected abstract Task<TResponse> Call(CancellationToken token);

        protected virtual string NextPageToken => string.Empty;

        public async ValueTask<bool> MoveNextAsync() {
            // The base NextPageToken is always empty, so a subclass that does not override it
            // stops after exactly one page.
            if (_token.IsCancellationRequested || Response != null && NextPageToken.IsNullOrEmpty()) return false;
            try {
                if (Response != null) SetPageToken();
                Response = await Call(_token).ConfigureAwait(false);
                return true;
            }
            catch(RpcException rpcEx) when(rpcEx.Status.StatusCode == StatusCode.Cancelled) {return false;}
        }

        public virtual  IReadOnlyList<TData> Current { get; }

        protected virtual void SetPageToken() { }

        public virtual ValueTask DisposeAsync() => new ValueTask();

        public IAsyncEnumerator<IReadOnlyList<TData>> GetAsyncEnumerator(CancellationToken cancellationToken = default) => this;
    }
}
