/*
 * Draws the velocity primitive as a line. Once the primitive is completed, it adds arrows in both
 * directions and a text label laid along the segment. The label is placed from a point
 * perpendicular to the segment at half its length. It is rotated to the segment's screen angle
 * through a temporary change to the OpenGL matrix.
 */
using System.Drawing;

using OpenTK.Graphics.OpenGL;

using DRAREREX.Framework.Utility;

using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive
{
    /// <summary>
    /// Класс, отвечающий за отрисовку примитива "Скорость" в редакторе.
    /// </summary>
    public class VelocityPrimitiveRenderer : LinePrimitiveRenderer
    {
        private readonly string _text;
        private ITexture _textTexture;
        private ITexture textTexture => _textTexture ?? (_textTexture = CreateTexture());
        private bool _isTextureLoaded;

        public VelocityPrimitiveRenderer(IPrimitiveViewStyle style, string text) : base(style)
        {
            _text = text;
        }

        public override void Draw(IGraphicPrimitive graphicPrimitive)
        {
            base.Draw(graphicPrimitive);

            if (!graphicPrimitive.IsCompleted)
            {
                return;
            }

            // Arrows are drawn both ways, from the second vertex to the first and back, before any
            // on-screen check.
            DrawLineArrow(graphicPrimitive.VertexArray[1], graphicPrimitive.VertexArray[0], 
                Style.InclusionLineColor, Style.InclusionLineSecondaryColor, graphicPrimitive);
            DrawLineArrow(graphicPrimitive.VertexArray[0], graphicPrimitive.VertexArray[1], 
                Style.InclusionLineColor, Style.InclusionLineSecondaryColor, graphicPrimitive);

            // The label text is loaded into the lazily created texture only on the first completed
            // draw.
            if (!_isTextureLoaded)
            {
                LoadTexture(TextureManager, _text, textTexture);
                _isTextureLoaded = true;
            }

            var zoomedFirst = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(graphicPrimitive.VertexArray[0],
                out var isScreened);
            // If either end is off screen the label is skipped, although the line and arrows have
            // already been drawn.
            if (!isScreened)
            {
                return;
            }
            var zoomedSecond = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(graphicPrimitive.VertexArray[1], 
                out isScreened);
            if (!isScreened)
            {
                return;
            }

            var drawingRect = calculateTextRect(zoomedFirst, zoomedSecond);
            if (drawingRect.IsEmpty)
            {
                return;
            }
            
            var angle = calculateAngleRotate(zoomedFirst, zoomedSecond);
            
            // Push and pop keep the rotation from affecting anything drawn after the label.
            GL.PushMatrix();

            GL.Color4(Style.InclusionLineColor);
            // Translating to the rectangle's corner, rotating about Z and translating back turns
            // the label around its top-left corner rather than around the origin.
            GL.Translate(drawingRect.X, drawingRect.Y, 0);
            GL.Rotate(angle, 0, 0, 1);
            GL.Translate(-drawingRect.X, -drawingRect.Y, 0);

            textTexture.Draw(drawingRect);

            GL.PopMatrix();
        }

        private static float calculateAngleRotate(Point first, Point second)
        {
            // Gives the segment angle in degrees: from (0, 0) to (100, 100) atan2(100, 100) is
            // 45°, and from (0, 0) to (0, 50) it is 90°.
            return (float)(global::System.Math.Atan2(dy(first, second), 
                dx(first, second)) * 180 / global::System.Math.PI);
        }

        private Rectangle calculateTextRect(Point first,  Point second)
        {
            // Half the segment length: for (0, 0) to (60, 80) the length is 100, so 50 is passed
            // along with the label height to choose the perpendicular point.
            var dist = (float)global::System.Math.Sqrt(dx(first, second) * dx(first, second) + dy(first, second) * dy(first, second)) / 2;
            
            var center = VideoHelper.GetPointAtLineSegmentPerpendicular(first, second, dist, 
                textTexture.OriginalImageSize.Height);

            // The point is rounded to whole pixels and used as the label's top-left corner.
            return new Rectangle(new Point(global::System.Convert.ToInt32(center.X),
                global::System.Convert.ToInt32(center.Y)),
                textTexture.OriginalImageSize);
        }

        private static float dx(Point first, Point second)
        {
            return second.X - first.X;
        }

        private static float dy(Point first, Point second)
        {
            return second.Y - first.Y;
        }
    }
}
