/*
 * Defines a CORBA user exception for IIOP.NET with no fields, so a receiver can tell it apart only
 * by its type and repository ID.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using Ch.Elca.Iiop;
    using Ch.Elca.Iiop.Idl;
    using Ch.Elca.Iiop.Util;
    using Omg.Types;
    
    
    /// <summary>
    /// The repository ID is split into two concatenated literals; the joined string must match the
    /// IDL name exactly for remote raises to map to this class.
    /// </summary>
    [Serializable()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/AuthBySecondFactorTfaTypeMismatc" +
        "h:1.0")]
    public class AuthBySecondFactorTfaTypeMismatch : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }
        
        protected AuthBySecondFactorTfaTypeMismatch(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
        
        public AuthBySecondFactorTfaTypeMismatch() {
        }
    }
}
