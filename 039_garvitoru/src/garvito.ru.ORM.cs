/*
 * Declares the ORM module's wire types: five user exceptions a remote call can raise, and two
 * event structs. Each exception carries at most one narrow string. It implements .NET
 * serialization by writing that string under a fixed key in GetObjectData and reading it back
 * under the same key in the protected constructor. EmptyResult carries nothing, so only its type
 * tells it apart. JsonEvent and TimeSyncEvent only hold public fields filled by their
 * constructors, and their wire order comes from the order numbers.
 */
namespace garvito.ru {
    namespace ORM {
        /// <summary>
        /// Raised as a CORBA user exception identified by the repository ID below; Message is its
        /// only payload and is serialized as field 0.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/JsonEventInvalidJson:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        public class JsonEventInvalidJson : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
            public string Message;
            
            /// <summary>
            /// Calls the base first so the inherited exception state is stored, then adds Message
            /// under the key "Message". The deserializing constructor reads that same key, so the
            /// two strings must stay identical.
            /// </summary>
            public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                base.GetObjectData(info, context);
                info.AddValue("Message", Message, typeof(string));
            }
            
            /// <summary>
            /// Restores state in the reverse order: base fields through the base constructor, then
            /// Message from the key GetObjectData wrote. A null Message round-trips as null.
            /// </summary>
            protected JsonEventInvalidJson(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.Message = ((string)(info.GetValue("Message", typeof(string))));
            }
            
            /// <summary>
            /// Message stays null until it is assigned.
            /// </summary>
            public JsonEventInvalidJson() {
            }
        }
        
        /// <summary>
        /// Same pattern as JsonEventInvalidJson, but the field is a lowercase description. The
        /// serialization key is therefore "description", and both methods must use that spelling.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/JsonEventWrongType:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        public class JsonEventWrongType : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
            public string description;
            
            public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                base.GetObjectData(info, context);
                info.AddValue("description", description, typeof(string));
            }
            
            protected JsonEventWrongType(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.description = ((string)(info.GetValue("description", typeof(string))));
            }
            
            public JsonEventWrongType() {
            }
        }
        
        /// <summary>
        /// DBError carries ErrorMessage under the key "ErrorMessage", written in GetObjectData and
        /// read back in the protected constructor.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/DBError:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        public class DBError : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
            public string ErrorMessage;
            
            public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                base.GetObjectData(info, context);
                info.AddValue("ErrorMessage", ErrorMessage, typeof(string));
            }
            
            protected DBError(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.ErrorMessage = ((string)(info.GetValue("ErrorMessage", typeof(string))));
            }
            
            /// <summary>
            /// Leaves ErrorMessage null until it is assigned.
            /// </summary>
            public DBError() {
            }
        }
        
        /// <summary>
        /// EmptyResult has no payload. Its serialization methods only delegate to the base, so its
        /// type and repository ID alone distinguish it.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/EmptyResult:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        public class EmptyResult : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
            public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                base.GetObjectData(info, context);
            }
            
            protected EmptyResult(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
            }
            
            public EmptyResult() {
            }
        }
        
        /// <summary>
        /// DBConditionError has the same field and key as DBError but a distinct repository ID, so
        /// a handler tells them apart by type, not by content.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/DBConditionError:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        public class DBConditionError : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
            public string ErrorMessage;
            
            public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                base.GetObjectData(info, context);
                info.AddValue("ErrorMessage", ErrorMessage, typeof(string));
            }
            
            protected DBConditionError(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.ErrorMessage = ((string)(info.GetValue("ErrorMessage", typeof(string))));
            }
            
            public DBConditionError() {
            }
        }
        
        /// <summary>
        /// JsonEvent is an IDL struct whose six fields are sent in order 0 to 5.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/JsonEvent:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct JsonEvent : Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            public garvito.ru.Notification.Guid Id;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            public global::garvito.ru.ORM.JsonEventType Type;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
            public garvito.ru.Notification.DateTime Timestamp;
            
            /// <summary>
            /// ObjectId is a narrow string, while AnyValues below is wide
            /// (WideCharAttribute(true)), so the two use different string encodings on the wire.
            /// </summary>
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
            public string ObjectId;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
            public string AnyValues;
            
            /// <summary>
            /// BlobData maps to an IDL sequence of octets. The constructor stores the caller's
            /// array reference, so later changes to that array show up in this struct.
            /// </summary>
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]
            [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
            public byte[] BlobData;
            
            /// <summary>
            /// Copies each argument into the field of the same name without any validation.
            /// </summary>
            public JsonEvent(garvito.ru.Notification.Guid Id, global::garvito.ru.ORM.JsonEventType Type, garvito.ru.Notification.DateTime Timestamp, string ObjectId, string AnyValues, byte[] BlobData) {
                this.Id = Id;
                this.Type = Type;
                this.Timestamp = Timestamp;
                this.ObjectId = ObjectId;
                this.AnyValues = AnyValues;
                this.BlobData = BlobData;
            }
        }
        
        /// <summary>
        /// TimeSyncEvent holds four fields; NtpUrl is a narrow string at order 2 and SyncIpDevices
        /// a boolean at order 3.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/TimeSyncEvent:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct TimeSyncEvent : Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            public garvito.ru.Notification.Guid Id;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            public garvito.ru.Notification.DateTime Timestamp;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
            public string NtpUrl;
            
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
            public bool SyncIpDevices;
            
            public TimeSyncEvent(garvito.ru.Notification.Guid Id, garvito.ru.Notification.DateTime Timestamp, string NtpUrl, bool SyncIpDevices) {
                this.Id = Id;
                this.Timestamp = Timestamp;
                this.NtpUrl = NtpUrl;
                this.SyncIpDevices = SyncIpDevices;
            }
        }
    }
}
