namespace DRAREREX.Framework.Utility
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// True when the value equals one of the given values, e.g. state.In(Archive, Alert).
        /// </summary>
        public static bool In<T>(this T value, params T[] values)
        {
            return values.Contains(value);
        }

        /// <summary>
        /// The value as T, or null when it is null or no T (the "as" cast written as a call).
        /// </summary>
        public static T As<T>(this object value) where T : class
        {
            return value as T;
        }

        /// <summary>
        /// True, with the value as T, when it is a T; otherwise false, with null.
        /// </summary>
        public static bool TryCast<T>(this object value, out T result) where T : class
        {
            result = value as T;
            return result != null;
        }
    }
}
