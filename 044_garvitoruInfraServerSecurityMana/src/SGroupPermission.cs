/*
 * Links three narrow string identifiers, roleId, operationId and groupId, in one IDL struct sent
 * over IIOP.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SGroupPermission:1.0")]
    public struct SGroupPermission : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// All three fields are narrow strings serialized in order 0, 1, 2; renumbering them would
        /// change the field order on the wire and break compatibility with the peer.
        /// </summary>
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(0)]
        public string roleId;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(1)]
        public string operationId;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(2)]
        public string groupId;

        /// <summary>
        /// Assigns the identifiers unchanged; the struct does not check that any of them exists.
        /// </summary>
        public SGroupPermission(string roleId, string operationId, string groupId) {
            this.roleId = roleId;
            this.operationId = operationId;
            this.groupId = groupId;
        }
    }
}
