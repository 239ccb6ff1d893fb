/*
 * Holds the IDL constant 4, a single bit, so OR-ing it with MEMORY_TYPE_SYSTEM's 1 gives 5.
 */
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region MEMORY_TYPE_VIDEO
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/MEMORY_TYPE_VIDEO:1.0")]
    public sealed class MEMORY_TYPE_VIDEO
        : IIdlEntity
    {
        public const int ConstVal = (int)4;
        MEMORY_TYPE_VIDEO() {
        }
    }
    #endregion
}
