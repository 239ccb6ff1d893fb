using System.Collections.Generic;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;

namespace DRAREREX.System.Video.Controllers.AlertSelector
{
    /// <summary>
    /// Orders the displayed alerts of the older alert selectors by raise time, then id: an info built anew for an
    /// alert already shown (same id) finds the shown one's entry.
    /// </summary>
    public class AlertInfoSortedListComparer : IComparer<IAlertInfo>
    {
        public int Compare(IAlertInfo x, IAlertInfo y)
        {
            if (ReferenceEquals(x, y) || x != null && y != null && x.AlertId == y.AlertId)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            var byTime = x.AlertDateTime.CompareTo(y.AlertDateTime);
            return byTime != 0 ? byTime : x.AlertId.CompareTo(y.AlertId);
        }
    }
}
