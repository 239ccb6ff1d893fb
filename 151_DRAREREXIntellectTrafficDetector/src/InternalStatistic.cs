/*
 * Adds an integer Category to the contract Statistic, internal to this assembly.
 */
using DRAREREX.Intellect.TrafficDetectorDataSource.Contract;

namespace DRAREREX.Intellect.TrafficDetectorDataSource
{
    class InternalStatistic : Contract.Statistic
    {
        public int Category { get; set; }
    }
}
