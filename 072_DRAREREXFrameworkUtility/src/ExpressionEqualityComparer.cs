namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Equality given by a function, e.g. new ExpressionEqualityComparer&lt;IAlert&gt;((a, b) => a.Id == b.Id).
    /// Two nulls are equal, a null and a value are not. The function alone decides, so every item
    /// has the same hash code.
    /// </summary>
    public class ExpressionEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _equals;

        public ExpressionEqualityComparer(Func<T, T, bool> equals)
        {
            _equals = equals;
        }

        public bool Equals(T x, T y)
        {
            if (x == null || y == null)
            {
                return x == null && y == null;
            }
            return _equals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return 0;
        }
    }
}
