/*
 * Draws a point bookmark as an optional dashed arrow plus a dashed two-colour X cross centred on
 * the point, using the colours the base class takes from the style.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Bookmark
{
    public class BookmarkPointPrimitiveRenderer : BookmarkPrimitiveRenderer, IBookmarkPointPrimitiveRenderer
    {
        /// <summary>
        /// Half-length of each cross arm in pixels: a point at (100, 50) gets diagonals from (95,
        /// 45) to (105, 55) and from (95, 55) to (105, 45).
        /// </summary>
        private const int CROSS_OFFSET = 5;

        public void Draw(IPrimitiveStyle style, Point point, Point arrowBegin, Point arrowEnd)
        {
            // With no style nothing is drawn, not even the arrow.
            if (style == null)
                return;

            SetColors(style);

            var lineWidth = style.LineWidth;

            // The arrow is drawn first so the cross lies over it.
            DrawArrow(style, arrowBegin, arrowEnd);

            // Point.IsEmpty is true only at (0, 0), so a point at the origin gets no cross.
            if (!point.IsEmpty)
            {
                OpenGLHelper.DrawDashedLine(61680, new Point(point.X - CROSS_OFFSET, point.Y - CROSS_OFFSET),
                                                       new Point(point.X + CROSS_OFFSET, point.Y + CROSS_OFFSET), FirstColor, SecondColor, lineWidth);

                OpenGLHelper.DrawDashedLine(61680, new Point(point.X - CROSS_OFFSET, point.Y + CROSS_OFFSET),
                                                       new Point(point.X + CROSS_OFFSET, point.Y - CROSS_OFFSET), FirstColor, SecondColor, lineWidth);
            }
        }
    }
}
