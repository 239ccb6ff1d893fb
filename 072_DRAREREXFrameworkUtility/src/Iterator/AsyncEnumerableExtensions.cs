using System.Runtime.CompilerServices;

namespace DRAREREX.Framework.Utility.Iterator
{
    public static class AsyncEnumerableExtensions
    {
        /// <summary>
        /// The items of a paged sequence (each element one page, as the list iterators give them), page by page in
        /// their order.
        /// </summary>
        public static async IAsyncEnumerable<T> Traverse<T>(this IAsyncEnumerable<IReadOnlyList<T>> pages, [EnumeratorCancellation] CancellationToken token = default)
        {
            await foreach (var page in pages.WithCancellation(token).ConfigureAwait(false))
            {
                foreach (var item in page)
                {
                    yield return item;
                }
            }
        }
    }
}
