/*
 * A criterion that bounds a query between From and To. It offers a copy constructor and value
 * equality on both bounds.
 */
using System;

namespace DRAREREX.Intellect.Analytics.Contract.RequestCriteria
{
    public class TimeRange : Criterion
    {
        public TimeRange()
        {
        }

        /// <summary>
        /// Copies both bounds; a null o throws NullReferenceException.
        /// </summary>
        public TimeRange(TimeRange o)
        {
            From = o.From;
            To = o.To;
        }

        public DateTime From { get; set; }

        public DateTime To { get; set; }

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return Equals(obj as Contract.RequestCriteria.TimeRange);
		}

		public bool Equals(TimeRange p)
		{
			if (p == null)
			{
				return false;
			}

			return From == p.From && To == p.To;
		}

		public override int GetHashCode()
		{
			// XOR makes swapped bounds collide: From=a, To=b hashes like From=b, To=a, though
			// Equals tells them apart.
			return this.From.GetHashCode() ^ this.To.GetHashCode();
		}
    }
}
