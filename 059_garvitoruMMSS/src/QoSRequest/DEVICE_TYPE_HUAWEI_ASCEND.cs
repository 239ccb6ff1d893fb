/*
 * Exposes the IDL constant 4 as ConstVal. The private constructor prevents instances, so the class
 * is used only for this constant.
 */
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
namespace garvito.ru.MMSS.QoSRequest {
    #region DEVICE_TYPE_HUAWEI_ASCEND
    [RepositoryID("IDL:garvito.ru/MMSS/QoSRequest/DEVICE_TYPE_HUAWEI_ASCEND:1.0")]
    public sealed class DEVICE_TYPE_HUAWEI_ASCEND
        : IIdlEntity
    {
        public const int ConstVal = (int)4;
        DEVICE_TYPE_HUAWEI_ASCEND() {
        }
    }
    #endregion
}
