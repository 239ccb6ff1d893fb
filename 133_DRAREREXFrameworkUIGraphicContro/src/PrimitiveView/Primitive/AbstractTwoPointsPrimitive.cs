/*
 * Builds and edits a shape defined by exactly two draggable points. Points come either all at once
 * from the constructor or one per mouse click, until the shape counts as completed. After that,
 * pressing the mouse on a point captures it, moving the mouse drags it, and releasing it lets go
 * and reports a change.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    public abstract class AbstractTwoPointsPrimitive : AbstractPrimitive
    {
        protected AbstractTwoPointsPrimitive(IGraphicControlsFactory controlsFactory, IVideoFrameDrawingArea drawingArea, string displayName, IList<PointF> points, Color primaryColor = default(Color))
            : base(controlsFactory, drawingArea, displayName, 2, 2, string.Empty, primaryColor)
        {
            // Accepts either an empty list, so the points are placed later by clicks, or exactly
            // MinVertexCount points. The check below tests for null again instead of relying on
            // this guard.
            Guard.LogAndAssert(points != null && (points.Count == 0 || points.Count == MinVertexCount), "[AbstractTwoPointsPrimitive]: Wrong points collection");
            if (points != null && points.Count == MinVertexCount)
            {
                foreach (PointF point in points)
                {
                    AddMovableHotspot(point, true);
                }
                // Preset points make the shape complete at once, so click-driven placement in
                // ProcessMouseDown is skipped.
                IsCompleted = true;
                ValidatePoints();
            }
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            // Each good click while incomplete adds one point. The click that brings the count to
            // MinVertexCount raises completion before the change notice, and the click is marked
            // trapped. A click outside the valid input area (isGood false) adds nothing.
            if (!IsCompleted)
            {
                PointF pointF = DrawingArea.GetInputRelativeCoord(e.Location, out bool isGood);
                if (isGood)
                {
                    AddMovableHotspot(pointF, true);
                    RecalculateLocationOfHotspots();

                    if (VertexArray.Length == MinVertexCount)
                    {
                        OnPrimitiveCompleted();
                    }
                    OnPrimitiveChanged();
                    e.Trapped = true;
                }
            }

            base.ProcessMouseDown(e);
        }

        protected void SetVertices(IList<PointF> vertices)
        {
            // Does nothing but log when the shape is incomplete or fewer than MinVertexCount
            // vertices are given. Only the first two entries are used and any extras are ignored.
            if (vertices.Count < MinVertexCount || !IsCompleted)
            {
                Log.Info("Cannot save data to hotspots because number of vertices or hotspots is less than two.");
                return;
            }

            MovableHotspots[0].Vertex = vertices[0];
            MovableHotspots[1].Vertex = vertices[1];
        }

        #region HotspotTrackingMethods
        protected override void OnHotspotMouseMove(IMovableHotspot hotspot, MouseEventArgs e)
        {
            // Only a captured hotspot follows the mouse, so moving over a point without pressing
            // on it first leaves it in place.
            if (IsCompleted && hotspot.Capture)
            {
                MoveHotspot(e.Location, hotspot);
            }

            base.OnHotspotMouseMove(hotspot, e);
        }

        protected override void OnHotspotMouseUp(IMovableHotspot hotspot, MouseEventArgs e)
        {
            if (IsCompleted)
            {
                // Releasing ends the drag and raises the change notice once per drag, not on every
                // move.
                hotspot.Capture = false;
                OnPrimitiveChanged();
            }
            base.OnHotspotMouseUp(hotspot, e);
        }

        protected override void OnHotspotMouseDown(IMovableHotspot hotspot, MouseEventArgs e)
        {
            if (IsCompleted)
            {
                hotspot.Capture = true;
            }
            base.OnHotspotMouseDown(hotspot, e);
        }
        #endregion
    }
}
