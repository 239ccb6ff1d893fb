using System;

namespace DRAREREX.BusinessLayer.Contracts.Connection
{
    /// <summary>
    /// A gRPC client handed to a streaming call together with the deadline the call is to use.
    /// </summary>
    public interface IGrpcClient<TClient>
    {
        TClient Client { get; }

        DateTime Deadline { get; }
    }
}
