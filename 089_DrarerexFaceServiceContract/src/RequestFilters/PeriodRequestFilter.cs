/*
 * Request filter holding a From and To DateTime pair. Equality and hashing use both bounds, so the
 * set comparison in RequestFilterOptions, which relies on Except, treats two periods with the same
 * bounds as one filter.
 */
using System;
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract.RequestFilters
{
    [DataContract]
    public class PeriodRequestFilter : RequestFilter, IEquatable<PeriodRequestFilter>
    {
        [DataMember]
        public DateTime From { get; set; }
        [DataMember]
        public DateTime To { get; set; }

        #region IEquatable implementation

        public bool Equals(PeriodRequestFilter other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // DateTime equality compares ticks and ignores Kind, so a UTC and a local value with
            // the same ticks count as equal here.
            return Equals(other.From, From) && Equals(other.To, To);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PeriodRequestFilter);
        }

        public override int GetHashCode()
        {
            var hash = Utils.HashCodeUtility.Hash(Utils.HashCodeUtility.SEED, From);
            return Utils.HashCodeUtility.Hash(hash, To);
        }

        public static bool operator ==(PeriodRequestFilter left, PeriodRequestFilter right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(PeriodRequestFilter left, PeriodRequestFilter right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
