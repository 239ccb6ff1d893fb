/*
 * Draws the link between two related zones as one or two arrows between the given points, with the
 * direction chosen by a nullable flag.
 */
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive
{
    public class RelatedZonesPrimitiveRenderer : AbstractGraphicPrimitiveRenderer, IRelatedZonesPrimitiveRenderer
    {
        public RelatedZonesPrimitiveRenderer(IPrimitiveViewStyle style) : base(style)
        {
        }

        public void Draw(IGraphicPrimitive primitive, PointF firstPoint, PointF secondPoint, bool? isDirectionFromFirstZone)
        {
            // The line colour is the primary colour as it is, without the state-based adjustment
            // the other renderers apply.
            var lineColor = GetPrimaryColor(primitive);

            // Null means the link runs both ways and two opposite arrows are drawn; true draws
            // from the first point to the second, false from the second to the first.
            if (!isDirectionFromFirstZone.HasValue)
            {
                //рисую связь в обоих направлениях
                DrawLineArrow(firstPoint, secondPoint, lineColor, Style.InclusionLineSecondaryColor, primitive);
                DrawLineArrow(secondPoint, firstPoint, lineColor, Style.InclusionLineSecondaryColor, primitive);        
            }
            else
            {
                if (isDirectionFromFirstZone.Value)
                {
                    DrawLineArrow(firstPoint, secondPoint, lineColor, Style.InclusionLineSecondaryColor, primitive);
                }
                else
                {
                    DrawLineArrow(secondPoint, firstPoint, lineColor, Style.InclusionLineSecondaryColor, primitive);
                }
            }
        }
    }
}
