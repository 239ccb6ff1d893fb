/*
 * IDL enum of history results sent by position: HR_FULL is 0, HR_PARTIAL is 1 and HR_TRY_LATER is
 * 2.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {
using System;
using Ch.Elca.Iiop.Idl;


	[Serializable]
	[IdlEnum()]
	[RepositoryID("IDL:garvito.ru/MMSS/HistoryResult:1.0")]
	public enum HistoryResult : int {
		HR_FULL,
		HR_PARTIAL,
		HR_TRY_LATER
	}

}
#pragma warning restore 1591
