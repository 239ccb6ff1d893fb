/*
 * IDL enum of replication states used in ReplicationStateEvent; RS_Unknown is 0, so a
 * zero-initialized field reads as RS_Unknown.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {
using System;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop;

	[Serializable]
	[IdlEnum()]
	[RepositoryID("IDL:garvito.ru/MMSS/EReplicationState:1.0")]
	public enum EReplicationState : int {
		RS_Unknown,
		RS_InProgress,
		RS_Idle
	}

}
#pragma warning restore 1591
