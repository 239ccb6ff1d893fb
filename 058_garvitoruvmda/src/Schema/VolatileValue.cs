/*
 * Pairs an int frame number with data carried as a CORBA any. nFrame is marshalled first, then
 * theData, whose actual type the receiver must determine before casting.
 */
namespace garvito.ru.vmda.Schema
{
	[System.Serializable()]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Schema/VolatileValue:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	public struct VolatileValue : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public int nFrame;
		

		[Ch.Elca.Iiop.Idl.ObjectIdlTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeObject.Any)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public object theData;

		public VolatileValue(int nFrame, object theData)
		{
			this.nFrame = nFrame;
			this.theData = theData;
		}
	}
}
