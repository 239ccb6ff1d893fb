/*
 * Orders camera rows by whether the degradation detector is active, after BaseCompare has placed
 * null and disabled rows. Equal flags fall back to the camera comparison.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    internal class DegradationComparer : BaseCameraStatusComparer
    {
        public DegradationComparer(bool isAscendingOrder) : base(isAscendingOrder)
        {
        }

        public override int Compare(ICameraStatusInfoObject first, ICameraStatusInfoObject second)
        {
            var result = BaseCompare(first, second);
            if (result != null)
            {
                return result.Value;
            }

            // bool.CompareTo puts false before true, so ascending order lists inactive detectors
            // first.
            int compareResult = IsAscendingOrder * first.StatusInfo.IsDegradationDetectorActive.CompareTo(second.StatusInfo.IsDegradationDetectorActive);
            if (compareResult != 0)
            {
                return compareResult;
            }

            return DefaultCompare(first, second);
        }
    }
}
