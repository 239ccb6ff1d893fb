/*
 * Carries a context name and an integer prerecording value as one IDL struct; an array of these is
 * the argument to Storage.ResetPrerecordings.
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
	[RepositoryID("IDL:garvito.ru/MMSS/ContextPrerecording:1.0")]
	public struct ContextPrerecording : IIdlEntity {
		/// <summary>
		/// Order number 0 sends this field first, as a narrow IDL string (WideChar false).
		/// </summary>
		[ExplicitSerializationOrderNr(0), StringValue(), WideChar(false)]
		public System.String ContextName;
		[ExplicitSerializationOrderNr(1)]
		public System.Int32 Prerecording;
		public ContextPrerecording (System.String ContextName, System.Int32 Prerecording) {
			this.ContextName = ContextName;
			this.Prerecording = Prerecording;
		}
	}



}
#pragma warning restore 1591
