namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// The attribute that is added to declarations that are only included in the source because
    /// their definition is required or useful for some other functionality that has been included.
    /// It indicates that this declaration is not part of the target framework and can be omitted
    /// if or when such a definition is not actually needed.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
        /// <summary>
        /// Parameterless: the attribute carries no data, and its presence on a declaration is the
        /// whole marker.
        /// </summary>
        public EmbeddedAttribute()
        {
        }
    }
}
