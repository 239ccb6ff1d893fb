namespace DRAREREX.Reporting.FacePlugin.Contract
{
    using System;
    using DRAREREX.Reporting.FacePlugin.Models.Api;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// How the request history is ordered. Equal options share one cache entry and one fetching task.
    /// </summary>
    public class RequestSortOptions : IEquatable<RequestSortOptions>
    {
        public SortOrder Order { get; set; }
        public RequestSortCriteria Criteria { get; set; }

        public bool Equals(RequestSortOptions other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.Order, Order) && Equals(other.Criteria, Criteria);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RequestSortOptions);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.SEED, Order), Criteria);
        }

        public static bool operator ==(RequestSortOptions left, RequestSortOptions right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(RequestSortOptions left, RequestSortOptions right)
        {
            return !Equals(left, right);
        }
    }
}
