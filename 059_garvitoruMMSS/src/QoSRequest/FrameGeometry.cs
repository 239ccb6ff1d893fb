/*
 * Carries a frame geometry QoS request as an IDL struct. Width is marshalled before height, as
 * their order numbers require.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region Type FrameGeometry
    [Serializable]
    [StructLayout(LayoutKind.Auto)]
    [IdlStruct]
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/FrameGeometry:1.0")]
    [ExplicitSerializationOrdered]
    public struct FrameGeometry : IIdlEntity {
        /// <summary>
        /// Both fields are 16-bit shorts, so nothing above 32767 fits. The constructor accepts zero
        /// or negative sizes unchecked.
        /// </summary>
        [ExplicitSerializationOrderNr(0)]
        public short width;
        [ExplicitSerializationOrderNr(1)]
        public short height;
        public FrameGeometry(
            short width,
            short height)
        {
            this.width = width;
            this.height = height;
        }
    }
    #endregion
}
