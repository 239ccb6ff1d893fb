/*
 * Draws a zoom-area frame over the rectangle returned by the view's GetZoomedArea: four corner
 * brackets, four sides joining them, and a cross at the center. Draw returns early for an empty
 * area. Otherwise it first stores the corner and line colors for the normal or disabled state in
 * two fields. Every drawing helper reads those fields instead of taking colors as arguments, so
 * the colors must be set before any stroke is drawn. All strokes go through OpenGLHelper.DrawLine
 * at one fixed width. The center cross uses the corner color and the four sides use the line
 * color.
 */
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    using Contracts.GraphicControls.AreaZoomView;
    using global::System.Drawing;
    using Framework.BaseUtils;

    /// <summary>
    /// Представляет отрисовщик контрола для масштабируемого изображения.
    /// </summary>
    public class AreaZoomViewRenderer : GraphicControlRenderer, IAreaZoomViewRenderer
    {
        /// <summary>
        /// Stroke width passed to every DrawLine call in this renderer, for corners, sides and the
        /// center cross alike.
        /// </summary>
        private const int LINE_WIDTH = 2;

        /// <summary>
        /// Set on each Draw call that has a non-empty area and read by all drawing helpers; the
        /// corner color also paints the center cross.
        /// </summary>
        private Color _currentCornerColor;
        private Color _currentLineColor;
        
        /// <summary>
        /// Выполняет отрисовку контрола.
        /// </summary>
        /// <param name="areaZoomView">Контрол масштабируемый на определенную область.</param>
        /// <param name="isShowDisabled">Признак нахождения контрола в состоянии отключенности.</param>
        public void Draw(IAreaZoomView areaZoomView, bool isShowDisabled)
        {
            // The view is checked before any of its members, such as the zoomed area or Style, is
            // read.
            areaZoomView.ArgumentNotNull(nameof(areaZoomView));

            // An empty zoomed area draws nothing and also leaves both color fields as the previous
            // call set them.
            if (areaZoomView.GetZoomedArea().IsEmpty)
            {
                return;
            }

            // Must run before the two drawing steps, because they read _currentCornerColor and
            // _currentLineColor rather than taking colors as arguments.
            setCurrentColorsByState(isShowDisabled, areaZoomView.Style);
            drawCenter(areaZoomView.Style, areaZoomView.GetZoomedArea());
            drawRectangle(areaZoomView.Style, areaZoomView.GetZoomedArea());
        }

        /// <summary>
        /// The disabled state takes the disabled pair and returns early, so the normal colors are
        /// used only when isShowDisabled is false.
        /// </summary>
        private void setCurrentColorsByState(bool isShowDisabled, IAreaZoomViewStyle style)
        {
            if (isShowDisabled)
            {
                _currentCornerColor = style.CornerDisabledColor;
                _currentLineColor = style.LineDisabledColor;
                return;
            }

            _currentCornerColor = style.CornerColor;
            _currentLineColor = style.LineColor;
        }

        /// <summary>
        /// Corners are drawn first and sides second; each side runs between the inner ends of the
        /// two corner arms on that edge, so corner and side strokes meet end to end.
        /// </summary>
        private void drawRectangle(IAreaZoomViewStyle style, Rectangle areaToDraw)
        {
            drawBottomRightCorner(new Point(areaToDraw.Right, areaToDraw.Bottom), style);
            drawTopRightCorner(new Point(areaToDraw.Right, areaToDraw.Top), style);
            drawBottomLeftCorner(new Point(areaToDraw.Left, areaToDraw.Bottom), style);
            drawTopLeftCorner(new Point(areaToDraw.Left, areaToDraw.Top), style);

            drawBottomSide(style, areaToDraw);
            drawTopSide(style, areaToDraw);
            drawRightSide(style, areaToDraw);
            drawLeftSide(style, areaToDraw);
        }

        private void drawBottomSide(IAreaZoomViewStyle style, Rectangle areaToDraw)
        {
            // Example: Left=10, Right=110, CornerSideLength=20 gives bottom corner arms over x
            // 10–30 and 90–110, and this side over x 30–90.
            var lineVertex1 = new Point(areaToDraw.Left + style.CornerSideLength, areaToDraw.Bottom);
            var lineVertex2 = new Point(areaToDraw.Right - style.CornerSideLength, areaToDraw.Bottom);

            OpenGLHelper.DrawLine(lineVertex1, lineVertex2, _currentLineColor, LINE_WIDTH);
        }

        private void drawTopSide(IAreaZoomViewStyle style, Rectangle areaToDraw)
        {
            var lineVertex1 = new Point(areaToDraw.Left + style.CornerSideLength, areaToDraw.Top);
            var lineVertex2 = new Point(areaToDraw.Right - style.CornerSideLength, areaToDraw.Top);

            OpenGLHelper.DrawLine(lineVertex1, lineVertex2, _currentLineColor, LINE_WIDTH);
        }

        private void drawRightSide(IAreaZoomViewStyle style, Rectangle areaToDraw)
        {
            // Vertical sides follow the same rule on Y; if CornerSideLength is more than half the
            // height, the start lies below the end and the line runs back across the corner arms.
            var lineVertex1 = new Point(areaToDraw.Right, areaToDraw.Top + style.CornerSideLength);
            var lineVertex2 = new Point(areaToDraw.Right, areaToDraw.Bottom - style.CornerSideLength);

            OpenGLHelper.DrawLine(lineVertex1, lineVertex2, _currentLineColor, LINE_WIDTH);
        }

        private void drawLeftSide(IAreaZoomViewStyle style, Rectangle areaToDraw)
        {
            var lineVertex1 = new Point(areaToDraw.Left, areaToDraw.Top + style.CornerSideLength);
            var lineVertex2 = new Point(areaToDraw.Left, areaToDraw.Bottom - style.CornerSideLength);

            OpenGLHelper.DrawLine(lineVertex1, lineVertex2, _currentLineColor, LINE_WIDTH);
        }

        /// <summary>
        /// Each corner draws two arms of CornerSideLength from the vertex toward the rectangle's
        /// inside; since Bottom is greater than Top, the bottom corners step to smaller Y and the
        /// top corners to larger Y.
        /// </summary>
        private void drawBottomRightCorner(Point vertex, IAreaZoomViewStyle style)
        {
            var lineVertex1 = new Point(vertex.X - style.CornerSideLength, vertex.Y);
            var lineVertex2 = new Point(vertex.X, vertex.Y - style.CornerSideLength);

            OpenGLHelper.DrawLine(vertex, lineVertex1, _currentCornerColor, LINE_WIDTH);
            OpenGLHelper.DrawLine(vertex, lineVertex2, _currentCornerColor, LINE_WIDTH);
        }

        private void drawTopRightCorner(Point vertex, IAreaZoomViewStyle style)
        {
            var lineVertex1 = new Point(vertex.X - style.CornerSideLength, vertex.Y);
            var lineVertex2 = new Point(vertex.X, vertex.Y + style.CornerSideLength);

            OpenGLHelper.DrawLine(vertex, lineVertex1, _currentCornerColor, LINE_WIDTH);
            OpenGLHelper.DrawLine(vertex, lineVertex2, _currentCornerColor, LINE_WIDTH);
        }

        /// <summary>
        /// Left corners step to larger X, right corners to smaller X, so all arms stay within the
        /// frame.
        /// </summary>
        private void drawBottomLeftCorner(Point vertex, IAreaZoomViewStyle style)
        {
            var lineVertex1 = new Point(vertex.X, vertex.Y - style.CornerSideLength);
            var lineVertex2 = new Point(vertex.X + style.CornerSideLength, vertex.Y);

            OpenGLHelper.DrawLine(vertex, lineVertex1, _currentCornerColor, LINE_WIDTH);
            OpenGLHelper.DrawLine(vertex, lineVertex2, _currentCornerColor, LINE_WIDTH);
        }

        private void drawTopLeftCorner(Point vertex, IAreaZoomViewStyle style)
        {
            var lineVertex1 = new Point(vertex.X + style.CornerSideLength, vertex.Y);
            var lineVertex2 = new Point(vertex.X, vertex.Y + style.CornerSideLength);

            OpenGLHelper.DrawLine(vertex, lineVertex1, _currentCornerColor, LINE_WIDTH);
            OpenGLHelper.DrawLine(vertex, lineVertex2, _currentCornerColor, LINE_WIDTH);
        }

        private void drawCenter(IAreaZoomViewStyle style, Rectangle areaToDraw)
        {
            // Integer division rounds the center down: X=10 with Width=101 gives center X 60. Each
            // cross arm reaches CenterCrossSideLength on both sides of the center, so every cross
            // line is twice that long.
            var centerPoint = new Point(areaToDraw.X + (areaToDraw.Width / 2), areaToDraw.Y + (areaToDraw.Height / 2));

            var verticalLineUpperVertex = new Point(centerPoint.X, centerPoint.Y - style.CenterCrossSideLength);
            var verticalLineLowerVertex = new Point(centerPoint.X, centerPoint.Y + style.CenterCrossSideLength);

            var horizontalLineLeftVertex = new Point(centerPoint.X - style.CenterCrossSideLength, centerPoint.Y);
            var horizontalLineRightVertex = new Point(centerPoint.X + style.CenterCrossSideLength, centerPoint.Y);

            OpenGLHelper.DrawLine(verticalLineUpperVertex, verticalLineLowerVertex, _currentCornerColor, LINE_WIDTH);
            OpenGLHelper.DrawLine(horizontalLineLeftVertex, horizontalLineRightVertex, _currentCornerColor, LINE_WIDTH);
        }
    }
}
