/*
 * Pairs an integer track id with the time range it covers.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.MediaSource
{
    public struct TrackId
    {
        public int Id;
        public TimeRange Range;
    }
}
