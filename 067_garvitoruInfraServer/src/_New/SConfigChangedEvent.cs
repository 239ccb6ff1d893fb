/*
 * Defines an IDL struct that pairs a service name with an EConfigStatus and an SPacketVersion,
 * marshalled field by field in the order set by ExplicitSerializationOrderNr.
 */
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;
using omg.org.CosNaming;

namespace garvito.ru.InfraServer._New
{
	/// <summary>
	/// LayoutKind.Auto lets the runtime reorder fields in memory, so the wire order comes only from
	/// the order numbers.
	/// </summary>
	[Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto), IdlStruct, RepositoryID("IDL:garvito.ru/InfraServer/New/SConfigChangedEvent:1.0"), ExplicitSerializationOrdered]
	public struct SConfigChangedEvent: IIdlEntity
	{
		#region Public Fields
		[WideChar(false), ExplicitSerializationOrderNr(0), StringValue]
		public string ServiceName;
		/// <summary>
		/// A default-constructed value has Status CS_STATUS_UNSPECIFIED, the enum's zero member.
		/// </summary>
		[ExplicitSerializationOrderNr(1)]
		public EConfigStatus Status;
		[ExplicitSerializationOrderNr(2)]
		public SPacketVersion Version;
		#endregion
		#region Constructors
		public SConfigChangedEvent(string ServiceName, EConfigStatus Status, SPacketVersion Version) {
			this.ServiceName = ServiceName;
			this.Status = Status;
			this.Version = Version;
		}
		#endregion
	}
}
