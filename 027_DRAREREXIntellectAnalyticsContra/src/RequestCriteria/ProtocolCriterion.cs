/*
 * A criterion listing source protocols. Equality compares the lists element by element, using
 * SourceProtocol.Equals for each pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Intellect.Analytics.Contract.RequestCriteria
{
    public class ProtocolCriterion : Criterion
    {
        /// <summary>
        /// This is a public field, not a property; a lazily evaluated sequence is enumerated again
        /// by each Equals and GetHashCode call.
        /// </summary>
        public IEnumerable<SourceProtocol> Protocols;

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return Equals(obj as Contract.RequestCriteria.ProtocolCriterion);
		}

		public bool Equals(ProtocolCriterion p)
		{
			if (p == null)
			{
				return false;
			}

			// A null Protocols equals only another null, and [a,b] differs from [b,a].
			if (Protocols == null || p.Protocols == null)
			{
				return Protocols == null && p.Protocols == null;
			}

			return Protocols.SequenceEqual(p.Protocols);
		}

		public override int GetHashCode()
		{
			// The element hashes are combined by XOR, so [a,b] and [b,a] hash alike. A duplicated
			// element cancels out, so [a,a] hashes to 0, the same as null.
			return Protocols == null ? 0 : Protocols.Select(p => p.GetHashCode()).Aggregate(0, (current, next) => current ^ next);
        }
    }
}
