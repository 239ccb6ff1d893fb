/*
 * Renderer for a point primitive, drawing the point together with its arrow from begin to end.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer
{
    public interface IBookmarkPointPrimitiveRenderer : IBookmarkPrimitiveRenderer
    {
        void Draw(IPrimitiveStyle style, Point point, Point arrowBegin, Point arrowEnd);
    }
}
