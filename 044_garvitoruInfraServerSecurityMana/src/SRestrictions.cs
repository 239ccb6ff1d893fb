/*
 * Wraps a single array of SLimit values so it can be nested as one IDL struct field, as
 * SRole.restrictions does.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SRestrictions:1.0")]
    public struct SRestrictions : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        /// <summary>
        /// Unbounded IDL sequence; elements keep the order they are given in.
        /// </summary>
        [IdlSequenceAttribute(0)]
        [ExplicitSerializationOrderNr(0)]
        public garvito.ru.InfraServer.SecurityManager.SLimit[] limits;

        public SRestrictions(garvito.ru.InfraServer.SecurityManager.SLimit[] limits) {
            this.limits = limits;
        }
    }
}
