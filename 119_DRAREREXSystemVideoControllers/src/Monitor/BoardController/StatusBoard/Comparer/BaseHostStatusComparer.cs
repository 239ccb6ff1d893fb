/*
 * Supplies the tie-breaker shared by the host status comparers: hosts are ordered by DisplayName,
 * compared with the invariant culture and ignoring case, so "a" and "A" tie.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    /// <summary>
    /// Add compare by host;
    /// </summary>
    internal abstract class BaseHostStatusComparer : BaseComparer<IHostStatusInfoObject>
    {
        protected BaseHostStatusComparer(bool isAscendingOrder) : base(isAscendingOrder)
        {
        }

        protected override int DefaultCompare(IHostStatusInfoObject first, IHostStatusInfoObject second)
        {
            return string.Compare(first.DisplayName, second.DisplayName, global::System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
