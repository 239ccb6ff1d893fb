/*
 * Extends a DynamicData change set with the sorted snapshot and the query response that produced
 * it, so subscribers get both the changes and the result state in one object. Equality and hashing
 * use only the response and the sorted items, not the change list inherited from the base.
 */
using System;
using System.Collections.Generic;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices
{
	public class QueryChangeSet<TObject, TKey> : ChangeSet<TObject, TKey>, IQueryChangeSet<TObject, TKey>, IEquatable<QueryChangeSet<TObject, TKey>>
	{
		/// <summary>
		/// Shared instance with an empty sorted collection and a response constructed with false.
		/// </summary>
		public static readonly IQueryChangeSet<TObject, TKey> Empty = new QueryChangeSet<TObject, TKey>();


		/// <summary>Initializes an instance of the <see cref="T:DynamicData.ChangeSet`2" /> class.</summary>
		/// <param name="items">The items.</param>
		/// <param name="sortedItems">The sorted items.</param>
		/// <param name="response">The response.</param>
		/// <exception cref="T:System.ArgumentNullException">
		///   <paramref name="items" /> is <see langword="null" />.</exception>
		public QueryChangeSet(IEnumerable<Change<TObject, TKey>> items, IKeyValueCollection<TObject, TKey> sortedItems,
		                      IQueryResponse response) : base(items)
		{
			SortedItems = sortedItems;
			Response = response;
		}


		private QueryChangeSet()
		{
			SortedItems = new KeyValueCollection<TObject, TKey>();
			Response = new QueryResponse(false);
		}
		public IKeyValueCollection<TObject, TKey> SortedItems { get; }
		public IQueryResponse Response { get; }


		#region Equality

		public bool Equals(QueryChangeSet<TObject, TKey> other)
		{
			if (other is null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			// Static object.Equals covers a null sorted collection on either side.
			return Response.Equals(other.Response) && Equals(SortedItems, other.SortedItems);
		}

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			if (obj is null) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact runtime type must match, so a derived instance never equals a base one.
			if (obj.GetType() != GetType())
				return false;
			return Equals((QueryChangeSet<TObject, TKey>)obj);
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			unchecked
			{
				// Combines the same two members that Equals compares, so equal sets hash equally;
				// unchecked lets the multiply wrap instead of throwing.
				return (Response.GetHashCode() * 397) ^ (SortedItems?.GetHashCode() ?? 0);
			}
		}

		public static bool operator ==(QueryChangeSet<TObject, TKey> left, QueryChangeSet<TObject, TKey> right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(QueryChangeSet<TObject, TKey> left, QueryChangeSet<TObject, TKey> right)
		{
			return !Equals(left, right);
		}
		#endregion
	}

}
