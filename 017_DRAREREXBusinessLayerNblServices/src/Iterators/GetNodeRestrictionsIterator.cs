using System.Collections.Generic;
using System.Threading;
using Norvivio.Bl.License;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.Services;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
    /// <summary>
    /// The licence restrictions of the requested nodes, one node a response; a response that carries a failure
    /// instead of restrictions gives no item.
    /// </summary>
    public class GetNodeRestrictionsIterator : BaseAsyncStreamingIterator<NodeRestriction, GetNodeRestrictionsRequest, GetNodeRestrictionsResponse>
    {
        public GetNodeRestrictionsIterator(IBaseRootContainer root, CancellationToken token, GetNodeRestrictionsRequest request)
            : base(root, request, token)
        {
        }

        protected override IEnumerable<NodeRestriction> CurrentItems =>
            Response?.ResponseCase == GetNodeRestrictionsResponse.ResponseOneofCase.Restrictions
                ? new[] { new NodeRestriction { Node = Response.NodeRef?.Name, Restrictions = Response.Restrictions } }
                : new NodeRestriction[0];

        protected override string RequestToString() => $"nodes={Request.Nodes.Count}";

        protected override IStreamCall<GetNodeRestrictionsResponse> Call(CancellationToken token, out GrpcChannelIdentity channelId) =>
            Root.Grpc.GetStreamingCall<LicenseService.LicenseServiceClient, GetNodeRestrictionsResponse>(
                grpc => grpc.Client.GetNodeRestrictions(Request, deadline: grpc.Deadline, cancellationToken: token),
                Root.DeadlineService, token, out channelId);
    }
}
