/*
 * Rectangle primitive whose zone is a settable RectangleF.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    public interface IRectanglePrimitive : IGraphicPrimitive
    {
        RectangleF Zone { get; set; }
    }
}
