/*
 * Holds direction constant 2 as a byte; the class exposes only ConstVal and has no instances.
 */
namespace garvito.ru.vmda.Queries
{
	
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Queries/Direction_Right:1.0")]
	public sealed class Direction_Right : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		public const byte ConstVal = 2;
		private Direction_Right()
		{
		}
	}
}
