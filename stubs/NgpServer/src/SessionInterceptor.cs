// Stand-in for the server's session check: every call but the login itself must carry the token of an open session,
// or it ends Unauthenticated.
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Core.Interceptors;

namespace NgpServer
{
    internal class SessionInterceptor : Interceptor
    {
        private readonly State _state;

        public SessionInterceptor(State state)
        {
            _state = state;
        }

        public override Task<TResponse> UnaryServerHandler<TRequest, TResponse>(TRequest request, ServerCallContext context, UnaryServerMethod<TRequest, TResponse> continuation)
        {
            check(context);
            return continuation(request, context);
        }

        public override Task ServerStreamingServerHandler<TRequest, TResponse>(TRequest request, IServerStreamWriter<TResponse> responseStream, ServerCallContext context, ServerStreamingServerMethod<TRequest, TResponse> continuation)
        {
            check(context);
            return continuation(request, responseStream, context);
        }

        private void check(ServerCallContext context)
        {
            if (context.Method.EndsWith("/AuthenticateEx"))
                return;
            if (_state.SessionUser(context) == null)
                throw new RpcException(new Status(StatusCode.Unauthenticated, "No open session."));
        }
    }
}
