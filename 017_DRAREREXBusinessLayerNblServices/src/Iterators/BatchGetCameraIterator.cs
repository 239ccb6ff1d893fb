/*
 * Requests cameras in one batch through the DomainService streaming call and exposes the items of
 * each streamed response unchanged.
 */
namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
    using global::System.Collections.Generic;
    using global::System.Threading;
    using Norvivio.Bl.Domain;
    using Contracts;
    using Contracts.Connection;

    public class BatchGetCameraIterator : BaseAsyncStreamingIterator<Camera, BatchGetCamerasRequest, BatchGetCamerasResponse>
    {
        public BatchGetCameraIterator(IRootContainer root, BatchGetCamerasRequest request, CancellationToken token)
            : base(root, request, token) {}

        /// <summary>
        /// Null until the first response has arrived.
        /// </summary>
        protected override IEnumerable<Camera> CurrentItems => Response?.Items;
        
        protected override string RequestToString()
        {
            // Only the count of requested items is logged.
            return $"items={Request.Items.Count}";
        }
        
        /// <summary>
        /// The grpc wrapper supplies the deadline, and the resolved channel is returned through
        /// channelId alongside the call.
        /// </summary>
        protected override IStreamCall<BatchGetCamerasResponse> Call(CancellationToken token, out GrpcChannelIdentity channelId)
        {
            return Root.Grpc.GetStreamingCall<DomainService.DomainServiceClient, BatchGetCamerasResponse>(
                grpc => grpc.Client.BatchGetCameras(Request, null, grpc.Deadline, token), Root.DeadlineService, token, out channelId);
        }
    }
}
