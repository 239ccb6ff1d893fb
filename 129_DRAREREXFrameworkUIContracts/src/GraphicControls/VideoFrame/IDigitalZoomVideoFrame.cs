namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    /// <summary>
    /// Bordered video frame with digital zoom, through the zoom presenter and strategy of IVideoFrame.
    /// </summary>
    public interface IDigitalZoomVideoFrame : IBorderedVideoFrame
    {
    }
}
