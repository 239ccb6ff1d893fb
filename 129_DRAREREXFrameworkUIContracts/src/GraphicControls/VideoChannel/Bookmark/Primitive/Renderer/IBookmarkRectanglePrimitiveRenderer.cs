/*
 * Renderer for a rectangle primitive; it also receives the frame drawing area and a privacy mask
 * renderer to draw through.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer
{
    public interface IBookmarkRectanglePrimitiveRenderer : IBookmarkPrimitiveRenderer
    {
        void Draw(IPrimitiveStyle style, Rectangle rectangle, Point arrowBegin, Point arrowEnd, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer);
    }
}
