using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using System;
using System.Threading;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	/// <summary>
	/// The journal's detector events of a face request's camera (the face contacts), through the generic journal query.
	/// </summary>
	public class FaceContactEventsHistory : DetectorSystemEventsHistory<IFaceRequest>
	{
		public FaceContactEventsHistory(IFaceRequest request, TimeSpan rangeSeparator, CancellationToken token) :
			base(request, rangeSeparator, token)
		{
		}
	}
}
