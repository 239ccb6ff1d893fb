using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using Norvivio.Bl.Primitive;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	/// <summary>
	/// The system journal of one domain between two times, matching any of the filters; each event the converter
	/// knows becomes its system event.
	/// </summary>
	public class SystemEventsHistory : BaseSystemEventsHistory<Event, ISystemEvent, SearchFilterArray>
	{
		public SystemEventsHistory(IRootContainer root, DateTime from, DateTime to, SearchFilterArray filters, CancellationToken token)
			: base(string.Empty, root, from, to, filters, token, true)
		{
		}

		protected override Task<IEnumerable<Event>> ReadEventsAsync(TimeRange requestRange, CancellationToken token)
		{
			var request = new ReadEventsRequest
			{
				Filters = Filters,
				Range = requestRange,
				Descending = true
			};

			var call = Root.Grpc.GetStreamingCall<EventHistoryService.EventHistoryServiceClient, ReadEventsResponse>(
				grpc => grpc.Client.ReadEvents(request, deadline: grpc.Deadline),
				Root.DeadlineService,
				token,
				out var channelIdentity);

			return ReadBatchEvents(channelIdentity, call, r => r.Items);
		}

		protected override bool TryConvertGrpcEvent(Event blEvent, string domain, out ISystemEvent historyEvent)
		{
			return GrpcEventConverter.TryConvertGrpcEvent(blEvent, domain, out historyEvent);
		}
	}
}
