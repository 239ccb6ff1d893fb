/*
 * Draws a rectangular bookmark as a dashed two-colour border and then the optional arrow, after
 * copying the style's colours.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Bookmark
{
	public class BookmarkRectanglePrimitiveRenderer : BookmarkPrimitiveRenderer, IBookmarkRectanglePrimitiveRenderer
	{
		public void Draw(IPrimitiveStyle style, Rectangle rectangle, Point arrowBegin, Point arrowEnd,
			IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer = null)
		{
			if (style == null)
				return;

			SetColors(style);

			// Right and Bottom are the location plus the size, so a rectangle at (10, 20) sized
			// 30x40 is outlined from (10, 20) to (40, 60).
			OpenGLHelper.DrawRectangleDashedBorder(61680, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom), FirstColor, SecondColor, style.LineWidth);

			// Drawn after the border so the arrow lies on top of it.
			DrawArrow(style, arrowBegin, arrowEnd);
		}
	}
}
