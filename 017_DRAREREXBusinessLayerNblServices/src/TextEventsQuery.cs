/*
 * Two event-history queries that differ only in the request they hold and the streaming method
 * they open: text events through ReadTextEvents and JSON events through ReadEvents.
 */
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using System.Threading;

namespace DRAREREX.BusinessLayer.NblServices
{
	internal class TextEventsQuery : BaseEventsQuery<ReadTextEventsResponse>
	{
		private readonly ReadTextEventsRequest _request;

		public TextEventsQuery(IGrpcConnection connection, ReadTextEventsRequest request) : base(connection)
		{
			_request = request;
		}

		protected override Grpc.Core.AsyncServerStreamingCall<ReadTextEventsResponse> CallAction(global::System.Threading.CancellationToken token)
		{
			// Passes null headers and a null deadline, so no per-call deadline is set and the
			// token cancels the stream.
			return EventHistoryService.ReadTextEvents(_request, null, null, token);
		}
	}

	internal class JsonEventsQuery : BaseEventsQuery<ReadEventsResponse>
	{
		private readonly ReadEventsRequest _request;

		public JsonEventsQuery(IGrpcConnection connection, ReadEventsRequest request) : base(connection)
		{
			_request = request;
		}

		protected override Grpc.Core.AsyncServerStreamingCall<ReadEventsResponse> CallAction(CancellationToken token)
		{
			return EventHistoryService.ReadEvents(_request,null, null, token);
		}
	}
}
