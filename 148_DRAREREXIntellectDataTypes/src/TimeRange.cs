/*
 * Serializable daily time window whose constructor sets it to the whole day, 00:00:00 to 23:59:59.
 */
using System;

namespace DRAREREX.Intellect.DataTypes
{
    [Serializable]
    public class TimeRange
    {
        public TimeSpan TimeBegin;
        public TimeSpan TimeEnd;

        public TimeRange() : base()
        {
            TimeBegin = new TimeSpan( 0, 0, 0 );
            TimeEnd = new TimeSpan( 23, 59, 59 );
        }
        public override String ToString()
        {
            // Prints only hours and minutes, so the default shows "00:00 - 23:59"; the seconds and
            // any whole days are dropped.
            return String.Format( "{0:D2}:{1:D2} - {2:D2}:{3:D2}", TimeBegin.Hours, TimeBegin.Minutes, TimeEnd.Hours, TimeEnd.Minutes );
        }
        /// <summary>
        /// Returns an anonymous object holding both TimeSpan values.
        /// </summary>
        public Object ToJson()
        {
            return new
            {
                TimeBegin = this.TimeBegin,
                TimeEnd = this.TimeEnd
            };
        }
    }
}
