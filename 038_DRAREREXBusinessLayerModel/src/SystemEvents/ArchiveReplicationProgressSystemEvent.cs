/*
 * Wraps an archive replication progress event as a system event whose timestamp and Guid are taken
 * unchanged from the event's own fields.
 */
using Norvivio.Bl.Events;
using Google.Protobuf.WellKnownTypes;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using System;
using System.Security.Cryptography;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	public sealed class ArchiveReplicationProgressSystemEvent : SystemEvent<ArchiveReplicationProgressEvent>
	{
		public ArchiveReplicationProgressSystemEvent(Event blEvent, string domain)
			: base(blEvent, domain)
		{
		}

        protected override string GetTimestamp()
			=> tt.Timestamp;

		protected override string GetGuid()
			=> tt.Guid;
	}
}
