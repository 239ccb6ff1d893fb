/*
 * Wraps a single int, seconds, as an IDL struct for UQoSRequest's playback depth variant. The
 * constructor stores the value unchecked, so zero or negative values pass.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region Type PlaybackDepth
    [Serializable]
    [StructLayout(LayoutKind.Auto)]
    [IdlStruct]
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/PlaybackDepth:1.0")]
    [ExplicitSerializationOrdered]
    public struct PlaybackDepth : IIdlEntity {
        [ExplicitSerializationOrderNr(0)]
        public int seconds;
        public PlaybackDepth(
            int seconds)
        {
            this.seconds = seconds;
        }
    }
    #endregion
}
