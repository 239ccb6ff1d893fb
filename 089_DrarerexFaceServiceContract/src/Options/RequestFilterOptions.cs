/*
 * Serializable collection of request filters with value equality. Two options holding the same
 * filters in any order compare equal through Equals, == and !=.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Drarerex.FaceService.Utils;

namespace Drarerex.FaceService.Contract.Options
{
    [DataContract]
    public class RequestFilterOptions : IEquatable<RequestFilterOptions>
    {
        [DataMember]
        public RequestFilter[] Filters { get; set; }

        #region IEquatable implementation

        /// <summary>
        /// Compares filters as sets regardless of order; null Filters equal only null Filters.
        /// </summary>
        public bool Equals(RequestFilterOptions other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            if (Filters == null || other.Filters == null) return ReferenceEquals(Filters, other.Filters);
            // Except relies on each filter's own Equals and GetHashCode and drops duplicates. So
            // [A, A, B] and [A, B, B] both have length 3, leave nothing after either Except, and
            // count as equal.
            return other.Filters.Length == Filters.Length
                   && !other.Filters.Except(Filters).Any()
                   && !Filters.Except(other.Filters).Any();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RequestFilterOptions);
        }

        public override int GetHashCode()
        {
            // Hands the whole Filters array to HashCodeUtility.Hash; how its elements are hashed
            // is decided there.
            return HashCodeUtility.Hash(HashCodeUtility.SEED, Filters);
        }

        public static bool operator ==(RequestFilterOptions left, RequestFilterOptions right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(RequestFilterOptions left, RequestFilterOptions right)
        {
            return !Equals(left, right);
        }
        #endregion
    }

}
