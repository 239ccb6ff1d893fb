/*
 * Reads temperature detector journal events for one camera over a time range, newest first,
 * through a streaming gRPC call, and keeps only the events that convert to IDetectorSystemEvent.
 * The request matches the detector base's request but adds a Values filter holding the Temperature
 * detector type name, which narrows the query. The request is built once, and each read rewrites
 * only its Range.
 */
using Norvivio.Bl.Events;
using EEventType = Norvivio.Bl.Events.EEventType;
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	public class TemperatureSystemEventsHistory : BaseSystemEventsHistory<Event, IDetectorSystemEvent, SearchFilterArray>
	{
		#region Private Fields

		private readonly ReadEventsRequest _searchRequest;

		#endregion

		public TemperatureSystemEventsHistory(ITemperatureRequest request, TimeSpan rangeSeparator, CancellationToken token)
			: base(request.TraceId, request.Camera.Root, request.Range.Begin, request.Range.End, default, token, true, rangeSeparator)
		{
			_searchRequest = new ReadEventsRequest
			{
				Filters = new SearchFilterArray()
				{
					Filters =
					{
						new SearchFilter()
						{
							Type = EEventType.Journal,
							Subjects = { request.Camera.Name },
							Values = { DetectorType.Temperature.ToString() }
						}
					}
				},
				Descending = true
			};

		}

		#region Protected Methods

		#region Overrides of BaseSystemEventsHistory<Event,IDetectorSystemEvent,SearchFilterArray>

		protected override async Task<IEnumerable<Event>> ReadEventsAsync(TimeRange requestRange, CancellationToken token)
		{
			// The single request is reused, so each read overwrites the range of the previous one.
			_searchRequest.Range = requestRange;
			var call = Root.Grpc.GetStreamingCall<EventHistoryService.EventHistoryServiceClient, ReadEventsResponse>(
				grpc => grpc.Client.ReadEvents(_searchRequest, deadline: grpc.Deadline),
				Root.DeadlineService,
				token,
				out var channelIdentity);

			return await ReadBatchEvents(channelIdentity, call, r => r.Items).ConfigureAwait(false);
		}

		protected override bool TryConvertGrpcEvent(Event blEvent, string domain, out IDetectorSystemEvent historyEvent)
		{
			historyEvent = null;
			if (GrpcEventConverter.TryConvertGrpcEvent(blEvent, domain, out var convertedEvent))
			{
				if (convertedEvent is IDetectorSystemEvent detectorEvent)
				{
					historyEvent = detectorEvent;
				}
			}

			// False when conversion fails or when it yields a non-detector event.
			return historyEvent != null;
		}

		#endregion

		#endregion
	}
}
