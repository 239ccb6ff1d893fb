namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback
{
    using System.Drawing;

    /// <summary>
    /// Represents rollback time line style.
    /// </summary>
    public interface IRollbackTimelineStyle
    {
        /// <summary>
        /// Gets the without record image.
        /// </summary>
        Bitmap WithoutRecord { get; }

        /// <summary>
        /// Gets the detector triggering image.
        /// </summary>
        Bitmap DetectorTriggering { get; }

        /// <summary>
        /// Gets the archive image.
        /// </summary>
        Bitmap Archive { get; }

        /// <summary>
        /// Gets the alert image.
        /// </summary>
        Bitmap Alert { get; }

        /// <summary>
        /// Gets the signal lost image.
        /// </summary>
        Bitmap SignalLost { get; }

        /// <summary>
        /// Gets the color of the background color before current time.
        /// </summary>
        /// <value>
        /// The color of the background color before current time.
        /// </value>
        Color BackgroundColorBeforeCurrentTime { get; }

        /// <summary>
        /// Gets the color of the background color after current time.
        /// </summary>
        /// <value>
        /// The color of the background color after current time.
        /// </value>
        Color BackgroundColorAfterCurrentTime { get; }

        /// <summary>
        /// Gets the slider Y offset.
        /// </summary>
        /// <value>
        /// The slider Y offset.
        /// </value>
        int SliderYOffset { get; }
    }
}
