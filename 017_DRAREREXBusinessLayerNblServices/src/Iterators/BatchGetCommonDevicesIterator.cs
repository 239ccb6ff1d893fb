/*
 * Requests common devices in one batch through the DomainService streaming call. The items of each
 * streamed response are passed on as received, with no per-item transformation.
 */
namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
    using global::System.Collections.Generic;
    using global::System.Threading;
    using Norvivio.Bl.Domain;
    using Contracts;
    using Contracts.Connection;

    public class BatchGetCommonDevicesIterator : BaseAsyncStreamingIterator<CommonDevice, BatchGetCommonDevicesRequest, BatchGetCommonDevicesResponse>
    {
        public BatchGetCommonDevicesIterator(IRootContainer root, BatchGetCommonDevicesRequest request, CancellationToken token)
            : base(root, request, token) {}

        /// <summary>
        /// Null rather than empty until a response has arrived.
        /// </summary>
        protected override IEnumerable<CommonDevice> CurrentItems => Response?.Items;

        protected override string RequestToString()
        {
            // Only the number of requested devices goes into the log text.
            return $"items={Request.Items.Count}";
        }
        
        protected override IStreamCall<BatchGetCommonDevicesResponse> Call(CancellationToken token, out GrpcChannelIdentity channelId)
        {
            // The deadline comes from the grpc wrapper, and channelId reports which channel served
            // the stream.
            return Root.Grpc.GetStreamingCall<DomainService.DomainServiceClient, BatchGetCommonDevicesResponse>(
                grpc => grpc.Client.BatchGetCommonDevices(Request, null, grpc.Deadline, token), Root.DeadlineService, token, out channelId);
        }
    }
}
