/*
 * Average downsampling with an added ZeroPointMinute, which is compared and hashed together with
 * the inherited Interval.
 */
using System;

namespace DRAREREX.Intellect.Analytics.Contract.RequestResampling
{
    public class DailyInOutCountingAndAverageDownsampling : AverageDownsampling
    {
        public int ZeroPointMinute { get; set; }

	    public override bool Equals(object obj)
	    {
		    if (obj == null)
		    {
			    return false;
		    }

		    return Equals(obj as Contract.RequestResampling.DailyInOutCountingAndAverageDownsampling);
	    }

	    public bool Equals(DailyInOutCountingAndAverageDownsampling p)
	    {
		    if (p == null)
		    {
			    return false;
		    }

		    return base.Equals(p) && ZeroPointMinute == p.ZeroPointMinute;
	    }

	    public override int GetHashCode()
	    {
		    // The int is XORed in directly; for example, ZeroPointMinute 0 leaves the Interval
		    // hash unchanged.
		    return base.GetHashCode() ^ ZeroPointMinute;
	    }
    }
}
