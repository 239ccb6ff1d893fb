/*
 * Declares the CORBA interface, mapped through IIOP.NET attributes, for submitting a query Request
 * and then fetching ResultInfo pages or cleaning results by an integer index.
 */
namespace garvito.ru.vmda2 {
	using Ch.Elca.Iiop.Idl;
	
	[InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
	[RepositoryIDAttribute("IDL:garvito.ru/vmda2/Database:1.0")]
	public interface Database : Ch.Elca.Iiop.Idl.IIdlEntity {
		
		[FromIdlNameAttribute("ExecuteQuery")]
		[ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda2.XGeneralException))]
		int ExecuteQuery([StringValueAttribute()] [WideCharAttribute(false)] string sourceAP, garvito.ru.vmda2.Queries.Request request);
		
		[FromIdlNameAttribute("GetNextResultsNoBlock")]
		[ThrowsIdlExceptionAttribute(typeof(garvito.ru.vmda2.XGeneralException))]
		garvito.ru.vmda2.ResultInfo GetNextResultsNoBlock(int index);
		
		/// <summary>
		/// Unlike the other two operations, this one declares no IDL exception.
		/// </summary>
		[FromIdlNameAttribute("CleanResults")]
		void CleanResults(int index);
	}
}
