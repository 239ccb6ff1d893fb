/*
 * Average downsampling that also carries an Action string. The constants In, Out and InOut supply
 * such strings, with InOut being the empty string. Equality adds Action to the inherited Interval
 * check.
 */
using System;

namespace DRAREREX.Intellect.Analytics.Contract.RequestResampling
{
    public class ActionCountingAndAverageDownsampling : AverageDownsampling
    {
        public const string In = "IN";
        public const string Out = "OUT";
        public const string InOut = "";

        public string Action;

	    public override bool Equals(object obj)
	    {
		    if (obj == null)
		    {
			    return false;
		    }

		    return Equals(obj as Contract.RequestResampling.ActionCountingAndAverageDownsampling);
	    }

	    public bool Equals(ActionCountingAndAverageDownsampling p)
	    {
		    if (p == null)
		    {
			    return false;
		    }

		    // base.Equals(p) binds to AverageDownsampling.Equals(AverageDownsampling), which
		    // compares Interval only; Action is then checked here.
		    return (base.Equals(p) && Action == p.Action);
	    }

	    public override int GetHashCode()
	    {
		    // A null Action hashes to zero, as Equals treats two null actions as equal.
		    return base.GetHashCode() ^ (Action == null ? 0 : Action.GetHashCode());
	    }
    }
}
