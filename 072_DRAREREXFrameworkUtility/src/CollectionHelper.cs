namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Helpers over collections that other threads may change.
    /// </summary>
    public static class CollectionHelper
    {
        /// <summary>
        /// A copy of the collection as it is now: enumerating it is safe while the collection
        /// itself is cleared or refilled.
        /// </summary>
        public static IEnumerable<T> CreateBufferedIterator<T>(this IEnumerable<T> source)
        {
            return source == null ? null : source.ToList();
        }

        /// <summary>
        /// True when both are null, or both hold equal items in the same order. The comparer
        /// defaults to the items' own equality.
        /// </summary>
        public static bool CollectionEquals<T>(this IEnumerable<T> first, IEnumerable<T> second, IEqualityComparer<T> comparer = null)
        {
            if (ReferenceEquals(first, second))
            {
                return true;
            }
            if (first == null || second == null)
            {
                return false;
            }
            return first.SequenceEqual(second, comparer ?? EqualityComparer<T>.Default);
        }

        /// <summary>
        /// True when both are null, or both hold the same items the same number of times, in any
        /// order. Items are matched through the comparer only, so their hash codes play no part.
        /// </summary>
        public static bool CollectionEqualsWithoutOrder<T>(this IEnumerable<T> first, IEnumerable<T> second, IEqualityComparer<T> comparer = null)
        {
            if (ReferenceEquals(first, second))
            {
                return true;
            }
            if (first == null || second == null)
            {
                return false;
            }
            comparer = comparer ?? EqualityComparer<T>.Default;
            var unmatched = second.ToList();
            foreach (var item in first)
            {
                var index = unmatched.FindIndex(other => comparer.Equals(item, other));
                if (index < 0)
                {
                    return false;
                }
                unmatched.RemoveAt(index);
            }
            return unmatched.Count == 0;
        }

        /// <summary>
        /// True when no item is null.
        /// </summary>
        public static bool AllNotNull<T>(this IEnumerable<T> source)
        {
            return source.All(item => item != null);
        }
    }
}
