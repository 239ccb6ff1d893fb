// Stand-in for the server's domain manager: excluding the node from its domain (the node keeps running, in no domain).
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Domain;

namespace NgpServer
{
    internal class DomainManagerImpl : DomainManager.DomainManagerBase
    {
        private readonly State _state;

        public DomainManagerImpl(State state)
        {
            _state = state;
        }

        public override Task<DropNodeResponse> DropNode(DropNodeRequest request, ServerCallContext context)
        {
            return Task.FromResult(new DropNodeResponse
            {
                Status = _state.DropNode(request.NodeName) ? DropNodeResponse.Types.EStatus.Ok : DropNodeResponse.Types.EStatus.Failed
            });
        }
    }
}
