/*
 * Defines the seven kinds of QoS request as an IDL enum with values 0 to 6 in declaration order;
 * UQoSRequest uses these values as its discriminator and as array indexes.
 */
using System;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS {
    #region Type EQoSRequest
    [RepositoryID("IDL:garvito.ru/MMSS/EQoSRequest:1.0")]
    [IdlEnum]
    [Serializable]
    public enum EQoSRequest {
        QOS_OnlyKeyFrames,
        QOS_FrameRate,
        QOS_FrameGeometry,
        QOS_Buffer,
        QOS_StartFrom,
        QOS_DecoderRequirements,
        QOS_PlaybackDepth,
    }
    #endregion
}
