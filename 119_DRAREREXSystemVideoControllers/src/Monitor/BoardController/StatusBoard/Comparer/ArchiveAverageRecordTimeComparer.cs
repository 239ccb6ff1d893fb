/*
 * Orders camera status rows by the largest of their archive average record times. BaseCompare
 * settles null and disabled rows first, and a tie falls back to the camera comparison.
 */
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    internal class ArchiveAverageRecordTimeComparer: BaseCameraStatusComparer
    {
        public ArchiveAverageRecordTimeComparer(bool isAscendingOrder): base(isAscendingOrder)
        {
        }

        public override int Compare(ICameraStatusInfoObject first, ICameraStatusInfoObject second)
        {
            var result = BaseCompare(first, second);
            if (result != null)
            {
                return result.Value;
            }

            var firstRecordTimes = first.ArchiveAverageRecordTimes.Select(rt => rt.RecordTime).ToArray();
            var secondRecordTimes = second.ArchiveAverageRecordTimes.Select(rt => rt.RecordTime).ToArray();

            // An empty list counts as 0. Example: times {3, 7} give 7 against an empty list's 0;
            // ascending, 7.CompareTo(0) is 1, so the camera with the empty list sorts first.
            long firstDepth = firstRecordTimes.Length > 0 ? firstRecordTimes.Max() : 0;
            long secondDepth = secondRecordTimes.Length > 0 ? secondRecordTimes.Max() : 0;

            int compareResult = IsAscendingOrder * firstDepth.CompareTo(secondDepth);
            if (compareResult != 0)
            {
                return compareResult;
            }

            return DefaultCompare(first, second);
        }
    }
}
