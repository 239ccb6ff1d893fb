/*
 * Carries the payload of a buffer QoS request as an IDL struct. IIOP.NET marshals its fields in
 * their ExplicitSerializationOrderNr order: duration, then start, then discontinuty.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region Type Buffer
    [Serializable]
    [StructLayout(LayoutKind.Auto)]
    [IdlStruct]
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/Buffer:1.0")]
    [ExplicitSerializationOrdered]
    public struct Buffer : IIdlEntity {
        [ExplicitSerializationOrderNr(0)]
        public int duration;
        /// <summary>
        /// Marshalled as a narrow IDL string rather than a wide one, because WideChar is false.
        /// </summary>
        [ExplicitSerializationOrderNr(1)]
        [StringValue]
        [WideChar(false)]
        public string start;
        [ExplicitSerializationOrderNr(2)]
        public bool discontinuty;
        public Buffer(
            int duration,
            string start,
            bool discontinuty)
        {
            this.duration = duration;
            this.start = start;
            this.discontinuty = discontinuty;
        }
    }
    #endregion
}
