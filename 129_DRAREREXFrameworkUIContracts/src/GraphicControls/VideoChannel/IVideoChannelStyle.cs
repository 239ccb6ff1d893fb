/*
 * Names of the icons for forward, backward and paused archive play and for frozen video.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    public interface IVideoChannelStyle
    {
        string ForwardArchivePlayIcon { get; }
        string BackwardArchivePlayIcon { get; }
        string PauseArchivePlayIcon { get; }
        string VideoFreezeIcon { get; }
    }
}
