/*
 * IDL struct pairing an archive name, sent as a narrow string, with an Int32 percents value; the
 * name is marshalled first, then percents.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS.Storage_package {

	using System;
	using System.Runtime.InteropServices;
	using Ch.Elca.Iiop.Idl;

	[Serializable]
	[StructLayout(LayoutKind.Auto)]			
	[RepositoryID("IDL:garvito.ru/MMSS/Storage/DiscardedSamplesEvent:1.0")]
	[IdlStruct()]
	[ExplicitSerializationOrdered()]
	public struct DiscardedSamplesEvent : IIdlEntity {
		[ExplicitSerializationOrderNr(0), StringValue(), WideChar(false)]
		public System.String ArchiveName;
		/// <summary>
		/// No range is enforced here, so any Int32 can be stored, including negative values or
		/// values above 100.
		/// </summary>
		[ExplicitSerializationOrderNr(1)]
		public System.Int32 percents;
		public DiscardedSamplesEvent (System.String ArchiveName, System.Int32 percents) {
			this.ArchiveName = ArchiveName;
			this.percents = percents;
		}
	}

}
#pragma warning restore 1591
