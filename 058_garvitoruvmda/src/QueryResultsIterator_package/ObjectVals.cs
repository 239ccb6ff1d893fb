/*
 * Defines one object inside an Interval: an int Id and four doubles for its left, top, right and
 * bottom edges, marshalled in that order.
 */
namespace garvito.ru.vmda.QueryResultsIterator_package
{
	[System.Serializable()]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/QueryResultsIterator/ObjectVals:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct ObjectVals : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public int Id;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public double Left;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public double Top;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
		public double Right;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
		public double Bottom;

		/// <summary>
		/// Arguments follow declaration order. Because four of them are doubles, swapping Top and
		/// Right still compiles.
		/// </summary>
		public ObjectVals(int Id, double Left, double Top, double Right, double Bottom)
		{
			this.Id = Id;
			this.Left = Left;
			this.Top = Top;
			this.Right = Right;
			this.Bottom = Bottom;
		}
	}
}
