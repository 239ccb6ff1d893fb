namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment
{
    /// <summary>
    /// Represents comment view style.
    /// </summary>
    public interface ICommentViewStyle
    {
        /// <summary>
        /// Gets the top title offset.
        /// </summary>
        /// <value>
        /// The top title offset.
        /// </value>
        int TopTitleOffset { get; }

        /// <summary>
        /// Gets the side button offset.
        /// </summary>
        /// <value>
        /// The side button offset.
        /// </value>
        int SideButtonOffset { get; }

        /// <summary>
        /// Gets the left offset.
        /// </summary>
        /// <value>
        /// The left offset.
        /// </value>
        int LeftOffset { get; }

        /// <summary>
        /// Gets the top text offset.
        /// </summary>
        /// <value>
        /// The top text offset.
        /// </value>
        int TopTextOffset { get; }

        /// <summary>
        /// Gets hidden height.
        /// </summary>
        int HiddenHeight { get; }

        /// <summary>
        /// Default comment width
        /// </summary>
        int DeafultWidth { get; }
    }
}
