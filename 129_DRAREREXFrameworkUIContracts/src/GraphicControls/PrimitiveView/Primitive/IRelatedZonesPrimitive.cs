/*
 * Primitive with two zones of points and a nullable flag telling whether direction runs from the
 * first zone.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    public interface IRelatedZonesPrimitive : IGraphicPrimitive
    {
        IEnumerable<PointF> FirstZone { get; }
        IEnumerable<PointF> SecondZone { get; }
        bool? IsDirectionFromFirstZone { get; }
    }
}
