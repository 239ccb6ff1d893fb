/*
 * Pages through ACFA components over a DomainService streaming call. Before the next page is
 * requested, each response's next page token is copied into the request. Each page yields its
 * relation components ahead of the regular items.
 */
namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading;
    using Norvivio.Bl.Domain;
    using Contracts;
    using Contracts.Connection;

    public class ListAcfaComponentIterator : BaseAsyncStreamingIterator<AcfaComponent, ListAcfaComponentsRequest, ListAcfaComponentsResponse>
    {
        public ListAcfaComponentIterator(IRootContainer root, ListAcfaComponentsRequest request, CancellationToken token)
            : base(root, request, token) {}

        protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

        protected override void SetPageToken()
        {
            Request.PageToken = NextPageToken;
        }

        protected override string RequestToString()
        {
            // Falls back to the word empty when no query is set.
            return $"mode={Request.Mode}, query={Request?.Query?.ToString() ?? "empty"}";
        }

        protected override IStreamCall<ListAcfaComponentsResponse> Call(CancellationToken token, out GrpcChannelIdentity channelId)
        {
            return Root.Grpc.GetStreamingCall<DomainService.DomainServiceClient, ListAcfaComponentsResponse>(
                grpc => grpc.Client.ListAcfaComponents(Request, null, grpc.Deadline, token), Root.DeadlineService, token, out channelId);
        }

        protected override IEnumerable<AcfaComponent> CurrentItems
        {
            get
            {
                // Unlike the batch iterators, this returns an empty array instead of null before
                // any response.
                if (Response == null) return new AcfaComponent[0];
                // For example, two relations and three items give five components, with the
                // relations first. ToArray materializes the page once per read.
                var items = Response.Relations.Any() 
                                ? Response.Relations.Concat(Response.Items)
                                : Response.Items;
                return items.ToArray();
            }
        }
    }
}
