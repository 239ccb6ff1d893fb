using System;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Archive
{
    /// <summary>
    /// How the media engine plays archive video: forward or backward, optionally key frames only.
    /// Forward, Normal and Reverse are the names other callers use.
    /// </summary>
    [Flags]
    public enum EPlayModeFlags
    {
        PLAY_TYPE_FORWARD = 0,
        PLAY_TYPE_REVERSE = 1,
        PLAY_TYPE_KEY_FRAMES = 2,
        Forward = PLAY_TYPE_FORWARD,
        Normal = PLAY_TYPE_FORWARD,
        Reverse = PLAY_TYPE_REVERSE,
    }
}
