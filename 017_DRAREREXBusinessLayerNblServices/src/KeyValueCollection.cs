using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DynamicData;

namespace DRAREREX.BusinessLayer.NblServices
{
	/// <summary>
	/// The sorted items of a change set, with the comparer, reason and optimisations of the sort that made them
	/// (DynamicData keeps its own collection of this kind internal). Empty when made without items.
	/// </summary>
	public class KeyValueCollection<TObject, TKey> : IKeyValueCollection<TObject, TKey>
	{
		private readonly List<KeyValuePair<TKey, TObject>> _items;

		public KeyValueCollection()
			: this(Enumerable.Empty<KeyValuePair<TKey, TObject>>(), null, SortReason.InitialLoad, SortOptimisations.None)
		{
		}

		public KeyValueCollection(IEnumerable<KeyValuePair<TKey, TObject>> items, IComparer<KeyValuePair<TKey, TObject>> comparer,
		                          SortReason sortReason, SortOptimisations optimisations)
		{
			_items = items.ToList();
			Comparer = comparer;
			SortReason = sortReason;
			Optimisations = optimisations;
		}

		public IComparer<KeyValuePair<TKey, TObject>> Comparer { get; }
		public int Count => _items.Count;
		public SortOptimisations Optimisations { get; }
		public SortReason SortReason { get; }
		public KeyValuePair<TKey, TObject> this[int index] => _items[index];

		public IEnumerator<KeyValuePair<TKey, TObject>> GetEnumerator() => _items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
