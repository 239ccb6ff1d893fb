/*
 * Wraps a single Int32 so that it crosses the wire as a one-member IDL struct rather than as a
 * bare integer.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {

	using System;
	using System.Runtime.InteropServices;
	using Ch.Elca.Iiop.Idl;

	[Serializable]
	[StructLayout(LayoutKind.Auto)]			
	[RepositoryID("IDL:garvito.ru/MMSS/Days:1.0")]
	[ExplicitSerializationOrdered()]
	[IdlStruct()]
	public struct Days : IIdlEntity {
		[ExplicitSerializationOrderNr(0)]
		public System.Int32 value;
		public Days (System.Int32 value) {
			this.value = value;
		}
	}

}
#pragma warning restore 1591
