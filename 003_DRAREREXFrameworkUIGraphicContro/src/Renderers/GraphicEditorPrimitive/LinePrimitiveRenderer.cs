/*
 * Draws two-point line primitives and their direction arrows. Draw picks the line color, stores a
 * faded copy in _inactiveLineColor, and draws the dashed line only when there are exactly two
 * vertices. DrawDirection reuses that stored color, so it must follow Draw for the same primitive
 * on the same renderer instance.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive
{
    public class LinePrimitiveRenderer : AbstractGraphicPrimitiveRenderer, ILinePrimitiveRenderer
    {
        private const int ALPHA_FOR_INACTIVE_LINE_COLOR = 60;

        /// <summary>
        /// Faded version of the color of the last line drawn; it keeps its default value until Draw
        /// has run once.
        /// </summary>
        private Color _inactiveLineColor;

        public LinePrimitiveRenderer(IPrimitiveViewStyle style) : base(style)
        {
        }

        public override void Draw(IGraphicPrimitive graphicPrimitive)
        {
            var lineColor = GetPrimaryColor(graphicPrimitive);
            // Alpha 60 replaces the primitive color's alpha, for arrows that do not match the
            // current direction.
            _inactiveLineColor = Color.FromArgb(ALPHA_FOR_INACTIVE_LINE_COLOR, lineColor);
            if (graphicPrimitive.VertexArray.Length == 2)
            {
                DrawLine(graphicPrimitive.VertexArray[0], graphicPrimitive.VertexArray[1], lineColor, Style.InclusionLineSecondaryColor, graphicPrimitive);
            }
            base.Draw(graphicPrimitive);
        }

        public void DrawDirection(IGraphicPrimitive linePrimitive, LineDirection lineDirection)
        {
            if (linePrimitive.VertexArray.Length != 2) return;

            var primaryColor = GetPrimaryColor(linePrimitive);
            var forwardColor = _inactiveLineColor;
            var reverseColor = _inactiveLineColor;
            var endColor = _inactiveLineColor;

            // The active direction gets the primary color; direction values not listed here leave
            // every arrow in the inactive color.
            switch (lineDirection)
            {
                case LineDirection.Forward:
                    forwardColor = primaryColor;
                    break;
                case LineDirection.Reverse:
                    reverseColor = primaryColor;
                    break;
                case LineDirection.Any:
                    forwardColor = primaryColor;
                    reverseColor = primaryColor;
                    break;
                case LineDirection.End:
                    endColor = primaryColor;
                    break;
            }

            if (lineDirection == LineDirection.End)
            {
                DrawEndDirectionArrow(linePrimitive.VertexArray[0], linePrimitive.VertexArray[1], endColor, Style.InclusionLineSecondaryColor, linePrimitive);
                return;
            }

            // Editable lines show both arrows, so the inactive direction stays visible.
            // LegacyPassageRestrictionPermitted and ExitTurnstile match none of the tests below
            // and draw no arrow. Example: an editable Forward line gets a faded reverse arrow and
            // a primary forward arrow, while a read-only Forward line gets only the forward arrow.
            var drawAllArrow = !linePrimitive.IsReadOnly &&
                               lineDirection != LineDirection.LegacyPassageRestrictionPermitted &&
                               lineDirection != LineDirection.ExitTurnstile;

            // The reverse arrow is drawn with the vertices swapped, from vertex 1 toward vertex 0.
            if (lineDirection == LineDirection.Reverse || lineDirection == LineDirection.Any || drawAllArrow)
                DrawDirectionArrow(linePrimitive.VertexArray[1], linePrimitive.VertexArray[0], reverseColor, Style.InclusionLineSecondaryColor, linePrimitive);
            if (lineDirection == LineDirection.Forward || lineDirection == LineDirection.Any || drawAllArrow)
                DrawDirectionArrow(linePrimitive.VertexArray[0], linePrimitive.VertexArray[1], forwardColor, Style.InclusionLineSecondaryColor, linePrimitive);
        }
    }
}
