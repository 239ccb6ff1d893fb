/*
 * Sends domain membership and naming changes to the server over gRPC. Each request gets a deadline
 * from the root container's deadline service and carries the caller's cancellation token. The root
 * container supplies the gRPC executor, the deadline service and the current domain name. Adding a
 * node and the DomainManager drop path both check the reply status and throw on anything but Ok.
 * Dropping a node on the 4.6.0 branch and renaming the domain instead send configuration changes,
 * and those replies are not checked.
 */
using Norvivio.Bl.Config;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using System;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using Google.Protobuf;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class DomainManagerProxy : IDomainManagerProxy
    {
        private readonly IBaseRootContainer _root;

        public DomainManagerProxy(IBaseRootContainer root)
        {
            _root = root;
        }

        public async Task AddNodeAsync(
            string nodeName,
            string corbaEndpoints,
            CancellationToken token = default(CancellationToken))
        {
            var addNodeRequest = new AddNodeRequest
            {
                CorbaInterface = new AddNodeRequest.Types.CorbaInterfaceOption()
            };
            
            // The endpoint list is split on commas without trimming, so "a, b" gives "a" and " b".
            // An empty string gives one empty endpoint.
            addNodeRequest.CorbaInterface.Endpoints.Add(corbaEndpoints.Split(','));

            var request = addNodeRequest;
            
            // NodeName is only set when one is given; otherwise the request keeps its protobuf
            // default.
            if (!nodeName.IsNullOrEmpty())
            {
                request.NodeName = nodeName;
            }

            // The deadline is looked up by the TryAddNode operation kind, not by the request
            // itself.
            var reply = await _root.Grpc.ExecuteAsync(
                (DomainManager.DomainManagerClient client) => client.AddNodeAsync(
                    request,
                    deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.TryAddNode),
                    cancellationToken: token)).ConfigureAwait(false);

            if (reply.Status != AddNodeResponse.Types.EStatus.Ok)
            {
                throw new Exception($@"Can`t add node to domain, status = {reply.Status}");
            }
        }

        public async Task DropNodeAsync(
            string nodeName,
            CancellationToken token = default(CancellationToken))
        {
            // On the 4.6.0 branch the node is removed by deleting its "hosts/" config unit, so no
            // DropNode status can be checked.
            if (NgpVersion.Is460Branch(_root))
            {
                var request = new ChangeConfigRequest { Removed = { new Unit{ Uid = "hosts/" + nodeName } } };
                await _root.Grpc.ExecuteAsync(
                (ConfigurationService.ConfigurationServiceClient client) => client.ChangeConfigAsync(
                    request,
                    deadline: _root.DeadlineService.Deadline(client, request),
                    cancellationToken: token)).ConfigureAwait(false);
            }
            else
            {
                var reply = await _root.Grpc.ExecuteAsync(
                    (DomainManager.DomainManagerClient client) => client.DropNodeAsync(
                        new DropNodeRequest { NodeName = nodeName },
                        deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.DropNode),
                        cancellationToken: token)).ConfigureAwait(false);

                if (reply.Status != DropNodeResponse.Types.EStatus.Ok)
                {
                    throw new Exception($@"Can`t remove node from domain, status = {reply.Status}");
                }
            }
        }

        public async Task RenameDomainAsync(string domainName, CancellationToken token = default(CancellationToken))
        {
            // The rename changes only the DisplayName property of the unit for the domain name the
            // root container currently holds. The unit id is unchanged.
            var request = new ChangeConfigRequest { Changed = { new Unit { 
                Uid = "domains/" + _root.DomainName,
                Properties = { new Property{ Id = Framework.UI.Utility.PropertyName.DisplayName, ValueString = domainName} }
            }} };
        
            await _root.Grpc.ExecuteAsync(
                (ConfigurationService.ConfigurationServiceClient client) => client.ChangeConfigAsync(
                    request,
                    deadline: _root.DeadlineService.Deadline(client, request),
                    cancellationToken: token)).ConfigureAwait(false);
        }
    }
}
