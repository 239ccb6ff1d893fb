using System;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;

namespace DRAREREX.BusinessLayer.Contracts.Connection
{
    /// <summary>
    /// Runs the calls of one connection over its pool of gRPC channels, each kind of call on the
    /// channels of its type, and watches their state.
    /// </summary>
    public interface IGrpcInvoker : IAsyncDisposable
    {
        IObservable<(GrpcChannelType type, GrpcChannelState state)> GrpcState { get; }

        Task<bool> TryConnectAsync(int timeoutMs, int maxAttempts, CancellationToken token);

        Task<bool> HealthCheckAsync(GrpcChannelType type, CancellationToken token);

        Task StartAsync();

        TResponse Execute<TClient, TResponse>(Func<TClient, TResponse> operation) where TClient : ClientBase;

        TResponse Execute<TClient, TResponse>(GrpcChannelType type, Func<TClient, TResponse> operation) where TClient : ClientBase;

        Task<TResponse> ExecuteAsync<TClient, TResponse>(Func<TClient, AsyncUnaryCall<TResponse>> operation) where TClient : ClientBase;

        Task<TResponse> ExecuteAsync<TClient, TResponse>(GrpcChannelType type, Func<TClient, AsyncUnaryCall<TResponse>> operation) where TClient : ClientBase;

        AsyncServerStreamingCall<TResponse> GetEventStreamingCall<TClient, TResponse>(Func<TClient, AsyncServerStreamingCall<TResponse>> operation, out GrpcChannelIdentity channelId) where TClient : ClientBase;

        IStreamCall<TResponse> GetStreamingCall<TClient, TResponse>(Func<IGrpcClient<TClient>, AsyncServerStreamingCall<TResponse>> operation, IDeadlineService deadlineService, CancellationToken token, out GrpcChannelIdentity channelId) where TClient : ClientBase;

        IStreamCall<TResponse> GetStreamingCall<TClient, TResponse>(GrpcChannelType type, Func<IGrpcClient<TClient>, AsyncServerStreamingCall<TResponse>> operation, IDeadlineService deadlineService, CancellationToken token, out GrpcChannelIdentity channelId) where TClient : ClientBase;

        AsyncClientStreamingCall<TRequest, TResponse> GetClientStreamingCall<TClient, TRequest, TResponse>(Func<TClient, AsyncClientStreamingCall<TRequest, TResponse>> operation, out GrpcChannelIdentity channelId) where TClient : ClientBase;

        AsyncDuplexStreamingCall<TRequest, TResponse> GetDuplexStreamingCall<TClient, TRequest, TResponse>(Func<TClient, AsyncDuplexStreamingCall<TRequest, TResponse>> operation, out GrpcChannelIdentity channelId) where TClient : ClientBase;

        Task<bool> MoveNext<TResponse>(GrpcChannelIdentity channelId, IStreamCall<TResponse> streamCall);

        Task<bool> MoveNext<TResponse>(GrpcChannelIdentity channelId, AsyncServerStreamingCall<TResponse> call, CancellationToken token);

        Task<bool> MoveNext<TRequest, TResponse>(GrpcChannelIdentity channelId, AsyncDuplexStreamingCall<TRequest, TResponse> call, CancellationToken token);

        Task WriteAsync<TRequest, TResponse>(GrpcChannelIdentity channelId, AsyncClientStreamingCall<TRequest, TResponse> call, TRequest request);

        Task WriteAsync<TRequest, TResponse>(GrpcChannelIdentity channelId, AsyncDuplexStreamingCall<TRequest, TResponse> call, TRequest request);
    }
}
