namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    /// <summary>
    /// Single and multi archive are separate modes.
    /// </summary>
    public enum VideoDataMode
    {
        NotConnected,
        Live,
        MultiArchive,
        SingleArchive,

        // Names 083's video data, its collection and archive adapter use for these modes.
        Disconnected = NotConnected,
        Empty = NotConnected,
        // the state DisconnectViewport leaves a viewport in, which 083's ArchiveModel connects to the archive next
        Online = NotConnected,
        ArchiveExternal = MultiArchive,
        Archive = SingleArchive,
        // The video model's names (083 VideoMonitorModel)
        CameraViewport = Live,
        MultiArchiveViewport = MultiArchive,
        SingleArchiveViewport = SingleArchive,
        // older contract's names, for their callers (083 VideoData, VideoDataCollection)
        ArchiveFrame = 4,
        Export = 5,
        // older contract's name, for its callers (083 VideoMonitorModel: a viewport that takes no audio)
        Misc = 6,
    }
}
