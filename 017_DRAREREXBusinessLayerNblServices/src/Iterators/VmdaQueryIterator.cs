/*
 * Runs an event-basic text query against one VMDA source over a server-streaming VMDAService call.
 * It reuses a single request object whose start and end times SetRequestRange rewrites.
 */
using System;
using System.Threading;
using Norvivio.Bl.Vmda;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
    internal class VmdaQueryIterator : BaseVmdaQueryIterator<ExecuteQueryRequest> {
        /// <summary>
        /// The VMDA source serves as both access point and camera id, and the schema id is fixed.
        /// </summary>
        public VmdaQueryIterator(IBaseRootContainer root, TimeRange timeRange, TimeSpan rangeSeparator, string vmdaSource
            , string query, CancellationToken token)
            : base(root, timeRange, rangeSeparator, vmdaSource, new ExecuteQueryRequest {
                AccessPoint = vmdaSource,
                Language = "EVENT_BASIC",
                CameraID = vmdaSource,
                SchemaID = "vmda_schema",
                Query = query
            }, token) { }

        /// <summary>
        /// Overwrites both bounds of the shared request as UTC timestamps, so it must run before
        /// Call for the intended range.
        /// </summary>
        protected override void SetRequestRange(TimeRange range) {
            Request.DtPosixStartTime = range.Begin.ToUtcTimestamp();
            Request.DtPosixEndTime   = range.End.ToUtcTimestamp();
        }

        /// <summary>
        /// The log text shows the timestamps currently set on the request.
        /// </summary>
        protected override string RequestToString() => $"period=[{Request.DtPosixStartTime} - {Request.DtPosixEndTime}]";

        protected override IStreamCall<ExecuteQueryResponse> Call(CancellationToken token, out GrpcChannelIdentity channelId) => 
            Root.Grpc.GetStreamingCall<VMDAService.VMDAServiceClient, ExecuteQueryResponse>(
                grpc => grpc.Client.ExecuteQuery(Request, null, grpc.Deadline, token), Root.DeadlineService, token, out channelId);
    }
}
