/*
 * Base for detector, lane and category statistics, holding the counters they share.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
    public abstract class Statistic
    {
        public int Count { get; set; }
        /// <summary>
        /// Nullable, so a set with no measured speeds can carry no average instead of zero.
        /// </summary>
        public double? AverageSpeed { get; set; }
        public int OppositeTrafficCount { get; set; }
        public int OverspeedCount { get; set; }
        public int StopsCount { get; set; }
        public double? AverageOccupancy { get; set; }
        public int JamCount { get; set; }
    }
}
