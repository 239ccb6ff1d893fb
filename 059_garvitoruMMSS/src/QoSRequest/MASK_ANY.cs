/*
 * Holds -1, which in two's complement has all 32 bits set, so AND-ing any int with it keeps every
 * bit.
 */
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region MASK_ANY
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/MASK_ANY:1.0")]
    public sealed class MASK_ANY
        : IIdlEntity
    {
        public const int ConstVal = -1;
        MASK_ANY() {
        }
    }
    #endregion
}
