/*
 * Detector history for tampering requests; it forwards the request, range separator and token to
 * the detector base and adds no behaviour of its own.
 */
using global::DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using System;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	public class TamperingSystemEventsHistory : DetectorSystemEventsHistory<ITamperingRequest>
	{
		public TamperingSystemEventsHistory(ITamperingRequest request, TimeSpan rangeSeparator, global::System.Threading.CancellationToken token) :
			base(request, rangeSeparator, token)
		{
		}
	}
}
