namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer
{
    /// <summary>
    /// Frame renderer that is handed its IVideoStitching through a setter.
    /// </summary>
    public interface IStitchedVideoAreaZoomRenderer : IVideoFrameRenderer
    {
        void SetVideoStitching(IVideoStitching videoStitching);
    }
}
