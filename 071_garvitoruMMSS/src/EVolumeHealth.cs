/*
 * IDL enum of volume health states sent by position; VH_Corrupted is 0 and VH_Unknown is 3, so the
 * default value of this enum is VH_Corrupted.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {
using System;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop;

	[Serializable]
	[IdlEnum()]
	[RepositoryID("IDL:garvito.ru/MMSS/EVolumeHealth:1.0")]
	public enum EVolumeHealth : int {
		VH_Corrupted,
		VH_Restored,
		VH_InMaintenance,
		VH_Unknown				
	}





}
#pragma warning restore 1591
