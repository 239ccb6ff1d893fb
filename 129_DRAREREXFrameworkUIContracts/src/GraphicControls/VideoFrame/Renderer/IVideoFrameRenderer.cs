/*
 * Frame renderer contract. Draw and DrawNc take the frame, and an IVideoRenderer draws the video
 * itself. It also stores a frozen image, locates object rectangles and labels, and drops overlay
 * textures.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer
{
    public interface IVideoFrameRenderer : IGraphicControlRenderer
    {
        IVideoRenderer VideoRenderer { get; set; }
        void Draw(IVideoFrame videoFrame);
        void DrawNc(IVideoFrame videoFrame);
        Bitmap GetFrozenOrCurrentImage(IVideoFrame videoFrame);
        void SetFrozenImage(Bitmap rememberedFrame);
        Rectangle? GetObjectRect(IVideoFrame videoFrame, IDetectorTrackingObject trackingObject);
        Rectangle GetObjectLabel(IVideoFrame videoFrame, Rectangle objectRect);
        void DropOverlayTextures();
    }
}
