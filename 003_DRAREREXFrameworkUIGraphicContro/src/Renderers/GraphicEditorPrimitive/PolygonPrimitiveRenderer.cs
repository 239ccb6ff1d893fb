/*
 * Draws polygon primitives as dashed or solid outlines, optionally filled, with a front-edge
 * marker. Draw first adds the vertex squares, then maps every vertex, drops those outside the
 * drawing area and builds the outline from the rest. Line colors depend on whether the style fills
 * the inside, can be replaced by the primitive's own color, and are adjusted for selection and
 * read-only state. DrawZone is public and static, so the outline, fill and marker logic can run
 * without a renderer instance.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive
{
    public class PolygonPrimitiveRenderer : AbstractGraphicPrimitiveRenderer
    {
        public PolygonPrimitiveRenderer(IPrimitiveViewStyle style) : base(style)
        {
        }

        public override void Draw(IGraphicPrimitive graphicPrimitive)
        {
            base.Draw(graphicPrimitive);

            var points = graphicPrimitive.VertexArray;
            // Hidden vertices are dropped, not clipped, so the visible outline joins the remaining
            // vertices directly and can differ from the real shape.
            var newPoints = new List<Point>();
            var hasHiddenVertices = false;
            foreach (var point in points)
            {
                bool isInDrawingArea;
                var newPoint = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(point, out isInDrawingArea);
                if (isInDrawingArea)
                {
                    newPoints.Add(newPoint);
                }
                else
                {
                    hasHiddenVertices = true;
                }
            }

            // There is nothing to outline when no vertex is visible; DrawZone also needs at least
            // two points.
            if (newPoints.Count == 0)
                return;

            var fillColor = getInsideColor();
            var primaryColor = Style.InclusionLineColor;
            var secondaryColor = Style.InclusionLineSecondaryColor;

            // A filled style switches to the ignore-line colors; the primitive's own color, when
            // set, still replaces the primary color below.
            if (fillColor != Color.Transparent)
            {
                primaryColor = Style.IgnoreLineColor;
                secondaryColor = Style.IgnoreLineSecondaryColor;
            }

            primaryColor = GetPrimaryColor(graphicPrimitive, primaryColor);
            var drawingColor = GetModifiedColorAccordingToPrimitiveState(primaryColor, graphicPrimitive);
            var dashMask = GetDashMaskAccordingToPrimitiveState(graphicPrimitive);

            // Only a completed IPolygonPrimitive with IsClosed set gets the closing edge and the
            // fill; any other primitive is drawn as an open polyline.
            var isClosed = graphicPrimitive.IsCompleted && (graphicPrimitive is IPolygonPrimitive { IsClosed: true });
            DrawZone(newPoints, isClosed, drawingColor, secondaryColor, dashMask, Style.LineWidth, Style.IsLineDashed, fillColor);

            if (graphicPrimitive is IPolygonWithFrontEdgePrimitive polygonWithFrontEdge && graphicPrimitive.IsCompleted && !hasHiddenVertices)
            {
                // The front edge index refers to the original vertices, so the marker is drawn
                // only when no hidden vertices were removed from newPoints.
                drawArrowToFrontEdge(polygonWithFrontEdge.FrontEdge, newPoints, drawingColor, secondaryColor, dashMask, Style.LineWidth);
            }
        }

        /// <summary>
        /// Draws consecutive segments, plus the closing segment when isLineClosed, after the fill
        /// so that the outline lies on top. Example: four points give segments 0-1, 1-2 and 2-3,
        /// plus 3-0 when closed. A non-negative frontEdge must index a point in the list.
        /// </summary>
        public static void DrawZone(IList<Point> points, bool isLineClosed, Color primaryColor, Color secondaryColor, ushort dashMask,
            int lineWidth, bool isMaskDashed, Color? fillColor = null, int frontEdge = -1)
        {
            if (points.Count <= 1)
                return;

            // Draw always passes a fill value, even when it is Transparent, so every closed
            // polygon it draws reaches this fill call.
            if (isLineClosed && fillColor.HasValue)
                OpenGLHelper.FillNonConvexPolygon(fillColor.Value, points);

            for (var index = 0; index + 1 <= points.Count - 1; index++)
            {
                Point newCoord = points[index];
                Point newCoord2 = points[index + 1];
                if (isMaskDashed)
                    OpenGLHelper.DrawDashedLine(dashMask, newCoord, newCoord2, primaryColor, secondaryColor, lineWidth);
                else
                    OpenGLHelper.DrawLine(newCoord, newCoord2, primaryColor, lineWidth);
            }

            if (isLineClosed)
            {
                Point newCoord = points[points.Count - 1];
                Point newCoord2 = points[0];
                if (isMaskDashed)
                    OpenGLHelper.DrawDashedLine(dashMask, newCoord, newCoord2, primaryColor, secondaryColor, lineWidth);
                else
                    OpenGLHelper.DrawLine(newCoord, newCoord2, primaryColor, lineWidth); ;
            }

            if (frontEdge >= 0)
            {
                drawArrowToFrontEdge(frontEdge, points, primaryColor, secondaryColor, dashMask, lineWidth);
            }
        }

        private Color getInsideColor()
        {
            return Style.InsideColor;
        }

        /// <summary>
        /// The marker is two dashed lines from the midpoint of edge frontEdge to the midpoints of
        /// the edges before and after it, dashed even when the zone itself is solid. Example: for a
        /// square with points 0 to 3 and frontEdge 0, the lines run from the middle of edge 0-1 to
        /// the middles of edges 3-0 and 1-2.
        /// </summary>
        private static void drawArrowToFrontEdge(int frontEdge, IList<Point> points, Color primaryColor, Color secondaryColor, ushort dashMask, int lineWidth)
        {
            Point polygonP1 = points[frontEdge];
            Point polygonP2 = points[(frontEdge + 1) % points.Count];
            Point polygonMid = GetMidPoint(polygonP1, polygonP2);

            // Adding points.Count before the modulo keeps the previous index non-negative when
            // frontEdge is 0.
            Point p11 = points[(frontEdge - 1 + points.Count) % points.Count];
            Point p12 = polygonP1;
            Point arrow1EndPoint = GetMidPoint(p11, p12);

            Point p21 = polygonP2;
            Point p22 = points[(frontEdge + 2) % points.Count];
            Point arrow2EndPoint = GetMidPoint(p21, p22);

            OpenGLHelper.DrawDashedLine(dashMask, polygonMid, arrow1EndPoint, primaryColor, secondaryColor, lineWidth);
            OpenGLHelper.DrawDashedLine(dashMask, polygonMid, arrow2EndPoint, primaryColor, secondaryColor, lineWidth);
        }

        /// <summary>
        /// Integer division truncates, so (1,1) and (2,4) give (1,2).
        /// </summary>
        private static Point GetMidPoint(Point p1, Point p2)
        {
            return new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
        }
    }
}
