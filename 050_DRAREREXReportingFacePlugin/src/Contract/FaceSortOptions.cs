namespace DRAREREX.Reporting.FacePlugin.Contract
{
    using System;
    using DRAREREX.Reporting.FacePlugin.Models.Api;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// How a page of found faces is ordered: faces are grouped by date (DateOrder), then ordered inside each
    /// group by Criteria (FaceOrder). Equal options share one cache entry and one fetching task.
    /// </summary>
    public class FaceSortOptions : IEquatable<FaceSortOptions>
    {
        public SortOrder DateOrder { get; set; }
        public SortOrder FaceOrder { get; set; }
        public FaceSortCriteria Criteria { get; set; }

        public bool Equals(FaceSortOptions other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.DateOrder, DateOrder) && Equals(other.FaceOrder, FaceOrder) && Equals(other.Criteria, Criteria);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FaceSortOptions);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.SEED, DateOrder), FaceOrder), Criteria);
        }

        public static bool operator ==(FaceSortOptions left, FaceSortOptions right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(FaceSortOptions left, FaceSortOptions right)
        {
            return !Equals(left, right);
        }
    }
}
