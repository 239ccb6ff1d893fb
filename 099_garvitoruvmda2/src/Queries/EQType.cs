/*
 * Query kinds a request can name, sent as an IDL enum whose members must keep this order to match
 * IDL ordinals.
 */
namespace garvito.ru.vmda2.Queries {
	using System;
	using Ch.Elca.Iiop.Idl;
	
	[Serializable()]
	[IdlEnumAttribute()]
	[RepositoryIDAttribute("IDL:garvito.ru/vmda2/Queries/EQType:1.0")]
	public enum EQType {
		
		EQ_MotionInArea,
		
		EQ_LineCrossing,
		
		EQ_Loitering,
		
		EQ_MultipleObjects,
		
		EQ_MoveFromAreaToArea
	}
}
