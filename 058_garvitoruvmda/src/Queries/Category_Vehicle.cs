/*
 * Holds category value 8, the highest of the four single-bit category constants.
 */
namespace garvito.ru.vmda.Queries
{
	
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Queries/Category_Vehicle:1.0")]
	public sealed class Category_Vehicle : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		public const int ConstVal = 8;
		private Category_Vehicle()
		{
		}
	}
}
