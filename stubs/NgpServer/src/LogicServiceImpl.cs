// Stand-in for the server's logic service: the stand-in has no macros; its configuration (event age and cleanup,
// alert time-outs, required comments) is kept in memory.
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

        private readonly GetConfigResponse _config = new GetConfigResponse();

        public override Task<GetConfigResponse> GetConfig(GetConfigRequest request, ServerCallContext context)
        {
            lock (_config)
                return Task.FromResult(_config.Clone());
        }

        /// <summary>Takes the values the request carries; the others stay.</summary>
        public override Task<ChangeConfigResponse> ChangeConfig(ChangeConfigRequest request, ServerCallContext context)
        {
            lock (_config)
            {
                _config.MaxEventAge = request.MaxEventAge ?? _config.MaxEventAge;
                _config.EventCleanupPeriod = request.EventCleanupPeriod ?? _config.EventCleanupPeriod;
                _config.RuleAlertTtl = request.RuleAlertTtl ?? _config.RuleAlertTtl;
                _config.UserAlertTtl = request.UserAlertTtl ?? _config.UserAlertTtl;
                _config.ConditionalTtl = request.ConditionalTtl ?? _config.ConditionalTtl;
                _config.RequiredComment = request.RequiredComment ?? _config.RequiredComment;
            }
            return Task.FromResult(new ChangeConfigResponse());
        }
    }
}
