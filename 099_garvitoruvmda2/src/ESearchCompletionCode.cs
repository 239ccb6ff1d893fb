/*
 * Completion codes a search can report, sent as an IDL enum.
 */
namespace garvito.ru.vmda2 {
	using System;
	using Ch.Elca.Iiop.Idl;
	
	[Serializable()]
	[IdlEnumAttribute()]
	[RepositoryIDAttribute("IDL:garvito.ru/vmda2/ESearchCompletionCode:1.0")]
	public enum ESearchCompletionCode {
		
		/// <summary>
		/// Being first, this is ordinal 0 and the enum's default.
		/// </summary>
		Unknown,
		
		Ok,
		
		GeneralError,
		
		ResourceExhousted,
		
		Timeout
	}
}
