/*
 * Readonly event data pairing a completed external events request with the list of time ranges it
 * produced. Both are stored as passed.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
	public class ExternalEventsRequestCompletedEventArgs : EventArgs
	{
		public readonly IExternalEventsRequest Request;
		public readonly IList<TimeRange> TimeRanges;

		public ExternalEventsRequestCompletedEventArgs(IExternalEventsRequest request, IList<TimeRange> timeRanges)
		{
			Request = request;
			TimeRanges = timeRanges;
		}
	}
}
