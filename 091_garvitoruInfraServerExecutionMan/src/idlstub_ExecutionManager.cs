/*
 * Declares the .NET side of a CORBA IDL contract for a remote controller of named services, with
 * Ch.Elca.Iiop attributes telling the IIOP marshaler how each member travels. Callers address a
 * service by a CosNaming name path (NameComponent[]) or a batch of such paths, and get back a
 * ServiceStatus or an array of SItemStatus records. Start and Stop can fail with the
 * OperationFailed exception or InvalidName. Every type carries a repository ID, so both ends must
 * use the same IDL names and versions for values to match.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;

#pragma warning disable 1591

namespace garvito.ru.InfraServer.ExecutionManager_package {
    /// <summary>
    /// The ordered-serialization attribute makes the marshaler use the order numbers on the fields,
    /// writing instance first and then reason; renumbering changes the wire layout.
    /// </summary>
    [ExplicitSerializationOrderedAttribute()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/ExecutionManager/OperationFailed:1.0")]
    [Serializable()]
    public class OperationFailed : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        /// <summary>
        /// Marks the array as an IDL sequence of name components naming the service the failure
        /// concerns.
        /// </summary>
        [IdlSequenceAttribute(0L)]
        [ExplicitSerializationOrderNrAttribute(0)]
        public omg.org.CosNaming.NameComponent[] instance;
        /// <summary>
        /// WideChar(false) maps this field to a narrow IDL string rather than a wstring.
        /// </summary>
        [ExplicitSerializationOrderNrAttribute(1)]
        [StringValueAttribute()]
        [WideCharAttribute(false)]
        public string reason;
        /// <summary>
        /// Adds both fields after the base data, under keys that the deserializing constructor
        /// below must read back unchanged.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("instance", instance, typeof(omg.org.CosNaming.NameComponent[]));
            info.AddValue("reason", reason, typeof(string));
        }
		#region Constructors
        /// <summary>
        /// Reads the same "instance" and "reason" keys; if a key is missing,
        /// SerializationInfo.GetValue throws instead of leaving the field null.
        /// </summary>
        protected OperationFailed(SerializationInfo info, StreamingContext context) : 
                base(info, context) {
            instance = (omg.org.CosNaming.NameComponent[])info.GetValue("instance", typeof(omg.org.CosNaming.NameComponent[]));
            reason = ((string)(info.GetValue("reason", typeof(string))));
        }
        /// <summary>
        /// Leaves instance and reason null until the caller sets them.
        /// </summary>
        public OperationFailed() {
        }
		#endregion
    }
}
namespace garvito.ru.InfraServer {
    
    
    /// <summary>
    /// Marked as a concrete interface, so remote object references are typed by it and each method
    /// becomes one IDL operation.
    /// </summary>
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/ExecutionManager:1.0")]
    [Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
    public interface ExecutionManager : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [FromIdlNameAttribute("GetStatus")]
        ServiceStatus GetStatus(
                    [IdlSequence(0L)] omg.org.CosNaming.NameComponent[] theName);
        
        [FromIdlNameAttribute("GetStatuses")]
        [return: IdlSequence(0L)]
        SItemStatus[] GetStatuses();
        
        /// <summary>
        /// Only Start and Stop declare user exceptions; the other operations declare none.
        /// </summary>
        [ThrowsIdlException(typeof(garvito.ru.InfraServer.ExecutionManager_package.OperationFailed))]
        [ThrowsIdlException(typeof(garvito.ru.InfraServer.InvalidName))]
        [FromIdlNameAttribute("Start")]
        void Start(
                    [IdlSequence(0L)] omg.org.CosNaming.NameComponent[] theName, 
                    bool withDependencies);
        
        /// <summary>
        /// Two sequence attributes mark both array levels as IDL sequences, so the argument is a
        /// sequence of name paths.
        /// </summary>
        [FromIdlNameAttribute("StartServices")]
        void StartServices(
                    [IdlSequence(1L)] [IdlSequence(0L)] omg.org.CosNaming.NameComponent[][] names);
        
        /// <summary>
        /// The .NET method is _Stop, but FromIdlName maps it to the IDL operation "Stop", which is
        /// the name sent on the wire.
        /// </summary>
        [ThrowsIdlException(typeof(garvito.ru.InfraServer.ExecutionManager_package.OperationFailed))]
        [ThrowsIdlException(typeof(garvito.ru.InfraServer.InvalidName))]
        [FromIdlNameAttribute("Stop")]
        void _Stop(
                    [IdlSequence(0L)] omg.org.CosNaming.NameComponent[] theName, 
                    bool withDependants);
        
        [FromIdlNameAttribute("StopServices")]
        void StopServices(
                    [IdlSequence(1L)] [IdlSequence(0L)] omg.org.CosNaming.NameComponent[][] names);
        
        [FromIdlNameAttribute("RestartService")]
        void RestartService(
                    [IdlSequence(0L)] omg.org.CosNaming.NameComponent[] theName);
        
        [FromIdlNameAttribute("RestartServices")]
        void RestartServices(
                    [IdlSequence(1L)] [IdlSequence(0L)] omg.org.CosNaming.NameComponent[][] names);
        
        [FromIdlNameAttribute("RestartApplications")]
        void RestartApplications();
        
        [FromIdlNameAttribute("RestartLicensedApplications")]
        void RestartLicensedApplications();
        
        [FromIdlNameAttribute("StartApplications")]
        void StartApplications();
        
        [FromIdlNameAttribute("StopApplications")]
        void StopApplications();
        
        [FromIdlNameAttribute("LogRotate")]
        void LogRotate();
        
        /// <summary>
        /// Takes two plain integer levels; the interface itself sets no range on them.
        /// </summary>
        [FromIdlNameAttribute("ChangeLogLevel")]
        void ChangeLogLevel(
                    int logLevel, 
                    int taoLevel);
        
        [FromIdlNameAttribute("LogLevel")]
        int LogLevel();
        
        [FromIdlNameAttribute("AddDependant")]
        void AddDependant(
                    [IdlSequence(0L)] omg.org.CosNaming.NameComponent[] theName, 
                    [IdlSequence(0L)] omg.org.CosNaming.NameComponent[] theDependantName);
        
        /// <summary>
        /// Sends the launcher identifier as a narrow string.
        /// </summary>
        [FromIdlNameAttribute("OnProcessStarted")]
        void OnProcessStarted(
                    [StringValueAttribute()]
                    [WideCharAttribute(false)] string launcherId);
        
        [FromIdlNameAttribute("OnSchedulerFinished")]
        void OnSchedulerFinished(
                    [StringValueAttribute()]
                    [WideCharAttribute(false)] string hostProcessId);
        
        [FromIdlNameAttribute("DropLogs")]
        void DropLogs();
        
        [FromIdlNameAttribute("RestartInfra")]
        void RestartInfra();
    }
    
    /// <summary>
    /// Four fields marshaled in order 0 to 3; Timestamp and Changeset travel as plain strings, so
    /// any format they follow is up to the server.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Auto)]
    [ExplicitSerializationOrderedAttribute()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SItemStatus:1.0")]
    [Serializable()]
    [IdlStructAttribute()]
    public struct SItemStatus : Ch.Elca.Iiop.Idl.IIdlEntity {
        [ExplicitSerializationOrderNrAttribute(0)]
        [StringValueAttribute()]
        [WideCharAttribute(false)]
        public string ItemName;
        [ExplicitSerializationOrderNrAttribute(1)]
        public EStatus Status;
        [ExplicitSerializationOrderNrAttribute(2)]
        [StringValueAttribute()]
        [WideCharAttribute(false)]
        public string Timestamp;
        [ExplicitSerializationOrderNrAttribute(3)]
        [StringValueAttribute()]
        [WideCharAttribute(false)]
        public string Changeset;
        /// <summary>
        /// Sets all four fields.
        /// </summary>
        public SItemStatus(string ItemName, EStatus Status, string Timestamp, string Changeset) {
            this.ItemName = ItemName;
            this.Status = Status;
            this.Timestamp = Timestamp;
            this.Changeset = Changeset;
        }
    }
    
    /// <summary>
    /// IDL enums are marshaled by ordinal, so members must keep this order: SS_STARTED is 0 and
    /// SS_UNKNOWN is 2 on the wire.
    /// </summary>
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/ServiceStatus:1.0")]
    [IdlEnumAttribute()]
    [Serializable()]
    public enum ServiceStatus {
        
        SS_STARTED,
        
        SS_STOPPED,
        
        SS_UNKNOWN,
    }
    
    /// <summary>
    /// Ordinal order is part of the contract here as well, with ST_AUTOMATIC as 0 through
    /// ST_DELETED as 3.
    /// </summary>
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/StartupType:1.0")]
    [IdlEnumAttribute()]
    [Serializable()]
    public enum StartupType {
        
        ST_AUTOMATIC,
        
        ST_MANUAL,
        
        ST_DISABLED,
        
        ST_DELETED,
    }
    
    /// <summary>
    /// Ten values with wire ordinals 0 to 9, from S_Added through S_LicenseFailed; appending is the
    /// only change that keeps existing ordinals.
    /// </summary>
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/EStatus:1.0")]
    [IdlEnumAttribute()]
    [Serializable()]
    public enum EStatus {
        
        S_Added,
        
        S_Started,
        
        S_StartingFailed,
        
        S_Stopped,
        
        S_Removed,
        
        S_Abended,
        
        S_Starting,
        
        S_Stopping,
        
        S_Changed,
        
        S_LicenseFailed,
    }
}
#pragma warning restore 1591
