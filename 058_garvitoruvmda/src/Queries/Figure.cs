/*
 * Declares a remote figure object with one operation that returns a narrow string.
 * QueryConstructor creates and combines these figures by object reference.
 */
namespace garvito.ru.vmda.Queries
{
	
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Queries/Figure:1.0")]
	[Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
	public interface Figure : Ch.Elca.Iiop.Idl.IIdlEntity
	{

		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetResult")]
		[return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[return: Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		string GetResult();
	}
}
