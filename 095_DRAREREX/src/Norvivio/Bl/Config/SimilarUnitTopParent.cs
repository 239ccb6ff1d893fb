namespace Norvivio.Bl.Config
{
    /// <summary>
    /// The topmost unit a similar unit is listed under (111's similar-units lists label a unit with it).
    /// </summary>
    public sealed partial class SimilarUnit
    {
        /// <summary>
        /// Follows Parent to its end; a unit without a parent is its own top.
        /// </summary>
        public SimilarUnit GetTopParent()
        {
            var unit = this;
            while (unit.Parent != null)
                unit = unit.Parent;
            return unit;
        }
    }
}
