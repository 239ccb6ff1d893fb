using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI
{
    /// <summary>
    /// Represents UI track title.
    /// </summary>
    public interface ITrackTitle : IWidget
    {
        /// <summary>
        /// Gets or sets a value indicating whether track is selected.
        /// </summary>
        bool IsSelected { get; set; }
    }
}
