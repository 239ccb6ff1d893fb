namespace DRAREREX.System.Map.AxiomRenderFramework.GlobalTracking
{
    using global::System.Collections.Generic;
    using global::System.Threading;
    using Norvivio.Bl.Domain;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Connection;
    using DRAREREX.BusinessLayer.NblServices.Iterators;

    /// <summary>
    /// Pages through the global trackers of the requested maps, following NextPageToken until the server returns an
    /// empty one.
    /// </summary>
    internal class ListGlobalTrackerIterator : BaseAsyncStreamingIterator<GlobalTracker, ListGlobalTrackersRequest, ListGlobalTrackersResponse>
    {
        public ListGlobalTrackerIterator(IRootContainer root, ListGlobalTrackersRequest request, CancellationToken token)
            : base(root, request, token) {}

        protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

        protected override void SetPageToken()
        {
            Request.PageToken = NextPageToken;
        }

        protected override string RequestToString()
        {
            return $"maps={string.Join(",", Request.MapIds)}, view={Request.View}";
        }

        protected override IStreamCall<ListGlobalTrackersResponse> Call(CancellationToken token, out GrpcChannelIdentity channelId)
        {
            return Root.Grpc.GetStreamingCall<DomainService.DomainServiceClient, ListGlobalTrackersResponse>(
                grpc => grpc.Client.ListGlobalTrackers(Request, null, grpc.Deadline, token), Root.DeadlineService, token, out channelId);
        }

        protected override IEnumerable<GlobalTracker> CurrentItems => Response?.Items ?? (IEnumerable<GlobalTracker>)new GlobalTracker[0];
    }
}
