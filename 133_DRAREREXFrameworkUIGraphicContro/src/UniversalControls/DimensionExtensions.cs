namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// A table dimension is 0 (columns) or 1 (rows), as an index into an Int2 (TableView).
    /// </summary>
    internal static class DimensionExtensions
    {
        /// <summary>
        /// The other dimension: 0 gives 1, 1 gives 0.
        /// </summary>
        public static int Other(this int dimension) => 1 - dimension;
    }
}
