/*
 * IDL struct that reports the replication state of a destination track along with an Int64
 * timestamp. It is sent as a narrow string, then the enum position, then the Int64.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {

	using System;
	using System.Runtime.InteropServices;
	using Ch.Elca.Iiop.Idl;

	[Serializable]
	[StructLayout(LayoutKind.Auto)]			
	[IdlStruct()]
	[ExplicitSerializationOrdered()]

[RepositoryID("IDL:garvito.ru/MMSS/ReplicationStateEvent:1.0")]
	public struct ReplicationStateEvent : IIdlEntity {
		[StringValue(), WideChar(false)]
		[ExplicitSerializationOrderNr(0)]
		public System.String DestinationTrack;
		[ExplicitSerializationOrderNr(1)]
		public EReplicationState State;
		[ExplicitSerializationOrderNr(2)]
		public System.Int64 Timestamp;
		/// <summary>
		/// A default instance has DestinationTrack set to null and State set to RS_Unknown, because
		/// both fields start at their zero values.
		/// </summary>
		public ReplicationStateEvent (System.String DestinationTrack, EReplicationState State, System.Int64 Timestamp) {
			this.DestinationTrack = DestinationTrack;
			this.State = State;
			this.Timestamp = Timestamp;
		}
	}


}
#pragma warning restore 1591
