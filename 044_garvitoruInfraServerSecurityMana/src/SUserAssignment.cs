/*
 * Pairs a narrow userId with a narrow roleId in one IDL struct.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SUserAssignment:1.0")]
    public struct SUserAssignment : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(0)]
        public string userId;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(1)]
        public string roleId;

        /// <summary>
        /// Stores both identifiers unchanged; the struct does not check that either one refers to
        /// an existing record.
        /// </summary>
        public SUserAssignment(string userId, string roleId) {
            this.userId = userId;
            this.roleId = roleId;
        }
    }
}
