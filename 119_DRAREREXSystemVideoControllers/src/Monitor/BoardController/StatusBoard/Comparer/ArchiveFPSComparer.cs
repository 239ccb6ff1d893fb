/*
 * Orders camera status rows by FPSPercent. BaseCompare first settles null and disabled rows, and
 * equal percentages fall back to the camera comparison, which the sort direction does not flip.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    internal class ArchiveFPSComparer : BaseCameraStatusComparer
    {
        public ArchiveFPSComparer(bool isAscendingOrder) : base(isAscendingOrder)
        {
        }

        public override int Compare(ICameraStatusInfoObject first, ICameraStatusInfoObject second)
        {
            var result = BaseCompare(first, second);
            if (result != null)
            {
                return result.Value;
            }

            // Multiplying by IsAscendingOrder reverses only this step for descending order.
            int compareResult = IsAscendingOrder * first.FPSPercent.CompareTo(second.FPSPercent);
            if (compareResult != 0)
            {
                return compareResult;
            }

            return DefaultCompare(first, second);
        }
    }
}
