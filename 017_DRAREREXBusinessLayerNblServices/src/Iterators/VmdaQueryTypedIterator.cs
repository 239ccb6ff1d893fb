/*
 * Runs a structured VMDA query, given as a QueryDescription rather than text, against one source
 * through the ExecuteQueryTyped streaming method.
 */
using System;
using System.Threading;
using Norvivio.Bl.Vmda;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
    internal class VmdaQueryTypedIterator : BaseVmdaQueryIterator<ExecuteQueryTypedRequest> {
        /// <summary>
        /// Unlike the text query, no Language is set. The source fills both the access point and
        /// the camera id, under the fixed schema id.
        /// </summary>
        public VmdaQueryTypedIterator(IBaseRootContainer root, TimeRange timeRange, TimeSpan rangeSeparator, string vmdaSource
            , QueryDescription query, CancellationToken token)
            : base(root, timeRange, rangeSeparator, vmdaSource, new ExecuteQueryTypedRequest {
                AccessPoint = vmdaSource,
                CameraID = vmdaSource,
                SchemaID = "vmda_schema",
                Query = query
            }, token) { }

        /// <summary>
        /// Rewrites both bounds of the shared request as UTC timestamps, so the next Call sends
        /// whichever range was set last.
        /// </summary>
        protected override void SetRequestRange(TimeRange range) {
            Request.DtPosixStartTime = range.Begin.ToUtcTimestamp();
            Request.DtPosixEndTime   = range.End.ToUtcTimestamp();
        }

        protected override string RequestToString() => $"period=[{Request.DtPosixStartTime} - {Request.DtPosixEndTime}]";

        /// <summary>
        /// The typed streaming method still yields ExecuteQueryResponse messages.
        /// </summary>
        protected override IStreamCall<ExecuteQueryResponse> Call(CancellationToken token, out GrpcChannelIdentity channelId) => 
            Root.Grpc.GetStreamingCall<VMDAService.VMDAServiceClient, ExecuteQueryResponse>(
                grpc => grpc.Client.ExecuteQueryTyped(Request, null, grpc.Deadline, token), Root.DeadlineService, token, out channelId);
    }
}
