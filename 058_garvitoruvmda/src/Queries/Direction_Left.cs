/*
 * Holds direction constant 1, typed as byte, unlike the int behaviour and category constants.
 */
namespace garvito.ru.vmda.Queries
{
	
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Queries/Direction_Left:1.0")]
	public sealed class Direction_Left : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		public const byte ConstVal = 1;
		private Direction_Left()
		{
		}
	}
}
