/*
 * An OperationInfo counts as empty when its Id equals Guid.Empty; a null operation throws.
 */
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Security
{
    public static class OperationInfoExtensions
    {
        public static bool IsEmpty(this OperationInfo operation)
        {
            return operation.Id == System.Guid.Empty;
        }
    }
}
