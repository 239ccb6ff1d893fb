/*
 * Template for bookmark renderers that also mask the figure's area: Draw checks the style, stores
 * its colours, then runs the derived mask step, the derived dashed border step and finally the
 * base arrow, in that order, so the border and arrow lie over the mask.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Bookmark
{
	public abstract class MaskedBookmarkPrimitiveRenderer<T> : BookmarkPrimitiveRenderer
	{
		/// <summary>
		/// Gets the drawing area and privacy mask renderer unchanged from Draw.
		/// </summary>
		protected abstract void MaskRenderer(T figure, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer);
		protected abstract void DrawFigureDashedBorder(T figure, IPrimitiveStyle style);

		/// <summary>
		/// With a null style none of the three steps run.
		/// </summary>
		public void Draw(IPrimitiveStyle style, T figure, Point arrowBegin, Point arrowEnd, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer)
		{
			if (style == null)
				return;

			SetColors(style);

			MaskRenderer(figure, drawingArea, privacyMaskRenderer);

			DrawFigureDashedBorder(figure, style);

			DrawArrow(style, arrowBegin, arrowEnd);
		}
	}
}
