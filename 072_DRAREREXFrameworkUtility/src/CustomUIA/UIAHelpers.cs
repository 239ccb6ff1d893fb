namespace DRAREREX.Framework.Utility.CustomUIA
{
    public static class UIAHelpers
    {
        /// <summary>
        /// The type name reported to UIA clients; "null" for no object.
        /// </summary>
        public static string GetTypeOf(object value)
        {
            return value?.GetType().Name ?? "null";
        }
    }
}
