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
    }
}
