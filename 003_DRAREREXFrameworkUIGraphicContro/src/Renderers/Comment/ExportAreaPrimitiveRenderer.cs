using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Comment
{
	/// <summary>
	/// The comment generation's export area: it shades the video outside the rectangle as the
	/// bookmark generation's export area renderer does, and has no arrow.
	/// </summary>
	public class ExportAreaPrimitiveRenderer : CommentPrimitiveRenderer, ICommentRectanglePrimitiveRenderer
	{
		private readonly Bookmark.ExportAreaPrimitiveRenderer _shade = new Bookmark.ExportAreaPrimitiveRenderer();

		public void Draw(IPrimitiveStyle style, Rectangle rectangle, Point arrowBegin, Point arrowEnd, byte alpha, bool highlighting, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer)
		{
			if (style == null)
				return;

			_shade.Draw(new ShadeStyle(style), rectangle, arrowBegin, arrowEnd, drawingArea, null);
		}

		private class ShadeStyle : Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.IPrimitiveStyle
		{
			private readonly IPrimitiveStyle _style;

			public ShadeStyle(IPrimitiveStyle style)
			{
				_style = style;
			}

			public Color FirstColor => _style.FirstColor;

			public Color SecondColor => _style.SecondColor;

			public int LineWidth => _style.LineWidth;
		}
	}
}
