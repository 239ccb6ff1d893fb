namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate
{
    using System.Drawing;

    /// <summary>
    /// Component that is prividing the background for subsrate view strategy components.
    /// </summary>
    public interface ISubstrateBackground : IGraphicControl
    {
        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <value>
        /// The color of the border.
        /// </value>
        Color BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the width of the border.
        /// </summary>
        /// <value>
        /// The width of the border.
        /// </value>
        int BorderWidth { get; set; }
    }
}
