/*
 * IDL struct naming a host as a narrow string and a process as an Int32, marshalled in that order.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {

	using System;
	using System.Runtime.InteropServices;
	using Ch.Elca.Iiop.Idl;

	[Serializable]
	[StructLayout(LayoutKind.Auto)]			
	[IdlStruct()]
	[ExplicitSerializationOrdered()]

[RepositoryID("IDL:garvito.ru/MMSS/StorageLocation:1.0")]
	public struct StorageLocation : IIdlEntity {
		[StringValue(), WideChar(false)]
		[ExplicitSerializationOrderNr(0)]
		public System.String HostName;
		[ExplicitSerializationOrderNr(1)]
		public System.Int32 ProcessId;
		/// <summary>
		/// A default instance leaves HostName null and ProcessId at 0.
		/// </summary>
		public StorageLocation (System.String HostName, System.Int32 ProcessId) {
			this.HostName = HostName;
			this.ProcessId = ProcessId;
		}
	}


}
#pragma warning restore 1591
