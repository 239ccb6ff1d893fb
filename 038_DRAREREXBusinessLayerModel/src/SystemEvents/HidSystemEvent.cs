/*
 * Wraps a HID event as a system event, with timestamp and Guid copied unchanged from the event's
 * own fields.
 */
using Google.Protobuf.WellKnownTypes;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using System;
using System.Security.Cryptography;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	public sealed class HidSystemEvent : SystemEvent<HidEvent>
	{
		public HidSystemEvent(Event blEvent, string domain)
			: base(blEvent, domain)
		{
		}

        protected override string GetTimestamp()
			=> tt.Timestamp;

		protected override string GetGuid()
			=> tt.Guid;
	}
}
