using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using DynamicData;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    /// <summary>
    /// Feeds pages of units into a cache as they arrive, and signals each (BaseSameConfigurableObjectController's
    /// similar units, page by page from each node).
    /// </summary>
    internal static class ObservableCacheUpdateExtensions
    {
        /// <summary>
        /// Adds or updates each page's items in the cache and yields the page's size.
        /// </summary>
        public static IObservable<int> UpdateSource<TObject, TKey>(this IObservable<IEnumerable<TObject>> pages, ISourceCache<TObject, TKey> cache)
        {
            return pages.Select(page =>
            {
                var items = new List<TObject>(page);
                cache.AddOrUpdate(items);
                return items.Count;
            });
        }

        /// <summary>
        /// Each value as a bare signal.
        /// </summary>
        public static IObservable<global::System.Reactive.Unit> ToUnit<T>(this IObservable<T> source)
        {
            return source.Select(_ => global::System.Reactive.Unit.Default);
        }
    }
}
