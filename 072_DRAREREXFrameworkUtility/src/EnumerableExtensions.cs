namespace DRAREREX.Framework.Utility
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The elements in their order, each key kept once: the first element with a key wins.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var seenKeys = new HashSet<TKey>();
            foreach (var element in source)
            {
                if (seenKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }

        /// <summary>
        /// The elements of source that other lacks, in their order, gathered into a new list (so the caller may
        /// change the collection it enumerated).
        /// </summary>
        public static List<T> GetDifference<T>(this IEnumerable<T> source, IEnumerable<T> other)
        {
            var others = new HashSet<T>(other);
            var difference = new List<T>();
            foreach (var element in source)
            {
                if (!others.Contains(element))
                {
                    difference.Add(element);
                }
            }

            return difference;
        }
    }
}
