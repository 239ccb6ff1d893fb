/*
 * A track id with its interval bounds as strings, for the time-compressor calls.
 */
namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    public struct TrackData
    {
        public string IntervalStart;
        public string IntervalEnd;
        public int Id;
    }
}
