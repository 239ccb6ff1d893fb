using System;
using omg.org.CORBA;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;
using System.Runtime.Serialization;


#pragma warning disable 1591 // disable warnings for missing xml comments
namespace garvito.ru.InfraServer.GuiManager_package /* IDL IDL:garvito.ru/InfraServer/GuiManager:1.0 */{
	/**
	 * Mapping for Corba user exception garvito.ru.InfraServer.GuiManager.InvalidRoleName;
	 * 
	 * Corba definition:
	 * exception InvalidRoleName
	 * { 
	 * }; 
	 */
	 [Serializable()]
	 [RepositoryID("IDL:garvito.ru/InfraServer/GuiManager/InvalidRoleName:1.0")]
	 [ExplicitSerializationOrdered]
	public class InvalidRoleName :
		AbstractUserException, IIdlEntity {
		// Constructors
		/**
		 * default constructor
		 */
		public InvalidRoleName() : base() {}
		/**
		 * serialization constructor
		 */
		protected InvalidRoleName(SerializationInfo info,
			StreamingContext context) : base(info, context) {}

		// methods for ISerializable:
		/**
		 * for ISerializable
		 */
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			// InvalidRoleName has no members, so only the base data is serialized. A new member
			// must be written here and read in the protected constructor, or it is lost.
			base.GetObjectData(info, context);
		}
	}
}
#pragma warning restore 1591
