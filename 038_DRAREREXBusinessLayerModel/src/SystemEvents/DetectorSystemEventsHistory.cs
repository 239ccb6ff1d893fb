/*
 * Base for camera detector histories: it reads journal events for one camera over a time range,
 * newest first, and keeps those that convert to IDetectorSystemEvent. The request is built once
 * from the track request, and only its Range changes on each read. ReadBatchEvents consumes the
 * gRPC stream, and TryConvertGrpcEvent filters the converted results by type.
 */
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;

using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Threading;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using Norvivio.Bl.Events;
using EEventType = Norvivio.Bl.Events.EEventType;
using Norvivio.Bl.Primitive;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	public abstract class DetectorSystemEventsHistory<TRequest> : BaseSystemEventsHistory<Event, IDetectorSystemEvent, SearchFilterArray>
		where TRequest : ITrackRequest
	{
		#region Private Fields

		private readonly ReadEventsRequest _searchRequest;

		#endregion

		protected DetectorSystemEventsHistory(TRequest request, TimeSpan rangeSeparator, CancellationToken token)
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
							// Only Journal events whose subject is the camera name are requested,
							// with no filter on values.
							Type = EEventType.Journal,
							Subjects = { request.Camera.Name }
						}
					}
				},
				Descending = true
			};
		}

		#region Protected Methods

		protected override async Task<IEnumerable<Event>> ReadEventsAsync(TimeRange requestRange, CancellationToken token)
		{
			// The shared request is mutated, so each read replaces the range that the previous
			// read set.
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

			// False when conversion fails or when the result is not a detector event.
			return historyEvent != null;
		}

		#endregion
	}
}
