/*
 * A From/To pair of times compared by value: two ranges are equal when both endpoints match.
 */
using System;

namespace Drarerex.Analytics.DataAccess.Contract
{
    public class TimeRange
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }

        public TimeRange()
        {
        }

        /// <summary>
        /// Copies both endpoints. A null argument throws NullReferenceException.
        /// </summary>
        public TimeRange(TimeRange o)
        {
            this.From = o.From;
            this.To = o.To;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return this.Equals(obj as TimeRange);
        }

        public bool Equals(TimeRange p)
        {
            if (p == null) return false;
            return this.From == p.From && this.To == p.To;
        }

        /// <summary>
        /// XOR of the endpoint hashes, so every range with From equal to To hashes to 0. The
        /// properties are settable, so changing one after the range is used as a hash key changes
        /// its hash.
        /// </summary>
        public override int GetHashCode()
        {
            return From.GetHashCode() ^ To.GetHashCode();
        }
    }
}
