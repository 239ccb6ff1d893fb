/*
 * Extends a DynamicData change set with a sorted item collection and the search response that
 * produced it. The protected constructor means instances are built only through derived types.
 * Equality and hashing look only at Response and SortedItems, never at the change items held by
 * the base class, so two sets with different changes but the same response and sorted collection
 * compare equal.
 */
using System;
using System.Collections.Generic;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class SearchingChangeSet<TObject, TKey, TFilter> : ChangeSet<TObject, TKey>, ISearchingChangeSet<TObject, TKey, TFilter>, IEquatable<SearchingChangeSet<TObject, TKey, TFilter>>
    {
        public IKeyValueCollection<TObject, TKey> SortedItems { get; }
        public ISearchResponse<TFilter> Response { get; }

        protected SearchingChangeSet(IEnumerable<Change<TObject, TKey>> items, IKeyValueCollection<TObject, TKey> sortedItems, ISearchResponse<TFilter> response) : base(items)
        {
            SortedItems = sortedItems;
            Response = response;
        }

        public bool Equals(SearchingChangeSet<TObject, TKey, TFilter> other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Response.Equals is called directly while SortedItems goes through static Equals,
            // which treats two null collections as equal.
            return Response.Equals(other.Response) &&
                   Equals(SortedItems, other.SortedItems);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact runtime type match is required here, unlike the typed overload, so a derived
            // set never equals a base-typed one through object equality.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((SearchingChangeSet<TObject, TKey, TFilter>) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The prime 397 spreads the response hash before mixing; unchecked lets the
                // multiplication wrap instead of throwing on overflow.
                return (Response.GetHashCode() * 397) ^ (SortedItems?.GetHashCode() ?? 0);
            }
        }

        public static bool operator == (SearchingChangeSet<TObject, TKey, TFilter> left, SearchingChangeSet<TObject, TKey, TFilter> right)
        {
            // Static object.Equals handles null on either side before calling the virtual
            // Equals(object), so null == null is true without a dereference.
            return Equals(left, right);
        }

        public static bool operator != (SearchingChangeSet<TObject, TKey, TFilter> left, SearchingChangeSet<TObject, TKey, TFilter> right)
        {
            return !Equals(left, right);
        }
    }
}
