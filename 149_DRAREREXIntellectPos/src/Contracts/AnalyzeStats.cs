/*
 * Four integer counters for an analysis run: event results, check results, details and masters.
 */
namespace DRAREREX.Intellect.Pos.Contracts
{
    public class AnalyzeStats
    {
        public int EventResultCount { get; set; }

        public int CheckResultCount { get; set; }
        public int DetailCount { get; set; }
        public int MasterCount { get; set; }
    }
}
