using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Combined values are unions of bits: BothHorizontal = Left|Right = 3, BothVertical =
    /// Top|Bottom = 12, All = 15.
    /// </summary>
    [Flags]
    public enum LinkedAlignment
    {
        None = 0,
        Left = 1,
        Right = 2,
        BothHorizontal = 3,
        Top = 4,
        Bottom = 8,
        BothVertical = 12,
        All = 15,
        // Single: a channel linked to no other.
        Single = None,
        // Free: the fragment search's channel, set loose from its neighbours.
        Free = None
    }

    /// <summary>
    /// Status of the channel's border and top panel; selects the background and text colour.
    /// </summary>
    public enum StatusBorder
    {
        None,
        Alert,
        Freeze,
        Archive,
        Armed,
        NotArmed
    } 

    public enum VideoChannelStateType
    {
        Live,
        Rollback,
        Archive,
        LayoutEditing,
        // Other names callers use: Normal is the default live state, Playback is archive playback.
        Normal = Live,
        Playback = Archive,
        // The area zoom's names for the same two: a connected live channel, archive playback.
        CONNECTED = Live,
        PLAYBACK = Archive
    }
}
