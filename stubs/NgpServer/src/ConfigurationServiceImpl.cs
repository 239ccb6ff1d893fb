// Stand-in for the server's configuration service: the two changes the tools make to the domain's own units (the
// domain's display name, the node's "hosts/<name>" unit removed); any other unit is answered as failed.
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Config;

namespace NgpServer
{
    internal class ConfigurationServiceImpl : ConfigurationService.ConfigurationServiceBase
    {
        private readonly State _state;

        public ConfigurationServiceImpl(State state)
        {
            _state = state;
        }

        public override Task<ChangeConfigResponse> ChangeConfig(ChangeConfigRequest request, ServerCallContext context)
        {
            var response = new ChangeConfigResponse();
            foreach (var unit in request.Changed)
            {
                var displayName = unit.Properties.FirstOrDefault(p => p.Id == "display_name");
                if (unit.Uid == "domains/" + _state.Node.Status.Domain && displayName != null)
                    lock (_state.Lock)
                        _state.Node.DomainDisplayName = displayName.ValueString;
                else
                    response.Failed.Add(unit);
            }
            foreach (var unit in request.Removed)
                if (!(unit.Uid.StartsWith("hosts/") && _state.DropNode(unit.Uid.Substring("hosts/".Length))))
                    response.Failed.Add(unit);
            foreach (var unit in request.Added)
                response.Failed.Add(unit);
            return Task.FromResult(response);
        }
    }
}
