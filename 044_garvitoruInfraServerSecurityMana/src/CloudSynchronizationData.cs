/*
 * Carries a single narrow string across a CORBA/IIOP boundary as the IDL struct named in its
 * repository ID. It has no behaviour of its own.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/CloudSynchronizationData:1.0")]
    public struct CloudSynchronizationData : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(0)]
        public string synchronizationVersion;

        /// <summary>
        /// Stores the argument unchanged with no checks, so any validation is left to the caller or
        /// the receiving peer.
        /// </summary>
        public CloudSynchronizationData(string synchronizationVersion) {
            this.synchronizationVersion = synchronizationVersion;
        }
    }
}
