/*
 * Video frame renderer that adds nothing of its own and passes the video and watermark renderers
 * to its bordered base.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
    public class MonitorVideoFrameRenderer : BorderedVideoFrameRenderer
    {
        public MonitorVideoFrameRenderer(
            IVideoRenderer videoRenderer, 
            IWatermarkRenderer watermarkRenderer)
            : base(videoRenderer, watermarkRenderer) {}
    }
}
