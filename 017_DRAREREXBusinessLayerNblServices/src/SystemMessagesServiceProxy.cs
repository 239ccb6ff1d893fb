/*
 * Builds event-history queries over one gRPC connection and returns each as an observable. Both
 * methods convert the time range to UTC timestamps and start at offset zero with a limit of
 * PORTION_SIZE. The JSON query passes the caller's filter array. The text query folds the access
 * point, origin ids and search text into one text filter.
 */
using System.Collections.Generic;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.BusinessLayer.NblServices
{
	public class SystemMessagesServiceProxy : ISystemMessagesServiceProxy
	{
		private readonly IGrpcConnection _connection;
		/// <summary>
		/// Limit placed in each request built here.
		/// </summary>
		private const int PORTION_SIZE = 300;

		public SystemMessagesServiceProxy(IGrpcConnection connection)
		{
			_connection = connection;

		}

		#region ISystemMessagesSevice
		public IObservable<ReadEventsResponse> QueryJsonEvents(string accessPoint, TimeRange range, IEnumerable<string> originIds,
			SearchFilterArray filters)
		{
			var queryRequest = new ReadEventsRequest()
			{
				Filters = filters ?? new SearchFilterArray(),
				Range = new Norvivio.Bl.Primitive.TimeRange()
				{
					BeginTime = range.Begin.ToUtcTimestamp(),
					EndTime = range.End.ToUtcTimestamp()
				},
				Limit = PORTION_SIZE,
				Offset = 0
			};

			return new JsonEventsQuery(_connection, queryRequest).Run();
		}

		/// <summary>
		/// The access point and the origin ids are sent as the filter's subjects, and the search
		/// text as its text.
		/// </summary>
		public IObservable<ReadTextEventsResponse> QueryTextEvents(string accessPoint, TimeRange range, IEnumerable<string> originIds,
			string searchText)
		{
			var filter = new SearchTextFilter();
			// Empty values are left out, so a filter with no subjects or texts is still sent.
			if (!string.IsNullOrEmpty(accessPoint))
				filter.Subjects.Add(accessPoint);
			if (originIds != null)
				filter.Subjects.AddRange(originIds);
			if (!string.IsNullOrEmpty(searchText))
				filter.Texts.Add(searchText);

			var queryRequest = new ReadTextEventsRequest()
			{
				Filters = new SearchTextFilterArray { Filters = { filter } },
				Range = new Norvivio.Bl.Primitive.TimeRange()
				{
					BeginTime = range.Begin.ToUtcTimestamp(),
					EndTime = range.End.ToUtcTimestamp()
				},
				Limit = PORTION_SIZE,
				Offset = 0,
			};

			return new TextEventsQuery(_connection, queryRequest).Run();
		}
		#endregion
	}
}
