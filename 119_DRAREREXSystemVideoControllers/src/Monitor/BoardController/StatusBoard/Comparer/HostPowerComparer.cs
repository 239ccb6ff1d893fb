/*
 * Orders host rows by power severity through StatusSeverityComparer, once BaseCompare has put null
 * and disabled hosts last. Equal severities fall back to display name.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    internal class HostPowerComparer : BaseHostStatusComparer
    {
        public HostPowerComparer(bool isAscendingOrder) : base(isAscendingOrder)
        {
        }

        public override int Compare(IHostStatusInfoObject first, IHostStatusInfoObject second)
        {
            var result = BaseCompare(first, second);
            if (result != null)
            {
                return result.Value;
            }

            // Only this severity step is reversed for descending order; the name tie-break keeps
            // its ascending order.
            int compareResult = IsAscendingOrder * StatusSeverityComparer.Compare(first.PowerSeverity, second.PowerSeverity);
            if (compareResult != 0)
            {
                return compareResult;
            }

            return DefaultCompare(first, second);
        }
    }
}
