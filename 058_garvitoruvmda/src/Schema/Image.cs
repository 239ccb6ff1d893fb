/*
 * Defines an image value: an ImageTraits description followed by theData, a CORBA any. Because
 * theData is typed as object, the receiver must work out what it holds before casting it.
 */
namespace garvito.ru.vmda.Schema
{
	[System.Serializable()]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Schema/Image:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	public struct Image : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public garvito.ru.vmda.Schema.ImageTraits theTraits;


		[Ch.Elca.Iiop.Idl.ObjectIdlTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeObject.Any)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public object theData;

		public Image(garvito.ru.vmda.Schema.ImageTraits theTraits, object theData)
		{
			this.theTraits = theTraits;
			this.theData = theData;
		}
	}
}
