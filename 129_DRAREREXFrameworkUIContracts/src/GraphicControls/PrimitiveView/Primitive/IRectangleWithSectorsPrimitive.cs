/*
 * Rectangle primitive split into sectors, giving point lists for every sector and the rays for one
 * sector index.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    public interface IRectangleWithSectorsPrimitive : IRectanglePrimitive
    {
        List<PointF> GetSectorRays(int sector);
        List<PointF>[] SectorPoints { get; }
    }
}
