/*
 * IDL struct returned by BackupSource.MakeBackup that pairs a task Guid with a worker Guid; TaskId
 * is marshalled before WorkerId.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {

	using System;
	using System.Runtime.InteropServices;
	using Ch.Elca.Iiop.Idl;
	using garvito.ru.Notification;

	[Serializable]
	[StructLayout(LayoutKind.Auto)]			
	[RepositoryID("IDL:garvito.ru/MMSS/MakeBackupReply:1.0")]
	[IdlStruct()]
	[ExplicitSerializationOrdered()]
	public struct MakeBackupReply : IIdlEntity {
		[ExplicitSerializationOrderNr(0)]
		public garvito.ru.Notification.Guid TaskId;
		[ExplicitSerializationOrderNr(1)]
		public garvito.ru.Notification.Guid WorkerId;
		/// <summary>
		/// Both parameters have the same type, so swapping them at a call site compiles and
		/// silently exchanges the two ids.
		/// </summary>
		public MakeBackupReply (garvito.ru.Notification.Guid TaskId, garvito.ru.Notification.Guid WorkerId) {
			this.TaskId = TaskId;
			this.WorkerId = WorkerId;
		}
	}

}
#pragma warning restore 1591
