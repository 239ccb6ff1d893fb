namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl
{
    /// <summary>
    /// Represents playback status.
    /// </summary>
    public enum PlayStatus
    {
        /// <summary>
        /// Pause.
        /// </summary>
        Pause,
        /// <summary>
        /// Normal play.
        /// </summary>
        Play,
        /// <summary>
        /// Fast forward.
        /// </summary>
        Forward,
        /// <summary>
        /// Reverse play.
        /// </summary>
        Reverse,
    }
}
