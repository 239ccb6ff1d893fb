/*
 * Holds traffic counters for one lane, identified by LaneId, with a further breakdown per vehicle
 * category.
 */
using System.Collections.Generic;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
    public class LaneStatistic : Statistic
    {
        public int LaneId { get; set; }
        public IEnumerable<CategoryStatistic> Categories { get; set; }
    }
}
