/*
 * Scales each 0–255 channel to the 0–1 float ColorEx uses; 255 becomes 1.0.
 */
using Axiom.Core;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    public static class ColorExtensions
    {
        public static ColorEx ToColorEx(this global::System.Drawing.Color color)
        {
            return new ColorEx(color.A / 255f, color.R / 255f, color.G / 255f, color.B / 255f);
        }
    }
}
