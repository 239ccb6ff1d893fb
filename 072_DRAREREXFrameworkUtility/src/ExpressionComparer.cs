namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Order given by a comparison function, e.g. new ExpressionComparer&lt;TimeZone&gt;((x, y) => x.Id.CompareTo(y.Id));
    /// items the function puts at one place (0) are also equal, so it serves Sort and Except alike. As with
    /// ExpressionEqualityComparer, every item has the same hash code.
    /// </summary>
    public class ExpressionComparer<T> : IComparer<T>, IEqualityComparer<T>
    {
        private readonly Func<T, T, int> _compare;

        public ExpressionComparer(Func<T, T, int> compare)
        {
            _compare = compare;
        }

        public int Compare(T x, T y) => _compare(x, y);

        public bool Equals(T x, T y) => _compare(x, y) == 0;

        public int GetHashCode(T obj) => 0;
    }
}
