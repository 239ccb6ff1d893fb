/*
 * IDL struct returned by ReplicationSource.GetRestProgress. It holds two Int64 counters and a
 * worker Guid, and it is marshalled in the order set by the ExplicitSerializationOrderNr values,
 * not by memory layout.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {

	using System;
	using System.Runtime.InteropServices;
	using Ch.Elca.Iiop.Idl;
	using garvito.ru.Notification;

	[Serializable]
	[StructLayout(LayoutKind.Auto)]			
	[RepositoryID("IDL:garvito.ru/MMSS/GetRestProgressReply:1.0")]
	[IdlStruct()]
	[ExplicitSerializationOrdered()]
	public struct GetRestProgressReply : IIdlEntity {
		[ExplicitSerializationOrderNr(0)]
		public System.Int64 PassedTime;
		[ExplicitSerializationOrderNr(1)]
		public System.Int64 RemainingTimeMs;
		[ExplicitSerializationOrderNr(2)]
		public garvito.ru.Notification.Guid WorkerId;
		/// <summary>
		/// Arguments follow wire order, and the two Int64 parameters can be swapped at a call site
		/// without any type error.
		/// </summary>
		public GetRestProgressReply (System.Int64 PassedTime, System.Int64 RemainingTimeMs, garvito.ru.Notification.Guid WorkerId) {
			this.PassedTime = PassedTime;
			this.RemainingTimeMs = RemainingTimeMs;
			this.WorkerId = WorkerId;
		}
	}

}
#pragma warning restore 1591
