/*
 * Holds category value 4, a single bit that does not overlap the other category values.
 */
namespace garvito.ru.vmda.Queries
{
	
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Queries/Category_Group:1.0")]
	public sealed class Category_Group : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		public const int ConstVal = 4;
		private Category_Group()
		{
		}
	}
}
