using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Whether two sequences share an item (the alert's roles with the user's, an event's attributes with a query's).
    /// </summary>
    public static class EnumerableIntersectExtensions
    {
        public static bool IsIntersectWith<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            return first.Intersect(second).Any();
        }
    }
}
