/*
 * Draws rectangle primitives from two opposite corner vertices. When the style's inside color is
 * not Transparent the rectangle is a solid fill in that color; otherwise it is a dashed border.
 * Vertex squares are added afterwards, except when a corner lies outside the drawing area in fill
 * mode.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive
{
    public class RectanglePrimitiveRenderer : AbstractGraphicPrimitiveRenderer
    {
        private readonly bool _isTransparent;
        public RectanglePrimitiveRenderer(IPrimitiveViewStyle style) : base(style)
        {
            // Fill or border mode is fixed at construction from the style and is not re-read on
            // each draw.
            _isTransparent = style.InsideColor == Color.Transparent;
        }

        public override void Draw(IGraphicPrimitive graphicPrimitive)
        {
            if (graphicPrimitive.VertexArray.Length == 2)
            {
                if (!_isTransparent)
                {
                    bool isInDrawingArea;
                    var firstPoint = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(graphicPrimitive.VertexArray[0], out isInDrawingArea);
                    // Returning here also skips base.Draw, so no vertex squares are drawn when a
                    // corner is outside the drawing area.
                    if (!isInDrawingArea) return;
                    var secondPoint = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(graphicPrimitive.VertexArray[1], out isInDrawingArea);
                    if (!isInDrawingArea) return;

                    // Corners in order around the rectangle: the first corner, the second corner's
                    // X on the first corner's row, the second corner, then the first corner's X on
                    // the second corner's row.
                    IList<Point> points = new List<Point>
                    {
                        firstPoint,
                        new Point(secondPoint.X, firstPoint.Y),
                        secondPoint,
                        new Point(firstPoint.X, secondPoint.Y)
                    };
                    // The fill uses the style color directly, without selection or read-only
                    // adjustment.
                    OpenGLHelper.FillNonConvexPolygon(Style.InsideColor, points);
                }
                else
                {
                    var borderColor = GetPrimaryColor(graphicPrimitive);
                    DrawRectangleBorder(graphicPrimitive.VertexArray[0], graphicPrimitive.VertexArray[1], borderColor, Style.InclusionLineSecondaryColor, graphicPrimitive);
                }
            }

            base.Draw(graphicPrimitive);
        }
    }
}
