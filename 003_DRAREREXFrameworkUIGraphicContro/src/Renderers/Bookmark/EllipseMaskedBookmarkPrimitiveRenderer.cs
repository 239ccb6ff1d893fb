/*
 * Ellipse form of the masked bookmark renderer: it supplies the two steps the base Draw runs,
 * masking the area inside the ellipse's PointsToDraw and then outlining the same points with a
 * dashed polyline.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Bookmark
{
	public class EllipseMaskedBookmarkPrimitiveRenderer : MaskedBookmarkPrimitiveRenderer<Ellipse>, IEllipseBookmarkPrimitiveRenderer
	{
		/// <summary>
		/// One polygon mask renderer per instance, reused by every Draw.
		/// </summary>
		private readonly PolygonMaskRenderer _maskRenderer = new PolygonMaskRenderer();

		protected override void MaskRenderer(Ellipse figure, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer)
		{
			_maskRenderer.Draw(figure.PointsToDraw, privacyMaskRenderer, drawingArea);
		}

		protected override void DrawFigureDashedBorder(Ellipse ellipse, IPrimitiveStyle style)
		{
			// FirstColor and SecondColor are current here because the base Draw calls SetColors
			// before this step.
			OpenGLHelper.DrawDashedPolyline(61680, ellipse.PointsToDraw, FirstColor, SecondColor, style.LineWidth);
		}
	}
};
