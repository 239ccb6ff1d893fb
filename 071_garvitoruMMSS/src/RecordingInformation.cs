/*
 * IDL struct returned by Storage.GetRecordingInformation, holding five Int32 values marshalled in
 * declaration order, from systemSize (0) to lastUpdate (4).
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {

	using System;
	using System.Runtime.InteropServices;
	using Ch.Elca.Iiop.Idl;

	[Serializable]
	[StructLayout(LayoutKind.Auto)]			
	[RepositoryID("IDL:garvito.ru/MMSS/RecordingInformation:1.0")]
	[IdlStruct()]
	[ExplicitSerializationOrdered()]
	public struct RecordingInformation : IIdlEntity {
		[ExplicitSerializationOrderNr(0)]
		public System.Int32 systemSize;
		[ExplicitSerializationOrderNr(1)]
		public System.Int32 recordingSize;
		[ExplicitSerializationOrderNr(2)]
		public System.Int32 recordingRate;
		[ExplicitSerializationOrderNr(3)]
		public System.Int32 capacity;
		[ExplicitSerializationOrderNr(4)]
		public System.Int32 lastUpdate;
		/// <summary>
		/// Every parameter is an Int32 and each is assigned by position, so a caller who mixes up
		/// the order gets no type error, only wrong values on the wire.
		/// </summary>
		public RecordingInformation (System.Int32 systemSize, System.Int32 recordingSize, System.Int32 recordingRate, System.Int32 capacity, System.Int32 lastUpdate) {
			this.systemSize = systemSize;
			this.recordingSize = recordingSize;
			this.recordingRate = recordingRate;
			this.capacity = capacity;
			this.lastUpdate = lastUpdate;
		}
	}

}
#pragma warning restore 1591
