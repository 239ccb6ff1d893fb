using System;
using System.Threading;
using Grpc.Core;

namespace DRAREREX.BusinessLayer.Contracts.Connection
{
    /// <summary>
    /// A server streaming call whose token runs out when no item arrives in time.
    /// </summary>
    public interface IStreamCall<TResponse> : IDisposable
    {
        AsyncServerStreamingCall<TResponse> Call { get; }

        CancellationToken Token { get; }

        IAsyncStreamReader<TResponse> ResponseStream { get; }

        /// <summary>
        /// Gives the token its time again, after an item was read.
        /// </summary>
        void ExpandToken();
    }
}
