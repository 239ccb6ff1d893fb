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
    }
}
