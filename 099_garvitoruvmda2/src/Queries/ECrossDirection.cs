/*
 * Crossing directions for queries, sent as an IDL enum whose wire values follow declaration order.
 */
namespace garvito.ru.vmda2.Queries {
	using System;
	using Ch.Elca.Iiop.Idl;
	
	[Serializable()]
	[IdlEnumAttribute()]
	[RepositoryIDAttribute("IDL:garvito.ru/vmda2/Queries/ECrossDirection:1.0")]
	public enum ECrossDirection {
		
		ECD_Both,
		
		ECD_Positive,
		
		ECD_Negative
	}
}
