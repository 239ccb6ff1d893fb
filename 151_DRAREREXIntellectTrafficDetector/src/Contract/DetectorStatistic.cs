/*
 * Holds detector-wide traffic counters together with a per-lane breakdown of the same counters.
 */
using System.Collections.Generic;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
    public class DetectorStatistic : Statistic
    {
        public IEnumerable<LaneStatistic> Lanes { get; set; }
    }
}
