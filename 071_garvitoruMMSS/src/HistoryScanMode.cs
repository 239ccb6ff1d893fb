/*
 * IDL enum of two scan modes sent by position, with HSM_EXACT as 0 and HSM_APPROXIMATE as 1.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {
using System;
using Ch.Elca.Iiop.Idl;


	[Serializable]
	[IdlEnum()]
	[RepositoryID("IDL:garvito.ru/MMSS/HistoryScanMode:1.0")]
	public enum HistoryScanMode : int {
		HSM_EXACT,
		HSM_APPROXIMATE
	}

}
#pragma warning restore 1591
