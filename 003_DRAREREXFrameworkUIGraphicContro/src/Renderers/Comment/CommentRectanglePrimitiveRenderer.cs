/*
 * Draws a comment rectangle as a dashed border in two colours, then draws its arrow through the
 * base class, sharing the base class's colour cache.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Comment
{
	public class CommentRectanglePrimitiveRenderer : CommentPrimitiveRenderer, ICommentRectanglePrimitiveRenderer, ICommentPrimitiveRenderer
	{
		public void Draw(IPrimitiveStyle style, Rectangle rectangle, Point arrowBegin, Point arrowEnd, byte alpha, bool highlighting, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer = null)
		{
			if (style != null)
			{
				SetColors(style, alpha, highlighting);
				// The rectangle becomes two corner points, Location and (Right, Bottom). A 10x5
				// rectangle at (2,3) gives corners (2,3) and (12,8).
				OpenGLHelper.DrawRectangleDashedBorder(61680, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom), FirstColor, SecondColor, highlighting ? style.HighlightedLineWidth : style.LineWidth);
				// DrawArrow applies its own checks, so the arrow is still skipped when its end is
				// empty or arrows are hidden.
				DrawArrow(style, arrowBegin, arrowEnd, alpha, highlighting);
			}
		}
	}
}
