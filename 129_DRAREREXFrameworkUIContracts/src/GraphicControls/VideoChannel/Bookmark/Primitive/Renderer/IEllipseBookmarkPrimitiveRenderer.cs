/*
 * Renderer for an ellipse primitive, taking the same arrow points, drawing area and privacy mask
 * renderer as the rectangle renderer.
 */
using System.Drawing;

using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer
{
    public interface IEllipseBookmarkPrimitiveRenderer : IBookmarkPrimitiveRenderer
    {
        void Draw(IPrimitiveStyle style, Ellipse ellipse, Point arrowBegin, Point arrowEnd, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer);
    }
}
