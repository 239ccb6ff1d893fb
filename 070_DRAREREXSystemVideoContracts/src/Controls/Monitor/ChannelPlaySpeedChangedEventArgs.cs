/*
 * Event data naming a channel by its id and the play speed it changed to; both fields are readonly
 * and set once by the constructor.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor
{
    public class ChannelPlaySpeedChangedEventArgs : EventArgs
    {
        public readonly int ChannelId;
        public readonly PlaySpeed NewPlaySpeed;

        public ChannelPlaySpeedChangedEventArgs(int channelId, PlaySpeed playSpeed)
        {
            ChannelId = channelId;
            NewPlaySpeed = playSpeed;
        }
    }
}
