/*
 * Defines a CORBA user exception for IIOP.NET with no fields of its own, so only its type and
 * repository ID reach the caller.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using Ch.Elca.Iiop;
    using Ch.Elca.Iiop.Idl;
    using Ch.Elca.Iiop.Util;
    using Omg.Types;
    
    
    [Serializable()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/AuthFailed:1.0")]
    public class AuthFailed : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }
        
        /// <summary>
        /// Deserialization constructor for .NET runtime serialization; there is no state to restore
        /// beyond what the base class reads.
        /// </summary>
        protected AuthFailed(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
        
        public AuthFailed() {
        }
    }
}
