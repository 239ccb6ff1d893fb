/*
 * Identifies one event source by its action, source id and source type. Two instances are equal
 * only when all three strings match, and the hash combines the three.
 */
using System;

namespace DRAREREX.Intellect.Analytics.Contract.RequestCriteria
{
    public class SourceProtocol
    {
        public string Action;

        public string SourceId;

        public string SourceType;

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return Equals(obj as Contract.RequestCriteria.SourceProtocol);
        }

        public bool Equals(SourceProtocol p)
        {
            if (p == null)
            {
                return false;
            }

            // String == is ordinal and case-sensitive, so "IN" and "in" differ; two null fields
            // count as matching.
            return Action == p.Action && SourceId == p.SourceId && SourceType == p.SourceType;
        }

        public override int GetHashCode()
        {
            // Null fields hash as zero, since Equals accepts null fields.
            return (Action == null ? 0 : Action.GetHashCode()) ^ (SourceId == null ? 0 : SourceId.GetHashCode()) ^ (SourceType == null ? 0 : SourceType.GetHashCode());
        }
    }
}
