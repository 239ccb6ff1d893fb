/*
 * Carries a frame rate QoS request as an IDL struct. The float fps is marshalled first, followed
 * by the bool preroll.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region Type FrameRate
    [Serializable]
    [StructLayout(LayoutKind.Auto)]
    [IdlStruct]
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/FrameRate:1.0")]
    [ExplicitSerializationOrdered]
    public struct FrameRate : IIdlEntity {
        /// <summary>
        /// Stored unchecked by the constructor; zero, negative or NaN values pass through as given.
        /// </summary>
        [ExplicitSerializationOrderNr(0)]
        public float fps;
        [ExplicitSerializationOrderNr(1)]
        public bool preroll;
        public FrameRate(
            float fps,
            bool preroll)
        {
            this.fps = fps;
            this.preroll = preroll;
        }
    }
    #endregion
}
