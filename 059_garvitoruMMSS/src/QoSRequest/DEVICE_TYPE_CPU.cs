/*
 * Holds the IDL integer constant 8, a single bit, so it can be OR-ed with other single-bit
 * constants into one mask.
 */
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region DEVICE_TYPE_CPU
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/DEVICE_TYPE_CPU:1.0")]
    public sealed class DEVICE_TYPE_CPU
        : IIdlEntity
    {
        public const int ConstVal = (int)8;
        DEVICE_TYPE_CPU() {
        }
    }
    #endregion
}
