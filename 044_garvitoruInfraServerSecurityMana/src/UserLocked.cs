/*
 * Defines a CORBA user exception for IIOP.NET with no fields, identified across the wire only by
 * its repository ID.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using Ch.Elca.Iiop;
    using Ch.Elca.Iiop.Idl;
    using Ch.Elca.Iiop.Util;
    using Omg.Types;
    
    
    [Serializable()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/UserLocked:1.0")]
    public class UserLocked : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }
        
        /// <summary>
        /// Deserialization constructor for .NET runtime serialization; nothing beyond the base
        /// state needs restoring here.
        /// </summary>
        protected UserLocked(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
        
        public UserLocked() {
        }
    }
}
