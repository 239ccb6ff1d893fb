/*
 * Wraps an LDAP synchronization state change at Info severity, exposing the state and the last
 * successful sync time, and derives a repeatable Guid.
 */
using Norvivio.Bl.Events;
using Google.Protobuf.WellKnownTypes;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.Utility;
using System;
using System.Security.Cryptography;
using System.Text;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	public sealed class LdapSynchronizationStateChangedSystemEvent : SystemEvent<LDAPSynchronizationStateChangedEvent>
	{
		public LdapSynchronizationStateChangedSystemEvent(Event blEvent, string domain)
			: base(blEvent, domain)
		{
			State = tt.State;
			LastSuccessfulSynchronization = tt.LastSuccessfulSynchronization;
			
			JournalSeverity = EJournalSeverity.Info;
		}

		public LDAPSynchronizationStateChangedEvent.Types.ESynchronizationState State { get; }

		public Timestamp LastSuccessfulSynchronization { get; }

		/// <summary>
		/// A missing timestamp becomes an empty string, which also feeds the Guid.
		/// </summary>
		protected override string GetTimestamp() =>
			tt.Timestamp == null
				? string.Empty
				: tt.Timestamp.ToDateTime().ToPosixString();

		protected override string GetGuid()
		{
			// The MD5 of node info plus timestamp is exactly 16 bytes, so the same node and time
			// always give the same Guid.
			using var md5 = MD5.Create();
			var guid = $"LDAPSynchronization_{tt.NodeInfo}_{GetTimestamp()}";
			return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(guid))).ToString();
		}
	}
}
