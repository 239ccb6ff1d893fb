/*
 * Defines a CORBA user exception for the IIOP.NET library that carries no data fields of its own
 * beyond what its base class holds.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using Ch.Elca.Iiop;
    using Ch.Elca.Iiop.Idl;
    using Ch.Elca.Iiop.Util;
    using Omg.Types;
    
    
    /// <summary>
    /// The repository ID ties this class to its IDL exception, so a remote raise with that ID is
    /// unmarshalled into this type.
    /// </summary>
    [Serializable()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/AlreadyLogged:1.0")]
    public class AlreadyLogged : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }
        
        protected AlreadyLogged(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
        
        public AlreadyLogged() {
        }
    }
}
