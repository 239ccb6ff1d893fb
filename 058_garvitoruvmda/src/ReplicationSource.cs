/*
 * Defines one entry returned by Database.GetReplications: node name, source name, storage path and
 * start time, all narrow strings marshalled in that order. The fields line up with the arguments
 * of CreateReplication, not with those of RemoveReplication, which takes the storage path first.
 */
namespace garvito.ru.vmda
{
	[System.Serializable()]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/ReplicationSource:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	public struct ReplicationSource : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public string NodeName;
		
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public string SourceName;
		
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public string StoragePath;
		
		/// <summary>
		/// Stored as a string, like every time value in this interface, so this struct does no
		/// parsing when it is built or read.
		/// </summary>
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
		public string PosixStartTime;

		public ReplicationSource(string NodeName, string SourceName, string StoragePath, string PosixStartTime)
		{
			this.NodeName = NodeName;
			this.SourceName = SourceName;
			this.StoragePath = StoragePath;
			this.PosixStartTime = PosixStartTime;
		}
	}
}
