    //  Generated from IDL definition of module "garvito.ru.InfraServer.Domain_package"
    //  Generated from IDL definition of struct "SHostData"
    namespace garvito.ru.InfraServer.Domain_package
    {
        using Ch.Elca.Iiop.Idl;
        using System;
        using System.Runtime.InteropServices;
        [Serializable()]
        [ExplicitSerializationOrdered()]
        [StructLayout(LayoutKind.Auto)]
        [IdlStruct()]
        [RepositoryID("IDL:garvito.ru/InfraServer/Domain/SHostData:1.0")]
        public struct SHostData : IIdlEntity
        {
            /// <summary>
            /// The order numbers 0 and 1, not the declaration order or the memory layout, set the
            /// order in which fields are marshalled. LayoutKind.Auto lets the runtime rearrange the
            /// struct in memory, so only these numbers keep the wire order stable. StringValue with
            /// WideChar(false) maps the field to an IDL string rather than a wstring.
            /// </summary>
            [ExplicitSerializationOrderNr(0)]
            [StringValue()]
            [WideChar(false)]
            public System.String HostName;
            /// <summary>
            /// This field is marshalled as an IDL any, so the value travels with its own type code.
            /// The receiver gets back an object of whatever mapped type the sender stored and has
            /// to cast it before use.
            /// </summary>
            [ExplicitSerializationOrderNr(1)]
            [ObjectIdlType(IdlTypeObject.Any)]
            public System.Object Data;
            /// <summary>
            /// Both fields are copied as given, with no checks. The parameter order matches the
            /// marshalling order, HostName first and then Data.
            /// </summary>
            public SHostData(System.String HostName, System.Object Data)
            {
                this.HostName = HostName;
                this.Data = Data;
            }
        }
    }
    //  Generated from IDL definition of module "garvito.ru.InfraServer"
    //  Generated from IDL definition of struct "InstallPackageInfo"
    namespace garvito.ru.InfraServer
    {
        using Ch.Elca.Iiop.Idl;
        using System;
        using System.Runtime.InteropServices;
        /// <summary>
        /// This request struct is the single argument of HostAgent.GetInstallPackage. It holds four
        /// narrow strings describing the target system and the kind of install wanted.
        /// </summary>
        [Serializable()]
        [ExplicitSerializationOrdered()]
        [StructLayout(LayoutKind.Auto)]
        [IdlStruct()]
        [RepositoryID("IDL:garvito.ru/InfraServer/InstallPackageInfo:1.0")]
        public struct InstallPackageInfo : IIdlEntity
        {
            /// <summary>
            /// Fields are marshalled in order 0 to 3: OsSysName, OsVersion, OsMachine and
            /// InstallType. Renumbering them, or adding a field without matching the peer's IDL,
            /// would misalign every field that follows on the wire.
            /// </summary>
            [ExplicitSerializationOrderNr(0)]
            [StringValue()]
            [WideChar(false)]
            public System.String OsSysName;
            [ExplicitSerializationOrderNr(1)]
            [StringValue()]
            [WideChar(false)]
            public System.String OsVersion;
            [ExplicitSerializationOrderNr(2)]
            [StringValue()]
            [WideChar(false)]
            public System.String OsMachine;
            [ExplicitSerializationOrderNr(3)]
            [StringValue()]
            [WideChar(false)]
            public System.String InstallType;
            /// <summary>
            /// The constructor takes its arguments in the same order as the marshalling numbers, so
            /// positional calls read in wire order.
            /// </summary>
            public InstallPackageInfo(System.String OsSysName, System.String OsVersion, System.String OsMachine, System.String InstallType)
            {
                this.OsSysName = OsSysName;
                this.OsVersion = OsVersion;
                this.OsMachine = OsMachine;
                this.InstallType = InstallType;
            }
        }
    }
    //  Generated from IDL definition of module "garvito.ru.InfraServer.HostAgent_package"
    //  Generated from IDL definition of exception "Failed"
    namespace garvito.ru.InfraServer.HostAgent_package
    {
        using Ch.Elca.Iiop;
        using Ch.Elca.Iiop.Idl;
        using System;
        /// <summary>
        /// This is a user exception with no data members of its own. Only HostAgent operations
        /// declare it (GetTransportInfo, GetFriendlyName, SetFriendlyName, GetInstallPackage), so
        /// clients of those calls receive it as a thrown .NET exception.
        /// </summary>
        [Serializable()]
        [ExplicitSerializationOrdered()]
        [RepositoryID("IDL:garvito.ru/InfraServer/HostAgent/Failed:1.0")]
        public class Failed : AbstractUserException, IIdlEntity
        {
            /// <summary>
            /// The override adds nothing to the serialized state because the class declares no
            /// fields. It defers entirely to AbstractUserException.
            /// </summary>
            public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
            {
                base.GetObjectData(info, context);
            }
            /// <summary>
            /// This protected constructor is the deserialization side of the ISerializable pattern.
            /// .NET serialization needs it to rebuild the exception from SerializationInfo.
            /// </summary>
            protected Failed(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
            /// <summary>
            /// The parameterless constructor is enough because the exception carries no payload.
            /// </summary>
            public Failed() : base()
            {
            }
        }
    }
    namespace garvito.ru.InfraServer
    {
        using Ch.Elca.Iiop.Idl;
        //  Generated from IDL definition of interface "Domain"
        [InterfaceType(IdlTypeInterface.ConcreteInterface)]
        [RepositoryID("IDL:garvito.ru/InfraServer/Domain:1.0")]
        public interface Domain : IIdlEntity
        {
            /// <summary>
            /// This opens a Transaction object for a named service and operation. secTimeout is an
            /// Int32, which maps to IDL long. Its unit is seconds only as far as the name says;
            /// nothing here enforces that.
            /// </summary>
            [FromIdlName("BeginTransaction")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Failed))]
            Transaction BeginTransaction([StringValue()]
  [WideChar(false)]
  System.String serviceName, [StringValue()]
  [WideChar(false)]
  System.String operation, System.Int32 secTimeout);
            /// <summary>
            /// The arguments are in-parameters serviceName, operation, lockedAt and an any payload.
            /// Results come back only through dataOut, an unbounded sequence of SHostData
            /// (IdlSequence(0) means no bound), and the method itself returns void.
            /// </summary>
            [FromIdlName("Execute")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Failed))]
            void Execute([WideChar(false)]
  [StringValue()]
  System.String serviceName, [StringValue()]
  [WideChar(false)]
  System.String operation, [StringValue()]
  [WideChar(false)]
  System.String lockedAt, [ObjectIdlType(IdlTypeObject.Any)]
  System.Object dataIn, [IdlSequence(0)]
  out global::garvito.ru.InfraServer.Domain_package.SHostData[] dataOut);
            /// <summary>
            /// No user exception is declared here, so a caller can see only CORBA system
            /// exceptions. The name is returned as a narrow string.
            /// </summary>
            [FromIdlName("GetName")]
            [return: WideChar(false)]
            [return: StringValue()]
            System.String GetName();
            /// <summary>
            /// Unlike GetName, the friendly name is a wide string because WideChar is true. Both
            /// the getter and SetFriendlyName use wstring.
            /// </summary>
            [FromIdlName("GetFriendlyName")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Failed))]
            [return: StringValue()]
            [return: WideChar(true)]
            System.String GetFriendlyName();
            [FromIdlName("SetFriendlyName")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Failed))]
            void SetFriendlyName([WideChar(true)]
  [StringValue()]
  System.String name);
            /// <summary>
            /// Two user exceptions are declared: Failed, and NodeNameIsInvalid from the Domain
            /// package. A caller must handle both separately.
            /// </summary>
            [FromIdlName("DistributeTickets")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Failed))]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Domain_package.NodeNameIsInvalid))]
            void DistributeTickets([IdlSequence(0)]
  Ticket[] newTickets);
            /// <summary>
            /// Two boolean flags select the result set. The return value is an unbounded sequence
            /// of HostStatus.
            /// </summary>
            [FromIdlName("EnumerateHostStatuses")]
            [return: IdlSequence(0)]
            HostStatus[] EnumerateHostStatuses(System.Boolean onlyOwned, System.Boolean compact);
            [FromIdlName("GetTickets")]
            [return: IdlSequence(0)]
            Ticket[] GetTickets();
            /// <summary>
            /// The client sends its current tickets and may be refused with TicketsOutdated. This
            /// is the only Domain operation that declares that exception.
            /// </summary>
            [FromIdlName("GetNewTickets")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Domain_package.TicketsOutdated))]
            [return: IdlSequence(0)]
            Ticket[] GetNewTickets([IdlSequence(0)]
  Ticket[] clientTickets);
            [FromIdlName("PropagateDomainInfo")]
            void PropagateDomainInfo();
            /// <summary>
            /// The operation declares UnknownNode. HintNodeEndpoints takes the same node and
            /// endpoints strings but declares no user exception.
            /// </summary>
            [FromIdlName("OnNodeActivated")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.UnknownNode))]
            void OnNodeActivated([WideChar(false)]
  [StringValue()]
  System.String node, [WideChar(false)]
  [StringValue()]
  System.String endpoints);
            /// <summary>
            /// This takes the same ticket-sequence argument as DistributeTickets but declares no
            /// user exceptions.
            /// </summary>
            [FromIdlName("OnChanged")]
            void OnChanged([IdlSequence(0)]
  Ticket[] newTickets);
            [FromIdlName("ContainsNode")]
            System.Boolean ContainsNode([WideChar(false)]
  [StringValue()]
  System.String name);
            [FromIdlName("IsActivated")]
            System.Boolean IsActivated();
            [FromIdlName("HintNodeEndpoints")]
            void HintNodeEndpoints([WideChar(false)]
  [StringValue()]
  System.String node, [WideChar(false)]
  [StringValue()]
  System.String endpoints);
        }
    }
    //  Generated from IDL definition of enum "EHostState"
    namespace garvito.ru.InfraServer
    {
        using Ch.Elca.Iiop.Idl;
        using System;
        /// <summary>
        /// IDL enums are marshalled as their ordinal position, and the explicit values here run 0
        /// to 5 in order. Inserting or reordering a member would make peers read different states;
        /// for example, an inserted member before HOST_CRASHED would turn a wire value of 2 into
        /// that new member.
        /// </summary>
        [Serializable()]
        [IdlEnum()]
        [RepositoryID("IDL:garvito.ru/InfraServer/EHostState:1.0")]
        public enum EHostState
        {
            HOST_STARTED = 0,
            HOST_STOPPED = 1,
            HOST_CRASHED = 2,
            HOST_ALIEN = 3,
            HOST_FORBIDDEN = 4,
            HOST_UNKNOWN_STATE = 5
        }
    }
    //  Generated from IDL definition of enum "EPartUpdated"
    namespace garvito.ru.InfraServer
    {
        using Ch.Elca.Iiop.Idl;
        using System;
        /// <summary>
        /// There are two members with ordinals 0 and 1. Any value outside that range on the wire
        /// does not map to a member.
        /// </summary>
        [Serializable()]
        [IdlEnum()]
        [RepositoryID("IDL:garvito.ru/InfraServer/EPartUpdated:1.0")]
        public enum EPartUpdated
        {
            PART_CONFIG = 0,
            PART_TICKETS = 1
        }
    }
    //  Generated from IDL definition of enum "ESystemIntegrityFileError"
    namespace garvito.ru.InfraServer
    {
        using Ch.Elca.Iiop.Idl;
        using System;
        /// <summary>
        /// The ordinals run 0 to 2 and must stay in sync with the peer's IDL order.
        /// </summary>
        [Serializable()]
        [IdlEnum()]
        [RepositoryID("IDL:garvito.ru/InfraServer/ESystemIntegrityFileError:1.0")]
        public enum ESystemIntegrityFileError
        {
            SI_FILE_NOT_FOUND = 0,
            SI_FILE_MODIFIED = 1,
            SI_FILE_FORBIDDEN = 2
        }
    }
    //  Generated from IDL definition of enum "ESystemIntegrityManifestState"
    namespace garvito.ru.InfraServer
    {
        using Ch.Elca.Iiop.Idl;
        using System;
        /// <summary>
        /// There are five states with ordinals 0 to 4, and only SI_MANIFEST_TRUSTED is the last.
        /// Appending new members keeps existing values stable, while inserting them does not.
        /// </summary>
        [Serializable()]
        [IdlEnum()]
        [RepositoryID("IDL:garvito.ru/InfraServer/ESystemIntegrityManifestState:1.0")]
        public enum ESystemIntegrityManifestState
        {
            SI_MANIFEST_NOT_FOUND = 0,
            SI_MANIFEST_UNSIGNED = 1,
            SI_MANIFEST_SIGNATURE_ERROR = 2,
            SI_MANIFEST_ERROR = 3,
            SI_MANIFEST_TRUSTED = 4
        }
    }
    //  Generated from IDL definition of enum "ESystemIntegrityState"
    namespace garvito.ru.InfraServer
    {
        using Ch.Elca.Iiop.Idl;
        using System;
        /// <summary>
        /// The ordinals run 0 to 2. SI_UNKNOWN is 0, so it is also the value of a
        /// default-initialised field of this enum type.
        /// </summary>
        [Serializable()]
        [IdlEnum()]
        [RepositoryID("IDL:garvito.ru/InfraServer/ESystemIntegrityState:1.0")]
        public enum ESystemIntegrityState
        {
            SI_UNKNOWN = 0,
            SI_COMPROMISED = 1,
            SI_TRUSTED = 2
        }
    }
    //  Generated from IDL definition of enum "ETicketType"
    namespace garvito.ru.InfraServer
    {
        using Ch.Elca.Iiop.Idl;
        using System;
        /// <summary>
        /// The ticket state values run 0 to 4, with E_NONE at 0 as the default for an uninitialised
        /// field.
        /// </summary>
        [Serializable()]
        [IdlEnum()]
        [RepositoryID("IDL:garvito.ru/InfraServer/ETicketType:1.0")]
        public enum ETicketType
        {
            E_NONE = 0,
            E_ADDING = 1,
            E_ADDED = 2,
            E_REMOVING = 3,
            E_REMOVED = 4
        }
    }
    //  Generated from IDL definition of interface "GroupOperation"
    namespace garvito.ru.InfraServer
    {
        using Ch.Elca.Iiop.Idl;
        /// <summary>
        /// This is a remote object interface rather than a value type, since ConcreteInterface
        /// means calls go to a server-side object. It declares Request, Prepare, Commit, Rollback
        /// and Destroy, but nothing here enforces an order between them.
        /// </summary>
        [InterfaceType(IdlTypeInterface.ConcreteInterface)]
        [RepositoryID("IDL:garvito.ru/InfraServer/GroupOperation:1.0")]
        public interface GroupOperation : IIdlEntity
        {
            /// <summary>
            /// The property has only a getter, so it maps to a readonly IDL attribute. Clients read
            /// it through the remote operation named _get_Name.
            /// </summary>
            [FromIdlName("Name")]
            [StringValue()]
            [WideChar(false)]
            System.String Name
            {
                [FromIdlName("_get_Name")]
                [return: StringValue()]
                [return: WideChar(false)]
                get;
            }
            /// <summary>
            /// Both the input and the output are IDL any values. Failed here is the GroupOperation
            /// package's exception, not the one declared above.
            /// </summary>
            [FromIdlName("Request")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.GroupOperation_package.Failed))]
            void Request([ObjectIdlType(IdlTypeObject.Any)]
  System.Object dataIn, [ObjectIdlType(IdlTypeObject.Any)]
  out System.Object dataOut);
            [FromIdlName("Prepare")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.GroupOperation_package.Failed))]
            void Prepare([ObjectIdlType(IdlTypeObject.Any)]
  System.Object data);
            /// <summary>
            /// Commit and Rollback declare no user exceptions, unlike Request and Prepare.
            /// </summary>
            [FromIdlName("Commit")]
            void Commit();
            [FromIdlName("Rollback")]
            void Rollback();
            [FromIdlName("Destroy")]
            void Destroy();
        }
    }
    //  Generated from IDL definition of interface "HostAgent"
    namespace garvito.ru.InfraServer
    {
        using Ch.Elca.Iiop.Idl;
        /// <summary>
        /// HostAgent extends Participant, so every host agent reference also offers GetOperation.
        /// </summary>
        [InterfaceType(IdlTypeInterface.ConcreteInterface)]
        [RepositoryID("IDL:garvito.ru/InfraServer/HostAgent:1.0")]
        public interface HostAgent : Participant, IIdlEntity
        {
            [FromIdlName("NodeName")]
            [StringValue()]
            [WideChar(false)]
            System.String NodeName
            {
                [FromIdlName("_get_NodeName")]
                [return: WideChar(false)]
                [return: StringValue()]
                get;
            }
            [FromIdlName("HostName")]
            [StringValue()]
            [WideChar(false)]
            System.String HostName
            {
                [FromIdlName("_get_HostName")]
                [return: WideChar(false)]
                [return: StringValue()]
                get;
            }
            /// <summary>
            /// This returns a Domain object reference. GetDomainActivationStatus returns a plain
            /// boolean alongside it.
            /// </summary>
            [FromIdlName("GetDomain")]
            Domain GetDomain();
            [FromIdlName("GetDomainActivationStatus")]
            System.Boolean GetDomainActivationStatus();
            /// <summary>
            /// This takes a new domain name and returns a Domain reference.
            /// </summary>
            [FromIdlName("Proclaim")]
            Domain Proclaim([StringValue()]
  [WideChar(false)]
  System.String newDomainName);
            [FromIdlName("GetPlatformInfo")]
            PlatformInfo GetPlatformInfo();
            [FromIdlName("GetPlatformStat")]
            PlatformStat GetPlatformStat();
            /// <summary>
            /// The return type is the OMG CosTrading Lookup interface, giving callers a reference
            /// to a trading service lookup object.
            /// </summary>
            [FromIdlName("GetTraderLookup")]
            global::omg.org.CosTrading.Lookup GetTraderLookup();
            [FromIdlName("Ping")]
            void Ping([StringValue()]
  [WideChar(false)]
  System.String uniqueClientSession);
            [FromIdlName("IsActive")]
            System.Boolean IsActive([StringValue()]
  [WideChar(false)]
  System.String sRemoteHostName);
            /// <summary>
            /// TimeZone is a readonly Int32 attribute. GetTimeZoneOffset instead takes an Int64,
            /// which maps to IDL long long.
            /// </summary>
            [FromIdlName("TimeZone")]
            System.Int32 TimeZone
            {
                [FromIdlName("_get_TimeZone")]
                get;
            }
            [FromIdlName("GetTimeZoneOffset")]
            System.Int32 GetTimeZoneOffset(System.Int64 time);
            /// <summary>
            /// The method returns void and delivers three out values: two narrow strings and an
            /// Int32. They are marshalled in the reply in the order declared.
            /// </summary>
            [FromIdlName("GetTransportInfo")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.HostAgent_package.Failed))]
            void GetTransportInfo([StringValue()]
  [WideChar(false)]
  out System.String serverAddr, [StringValue()]
  [WideChar(false)]
  out System.String clientAddr, out System.Int32 serverPortBase);
            /// <summary>
            /// The wide-string friendly name mirrors Domain.GetFriendlyName, but failures raise
            /// HostAgent_package.Failed.
            /// </summary>
            [FromIdlName("GetFriendlyName")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.HostAgent_package.Failed))]
            [return: WideChar(true)]
            [return: StringValue()]
            System.String GetFriendlyName();
            [FromIdlName("SetFriendlyName")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.HostAgent_package.Failed))]
            void SetFriendlyName([WideChar(true)]
  [StringValue()]
  System.String friendlyName);
            [FromIdlName("GetSelfState")]
            HostStatus GetSelfState();
            /// <summary>
            /// The InstallPackageInfo request yields a BlobIterator reference.
            /// </summary>
            [FromIdlName("GetInstallPackage")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.HostAgent_package.Failed))]
            BlobIterator GetInstallPackage(InstallPackageInfo req);
            [FromIdlName("GetSelfInfo")]
            HostStatus GetSelfInfo();
            [FromIdlName("GetSystemIntegrityStatus")]
            SystemIntegrityStatus GetSystemIntegrityStatus();
        }
    }
    //  Generated from IDL definition of interface "Participant"
    namespace garvito.ru.InfraServer
    {
        using Ch.Elca.Iiop.Idl;
        /// <summary>
        /// This base interface has a single operation that returns a GroupOperation by name.
        /// HostAgent and SharedDatabaseManager both extend it.
        /// </summary>
        [InterfaceType(IdlTypeInterface.ConcreteInterface)]
        [RepositoryID("IDL:garvito.ru/InfraServer/Participant:1.0")]
        public interface Participant : IIdlEntity
        {
            [FromIdlName("GetOperation")]
            GroupOperation GetOperation([StringValue()]
  [WideChar(false)]
  System.String name);
        }
    }
    //  Generated from IDL definition of interface "SharedDatabaseManager"
    namespace garvito.ru.InfraServer
    {
        using Ch.Elca.Iiop.Idl;
        /// <summary>
        /// SharedDatabaseManager extends Participant, adding replication, archive, backup and
        /// restore, and accessors for several managers.
        /// </summary>
        [InterfaceType(IdlTypeInterface.ConcreteInterface)]
        [RepositoryID("IDL:garvito.ru/InfraServer/SharedDatabaseManager:1.0")]
        public interface SharedDatabaseManager : Participant, IIdlEntity
        {
            [FromIdlName("Replicate")]
            void Replicate();
            [FromIdlName("Archive")]
            void Archive([WideChar(false)]
  [StringValue()]
  System.String newDomainName);
            /// <summary>
            /// Backup hands out a BlobIterator and Restore takes one, so data passes between them
            /// as an iterator reference. Both declare XFailed.
            /// </summary>
            [FromIdlName("Backup")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.SharedDatabaseManager_package.XFailed))]
            BlobIterator Backup();
            [FromIdlName("Restore")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.SharedDatabaseManager_package.XFailed))]
            void Restore(BlobIterator it);
            /// <summary>
            /// The GUI, groups, timezones and shared repository accessors each declare
            /// XInconsistent and no other user exception.
            /// </summary>
            [FromIdlName("GetGuiManager")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.SharedDatabaseManager_package.XInconsistent))]
            GuiManager GetGuiManager();
            [FromIdlName("GetGroupsManager")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.SharedDatabaseManager_package.XInconsistent))]
            garvito.ru.InfraServer.Global.GroupsManager GetGroupsManager();
            [FromIdlName("GetTimezonesManager")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.SharedDatabaseManager_package.XInconsistent))]
            garvito.ru.InfraServer.Global.TimezonesManager GetTimezonesManager();
            [FromIdlName("GetSharedRepository")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.SharedDatabaseManager_package.XInconsistent))]
            garvito.ru.InfraServer._New.ConfigRepository GetSharedRepository();
        }
    }
    //  Generated from IDL definition of interface "Transaction"
    namespace garvito.ru.InfraServer
    {
        using Ch.Elca.Iiop.Idl;
        /// <summary>
        /// This is the object returned by Domain.BeginTransaction.
        /// </summary>
        [InterfaceType(IdlTypeInterface.ConcreteInterface)]
        [RepositoryID("IDL:garvito.ru/InfraServer/Transaction:1.0")]
        public interface Transaction : IIdlEntity
        {
            [FromIdlName("Destroy")]
            void Destroy();
            /// <summary>
            /// Request returns a narrow string and also fills an any through dataOut. It may raise
            /// InvalidPhase or Failed.
            /// </summary>
            [FromIdlName("Request")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Transaction_package.InvalidPhase))]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Transaction_package.Failed))]
            [return: StringValue()]
            [return: WideChar(false)]
            System.String Request([ObjectIdlType(IdlTypeObject.Any)]
  System.Object dataIn, [ObjectIdlType(IdlTypeObject.Any)]
  out System.Object dataOut);
            /// <summary>
            /// Prepare and Commit each may raise InvalidPhase, Failed or Timeout. Rollback declares
            /// only InvalidPhase and Failed.
            /// </summary>
            [FromIdlName("Prepare")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Transaction_package.InvalidPhase))]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Transaction_package.Failed))]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Transaction_package.Timeout))]
            [return: WideChar(false)]
            [return: StringValue()]
            System.String Prepare();
            [FromIdlName("Commit")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Transaction_package.Failed))]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Transaction_package.Timeout))]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Transaction_package.InvalidPhase))]
            [return: WideChar(false)]
            [return: StringValue()]
            System.String Commit();
            [FromIdlName("Rollback")]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Transaction_package.InvalidPhase))]
            [ThrowsIdlException(typeof(garvito.ru.InfraServer.Transaction_package.Failed))]
            void Rollback();
            [FromIdlName("Ping")]
            void Ping();
        }
    }
