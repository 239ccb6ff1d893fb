/*
 * Holds the IDL constant 1 in ConstVal, a single bit that combines with the other single-bit
 * constants by OR, for example 1 | 2 = 3.
 */
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region DEVICE_TYPE_INTEL_QS
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/DEVICE_TYPE_INTEL_QS:1.0")]
    public sealed class DEVICE_TYPE_INTEL_QS
        : IIdlEntity
    {
        public const int ConstVal = (int)1;
        DEVICE_TYPE_INTEL_QS() {
        }
    }
    #endregion
}
