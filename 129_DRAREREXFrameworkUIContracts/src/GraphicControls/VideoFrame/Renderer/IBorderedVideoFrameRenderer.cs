/*
 * Adds a DrawNc overload for IBorderedVideoFrame to the frame renderer.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer
{
    public interface IBorderedVideoFrameRenderer : IVideoFrameRenderer
    {
        void DrawNc(IBorderedVideoFrame videoFrame);
    }
}
