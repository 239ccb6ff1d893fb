namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The attribute that is used to mark "readonly" struct methods, for which "this" is treated as "in" rather than by-value.
    /// </summary>
    internal sealed class IsReadOnlyAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments; applying the attribute is the marker.
        /// </summary>
        public IsReadOnlyAttribute()
        {
        }
    }
}
