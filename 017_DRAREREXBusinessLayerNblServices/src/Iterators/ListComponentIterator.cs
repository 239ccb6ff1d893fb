/*
 * Pages through domain components of one requested type and view over a DomainService streaming
 * call. After a response, SetPageToken writes its NextPageToken into the shared request, so the
 * next call asks for the following page. A null response gives an empty token.
 */
namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
    using global::System.Collections.Generic;
    using global::System.Threading;
    using Norvivio.Bl.Domain;
    using Contracts;
    using Contracts.Connection;

    public class ListComponentIterator : BaseAsyncStreamingIterator<Component, ListComponentsRequest, ListComponentsResponse>
    {
        public ListComponentIterator(IRootContainer root, ListComponentsRequest request, CancellationToken token)
            : base(root, request, token) {}

        protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

        protected override void SetPageToken()
        {
            Request.PageToken = NextPageToken;
        }

        protected override string RequestToString()
        {
            // The log text names only the component type and the view.
            return $"componentType={Request.ComponentType}, view={Request.View}";
        }

        protected override IStreamCall<ListComponentsResponse> Call(CancellationToken token, out GrpcChannelIdentity channelId)
        {
            return Root.Grpc.GetStreamingCall<DomainService.DomainServiceClient, ListComponentsResponse>(
                grpc => grpc.Client.ListComponents(Request, null, grpc.Deadline, token), Root.DeadlineService, token, out channelId);
        }

        /// <summary>
        /// Yields null, not an empty sequence, before the first response arrives.
        /// </summary>
        protected override IEnumerable<Component> CurrentItems => Response?.Items;
    }
}
