/*
 * Immutable event data reporting the new state of a track request, pairing the request with its
 * RequestState value.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
	public sealed class RequestStateEventArgs : EventArgs
	{
		public RequestStateEventArgs(ITrackRequest request, RequestState state)
		{
			Request = request;
			State = state;
		}

		public ITrackRequest Request { get; }
		public RequestState State { get; }
	}
}
