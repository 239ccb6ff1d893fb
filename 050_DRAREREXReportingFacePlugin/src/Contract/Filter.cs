namespace DRAREREX.Reporting.FacePlugin.Contract
{
    using System;
    using System.Collections.Generic;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// One filter of a result view: a criterion and its value as the page sent it (e.g. a category Guid, or a
    /// similarity in percent).
    /// </summary>
    public class Filter<T> : IEquatable<Filter<T>>
    {
        public T Criterion { get; set; }
        public string Value { get; set; }

        public bool Equals(Filter<T> other)
        {
            if (ReferenceEquals(null, other)) return false;
            return EqualityComparer<T>.Default.Equals(other.Criterion, Criterion) && Equals(other.Value, Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Filter<T>);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.SEED, Criterion), Value);
        }
    }
}
