namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail
{
    /// <summary>
    /// Style of thumbnail item.
    /// </summary>
    public interface IThumbnailStyle
    {
        /// <summary>
        /// Gets the height of the text label.
        /// </summary>
        /// <value>
        /// The height of the text label.
        /// </value>
        int TextLabelHeight { get; }
    }
}
