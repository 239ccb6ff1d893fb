/*
 * A strategy for a video frame that is started and stopped.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    public interface IVideoFrameStrategy
    {
        void Start();
        void Stop();
    }
}
