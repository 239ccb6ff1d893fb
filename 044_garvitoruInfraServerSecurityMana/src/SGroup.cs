/*
 * Describes a group record as an IDL struct of three strings: a narrow index followed by a wide
 * name and a wide comment.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SGroup:1.0")]
    public struct SGroup : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// The narrow/wide split has to match the IDL definition on the peer; changing
        /// WideCharAttribute on any field alters the bytes on the wire.
        /// </summary>
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(0)]
        public string index;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(1)]
        public string name;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(2)]
        public string comment;

        /// <summary>
        /// Stores the three strings as given without checking them.
        /// </summary>
        public SGroup(string index, string name, string comment) {
            this.index = index;
            this.name = name;
            this.comment = comment;
        }
    }
}
