/*
 * Provides the shared drawing steps for editor primitives rendered through OpenGL. Derived
 * renderers override Draw, draw their shapes with the protected helpers, and call base.Draw to add
 * a square on each vertex. Each helper maps primitive coordinates to zoomed screen coordinates
 * through the primitive's DrawingArea, gives up when any point falls outside it, and picks the
 * color and dash pattern from the primitive's state. Selected primitives get a contrast color and
 * a dash mask that rotates over time, and read-only primitives get reduced alpha. The rotating
 * mask is instance state, so all selected primitives drawn by one renderer share it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive
{
    public abstract class AbstractGraphicPrimitiveRenderer : BaseGraphicRenderer, IGraphicPrimitiveRenderer
    {
        /// <summary>
        /// Half-width passed to OpenGLHelper.DrawSquareVertex for each vertex marker.
        /// </summary>
        private const int HALF_OF_POINT_WIDTH = 2;
        /// <summary>
        /// Alpha that replaces the color's own alpha for read-only primitives; see
        /// GetModifiedColorAccordingToPrimitiveState.
        /// </summary>
        private const int ALPHA_FOR_READONLY_STATE = 100;
        private const int ARROW_LINE_WIDTH = 2;
        /// <summary>
        /// Minimum time between one-bit rotations of the animated dash mask.
        /// </summary>
        private const int ANIMATED_LINES_INTERVAL_IN_MILLISECONDS = 20;

        protected IPrimitiveViewStyle Style;

        /// <summary>
        /// Dash pattern for selected primitives, rotated by updateAnimatedLinesDashMask; it starts
        /// equal to the fixed pattern returned for unselected ones.
        /// </summary>
        private ushort _animatedDashMask = 61680; // 1111000011110000
        /// <summary>
        /// MinValue makes the first update rotate at once, because any current time is far past it.
        /// </summary>
        private DateTime _animatedDashMaskLastChangeTime = DateTime.MinValue;

        protected AbstractGraphicPrimitiveRenderer(IPrimitiveViewStyle style)
        {
            Style = style.ArgumentNotNull("style");
        }

        /// <summary>
        /// Base drawing only puts a square on every vertex; derived renderers add their shape
        /// before or after calling it.
        /// </summary>
        public virtual void Draw(IGraphicPrimitive graphicPrimitive)
        {
            drawVertexCollection(graphicPrimitive);
        }

        /// <summary>
        /// Skips the vertex when it maps outside the drawing area; the square gets the
        /// state-adjusted color and that color's contrast color as its two colors.
        /// </summary>
        protected void DrawPoint(PointF point, Color pointColor, IGraphicPrimitive graphicPrimitive)
        {
            var drawingColor = GetModifiedColorAccordingToPrimitiveState(pointColor, graphicPrimitive);
            bool isInDrawingArea;
            var newPoint = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(point, out isInDrawingArea);
            if (isInDrawingArea)
            {
                OpenGLHelper.DrawSquareVertex(newPoint, HALF_OF_POINT_WIDTH, RgbColor.GetContrastColor(drawingColor), drawingColor);
            }
        }

        /// <summary>
        /// Both endpoints must map inside the drawing area or nothing is drawn, so a partly visible
        /// line is not clipped. Only the base color changes with selection or read-only state; the
        /// secondary color is passed unchanged.
        /// </summary>
        protected void DrawLine(PointF firstPoint, PointF secondPoint, Color baseColor, Color secondaryColor, IGraphicPrimitive graphicPrimitive)
        {
            bool isInDrawingArea;
            var newCoord = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(firstPoint, out isInDrawingArea);
            if (!isInDrawingArea) return;
            var newCoord2 = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(secondPoint, out isInDrawingArea);
            if (!isInDrawingArea) return;

            var lineWidth = Style.LineWidth;

            var drawingColor = GetModifiedColorAccordingToPrimitiveState(baseColor, graphicPrimitive);

            OpenGLHelper.DrawDashedLine(GetDashMaskAccordingToPrimitiveState(graphicPrimitive), newCoord, newCoord2, drawingColor, secondaryColor, lineWidth);
        }

        /// <summary>
        /// Draws the direction marker for a segment through DrawPerpendicularDashedArrow, using the
        /// fixed ARROW_LINE_WIDTH rather than Style.LineWidth; it is skipped when either end is
        /// outside the drawing area.
        /// </summary>
        protected void DrawDirectionArrow(PointF segmentBegin, PointF segmentEnd, Color baseColor, Color secondaryColor, IGraphicPrimitive graphicPrimitive)
        {
            bool isInDrawingArea;
            var firstPoint = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(segmentBegin, out isInDrawingArea);
            if (!isInDrawingArea) return;
            var secondPoint = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(segmentEnd, out isInDrawingArea);
            if (!isInDrawingArea) return;

            var dashMask = GetDashMaskAccordingToPrimitiveState(graphicPrimitive);
            var drawingColor = GetModifiedColorAccordingToPrimitiveState(baseColor, graphicPrimitive);

            OpenGLHelper.DrawPerpendicularDashedArrow(dashMask, graphicPrimitive.DrawingArea.GetVideoSize(), firstPoint, secondPoint, drawingColor, secondaryColor, ARROW_LINE_WIDTH);
        }

        /// <summary>
        /// Draws an arrow only at the segment end, covering the last 10 screen units of the segment
        /// along its direction.
        /// </summary>
        protected void DrawEndDirectionArrow(PointF segmentBegin, PointF segmentEnd, Color baseColor, Color secondaryColor, IGraphicPrimitive graphicPrimitive)
        {
            bool isInDrawingArea;
            var firstPoint = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(segmentBegin, out isInDrawingArea);
            if (!isInDrawingArea) return;
            var secondPoint = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(segmentEnd, out isInDrawingArea);
            if (!isInDrawingArea) return;

            var dashMask = GetDashMaskAccordingToPrimitiveState(graphicPrimitive);
            var drawingColor = GetModifiedColorAccordingToPrimitiveState(baseColor, graphicPrimitive);

            var direction = new PointF(secondPoint.X - firstPoint.X, secondPoint.Y - firstPoint.Y);
            var directionLength = (float)Math.Sqrt(direction.X * direction.X + direction.Y * direction.Y);

            // A zero-length segment, where both ends map to the same point, has no direction and
            // would divide by zero, so nothing is drawn.
            if (directionLength > 0)
            {
                var unitVector = new PointF(direction.X / directionLength, direction.Y / directionLength);

                float arrowLength = 10;
                // Example: first point (0,0) and second point (30,40) give length 50, unit vector
                // (0.6,0.8) and arrow base (24,32), so the arrow runs from (24,32) to (30,40).
                var arrowBase = new PointF(secondPoint.X - unitVector.X * arrowLength, secondPoint.Y - unitVector.Y * arrowLength);

                OpenGLHelper.DrawArrow(dashMask, graphicPrimitive.DrawingArea.GetVideoSize(), arrowBase, secondPoint, drawingColor, secondaryColor, ARROW_LINE_WIDTH);
            }
        }

        /// <summary>
        /// Unlike DrawEndDirectionArrow, this arrow spans the whole mapped segment.
        /// </summary>
        protected void DrawLineArrow(PointF segmentBegin, PointF segmentEnd, Color baseColor, Color secondaryColor, IGraphicPrimitive graphicPrimitive)
        {
            bool isInDrawingArea;
            var firstPoint = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(segmentBegin, out isInDrawingArea);
            if (!isInDrawingArea) return;
            var secondPoint = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(segmentEnd, out isInDrawingArea);
            if (!isInDrawingArea) return;

            var dashMask = GetDashMaskAccordingToPrimitiveState(graphicPrimitive);
            var drawingColor = GetModifiedColorAccordingToPrimitiveState(baseColor, graphicPrimitive);
            OpenGLHelper.DrawArrow(dashMask, graphicPrimitive.DrawingArea.GetVideoSize(), firstPoint, secondPoint, drawingColor, secondaryColor, ARROW_LINE_WIDTH);
        }

        /// <summary>
        /// The two points are opposite corners of the rectangle, and both must map inside the
        /// drawing area.
        /// </summary>
        protected void DrawRectangleBorder(PointF firstPoint, PointF secondPoint, Color baseColor, Color secondaryColor, IGraphicPrimitive graphicPrimitive)
        {
            bool isInDrawingArea;
            var newPoint = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(firstPoint, out isInDrawingArea);
            if (!isInDrawingArea) return;
            var newPoint2 = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(secondPoint, out isInDrawingArea);
            if (!isInDrawingArea) return;

            var lineWidth = Style.LineWidth;

            var drawingColor = GetModifiedColorAccordingToPrimitiveState(baseColor, graphicPrimitive);

            OpenGLHelper.DrawRectangleDashedBorder(GetDashMaskAccordingToPrimitiveState(graphicPrimitive), newPoint, newPoint2, drawingColor, secondaryColor, lineWidth);
        }

        /// <summary>
        /// Each vertex is mapped and checked on its own, so visible vertices still get squares when
        /// others are hidden.
        /// </summary>
        private void drawVertexCollection(IGraphicPrimitive graphicPrimitive)
        {
            var pointColor = Style.VertexColor;
            foreach (var point in graphicPrimitive.VertexArray)
            {
                DrawPoint(point, pointColor, graphicPrimitive);
            }
        }

        /// <summary>
        /// returns dash mask depending on primitive IsSelected property
        /// </summary>
        protected ushort GetDashMaskAccordingToPrimitiveState(IGraphicPrimitive graphicPrimitive)
        {
            // Only selection advances the animation, so the mask moves only while a selected
            // primitive is being redrawn.
            if (graphicPrimitive.IsSelected)
            {
                updateAnimatedLinesDashMask();

                return _animatedDashMask;
            }

            return 61680; // 1111 0000 1111 0000
        }

        /// <summary>
        /// returns Color depending on primitive IsSelected and IsReadOnly properties
        /// </summary>
        protected Color GetModifiedColorAccordingToPrimitiveState(Color originalColor, IGraphicPrimitive graphicPrimitive)
        {
            var isSelected = graphicPrimitive.IsSelected;
            var isReadOnly = graphicPrimitive.IsReadOnly;
            var result = originalColor;
            // Contrast is applied before the alpha change, so a selected read-only primitive gets
            // the contrast color at alpha 100. Color.FromArgb(alpha, color) replaces the existing
            // alpha, so a color with alpha 60 ends up at 100.
            result = isSelected ? RgbColor.GetContrastColor(result) : result;
            result = isReadOnly ? Color.FromArgb(ALPHA_FOR_READONLY_STATE, result) : result;

            return result;
        }

        protected Color GetPrimaryColor(IGraphicPrimitive graphicPrimitive, Color? defaultColor = null)
        {
            // The primitive's own color is used unless it is Color.Empty; otherwise the caller's
            // default applies, or InclusionLineColor when the caller gives none.
            var defaultLineColor = defaultColor ?? Style.InclusionLineColor;
            return graphicPrimitive.PrimaryColor.IsEmpty ? defaultLineColor : graphicPrimitive.PrimaryColor;
        }

        private void updateAnimatedLinesDashMask()
        {
            var deltaTime = DateTime.Now - _animatedDashMaskLastChangeTime;
            var totalMilliseconds = deltaTime.TotalMilliseconds;
            // A negative delta means the clock went back. Rotating then and resetting the
            // timestamp keeps the animation from stalling until the clock catches up.
            if (totalMilliseconds >= ANIMATED_LINES_INTERVAL_IN_MILLISECONDS || totalMilliseconds < 0)
            {
                _animatedDashMaskLastChangeTime = DateTime.Now;
                // Rotates the 16-bit mask right by one bit, so a 1 leaving bit 0 re-enters at bit
                // 15 (32768). From 1111000011110000 the low bit is 0, so the result is
                // 0111100001111000. The pattern has an 8-bit period, so it repeats after 8
                // rotations, about 160 ms.
                if ((_animatedDashMask & 1) == 1)
                {
                    _animatedDashMask >>= 1;
                    _animatedDashMask |= 32768;
                }
                else _animatedDashMask >>= 1;
            }
        }

        protected static void LoadTexture(ITextureManager manager, string text, ITexture textTexture)
        {
            // Text textures use an 8-pixel regular font and end in an ellipsis when the text is
            // cut; the bitmap wrapper is disposed as soon as LoadImage returns.
            var textTheme = FontFactory.MakeShortSpaceThemeFont(8, FontStyle.Regular, GraphicsUnit.Pixel, 1);

            using (var bmpWrapper = manager.CreateTextImage(text, textTheme, TextFormatFlags.EndEllipsis))
                textTexture.LoadImage(bmpWrapper);
        }
    }
}
