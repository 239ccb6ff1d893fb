/*
 * Converts a RectangleF into an Axiom Vector4 whose components are X, Y, Width and Height, in that
 * order.
 */
using Axiom.Math;
using System.Drawing;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    public static class AxiomRectangleExtensions
    {
        public static Vector4 ToVector4(this RectangleF rectangle)
        {
            return new Vector4(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }
    }
}
