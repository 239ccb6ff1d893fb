using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Comment
{
	/// <summary>
	/// Draws a comment ellipse as the dashed outline of its points (kept in the EllipseRenderer's
	/// display list), with the arrow to the comment view.
	/// </summary>
	public class EllipseCommentPrimitiveRenderer : CommentPrimitiveRenderer, IEllipseCommentPrimitiveRenderer
	{
		protected readonly EllipseRenderer EllipseRenderer = new EllipseRenderer();

		public void Draw(IPrimitiveStyle style, Ellipse ellips, Point arrowBegin, Point arrowEnd, byte alpha, bool highlighting, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer)
		{
			if (style == null)
				return;

			// New colours or a new width must reach the display list, so it is rebuilt then.
			if (SetColors(style, alpha, highlighting) && ellips != null)
				ellips.IsCallListShouldBeUpdated = true;

			DrawFigure(style, ellips, drawingArea, mosaicRenderer);
			DrawArrow(style, arrowBegin, arrowEnd, alpha, highlighting);
		}

		protected virtual void DrawFigure(IPrimitiveStyle style, Ellipse ellips, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer)
		{
			EllipseRenderer.Draw(ellips, STATIC_DASH_MASK, FirstColor, SecondColor, Highlighting ? style.HighlightedLineWidth : style.LineWidth, false);
		}
	}
}
