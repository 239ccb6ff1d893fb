/*
 * IDL enum of reader priorities sent by position, from ERP_Low as 0 to ERP_High as 2, so
 * reordering the members changes their wire values.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {
using System;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop;

	[Serializable]
	[IdlEnum()]
	[RepositoryID("IDL:garvito.ru/MMSS/EEndpointReaderPriority:1.0")]
	public enum EEndpointReaderPriority : int {
		ERP_Low,
		ERP_Mid,
		ERP_High
	}


}
#pragma warning restore 1591
