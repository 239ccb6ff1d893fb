/*
 * Wraps a single bool, enabled, as an IDL struct. UQoSRequest stores it as its key-frames variant
 * through SetonlyKeyFrames and returns it through GetonlyKeyFrames.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region Type OnlyKeyFrames
    [Serializable]
    [StructLayout(LayoutKind.Auto)]
    [IdlStruct]
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/OnlyKeyFrames:1.0")]
    [ExplicitSerializationOrdered]
    public struct OnlyKeyFrames : IIdlEntity {
        [ExplicitSerializationOrderNr(0)]
        public bool enabled;
        public OnlyKeyFrames(
            bool enabled)
        {
            this.enabled = enabled;
        }
    }
    #endregion
}
