/*
 * Declares the IIOP.NET mapping of the RemoteReporting IDL module: a constant, two user
 * exceptions, two data structs, three enums and three notifier interfaces. The RepositoryID and
 * marshaling attributes tie each type to its IDL id and wire layout, so the ORB can move values
 * between CORBA peers. A caller passes a JsonEvent to SendEMail or SendSMS and gets a Guid back.
 * It can then pass that Guid to ActionState to read an EActionState. Push messages go through
 * Dispatch as a PushData.
 */
using System;
using System.Runtime.Serialization.Formatters;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Services;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
using System.Runtime.Serialization;
using omg.org.IOP;
using garvito.ru;
namespace garvito.ru.RemoteReporting {
#line 5 "RemoteReporting.idl"
    /// <summary>
    /// Holds an IDL constant with no instance state. Callers read it through ConstVal, and the
    /// private constructor keeps the class from being instantiated.
    /// </summary>
    [RepositoryID("IDL:garvito.ru/RemoteReporting/MAX_STATE_STORAGE_TIME:1.0")]
    public sealed class MAX_STATE_STORAGE_TIME : Ch.Elca.Iiop.Idl.IIdlEntity {
        public const int ConstVal = 3600;

        private MAX_STATE_STORAGE_TIME() {
        }
    }

#line 58 "RemoteReporting.idl"
    /// <summary>
    /// This is the user exception that ActionState declares on both EMailNotifier and GSMNotifier.
    /// It carries no members of its own.
    /// </summary>
    [Serializable, RepositoryID("IDL:garvito.ru/RemoteReporting/XInvalidID:1.0"), ExplicitSerializationOrdered]
    public class XInvalidID : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        /// <summary>
        /// Defers to the base class because this type adds no fields to serialize.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Deserialization constructor, which the Serializable pattern needs in order to rebuild
        /// the exception from SerializationInfo.
        /// </summary>
        protected XInvalidID(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
        public XInvalidID() : base() {
        }
    }

#line 61 "RemoteReporting.idl"
    /// <summary>
    /// Declared as the failure of SendEMail, SendSMS and Dispatch.
    /// </summary>
    [Serializable, RepositoryID("IDL:garvito.ru/RemoteReporting/XBadMessageData:1.0"), ExplicitSerializationOrdered]
    public class XBadMessageData : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
        }

        protected XBadMessageData(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
        public XBadMessageData() : base() {
        }
    }

#line 64 "RemoteReporting.idl"
    /// <summary>
    /// ExplicitSerializationOrderNr fixes the wire order as path, cloud, mintime, maxtime, mime.
    /// Moving fields in source does not change marshaling, but renumbering does. StringValue with
    /// WideChar(false) maps each field to a narrow IDL string.
    /// </summary>
    [Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto), RepositoryID("IDL:garvito.ru/RemoteReporting/FileInfo:1.0"), ExplicitSerializationOrdered, IdlStruct]
    public struct FileInfo : Ch.Elca.Iiop.Idl.IIdlEntity {
        [ExplicitSerializationOrderNr(0), StringValue, WideChar(false)]
        public string path;
        [ExplicitSerializationOrderNr(1), StringValue, WideChar(false)]
        public string cloud;
        [ExplicitSerializationOrderNr(2), StringValue, WideChar(false)]
        public string mintime;
        [ExplicitSerializationOrderNr(3), StringValue, WideChar(false)]
        public string maxtime;
        [ExplicitSerializationOrderNr(4), StringValue, WideChar(false)]
        public string mime;

        /// <summary>Create a new FileInfo struct, filling all fields with the given values. </summary>
        public FileInfo(string path, string cloud, string mintime, string maxtime, string mime
            ) {
            // The constructor copies each argument as given and does no validation, so a null
            // argument stays null in the struct.
            this.path = path;
            this.cloud = cloud;
            this.mintime = mintime;
            this.maxtime = maxtime;
            this.mime = mime;
        }
    }

#line 67 "RemoteReporting.idl"
    /// <summary>
    /// Marshaled in the order title, subtitle, body, _event, files, recipients. _event is an IDL
    /// any, so it can hold any value the ORB can type-code.
    /// </summary>
    [Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto), RepositoryID("IDL:garvito.ru/RemoteReporting/PushData:1.0"), ExplicitSerializationOrdered, IdlStruct]
    public struct PushData : Ch.Elca.Iiop.Idl.IIdlEntity {
        [ExplicitSerializationOrderNr(0), StringValue, WideChar(false)]
        public string title;
        [ExplicitSerializationOrderNr(1), StringValue, WideChar(false)]
        public string subtitle;
        [ExplicitSerializationOrderNr(2), StringValue, WideChar(false)]
        public string body;
        [ExplicitSerializationOrderNr(3), ObjectIdlType(IdlTypeObject.Any)]
        public object _event;
        /// <summary>
        /// IdlSequence(0L) marks files as an unbounded sequence.
        /// </summary>
        [ExplicitSerializationOrderNr(4), IdlSequence(0L)]
        public FileInfo[] files;
        /// <summary>
        /// An unbounded sequence of narrow strings.
        /// </summary>
        [ExplicitSerializationOrderNr(5), StringValue, WideChar(false), IdlSequence(0L)]
        public string[] recipients;

        /// <summary>Create a new PushData struct, filling all fields with the given values. </summary>
        public PushData(string title, string subtitle, string body, object _event, FileInfo[] files
            , string[] recipients) {
            this.title = title;
            this.subtitle = subtitle;
            this.body = body;
            this._event = _event;
            this.files = files;
            this.recipients = recipients;
        }
    }

#line 78 "RemoteReporting.idl"
    /// <summary>
    /// IDL enums travel as their ordinal, so AS_NONE through AS_FAILED are 0 to 3 on the wire.
    /// Inserting or reordering members changes what peers decode.
    /// </summary>
    [Serializable, RepositoryID("IDL:garvito.ru/RemoteReporting/EActionState:1.0"), IdlEnum]
    public enum EActionState {
        AS_NONE, AS_EXECUTING, AS_SUCCEEDED, AS_FAILED
    }

#line 85 "RemoteReporting.idl"
    /// <summary>
    /// SendEMail returns a Guid that identifies the action. That same Guid is the argument
    /// ActionState expects.
    /// </summary>
    [InterfaceType(IdlTypeInterface.ConcreteInterface), RepositoryID("IDL:garvito.ru/RemoteReporting/EMailNotifier:1.0")]
    public interface EMailNotifier : Ch.Elca.Iiop.Idl.IIdlEntity {
        [FromIdlName("SendEMail"), ThrowsIdlException(typeof(XBadMessageData))]
        garvito.ru.Notification.Guid SendEMail(garvito.ru.ORM.JsonEvent message);
        [FromIdlName("ActionState"), ThrowsIdlException(typeof(XInvalidID))]
        EActionState ActionState(garvito.ru.Notification.Guid actionId);

        /// <summary>
        /// Declares no user exception, unlike the other two operations here.
        /// </summary>
        [FromIdlName("SendMode")]
        EMailerMode SendMode();
    }

#line 90 "RemoteReporting.idl"
    [Serializable, IdlEnum, RepositoryID("IDL:garvito.ru/RemoteReporting/EMailerMode:1.0")]
    public enum EMailerMode {
        /// <summary>
        /// Sent as ordinals, so EM_SMTP is 0 and EM_CLOUD is 1.
        /// </summary>
        EM_SMTP, EM_CLOUD
    }

#line 97 "RemoteReporting.idl"
    [RepositoryID("IDL:garvito.ru/RemoteReporting/ENotifierType:1.0"), Serializable, IdlEnum]
    public enum ENotifierType {
        /// <summary>
        /// Sent as ordinals, so NT_SMS is 0 and NT_EMAIL is 1.
        /// </summary>
        NT_SMS, NT_EMAIL
    }

#line 100 "RemoteReporting.idl"
    /// <summary>
    /// Follows the same send-then-query pattern as EMailNotifier, but has no SendMode.
    /// </summary>
    [RepositoryID("IDL:garvito.ru/RemoteReporting/GSMNotifier:1.0"), InterfaceType(IdlTypeInterface.ConcreteInterface)]
    public interface GSMNotifier : Ch.Elca.Iiop.Idl.IIdlEntity {
        [FromIdlName("SendSMS"), ThrowsIdlException(typeof(XBadMessageData))]
        garvito.ru.Notification.Guid SendSMS(garvito.ru.ORM.JsonEvent message);
        [FromIdlName("ActionState"), ThrowsIdlException(typeof(XInvalidID))]
        EActionState ActionState(garvito.ru.Notification.Guid actionId);
    }

#line 75 "RemoteReporting.idl"
    /// <summary>
    /// Dispatch returns nothing, so a caller gets no Guid and cannot query an action state for a
    /// push.
    /// </summary>
    [InterfaceType(IdlTypeInterface.ConcreteInterface), RepositoryID("IDL:garvito.ru/RemoteReporting/PushNotifier:1.0")]
    public interface PushNotifier : Ch.Elca.Iiop.Idl.IIdlEntity {
        [FromIdlName("Dispatch"), ThrowsIdlException(typeof(XBadMessageData))]
        void Dispatch(PushData data);
    }
}
