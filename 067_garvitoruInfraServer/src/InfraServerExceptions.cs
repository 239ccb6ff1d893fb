/*
 * Declares the two user exceptions of the InfraServer IDL module as IIOP.NET types, so that a
 * CORBA peer can raise them and .NET code can catch them by class. InvalidName carries one narrow
 * string, Reason. It writes Reason into .NET serialization data under the key "Reason", and its
 * protected constructor reads it back. InvalidObjectID has no fields and only passes through to
 * the base class.
 */
using System;

namespace garvito.ru.InfraServer {
    using Ch.Elca.Iiop;
    using Ch.Elca.Iiop.Idl;
    

    /// <summary>
    /// IIOP.NET matches this repository ID against the exception ID in a CORBA reply, so it must
    /// stay equal to the IDL name for the reply to map to this class.
    /// </summary>
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/InvalidName:1.0")]
    [Serializable]
    [ExplicitSerializationOrdered]
    public class InvalidName : AbstractUserException, IIdlEntity {
        /// <summary>
        /// Order number 0 and WideChar(false) make Reason the first and only exception member,
        /// marshalled as a narrow IDL string.
        /// </summary>
        [ExplicitSerializationOrderNr(0), StringValue(), WideChar(false)]
        public string Reason;
        
        public InvalidName() : base() {
        }
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("Reason", Reason, typeof(string));
        }
        /// <summary>
        /// ctor. used by the deserialization mechanism to create the exception instance.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected InvalidName(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            // The key and type must match GetObjectData exactly; if the key differs, GetValue
            // throws SerializationException while the exception is being rebuilt.
            Reason = (string)info.GetValue("Reason", typeof(string));
        }
    }

    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/InvalidObjectID:1.0")]
    [Serializable]
    [ExplicitSerializationOrdered]
    public class InvalidObjectID : AbstractUserException, IIdlEntity {

        
        public InvalidObjectID() : base() {
        }
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            // Only base state is written, because this class declares no fields of its own.
            base.GetObjectData(info, context);
        }
        /// <summary>
        /// ctor. used by the deserialization mechanism to create the exception instance.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected InvalidObjectID(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
        }
    }

}
