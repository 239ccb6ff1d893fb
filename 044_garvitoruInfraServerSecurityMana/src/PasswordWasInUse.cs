/*
 * Defines a CORBA user exception for IIOP.NET that carries no data, so only its type tells the
 * caller what went wrong.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using Ch.Elca.Iiop;
    using Ch.Elca.Iiop.Idl;
    using Ch.Elca.Iiop.Util;
    using Omg.Types;
    
    
    [Serializable()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/PasswordWasInUse:1.0")]
    public class PasswordWasInUse : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }
        
        /// <summary>
        /// Deserialization constructor for .NET runtime serialization; it only delegates, because
        /// GetObjectData above writes no extra values.
        /// </summary>
        protected PasswordWasInUse(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
        
        public PasswordWasInUse() {
        }
    }
}
