// Stand-in for Iesi.Collections 3: its sorted set (Iesi.Collections.Generic.SortedSet), kept in the order of its
// elements, on the framework's sorted set.
namespace Iesi.Collections.Generic
{
    public class SortedSet<T> : System.Collections.Generic.SortedSet<T>
    {
    }
}

namespace Iesi.Collections
{
    /// <summary>Declares the non-generic namespace, which the callers import without using anything of it.</summary>
    internal static class NamespaceMarker
    {
    }
}
