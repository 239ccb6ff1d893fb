namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback
{
    using System.Drawing;
    using UI.Utility.Theme;

    /// <summary>
    /// Represents rollback time line style.
    /// </summary>
    public interface IRollbackTimeScaleStyle
    {
        /// <summary>
        /// Gets the alert image.
        /// </summary>
        /// <returns>The alert image.</returns>
        Bitmap AlertImage { get; }

        /// <summary>
        /// Gets the time point font.
        /// </summary>
        /// <value>
        /// The time point font.
        /// </value>
        ThemeFont TimePointFont { get; }
    }
}
