/*
 * Orders host rows by their replication finish estimation, after BaseCompare has placed null and
 * disabled hosts, and uses display name for ties.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    internal class HostReplicationTimeComparer : BaseHostStatusComparer
    {
        public HostReplicationTimeComparer(bool isAscendingOrder) : base(isAscendingOrder)
        {
        }

        public override int Compare(IHostStatusInfoObject first, IHostStatusInfoObject second)
        {
            var result = BaseCompare(first, second);
            if (result != null)
            {
                return result.Value;
            }

            // Hosts without an estimation sort after those with one in both directions, and two
            // such hosts are ordered by name.
            if (first.ReplicationFinishEstimation == null && second.ReplicationFinishEstimation == null)
            {
                return DefaultCompare(first, second);
            }

            if (first.ReplicationFinishEstimation == null)
            {
                return 1;
            }

            if (second.ReplicationFinishEstimation == null)
            {
                return -1;
            }

            // An earlier estimation against a later one gives -1 when ascending and 1 when
            // descending; equal estimations fall through to the name.
            int compareResult = IsAscendingOrder * first.ReplicationFinishEstimation.Value.CompareTo(second.ReplicationFinishEstimation.Value);
            if (compareResult != 0)
            {
                return compareResult;
            }

            return DefaultCompare(first, second);
        }
    }
}
