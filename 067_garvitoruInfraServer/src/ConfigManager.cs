using Ch.Elca.Iiop.Idl;

using garvito.ru.InfraServer.ConfigManager_package;

namespace garvito.ru.InfraServer
{
	/// <summary>InterfaceDef idl-generated interface-helper for interface ConfigManager </summary>
	[InterfaceType(IdlTypeInterface.ConcreteInterface)]
	[RepositoryID("IDL:garvito.ru/InfraServer/ConfigManager:1.0")]
	public interface ConfigManager: Ch.Elca.Iiop.Idl.IIdlEntity
	{
	/// <summary>
	/// Operation definition for operation ConfigRepository.
	/// </summary>
	/// <exception cref="XLockedForRestoring"> represents the corresponding idl-exception ConfigManager_package.XLockedForRestoring</exception>
		[FromIdlName("ConfigRepository")]
		[ThrowsIdlExceptionAttribute(typeof(XLockedForRestoring))]
		garvito.ru.InfraServer._New.ConfigRepository ConfigRepository();
	/// <summary>
	/// Operation definition for operation Backup.
	/// </summary>
	/// <exception cref="XFailed"> represents the corresponding idl-exception ConfigManager_package.XFailed</exception>
	/// <exception cref="XLockedForRestoring"> represents the corresponding idl-exception ConfigManager_package.XLockedForRestoring</exception>
		[FromIdlName("Backup")]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		[ThrowsIdlExceptionAttribute(typeof(XLockedForRestoring))]
		BlobIterator Backup();
	/// <summary>
	/// Operation definition for operation Restore.
	/// </summary>
	/// <param name="it"> idl-type <code> interface</code> value: BlobIterator</param>
	/// <exception cref="XFailed"> represents the corresponding idl-exception ConfigManager_package.XFailed</exception>
		[FromIdlName("Restore")]
		[ThrowsIdlExceptionAttribute(typeof(XFailed))]
		void Restore(BlobIterator it);
	}
}
