/*
 * Draws an ellipse bookmark by joining the ellipse's PointsToDraw with a dashed two-colour
 * polyline, then adds the optional arrow.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Bookmark
{
	public class EllipseBookmarkPrimitiveRenderer : BookmarkPrimitiveRenderer, IEllipseBookmarkPrimitiveRenderer
	{
		public void Draw(IPrimitiveStyle style, Ellipse ellipse, Point arrowBegin, Point arrowEnd,
			IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer = null)
		{
			if (style == null)
				return;

			SetColors(style);

			// The polyline follows PointsToDraw in their order, so whether the outline closes
			// depends on those points.
			OpenGLHelper.DrawDashedPolyline(61680, ellipse.PointsToDraw, FirstColor, SecondColor, style.LineWidth);

			DrawArrow(style, arrowBegin, arrowEnd);
		}
	}
}
