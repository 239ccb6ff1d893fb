/*
 * A criterion naming a single instant. Two instances are equal when their Time values match, and
 * the hash follows Time.
 */
using System;

namespace DRAREREX.Intellect.Analytics.Contract.RequestCriteria
{
    public class PointOfTime : Criterion
    {
        public DateTime Time { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return Equals(obj as Contract.RequestCriteria.PointOfTime);
        }

        public bool Equals(PointOfTime p)
        {
            if (p == null)
            {
                return false;
            }

            // DateTime == compares ticks only, so the same clock time with a different Kind still
            // counts as equal.
            return Time == p.Time;
        }

        public override int GetHashCode()
        {
            return Time.GetHashCode();
        }
    }
}
