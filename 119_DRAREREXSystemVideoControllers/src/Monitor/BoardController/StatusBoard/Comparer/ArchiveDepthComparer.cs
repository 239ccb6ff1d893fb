/*
 * Orders camera status rows by ArchiveDepth. BaseCompare places null and disabled rows, and ties
 * are broken by the camera comparison.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    internal class ArchiveDepthComparer : BaseCameraStatusComparer
    {
        public ArchiveDepthComparer(bool isAscendingOrder) : base(isAscendingOrder)
        {
        }

        public override int Compare(ICameraStatusInfoObject first, ICameraStatusInfoObject second)
        {
            var result = BaseCompare(first, second);
            if (result != null)
            {
                return result.Value;
            }

            // IsAscendingOrder is 1 or -1, so descending just flips the sign: depths 10 and 5 give
            // 1, which becomes -1.
            int compareResult = IsAscendingOrder * first.ArchiveDepth.CompareTo(second.ArchiveDepth);
            if (compareResult != 0)
            {
                return compareResult;
            }

            return DefaultCompare(first, second);
        }
    }
}
