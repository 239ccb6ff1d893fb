namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive
{
    using System.Drawing;

    /// <summary>
    /// Represents comment primitive style.
    /// </summary>
    public interface IPrimitiveStyle
    {
        /// <summary>
        /// Gets the first color.
        /// </summary>
        Color FirstColor { get; }

        /// <summary>
        /// Gets the second color.
        /// </summary>
        Color SecondColor { get; }

        /// <summary>
        /// Gets the width of the line.
        /// </summary>
        int LineWidth { get; }

        /// <summary>
        /// Gets the width of the highlighted line.
        /// </summary>
        int HighlightedLineWidth { get; }
    }
}
