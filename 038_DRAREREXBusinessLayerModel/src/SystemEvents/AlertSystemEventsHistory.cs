/*
 * Reads alert history for a time range over a streaming gRPC call and keeps only the events that
 * convert to AlertSystemEvent. The base class supplies Root, Filters and the range.
 * ReadEventsAsync builds a newest-first request, copies each generic search filter into an alert
 * filter, and hands the stream to ReadBatchEvents. TryConvertGrpcEvent delegates to the shared
 * converter and rejects results of other types.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using Norvivio.Bl.Primitive;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	public class AlertSystemEventsHistory : BaseSystemEventsHistory<Event, AlertSystemEvent, SearchFilterArray>
	{
		/// <summary>
		/// An empty trace id is passed to the base.
		/// </summary>
		public AlertSystemEventsHistory(
			IRootContainer root,
			DateTime from,
			DateTime to,
			SearchFilterArray filters,
			CancellationToken token)
			: base(string.Empty, root, from, to, filters, token, true)
		{
		}

		protected override Task<IEnumerable<Event>> ReadEventsAsync(TimeRange requestRange, CancellationToken token)
		{
			var request = new ReadAlertsRequest
			{
				Filters = new AlertsSearchFilterArray(),
				Range = requestRange,
				Descending = true
			};

			// Each caller filter maps one-to-one to an alert filter, keeping the same order.
			request.Filters.Filters.AddRange(Filters.Filters.Select(convertAlertsSearchFilter));

			var call = Root.Grpc.GetStreamingCall<EventHistoryService.EventHistoryServiceClient, ReadAlertsResponse>(
				grpc => grpc.Client.ReadAlerts(request, deadline: grpc.Deadline),
				Root.DeadlineService,
				token,
				out var channelIdentity);

			return ReadBatchEvents(channelIdentity, call, r => r.Items);
		}

		protected override bool TryConvertGrpcEvent(Event blEvent, string domain, out AlertSystemEvent historyEvent)
		{
			historyEvent = null;
			if (GrpcEventConverter.TryConvertGrpcEvent(blEvent, domain, out var convertedEvent))
			{
				if (convertedEvent is AlertSystemEvent alertEvent)
				{
					historyEvent = alertEvent;
				}
			}

			// Returns false both when conversion fails and when it yields another event type.
			return historyEvent != null;
		}

		private AlertsSearchFilter convertAlertsSearchFilter(SearchFilter filter)
		{
			var result = new AlertsSearchFilter();
			// Null collections are skipped, leaving that list of the alert filter empty.
			if (filter.Values != null)
			{
				result.Values.AddRange(filter.Values);
			}

			if (filter.Texts != null)
			{
				result.Texts.AddRange(filter.Texts);
			}

			if (filter.Subjects != null)
			{
				result.Subjects.AddRange(filter.Subjects);
			}

			return result;
		}
	}
}
