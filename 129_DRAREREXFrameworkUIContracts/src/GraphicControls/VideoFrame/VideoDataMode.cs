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
    }
}
