using System.Collections.Generic;
using System.Threading;
using Norvivio.Bl.Heatmap;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
	/// <summary>
	/// Streams the answers of a heat-map query given as text; each streamed answer is one item.
	/// </summary>
	internal class HeatMapQueryIterator : BaseAsyncStreamingIterator<ExecuteHeatmapQueryResponse, ExecuteHeatmapQueryRequest, ExecuteHeatmapQueryResponse>
	{
		public HeatMapQueryIterator(IBaseRootContainer root, ExecuteHeatmapQueryRequest request, CancellationToken token)
			: base(root, request, token)
		{
		}

		protected override IEnumerable<ExecuteHeatmapQueryResponse> CurrentItems =>
			Response == null ? null : new[] { Response };

		protected override string RequestToString() => $"camera={Request.CameraID}, period=[{Request.DtPosixStartTime} - {Request.DtPosixEndTime}]";

		protected override IStreamCall<ExecuteHeatmapQueryResponse> Call(CancellationToken token, out GrpcChannelIdentity channelId) =>
			Root.Grpc.GetStreamingCall<HeatMapService.HeatMapServiceClient, ExecuteHeatmapQueryResponse>(
				grpc => grpc.Client.ExecuteHeatmapQuery(Request, null, grpc.Deadline, token), Root.DeadlineService, token, out channelId);
	}

	/// <summary>
	/// The same for a query given as a typed description.
	/// </summary>
	internal class HeatMapQueryTypedIterator : BaseAsyncStreamingIterator<ExecuteHeatmapQueryResponse, ExecuteHeatmapQueryTypedRequest, ExecuteHeatmapQueryResponse>
	{
		public HeatMapQueryTypedIterator(IBaseRootContainer root, ExecuteHeatmapQueryTypedRequest request, CancellationToken token)
			: base(root, request, token)
		{
		}

		protected override IEnumerable<ExecuteHeatmapQueryResponse> CurrentItems =>
			Response == null ? null : new[] { Response };

		protected override string RequestToString() => $"camera={Request.CameraID}, period=[{Request.DtPosixStartTime} - {Request.DtPosixEndTime}]";

		protected override IStreamCall<ExecuteHeatmapQueryResponse> Call(CancellationToken token, out GrpcChannelIdentity channelId) =>
			Root.Grpc.GetStreamingCall<HeatMapService.HeatMapServiceClient, ExecuteHeatmapQueryResponse>(
				grpc => grpc.Client.ExecuteHeatmapQueryTyped(Request, null, grpc.Deadline, token), Root.DeadlineService, token, out channelId);
	}
}
