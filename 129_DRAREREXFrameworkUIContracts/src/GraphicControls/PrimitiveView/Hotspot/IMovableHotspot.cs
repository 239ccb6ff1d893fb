/*
 * Hotspot whose position is exposed as a settable PointF Vertex.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot
{
    public interface IMovableHotspot : IHotspot
    {
        PointF Vertex { get; set; }
    }
}
