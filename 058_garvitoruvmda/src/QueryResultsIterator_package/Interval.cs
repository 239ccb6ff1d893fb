/*
 * Defines one result interval: begin and end times as narrow strings, plus an unbounded sequence
 * of ObjectVals. The fields are marshalled in the order BeginTime, EndTime, Objects.
 */
namespace garvito.ru.vmda.QueryResultsIterator_package
{
	[System.Serializable()]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/QueryResultsIterator/Interval:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	public struct Interval : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public string BeginTime;
		
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public string EndTime;
		
		[Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public garvito.ru.vmda.QueryResultsIterator_package.ObjectVals[] Objects;

		/// <summary>
		/// A default Interval has null strings and a null Objects array. This constructor stores
		/// the given array reference and does not copy the array.
		/// </summary>
		public Interval(string BeginTime, string EndTime, garvito.ru.vmda.QueryResultsIterator_package.ObjectVals[] Objects)
		{
			this.BeginTime = BeginTime;
			this.EndTime = EndTime;
			this.Objects = Objects;
		}
	}
}
