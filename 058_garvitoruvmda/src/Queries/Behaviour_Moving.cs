/*
 * Holds the IDL constant 1 for moving behaviour, in a class that cannot be instantiated.
 */
namespace garvito.ru.vmda.Queries
{
	
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Queries/Behaviour_Moving:1.0")]
	public sealed class Behaviour_Moving : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		public const int ConstVal = 1;
		private Behaviour_Moving()
		{
		}
	}
}
