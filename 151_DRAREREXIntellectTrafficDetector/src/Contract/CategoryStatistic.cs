/*
 * Extends the shared traffic counters with the vehicle category they belong to, given by number
 * and name.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
    public class CategoryStatistic : Statistic
    {
        public int Category { get; set; }
        public string CategoryName { get; set; }
    }
}
