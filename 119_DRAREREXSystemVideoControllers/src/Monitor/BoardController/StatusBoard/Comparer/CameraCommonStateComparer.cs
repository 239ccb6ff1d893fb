/*
 * Orders camera rows by common state severity through StatusSeverityComparer, with the direction
 * applied, and breaks ties with the camera comparison.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    internal class CameraCommonStateComparer : BaseCameraStatusComparer
    {
        public CameraCommonStateComparer(bool isAscendingOrder) : base(isAscendingOrder)
        {
        }

        public override int Compare(ICameraStatusInfoObject x, ICameraStatusInfoObject y)
        {
            // BaseCompare is not used here, so disabled rows sort like any others, and a null on
            // either side makes the pair compare equal.
            if (x != null && y != null)
            {
                var compareResult = IsAscendingOrder * StatusSeverityComparer.Compare(x.CommonStateSeverity, y.CommonStateSeverity);
                if (compareResult == 0)
                {
                    compareResult = DefaultCompare(x, y);
                }

                return compareResult;
            }

             return 0;
        }
    }
}
