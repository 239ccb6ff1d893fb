/*
 * Defines a CORBA user exception with no fields, marked with its IDL repository ID so the IIOP
 * remoting layer can match it when it is raised across a remote call. Both constructors and
 * GetObjectData simply hand off to AbstractUserException, so the base class holds all of its
 * state.
 */
using System;
using omg.org.CORBA;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;
using System.Runtime.Serialization;


#pragma warning disable 1591 // disable warnings for missing xml comments
namespace garvito.ru.InfraServer.Configuration_package /* IDL IDL:garvito.ru/InfraServer/Configuration:1.0 */{
	/**
	 * Mapping for Corba user exception garvito.ru.InfraServer.Configuration.RevisionExpiredUpdateNeeded;
	 * 
	 * Corba definition:
	 * exception RevisionExpiredUpdateNeeded
	 * { 
	 * }; 
	 */
	[Serializable()]
	[RepositoryID("IDL:garvito.ru/InfraServer/Configuration/RevisionExpiredUpdateNeeded:1.0")]
	[ExplicitSerializationOrdered]
	public class RevisionExpiredUpdateNeeded :
		AbstractUserException, IIdlEntity {

		// Constructors
		/**
		 * default constructor
		 */
		public RevisionExpiredUpdateNeeded() : base() {}
		/**
		 * serialization constructor
		 */
		protected RevisionExpiredUpdateNeeded(SerializationInfo info,
			StreamingContext context) : base(info, context) {}

		// methods for ISerializable:
		/**
		 * for ISerializable
		 */
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			// The exception declares no fields of its own, so this base call writes the only
			// serialized state; dropping it would lose the base exception data when an instance is
			// serialized.
			base.GetObjectData(info, context);
		}
	}

}
#pragma warning restore 1591
