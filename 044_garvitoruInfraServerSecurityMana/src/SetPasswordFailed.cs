/*
 * Defines a CORBA user exception for IIOP.NET with a single problem_description string, carried
 * both in IIOP marshalling and in .NET runtime serialization.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using Ch.Elca.Iiop;
    using Ch.Elca.Iiop.Idl;
    using Ch.Elca.Iiop.Util;
    using Omg.Types;
    
    
    [Serializable()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SetPasswordFailed:1.0")]
    [ExplicitSerializationOrdered()]
    public class SetPasswordFailed : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Order number 0 puts this field first in the marshalled exception body, and
        /// WideChar(false) makes it a narrow IDL string.
        /// </summary>
        [ExplicitSerializationOrderNr(0)]
        [StringValue()]
        [WideChar(false)]
        public string problem_description;
        
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            // Saved under the same key that the protected constructor reads, so a renamed key on
            // either side breaks deserialization.
            info.AddValue("problem_description", this.problem_description, typeof(string));
        }
        
        /// <summary>
        /// Calls the base constructor before reading the description, mirroring the order used in
        /// GetObjectData.
        /// </summary>
        protected SetPasswordFailed(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.problem_description = ((string)(info.GetValue("problem_description", typeof(string))));
        }
        
        public SetPasswordFailed() {
        }
    }
}
