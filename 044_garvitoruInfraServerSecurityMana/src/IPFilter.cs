/*
 * Describes one IP filter entry as an IDL struct: an identifier string, an address held as text
 * and an integer prefix, marshalled over IIOP in that order.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/IPFilter:1.0")]
    public struct IPFilter : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(0)]
        public string guid;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(1)]
        public string ipAddress;
        
        /// <summary>
        /// Plain int with no range check here; nothing in this struct ties its value to the form of
        /// ipAddress.
        /// </summary>
        [ExplicitSerializationOrderNr(2)]
        public int prefix;

        /// <summary>
        /// Copies the three values unchanged; the address is neither parsed nor validated.
        /// </summary>
        public IPFilter(string guid, string ipAddress, int prefix) {
            this.guid = guid;
            this.ipAddress = ipAddress;
            this.prefix = prefix;
        }
    }
}
