/*
 * Draws a circle primitive as a zone: each vertex is mapped to zoomed screen coordinates,
 * off-screen vertices are dropped, and the remaining points go to the shared polygon zone routine
 * with a line colour and dash mask chosen for the primitive's current state.
 */
using System.Collections.Generic;
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive
{
    /// <summary>
    /// Класс, отвечающий за отрисовку кругового примитива в редакторе.
    /// </summary>
    public class CirclePrimitiveRenderer : AbstractGraphicPrimitiveRenderer
    {
        public CirclePrimitiveRenderer(IPrimitiveViewStyle style) : base(style)
        {
        }

        public override void Draw(IGraphicPrimitive graphicPrimitive)
        {
            var coordsFromGraphicEditor = graphicPrimitive.VertexArray;
            
            var coordsInStreamSize = new List<Point>();
            foreach (var absSrcCoord in coordsFromGraphicEditor)
            {
                var point = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(absSrcCoord, out var onScreen);
                // Off-screen vertices are skipped rather than clamped, so only visible points
                // reach DrawZone, and it receives an empty list when none are visible.
                if (onScreen)
                {
                    coordsInStreamSize.Add(point);
                }
            }
            
            var lineWidth = Style.LineWidth;
            // Only the line colour is adjusted for the primitive state; the secondary colour comes
            // from the style unchanged.
            var zoneColor = GetModifiedColorAccordingToPrimitiveState(Style.InclusionLineColor, graphicPrimitive);
            var zoneStyleColor = Style.InclusionLineSecondaryColor;
            var lineDashMask = GetDashMaskAccordingToPrimitiveState(graphicPrimitive);

            PolygonPrimitiveRenderer.DrawZone(coordsInStreamSize, true, zoneColor, zoneStyleColor, lineDashMask, 
                lineWidth, Style.IsLineDashed);
        }
    }
}
