/*
 * Holds four icon values as plain strings with no logic or checks; any icon left unset stays null.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using System;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    [Serializable]
    public class VideoChannelStyle : IVideoChannelStyle
    {
        public string ForwardArchivePlayIcon { get; set; }

        public string BackwardArchivePlayIcon { get; set; }

        public string PauseArchivePlayIcon { get; set; }

        public string VideoFreezeIcon { get; set; }
    }
}
