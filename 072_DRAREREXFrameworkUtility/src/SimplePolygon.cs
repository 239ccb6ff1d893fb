using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// A polygon whose edges do not cross each other, given by its vertices in order; the input of
    /// <see cref="Triangulation2D"/>.
    /// </summary>
    public class SimplePolygon : Polygon
    {
        public SimplePolygon(List<PointF> vertexes) : base(vertexes)
        {
        }
    }
}
