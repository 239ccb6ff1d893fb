/*
 * Resampling that averages over a fixed Interval. Two instances are equal when their intervals are
 * equal.
 */
using System;

namespace DRAREREX.Intellect.Analytics.Contract.RequestResampling
{
    public class AverageDownsampling : Resampling
    {
        public TimeSpan Interval { get; set; }
        
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return Equals(obj as Contract.RequestResampling.AverageDownsampling);
		}

		/// <summary>
		/// Subclasses chain to this overload for the Interval part of their own comparison.
		/// </summary>
		public bool Equals(AverageDownsampling p)
		{
			if (p == null)
			{
				return false;
			}

			return Interval == p.Interval;
		}

		public override int GetHashCode()
		{
			return Interval.GetHashCode();
		}
    }
}
