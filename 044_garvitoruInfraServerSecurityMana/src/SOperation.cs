/*
 * Describes an operation record with the same layout as SGroup: a narrow index, then a wide name
 * and comment, marshalled in that order.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SOperation:1.0")]
    public struct SOperation : Ch.Elca.Iiop.Idl.IIdlEntity {
        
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
        /// Stores all three strings unchanged; uniqueness of index is not checked within the
        /// struct.
        /// </summary>
        public SOperation(string index, string name, string comment) {
            this.index = index;
            this.name = name;
            this.comment = comment;
        }
    }
}
