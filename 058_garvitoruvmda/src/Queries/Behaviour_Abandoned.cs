/*
 * Holds the IDL constant 2 for the abandoned behaviour; the private constructor prevents any
 * instances.
 */
namespace garvito.ru.vmda.Queries
{
	
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Queries/Behaviour_Abandoned:1.0")]
	public sealed class Behaviour_Abandoned : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		public const int ConstVal = 2;
		private Behaviour_Abandoned()
		{
		}
	}
}
