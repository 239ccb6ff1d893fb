/*
 * Defines a CORBA user exception for IIOP.NET with no data fields, so the receiver learns only
 * which condition occurred.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using Ch.Elca.Iiop;
    using Ch.Elca.Iiop.Idl;
    using Ch.Elca.Iiop.Util;
    using Omg.Types;
    
    
    [Serializable()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/IPBlocked:1.0")]
    [ExplicitSerializationOrdered()]
    public class IPBlocked : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Adds nothing after the base call because this class has no fields; the matching
        /// constructor below likewise reads nothing extra.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }
        
        protected IPBlocked(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
        
        public IPBlocked() {
        }
    }
}
