/*
 * Pages through macros from the LogicService using the ListMacrosV2 streaming method. It moves to
 * the next page by writing each response's next page token into the request.
 */
namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
    using global::System.Collections.Generic;
    using global::System.Threading;
    using Norvivio.Bl.Logic;
    using Contracts;
    using Contracts.Connection;
    using Contracts.DeadlineService;
    using Contracts.LogicalObjects;

    public class ListMacroIterator : BaseAsyncStreamingIterator<IMacro, ListMacrosRequest, ListMacrosResponse>
    {
        public ListMacroIterator(IRootContainer root, ListMacrosRequest request, CancellationToken token)
            : base(root, request, token) {}

        /// <summary>
        /// Empty before any response has arrived.
        /// </summary>
        protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

        protected override void SetPageToken()
        {
            Request.PageToken = NextPageToken;
        }

        protected override string RequestToString()
        {
            // Only the requested view is included in the log text.
            return $"view={Request.View}";
        }

        protected override IStreamCall<ListMacrosResponse> Call(CancellationToken token, out GrpcChannelIdentity channelId)
        {
            return Root.Grpc.GetStreamingCall<LogicService.LogicServiceClient, ListMacrosResponse>(
                grpc => grpc.Client.ListMacrosV2(Request, null, grpc.Deadline, token), Root.DeadlineService, token, out channelId);
        }

        /// <summary>
        /// Items are exposed as IMacro without any conversion, and the value is null before the
        /// first response.
        /// </summary>
        protected override IEnumerable<IMacro> CurrentItems => Response?.Items;
    }
}
