/*
 * Orders host rows by common state severity through StatusSeverityComparer, with the direction
 * applied, and by display name on a tie.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    internal class HostCommonStateComparer : BaseHostStatusComparer
    {
        public HostCommonStateComparer(bool isAscendingOrder) : base(isAscendingOrder)
        {
        }

        public override int Compare(IHostStatusInfoObject x, IHostStatusInfoObject y)
        {
            // Disabled hosts get no special treatment here, and a null on either side makes the
            // pair compare equal.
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
