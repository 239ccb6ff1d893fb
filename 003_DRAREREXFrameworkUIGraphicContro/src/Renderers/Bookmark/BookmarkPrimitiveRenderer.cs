/*
 * Base for bookmark primitive renderers: it keeps the two dash colours copied from a style and
 * draws the optional two-colour dashed arrow line between two points.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Bookmark
{
    public class BookmarkPrimitiveRenderer : IBookmarkPrimitiveRenderer
    {
        /// <summary>
        /// Written by SetColors and read by derived classes while drawing, so each Draw must call
        /// SetColors before using them or the previous style's colours remain.
        /// </summary>
        protected Color FirstColor;
        protected Color SecondColor;
        public bool IsArrowVisible { get; set; } = true;

        public void DrawArrow(IPrimitiveStyle style, Point begin, Point end)
        {
            // An arrow whose end is (0, 0) counts as absent, as does any arrow while
            // IsArrowVisible is false.
            if (style == null || end == Point.Empty || !IsArrowVisible)
                return;

            SetColors(style);

            OpenGLHelper.DrawDashedLine(61680, begin, end, FirstColor, SecondColor, style.LineWidth);
        }

        protected void SetColors(IPrimitiveStyle style)
        {
            FirstColor = style.FirstColor;
            SecondColor = style.SecondColor;
        }
    }
}
