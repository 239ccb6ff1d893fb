using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.InfraServer.Dictionary_package
{
	/// <summary>
	/// An offer type of the trader and the offer types it derives from.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Auto), RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Dictionary/OfferTypeInfo:1.0")]
	[ExplicitSerializationOrdered(), IdlStruct]
	public struct OfferTypeInfo : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[StringValueAttribute, WideChar(false), ExplicitSerializationOrderNr(0)]
		public System.String TypeName;
		[IdlSequence(0L), StringValueAttribute, WideChar(false), ExplicitSerializationOrderNr(1)]
		public System.String[] SuperTypes;

		public OfferTypeInfo(System.String TypeName, System.String[] SuperTypes)
		{
			this.TypeName = TypeName;
			this.SuperTypes = SuperTypes;
		}
	}
}
