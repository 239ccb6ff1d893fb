using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Comment
{
	/// <summary>
	/// Hides the rectangle's area: through the mosaic renderer when there is one, else filled
	/// black; the dashed border and the arrow are drawn on top.
	/// </summary>
	public class RectangleMaskedCommentPrimitiveRenderer : CommentPrimitiveRenderer, ICommentRectanglePrimitiveRenderer
	{
		private readonly RectangleMaskRenderer _maskRenderer = new RectangleMaskRenderer();

		public void Draw(IPrimitiveStyle style, Rectangle rectangle, Point arrowBegin, Point arrowEnd, byte alpha, bool highlighting, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer)
		{
			if (style == null)
				return;

			SetColors(style, alpha, highlighting);

			// The mask uses the normalized rectangle, while the border is drawn from the corners
			// as given.
			var correct = rectangle.GetCorrectRectangle();
			if (mosaicRenderer != null)
				_maskRenderer.Draw(correct, new MosaicMaskRenderer(mosaicRenderer), drawingArea);
			else
				OpenGLHelper.FillRectangle(correct.Location, new Point(correct.Right, correct.Bottom), Color.Black);

			OpenGLHelper.DrawRectangleDashedBorder(STATIC_DASH_MASK, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom), FirstColor, SecondColor, highlighting ? style.HighlightedLineWidth : style.LineWidth);
			DrawArrow(style, arrowBegin, arrowEnd, alpha, highlighting);
		}
	}
}
