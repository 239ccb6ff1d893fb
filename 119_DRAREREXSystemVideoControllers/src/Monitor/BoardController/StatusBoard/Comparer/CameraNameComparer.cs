/*
 * Orders camera rows by the camera comparison alone, with the sort direction applied to it;
 * disabled state is ignored.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    internal class CameraNameComparer : BaseCameraStatusComparer
    {
        public CameraNameComparer(bool isAscendingOrder) : base(isAscendingOrder)
        {
        }

        public override int Compare(ICameraStatusInfoObject first, ICameraStatusInfoObject second)
        {
            if (first == null && second == null)
            {
                return 0;
            }

            // Null rows go last in both directions, since these returns are not multiplied by
            // IsAscendingOrder.
            if (first == null)
            {
                return 1;
            }

            if (second == null)
            {
                return -1;
            }

            return IsAscendingOrder * DefaultCompare(first, second);
        }
    }
}
