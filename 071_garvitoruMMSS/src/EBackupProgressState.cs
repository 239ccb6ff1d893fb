/*
 * IDL enum of backup progress states whose members travel as zero-based positions, so
 * BSP_InProgress is 0 and BSP_NoData is 4.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {
using System;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop;

	[Serializable]
	[IdlEnum()]
	[RepositoryID("IDL:garvito.ru/MMSS/EBackupProgressState:1.0")]
	public enum EBackupProgressState : int {
		BSP_InProgress,
		BSP_Finished,
		BSP_TimeoutError,
		BSP_InternalError,
		BSP_NoData
	}


}
#pragma warning restore 1591
