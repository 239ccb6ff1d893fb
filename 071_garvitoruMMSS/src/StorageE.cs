/*
 * Declares the remote IDL interfaces of the storage service for IIOP.NET. Storage reports volumes,
 * sources, backups and replications and resets prerecordings. BackupSource extends
 * ReplicationSource, which extends StorageSource, and adds backup control; StorageEndpoint adds
 * Seek to Endpoint. ConcreteInterface marks each as a non-abstract IDL interface, so values of
 * these types are remote object references, and FromIdlName records the IDL name of every
 * operation.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS {
using System;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop;
using garvito.ru.Notification;

[RepositoryID("IDL:garvito.ru/MMSS/BackupSource:1.0")]
[InterfaceType(IdlTypeInterface.ConcreteInterface)]
public interface BackupSource : ReplicationSource, IIdlEntity {

	/// <summary>
	/// Read-only IDL attribute holding a narrow string; by the IDL convention, reading it sends the
	/// operation _get_ReserveSource.
	/// </summary>
	[StringValue(), WideChar(false)
	, FromIdlName("ReserveSource")]
	System.String ReserveSource {
		[FromIdlName("_get_ReserveSource")]
		[return: StringValue(), WideChar(false)]
		get;
	}

	/// <summary>
	/// Sends an unbounded sequence of Interval values (an empty array goes out as a zero-length
	/// sequence) and is declared to raise WrongInterval.
	/// </summary>
	[ThrowsIdlException(typeof(garvito.ru.MMSS.BackupSource_package.WrongInterval))
	, FromIdlName("MakeBackup")]
	MakeBackupReply MakeBackup([IdlSequence(0)]garvito.ru.MMSS.StorageSource_package.Interval[] intervals);
	/// <summary>
	/// Takes a value of the same Guid type as the TaskId returned in MakeBackupReply.
	/// </summary>
	[FromIdlName("CancelBackup")]
	void CancelBackup(garvito.ru.Notification.Guid id);
	[FromIdlName("CancelAllBackups")]
	void CancelAllBackups();
	[FromIdlName("IsBackupInProgress")]
	System.Boolean IsBackupInProgress();
}
[RepositoryID("IDL:garvito.ru/MMSS/ReplicationSource:1.0")]
[InterfaceType(IdlTypeInterface.ConcreteInterface)]
public interface ReplicationSource : StorageSource, IIdlEntity {

	[FromIdlName("GetRestProgress")]
	GetRestProgressReply GetRestProgress(System.Int64 time);
}
[RepositoryID("IDL:garvito.ru/MMSS/Storage:1.0")]
[InterfaceType(IdlTypeInterface.ConcreteInterface)]
public interface Storage : IIdlEntity {

	[FromIdlName("IsFailoverMode")]
	System.Boolean IsFailoverMode {
		[FromIdlName("_get_IsFailoverMode")]
		get;
	}
	/// <summary>
	/// Unlike ReserveSource, this attribute is a wide IDL string, because WideChar is true here.
	/// </summary>
	[StringValue(), WideChar(true), FromIdlName
	("TempVolumeName")]
	System.String TempVolumeName {
		[FromIdlName("_get_TempVolumeName")]
		[return: StringValue(), WideChar(true)]
		get;
	}

	[FromIdlName("GetVolumes")]
	[return:IdlSequence(0)]
	Volume[] GetVolumes();
	[FromIdlName("GetSources")]
	[return:IdlSequence(0)]
	StorageSource[] GetSources();
	[FromIdlName("GetBackups")]
	[return:IdlSequence(0)]
	BackupSource[] GetBackups();
	[FromIdlName("GetReplications")]
	[return:IdlSequence(0)]
	ReplicationSource[] GetReplications();

	/// <summary>
	/// The TryLater this call can raise is the Storage_package type, not the Volume_package
	/// exception of the same name.
	/// </summary>
	[ThrowsIdlException(typeof(garvito.ru.MMSS.Storage_package.TryLater))
	, FromIdlName("ResetPrerecordings")]
	void ResetPrerecordings([IdlSequence(0)]ContextPrerecording[] list);
	[FromIdlName("GetSupportedKeyFrameOnlyCodecs")]
	[return:IdlSequence(0)]
	System.Int32[] GetSupportedKeyFrameOnlyCodecs();
	[FromIdlName("PercentageOfDiscardedSamples")]
	System.Int32 PercentageOfDiscardedSamples();

	[FromIdlName("GetRecordingInformation")]
	RecordingInformation GetRecordingInformation(System.Boolean updateCache);
}
[RepositoryID("IDL:garvito.ru/MMSS/StorageEndpoint:1.0")]
[InterfaceType(IdlTypeInterface.ConcreteInterface)]
public interface StorageEndpoint : Endpoint, IIdlEntity {

	/// <summary>
	/// Sends beginTime as a narrow string together with the start position, mode and session id,
	/// and is declared to raise Endpoint_package.InvalidState.
	/// </summary>
	[ThrowsIdlException(typeof(garvito.ru.MMSS.Endpoint_package.InvalidState))
	, FromIdlName("Seek")]
	void Seek([StringValue(), WideChar(false)]System.String beginTime
	, EStartPosition startPos, System.Int32 Mode, System.Int32 sessionId);
}
}
#pragma warning restore 1591
