/*
 * Describes one analytics query as a resampling plus a set of criteria. Equality is by value, so
 * equal requests compare and hash alike. That equality relies on the Equals overrides of the
 * resampling and criterion classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Intellect.Analytics.Contract
{
    public class Request
    {
        public Resampling Resampling { get; set; }

        public IEnumerable<Criterion> Criteria { get; set; }

	    public override bool Equals(object obj)
	    {
		    if (obj == null)
		    {
			    return false;
		    }

		    // "as Request" yields null for any other type, and the typed overload then returns
		    // false.
		    return Equals(obj as Request);
	    }

	    public bool Equals(Request p)
	    {
		    if (p == null)
		    {
			    return false;
		    }

		    // Resampling and Criteria may be null on both sides.
		    return object.Equals(this.Resampling, p.Resampling) && (this.Criteria == null ? p.Criteria == null : p.Criteria != null && this.Criteria.SequenceEqual(p.Criteria));
	    }

	    public override int GetHashCode()
	    {
		    // XOR ignores order, so [a,b] and [b,a] hash alike even though SequenceEqual finds
		    // them unequal; this only costs a hash collision.
		    return
			    (this.Resampling == null ? 0 : this.Resampling.GetHashCode()) ^ 
			    (this.Criteria == null ? 0 : this.Criteria.Select(p => p.GetHashCode()).Aggregate(0, (current, next) => current ^ next));
	    }
    }
}
