using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// The filter conditions for Tampering
    /// </summary>
    public struct TamperingQueryParams: IQueryParam<TamperingQueryParams>, IEquatable<TamperingQueryParams>
    {
        /// <summary>
        /// tampering types
        /// </summary>
        public int[] TamperingType { get; set; }

        /// <summary>
        /// Return the current value of the instance
        /// </summary>
        public override string ToString()
        {
            return $"TamperingType - {TamperingType}";
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public override bool Equals(
            object obj)
        {
            // The pattern match rejects null and every other type, so only a boxed
            // TamperingQueryParams reaches the typed Equals.
            return obj is TamperingQueryParams tamperingQueryParams ? this.Equals(tamperingQueryParams) : false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        public override int GetHashCode() => HashCodeUtility.GetHashForObjects(this.TamperingType);

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public bool Equals(TamperingQueryParams other)
        {
            // TamperingType is the only state. GetHashCode hashes the same single field, so the
            // two stay in step.
            return TamperingType == other.TamperingType;
        }
    }
}
