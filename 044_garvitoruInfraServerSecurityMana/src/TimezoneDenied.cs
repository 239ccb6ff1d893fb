/*
 * Defines a CORBA user exception with no fields of its own, tagged with an IIOP repository id so
 * it can be raised across IIOP and also survive .NET serialization.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Represents IDL exception 'TimezoneDenied'
    /// <remarks>
    /// Id: IDL:garvito.ru/InfraServer/SecurityManager/TimezoneDenied:1.0
    /// </remarks>
    /// </summary>
    [Serializable()]
    [Ch.Elca.Iiop.Idl.RepositoryID("IDL:garvito.ru/InfraServer/SecurityManager/TimezoneDenied:1.0")]
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
    public class TimezoneDenied : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Writes only the base exception's data, because the class holds no fields of its own.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
        }
        
        /// <summary>
        /// Rebuilds the exception during .NET deserialization and must read back whatever
        /// GetObjectData wrote.
        /// </summary>
        protected TimezoneDenied(SerializationInfo info, StreamingContext context) : 
                base(info, context) {
        }
        
        /// <summary>
        /// plain constructor
        /// </summary>
        public TimezoneDenied() {
        }
    }
}
