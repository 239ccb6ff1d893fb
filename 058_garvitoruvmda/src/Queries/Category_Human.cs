/*
 * Holds category value 2, a single bit that does not overlap the other category values.
 */
namespace garvito.ru.vmda.Queries
{
	
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Queries/Category_Human:1.0")]
	public sealed class Category_Human : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		public const int ConstVal = 2;
		private Category_Human()
		{
		}
	}
}
