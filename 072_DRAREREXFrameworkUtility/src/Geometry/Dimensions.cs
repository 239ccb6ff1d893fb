namespace DRAREREX.Framework.Utility.Geometry
{
    /// <summary>
    /// Axes by index, as Vertex and Box index them: 0 is X (horizontal), 1 is Y (vertical).
    /// </summary>
    public static class Dimensions
    {
        /// <summary>
        /// The axis across the given one: 0 gives 1, 1 gives 0.
        /// </summary>
        public static int Other(int dimension)
        {
            return 1 - dimension;
        }
    }
}
