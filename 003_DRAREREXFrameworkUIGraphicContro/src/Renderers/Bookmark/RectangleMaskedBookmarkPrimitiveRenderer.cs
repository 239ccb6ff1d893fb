/*
 * Rectangle form of the masked bookmark renderer: it masks the rectangle through a rectangle mask
 * renderer, then outlines it with a dashed two-colour border.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Bookmark
{
	public class RectangleMaskedBookmarkPrimitiveRenderer : MaskedBookmarkPrimitiveRenderer<Rectangle>, IBookmarkRectanglePrimitiveRenderer
	{
		/// <summary>
		/// One rectangle mask renderer per instance, reused by every Draw.
		/// </summary>
		private readonly RectangleMaskRenderer _maskRenderer = new RectangleMaskRenderer();

		protected override void MaskRenderer(Rectangle figure, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer)
		{
			// The mask gets the rectangle after GetCorrectRectangle, while the border below uses
			// the raw Location, Right and Bottom.
			_maskRenderer.Draw(figure.GetCorrectRectangle(), privacyMaskRenderer, drawingArea);
		}

		protected override void DrawFigureDashedBorder(Rectangle rectangle, IPrimitiveStyle style)
		{
			OpenGLHelper.DrawRectangleDashedBorder(61680, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom), FirstColor, SecondColor, style.LineWidth);
		}
	}
}
