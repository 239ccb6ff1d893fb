/*
 * Keeps a snapshot of one monitor control's geometry for edge sticking. It holds the control's
 * bounds grown by 2 on every side, plus the corner points and edge segments of that grown
 * rectangle. It also holds a list of other snapshots that touch it. Growing the rectangle lets
 * buttons that are separated only by their padding share edges.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.DesktopLayout
{
    public partial class VideoWallContentPanel
    {
        private class MonitorGeometry
        {
            public global::System.Drawing.RectangleF ControlBounds { get; private set; }

            public IGraphicControl MonitorControl { get; private set; }

            public List<DRAREREX.Framework.Utility.Geometry.Vertex> Vertices { get; private set; }

            public List<DRAREREX.Framework.Utility.Geometry.RectangleEdge> Edges { get; private set; }

            public List<MonitorGeometry> Siblings { get; private set; }

            public MonitorGeometry(IGraphicControl monitorControl)
            {
                MonitorControl = monitorControl;
                RectangleF rectangleF = monitorControl.BoundsF;
                // Example: bounds (10,10,30,20) become (8,8,34,24).
                rectangleF.Inflate(2f, 2f);
                ControlBounds = rectangleF;
                Vertices = VertexHelper.RectangleContour(rectangleF);
                Edges = VertexHelper.RectangleEdges(rectangleF);
                Siblings = new List<MonitorGeometry>();
            }

            /// <summary>
            /// Recomputes bounds, corners and edges from the new bounds, but Siblings is kept as it
            /// is.
            /// </summary>
            public void UpdateBounds(RectangleF newBounds)
            {
                RectangleF rectangleF = newBounds;
                rectangleF.Inflate(2f, 2f);
                ControlBounds = rectangleF;
                Vertices = VertexHelper.RectangleContour(rectangleF);
                Edges = VertexHelper.RectangleEdges(rectangleF);
            }
        }
    }
}
