/*
 * Pairs a narrow string name with a 64-bit value in an IDL struct; SRestrictions carries an array
 * of these.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SLimit:1.0")]
    public struct SLimit : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [ExplicitSerializationOrderNr(0)]
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        public string name;
        
        /// <summary>
        /// C# long maps to IDL long long, giving a 64-bit range on the wire.
        /// </summary>
        [ExplicitSerializationOrderNr(1)]
        public long value;

        public SLimit(string name, long value) {
            this.name = name;
            this.value = value;
        }
    }
}
