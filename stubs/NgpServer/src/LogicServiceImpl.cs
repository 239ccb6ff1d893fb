// Stand-in for the server's logic service: the stand-in has no macros.
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Logic;

namespace NgpServer
{
    internal class LogicServiceImpl : LogicService.LogicServiceBase
    {
        public override Task ListMacrosV2(ListMacrosRequest request, IServerStreamWriter<ListMacrosResponse> responseStream, ServerCallContext context)
        {
            return Task.CompletedTask;
        }
    }
}
