/*
 * Defines a struct of two doubles that is passed by value in the point sequence of
 * QueryConstructor.CreatePolygon. x is marshalled before y, as their order numbers require.
 */
namespace garvito.ru.vmda.Queries
{
	[System.Serializable()]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Queries/Point:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	public struct Point : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public double x;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public double y;

		public Point(double x, double y)
		{
			this.x = x;
			this.y = y;
		}
	}
}
