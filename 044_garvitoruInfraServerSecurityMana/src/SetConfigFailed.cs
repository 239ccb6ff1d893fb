/*
 * Defines a CORBA user exception for IIOP.NET holding one problem_description string, marshalled
 * over IIOP and saved and restored by .NET runtime serialization.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using Ch.Elca.Iiop;
    using Ch.Elca.Iiop.Idl;
    using Ch.Elca.Iiop.Util;
    using Omg.Types;
    
    
    [Serializable()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SetConfigFailed:1.0")]
    public class SetConfigFailed : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Being order number 0, this field is the first and only member of the exception body and
        /// travels as a narrow IDL string.
        /// </summary>
        [ExplicitSerializationOrderNr(0)]
        [WideChar(false)]
        [StringValue()]
        public string problem_description;
        
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            // The key must stay identical to the one read in the protected constructor; otherwise
            // deserialization fails when GetValue cannot find it.
            info.AddValue("problem_description", this.problem_description, typeof(string));
        }
        
        /// <summary>
        /// Restores the base state first, then casts the stored object back to string under the
        /// same key.
        /// </summary>
        protected SetConfigFailed(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.problem_description = ((string)(info.GetValue("problem_description", typeof(string))));
        }
        
        public SetConfigFailed() {
        }
    }
}
