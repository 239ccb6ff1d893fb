/*
 * Orders host rows by CPU usage percent, after BaseCompare has placed null and disabled hosts
 * last. Equal values fall back to display name, in ascending name order even when sorting
 * descending.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    internal class HostCPUComparer : BaseHostStatusComparer
    {
        public HostCPUComparer(bool isAscendingOrder) : base(isAscendingOrder)
        {
        }

        public override int Compare(IHostStatusInfoObject first, IHostStatusInfoObject second)
        {
            var result = BaseCompare(first, second);
            if (result != null)
            {
                return result.Value;
            }
            
            // The sign flip applies to the CPU step only.
            int compareResult = IsAscendingOrder * first.CpuUsagePercent.CompareTo(second.CpuUsagePercent);
            if (compareResult != 0)
            {
                return compareResult;
            }

            return DefaultCompare(first, second);
        }
    }
}
