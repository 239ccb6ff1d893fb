using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Comment
{
	/// <summary>
	/// Draws a comment point as a dashed X centred on it, with the arrow to the comment view.
	/// </summary>
	public class CommentPointPrimitiveRenderer : CommentPrimitiveRenderer, ICommentPointPrimitiveRenderer
	{
		private const int CROSS_OFFSET = 5;

		public void Draw(IPrimitiveStyle style, Point point, Point arrowBegin, Point arrowEnd, byte alpha, bool highlighting)
		{
			if (style == null)
				return;

			SetColors(style, alpha, highlighting);
			var lineWidth = highlighting ? style.HighlightedLineWidth : style.LineWidth;

			DrawArrow(style, arrowBegin, arrowEnd, alpha, highlighting);

			// An empty point means there is no marker, but the arrow is still drawn.
			if (!point.IsEmpty)
			{
				OpenGLHelper.DrawDashedLine(STATIC_DASH_MASK, new Point(point.X - CROSS_OFFSET, point.Y - CROSS_OFFSET),
					new Point(point.X + CROSS_OFFSET, point.Y + CROSS_OFFSET), FirstColor, SecondColor, lineWidth);
				OpenGLHelper.DrawDashedLine(STATIC_DASH_MASK, new Point(point.X - CROSS_OFFSET, point.Y + CROSS_OFFSET),
					new Point(point.X + CROSS_OFFSET, point.Y - CROSS_OFFSET), FirstColor, SecondColor, lineWidth);
			}
		}
	}
}
