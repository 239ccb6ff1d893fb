/*
 * Enumerates a tree lazily, yielding the root first and then every descendant depth-first, using
 * an explicit stack instead of recursion.
 */
using System.Collections.Generic;
using System.Linq;


namespace DRAREREX.Framework.UI.Utility
{
    public static class TraversableExtensions
    {
        public static IEnumerable<T> Traverse<T>(this ITraversable parent)
            where T : class, ITraversable
        {
            return Traverse<ITraversable>(parent, item => item.GetChildren()).Cast<T>();
        }

        public static IEnumerable<T> Traverse<T>(this T parent, System.Func<T, IEnumerable<T>> getChildren)
            where T : class
        {
            yield return parent;

            // Children are pushed in order, so the last child is popped first: for a root with
            // children A and B, the order is root, B and its subtree, then A.
            var stack = new Stack<T>(getChildren(parent));
            while (stack.Any())
            {
                var next = stack.Pop();
                yield return next;
                foreach (var child in getChildren(next))
                    stack.Push(child);
            }
        }
    }
}
