namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Compares two sequences item by item through itemComparer (the items' own equality by
    /// default), in order or, with ignoreOrder, in any order (see CollectionHelper).
    /// </summary>
    public class CollectionEqualityComparer<T> : IEqualityComparer<IEnumerable<T>>
    {
        private readonly bool _ignoreOrder;
        private readonly IEqualityComparer<T> _itemComparer;

        public CollectionEqualityComparer(bool ignoreOrder = false, IEqualityComparer<T> itemComparer = null)
        {
            _ignoreOrder = ignoreOrder;
            _itemComparer = itemComparer;
        }

        public bool Equals(IEnumerable<T> x, IEnumerable<T> y)
        {
            return _ignoreOrder ? x.CollectionEqualsWithoutOrder(y, _itemComparer) : x.CollectionEquals(y, _itemComparer);
        }

        /// <summary>
        /// The same for every sequence: equal sequences may hold their items in another order.
        /// </summary>
        public int GetHashCode(IEnumerable<T> obj)
        {
            return 0;
        }
    }
}
