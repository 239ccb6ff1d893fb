/*
 * Holds one deferred video data update. Set records the container id and source size and raises
 * Wait. Release only clears Wait, so the last values stay readable.
 */
namespace DRAREREX.System.Video.OpenGL.Model
{
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

    public class DelayedVideoDataUpdate
    {
        public bool Wait { get; private set; }
        public uint VideoFrameContainerId { get; private set; }
        public VideoSize ActualVideoSourceSize { get; private set; }

        public void SetDelayedVideoDataUpdate(uint videFrameContainerId, VideoSize actualVideoSourceSize)
        {
            Wait = true;
            VideoFrameContainerId = videFrameContainerId;
            ActualVideoSourceSize = actualVideoSourceSize;
        }

        public void ReleaseDelayedVideoDataUpdate()
        {
            Wait = false;
        }
    }
}
