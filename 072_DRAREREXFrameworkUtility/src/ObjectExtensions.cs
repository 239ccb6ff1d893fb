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
    }
}
