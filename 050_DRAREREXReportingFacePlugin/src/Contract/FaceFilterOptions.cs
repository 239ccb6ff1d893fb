namespace DRAREREX.Reporting.FacePlugin.Contract
{
    using System;
    using System.Linq;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// The filters of a page of found faces; no filters (null) shows every face. Options with the same filters in
    /// the same order are equal and hash alike, since the cache keeps a result view under that hash.
    /// </summary>
    public class FaceFilterOptions : IEquatable<FaceFilterOptions>
    {
        public Filter<FaceFilterCriteria>[] Filters { get; set; }

        public bool Equals(FaceFilterOptions other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            if (Filters == null || other.Filters == null)
                return Filters == other.Filters;
            return Filters.SequenceEqual(other.Filters);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FaceFilterOptions);
        }

        public override int GetHashCode()
        {
            return Filters == null ? HashCodeUtility.SEED : Filters.Aggregate(HashCodeUtility.SEED, (hash, filter) => HashCodeUtility.Hash(hash, filter));
        }

        public static bool operator ==(FaceFilterOptions left, FaceFilterOptions right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(FaceFilterOptions left, FaceFilterOptions right)
        {
            return !Equals(left, right);
        }
    }
}
