/*
 * Pairs two integer counts in an IDL struct sent over IIOP, first webCount and then mobileCount.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SConnectionPolicy:1.0")]
    public struct SConnectionPolicy : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [ExplicitSerializationOrderNr(0)]
        public int webCount;
        
        [ExplicitSerializationOrderNr(1)]
        public int mobileCount;

        /// <summary>
        /// Stores both counts unchanged; negative values are not rejected here.
        /// </summary>
        public SConnectionPolicy(int webCount, int mobileCount) {
            this.webCount = webCount;
            this.mobileCount = mobileCount;
        }
    }
}
