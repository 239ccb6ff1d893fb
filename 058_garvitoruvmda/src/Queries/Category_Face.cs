/*
 * Holds category value 1; the four categories use the distinct powers of two 1, 2, 4 and 8.
 */
namespace garvito.ru.vmda.Queries
{
	
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Queries/Category_Face:1.0")]
	public sealed class Category_Face : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		public const int ConstVal = 1;
		private Category_Face()
		{
		}
	}
}
