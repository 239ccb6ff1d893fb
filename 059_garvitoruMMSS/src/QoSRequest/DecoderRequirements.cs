/*
 * Carries a decoder requirements QoS request as an IDL struct of four ints. They are marshalled in
 * order: deviceTypeMask, deviceIdMask, memoryTypeMask, targetProcessId.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region Type DecoderRequirements
    [Serializable]
    [StructLayout(LayoutKind.Auto)]
    [IdlStruct]
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/DecoderRequirements:1.0")]
    [ExplicitSerializationOrdered]
    public struct DecoderRequirements : IIdlEntity {
        /// <summary>
        /// An int bit mask that the constructor stores unchecked, so any value passes through,
        /// including -1 with all 32 bits set.
        /// </summary>
        [ExplicitSerializationOrderNr(0)]
        public int deviceTypeMask;
        [ExplicitSerializationOrderNr(1)]
        public int deviceIdMask;
        [ExplicitSerializationOrderNr(2)]
        public int memoryTypeMask;
        /// <summary>
        /// A plain int copied as given; zero and negative values are not rejected here.
        /// </summary>
        [ExplicitSerializationOrderNr(3)]
        public int targetProcessId;
        public DecoderRequirements(
            int deviceTypeMask,
            int deviceIdMask,
            int memoryTypeMask,
            int targetProcessId)
        {
            this.deviceTypeMask = deviceTypeMask;
            this.deviceIdMask = deviceIdMask;
            this.memoryTypeMask = memoryTypeMask;
            this.targetProcessId = targetProcessId;
        }
    }
    #endregion
}
