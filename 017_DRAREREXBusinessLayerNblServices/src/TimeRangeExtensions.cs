using DRAREREX.Framework.Utility;
using Google.Protobuf.WellKnownTypes;
using Norvivio.Bl.Primitive;
using TimeRange = DRAREREX.Framework.Utility.TimeRange;

namespace DRAREREX.BusinessLayer.NblServices
{
    public static class TimeRangeExtensions
    {
        /// <summary>
        /// The local time range as the server's range of UTC timestamps.
        /// </summary>
        public static TimeRangeTS LocalToTimeRangeTS(this TimeRange range)
        {
            return new TimeRangeTS
            {
                BeginTime = Timestamp.FromDateTime(range.Begin.ToUniversalTime()),
                EndTime = Timestamp.FromDateTime(range.End.ToUniversalTime())
            };
        }
    }
}
