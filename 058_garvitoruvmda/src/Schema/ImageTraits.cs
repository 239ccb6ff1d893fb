/*
 * Describes an image by width, height, value type and an int format code, marshalled in that
 * order. The constructor only stores the values and checks none of them; a default instance has
 * zero width and height.
 */
namespace garvito.ru.vmda.Schema
{
	[System.Serializable()]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Schema/ImageTraits:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	public struct ImageTraits : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public int nWidth;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public int nHeight;


		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public garvito.ru.vmda.Schema.EValueType theValueType;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
		public int nFormat;

		public ImageTraits(int nWidth, int nHeight, garvito.ru.vmda.Schema.EValueType theValueType, int nFormat)
		{
			this.nWidth = nWidth;
			this.nHeight = nHeight;
			this.theValueType = theValueType;
			this.nFormat = nFormat;
		}
	}
}
