using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal static class DoubleExtensions
    {
        /// <summary>
        /// Compares two values, taking those MathHelper's comparer holds equal as equal (0); otherwise -1 or 1.
        /// </summary>
        public static int DoubleCompare(this double value, double other) =>
            MathHelper.DoubleComparer.Equals(value, other) ? 0 : value.CompareTo(other);
    }
}
