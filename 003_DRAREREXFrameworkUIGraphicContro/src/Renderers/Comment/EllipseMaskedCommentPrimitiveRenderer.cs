using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Comment
{
	/// <summary>
	/// Hides the ellipse's area: through the mosaic renderer when there is one, else filled black;
	/// the dashed outline is drawn on top.
	/// </summary>
	public class EllipseMaskedCommentPrimitiveRenderer : EllipseCommentPrimitiveRenderer
	{
		private readonly PolygonMaskRenderer _maskRenderer = new PolygonMaskRenderer();

		protected override void DrawFigure(IPrimitiveStyle style, Ellipse ellips, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer)
		{
			if (ellips != null && mosaicRenderer != null)
				_maskRenderer.Draw(ellips.PointsToDraw, new MosaicMaskRenderer(mosaicRenderer), drawingArea);

			EllipseRenderer.Draw(ellips, STATIC_DASH_MASK, FirstColor, SecondColor, Highlighting ? style.HighlightedLineWidth : style.LineWidth, mosaicRenderer == null);
		}
	}
}
