// Stand-in for the server's own-node service: the node the client is connected to, in its domain.
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Domain;

namespace NgpServer
{
    internal class NgpNodeServiceImpl : NgpNodeService.NgpNodeServiceBase
    {
        private readonly State _state;

        public NgpNodeServiceImpl(State state)
        {
            _state = state;
        }

        public override Task<GetSelfInfoResponse> GetSelfInfo(GetSelfInfoRequest request, ServerCallContext context)
        {
            return Task.FromResult(_state.Node.Clone());
        }
    }
}
