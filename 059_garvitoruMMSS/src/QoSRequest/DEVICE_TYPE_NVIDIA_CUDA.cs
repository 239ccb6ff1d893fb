/*
 * Publishes the IDL constant 2 as ConstVal. Because it is a single bit, OR-ing it with 8 gives 10,
 * and both bits stay recoverable with AND.
 */
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region DEVICE_TYPE_NVIDIA_CUDA
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/DEVICE_TYPE_NVIDIA_CUDA:1.0")]
    public sealed class DEVICE_TYPE_NVIDIA_CUDA
        : IIdlEntity
    {
        public const int ConstVal = (int)2;
        DEVICE_TYPE_NVIDIA_CUDA() {
        }
    }
    #endregion
}
