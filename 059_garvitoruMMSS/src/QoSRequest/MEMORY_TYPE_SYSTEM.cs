/*
 * Exposes the IDL constant 1 as ConstVal, a single bit. The private constructor leaves the class
 * usable only for this constant.
 */
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region MEMORY_TYPE_SYSTEM
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/MEMORY_TYPE_SYSTEM:1.0")]
    public sealed class MEMORY_TYPE_SYSTEM
        : IIdlEntity
    {
        public const int ConstVal = (int)1;
        MEMORY_TYPE_SYSTEM() {
        }
    }
    #endregion
}
