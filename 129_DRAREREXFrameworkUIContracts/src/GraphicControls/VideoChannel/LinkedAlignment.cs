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
        Free = None,
        // Alone: the archive substrate's name (133 ArchiveSubstrate) for a channel linked to no other.
        Alone = None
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
        NotArmed,
        // The video channel state's names for the same borders (133 VideoChannelState).
        Alarm = Alert,
        Connection = Freeze,
        Rollback = Archive,
        Empty = None,
        // The border colours' names (003 StatusBorderHelper): green armed, orange frozen, grey not armed,
        // cyan archive.
        Active = Armed,
        Warning = Freeze,
        Inactive = NotArmed,
        Tracking = Archive,
        // The channel view's names for the armed and disarmed text colours (133 VideoChannelElementsView).
        ArmORU = Armed,
        DisArmORU = NotArmed,
        // The elements presenter's names (133 VideoChannelElementsPresenter) for its top panel backgrounds.
        Play = Archive,
        Arm = Armed,
        Disarm = NotArmed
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
        PLAYBACK = Archive,
        // The layout selector's counters: channels showing live video, channels in archive mode.
        InProgress = Live,
        ArchiveMode = Archive,
        // The video channel's own names (133 VideoChannel and its states): the alert rollback, the
        // editing state, and the live stream as the audio, time picker and state controller see it.
        PerimeterSelected = Rollback,
        PerimeterEditing = LayoutEditing,
        Disabled = LayoutEditing,
        Started = Live,
        Stopped = Live,
        PlayingFullSpeed = Live,
        // The state controller's name (133 StateController) for the editing state: it asks for the live stream
        Recording = LayoutEditing,
        // The export executor's names for channels playing archive (119 ExportExecutor)
        WithActiveArchive = Archive,
        WithPassiveArchive = Archive,
        // older contract's names, for their callers (133 ArchiveQueryPresenter): the archive search steps
        FindSourcesRequested = 5,
        ResultDisplayVisible = 6,
        PlayerClosed = 7,
        SearchRequested = 8,
        // The monitor's names (119 LayoutMonitorController, MonitorController) for the live view
        Monitoring = Live,
        Connected = Live,
        None = Live,
        // older contract's names, for their callers (119 MonitorController, AlertController)
        NotConnected = 9,
        Disconnected = NotConnected,
        ArchiveDisconnected = 10,
        Empty = 11,
        // The monitor's names (119 MonitorController) for the channels that take an archive record status, as 133
        // VideoChannel keeps it: one playing the archive, and one under alert review (whose review its Stop cancels)
        Fatal = Archive,
        Enabled = Rollback,
        Search = 14,
        TemporarySearch = 15,
        // older contract's names, for their callers (133 CommentController): a channel playing the selected
        // archives, and one under telemetry control (the current client never enters it)
        SelectedArchives = Archive,
        Telemetry = 27,
        // the monitor's names (119 MonitorController) for a channel under alert review: the rollback state
        Alert = Rollback,
        Alarm = Rollback,
        VideoLastFrame = 19,
        MoiLastFrame = 20,
        // The monitor's names (119 MonitorController) for a channel playing the archive: the channels a bookmark
        // and an archive interval deletion are offered for
        ActiveMotionWithoutSound = Archive,
        ActiveNoMotionWithoutSound = Archive,
        // The management API's names (046 ManagementApi): back to the live view on leaving the archive,
        // and the archive its channels enter before the archive position is set
        Online = Live,
        Splash = Archive,
        // The layout selector's name (123 LayoutSelectorController) for the live view it switches back to,
        // and, older contract's name, for its caller: a channel whose video access is restricted
        Hidden = Live,
        Restriction = 24,
        // The name the archive switch (119 ControllerManager.SwitchArchiveFor) gives the archive it then sets the position of
        Loading = Archive,
        // The archive's names (119 HorizontalTimelineController, SubstrateToolBarsController, EventBoardController):
        // a channel in the archive, which it enters paused
        Paused = Archive,
        Play = Archive,
        PostPlay = Archive,
        // The video channel's names (133 VideoChannelElementsPresenter, LiveOnlySubstrate, BaseSubstrateWithBottomToolbar)
        // for the live view, and, older contract's names, for their callers: a channel still connecting, a channel
        // exporting
        RealTime = Live,
        ACTIVE = Live,
        HasVideo = Live,
        ConnectionInProgress = 25,
        Export = 26,
        // The substrate toolbars' name (119 SubstrateToolBarsController) for the live view
        Playing = Live
    }
}
