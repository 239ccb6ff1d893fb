/*
 * Renders a two-vertex mask primitive by shading the video outside its rectangle and outlining the
 * rectangle. It then always hands over to the base renderer for its usual drawing.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive
{
	public class MaskPrimitiveRenderer : AbstractGraphicPrimitiveRenderer
	{
		public MaskPrimitiveRenderer(IPrimitiveViewStyle style)
			: base(style)
		{
		}

		public override void Draw(IGraphicPrimitive graphicPrimitive)
		{
			// Only a two-point primitive is treated as a mask rectangle. Any other vertex count
			// goes straight to the base draw.
			if (graphicPrimitive.VertexArray.Length == 2)
			{
				Color color = graphicPrimitive.IsReadOnly ? Style.OutsideAreaColorForReadOnlyState : Style.OutsideAreaColorForEditableState;
				bool isInside;
				Point zoomedAbsoluteCoord = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(graphicPrimitive.VertexArray[0], out isInside, true, false);
				// Shading happens only when both corners are reported inside the drawing area. If
				// either is outside, no shading or border is drawn.
				if (isInside)
				{
					Point zoomedAbsoluteCoord2 = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(graphicPrimitive.VertexArray[1], out isInside, true, false);
					if (isInside)
					{
						Size videoSize = graphicPrimitive.DrawingArea.GetVideoSize();
						Rectangle region = PrimitiveCalculation.GetRegion(zoomedAbsoluteCoord, zoomedAbsoluteCoord2);
						// Four strips surround the region without overlapping. For a 100x80 video
						// and a region at (20,10) sized 30x40, they are top (0,0)-(100,10), left
						// (0,10)-(20,80), bottom (20,50)-(100,80) and right (50,10)-(100,50).
						OpenGLHelper.FillRectangle(new Point(0, 0), new Point(videoSize.Width, region.Y), color);
						OpenGLHelper.FillRectangle(new Point(0, region.Y), new Point(region.X, videoSize.Height), color);
						OpenGLHelper.FillRectangle(new Point(region.X, region.Bottom), new Point(videoSize.Width, videoSize.Height), color);
						OpenGLHelper.FillRectangle(new Point(region.Right, region.Y), new Point(videoSize.Width, region.Bottom), color);
						// The border gets the raw vertices, not the zoomed points computed above.
						DrawRectangleBorder(graphicPrimitive.VertexArray[0], graphicPrimitive.VertexArray[1], Style.InclusionLineColor, Style.InclusionLineSecondaryColor, graphicPrimitive);
					}
				}
			}
			// Runs for every primitive after any shading, so its output lies on top.
			base.Draw(graphicPrimitive);
		}
	}
}
