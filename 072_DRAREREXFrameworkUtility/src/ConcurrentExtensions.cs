/*
 * Adds a Clear to BlockingCollection that keeps calling TryTake and drops each item until none is
 * left.
 */
using System.Collections.Concurrent;

namespace DRAREREX.Framework.Utility
{
    public static class ConcurrentExtensions
    {
        public static void Clear<T>(this BlockingCollection<T> collection)
        {
            T item;
            while (collection.TryTake(out item)) { }
        }
    }
}
