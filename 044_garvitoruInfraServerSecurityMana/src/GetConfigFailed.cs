/*
 * Defines a CORBA user exception for IIOP.NET that carries one problem_description string, which
 * is both marshalled over IIOP and kept through .NET runtime serialization.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using Ch.Elca.Iiop;
    using Ch.Elca.Iiop.Idl;
    using Ch.Elca.Iiop.Util;
    using Omg.Types;
    
    
    [Serializable()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/GetConfigFailed:1.0")]
    [ExplicitSerializationOrdered()]
    public class GetConfigFailed : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Order number 0 places this only field first in the exception body, and it is sent as a
        /// narrow IDL string, not a wstring.
        /// </summary>
        [StringValue()]
        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        public string problem_description;
        
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            // This key must match the one read in the protected constructor, or GetValue there
            // throws on deserialization.
            info.AddValue("problem_description", this.problem_description, typeof(string));
        }
        
        /// <summary>
        /// The base constructor restores the inherited state first, then the description is read
        /// back by the same key.
        /// </summary>
        protected GetConfigFailed(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.problem_description = ((string)(info.GetValue("problem_description", typeof(string))));
        }
        
        public GetConfigFailed() {
        }
    }
}
