/*
 * Models a search answer as a filter paired with the base in-progress flag, with value equality
 * over those two fields. Equals(object) casts with "as", so derived instances compare by the same
 * fields. Static object.Equals lets a null Filter match another null Filter without throwing.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class SearchResponse<TFilter> : QueryResponse, ISearchResponse<TFilter>, IEquatable<SearchResponse<TFilter>>
    {
        public SearchResponse(TFilter filter, bool inProgress) : base(inProgress)
        {
            Filter = filter;
        }

        public TFilter Filter { get; }

        public bool Equals(SearchResponse<TFilter> other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(Filter, other.Filter) && InProgress == other.InProgress;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SearchResponse<TFilter>);
        }

        public override int GetHashCode()
        {
            return new object[]
            {
                Filter,
                InProgress
            }.GetHashForObjects();
        }
    }
}
