/*
 * Adapts an ACFA business-layer event into a system event with an empty camera name and a
 * timestamp and Guid passed through unchanged.
 */
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using System;
using Google.Protobuf.WellKnownTypes;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	public sealed class AcfaSystemEvent : SystemEvent<ACFAEvent>
	{
		public string EventId { get; }

		public AcfaSystemEvent(Event blEvent, string domain) 
			: base(blEvent, domain)
		{
			// EventId stays null when the nested event is missing.
			EventId = tt.Event?.Id;
		}

		public override string CameraName => string.Empty;

        protected override string GetTimestamp()
			=> tt.Timestamp;

		protected override string GetGuid()
			=> tt.Guid;
	}
}
