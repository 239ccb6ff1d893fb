namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer
{
    using System.Drawing;

    /// <summary>
    /// Represents comment primitive renderer.
    /// </summary>
    public interface ICommentPrimitiveRenderer
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is arrow visible.
        /// </summary>
        /// <value>
        /// true if this instance is arrow visible; otherwise, false.
        /// </value>
        bool IsArrowVisible { get; set; }

        /// <summary>
        /// Draws the arrow.
        /// </summary>
        /// <param name="style">The style.</param>
        /// <param name="begin">The begin.</param>
        /// <param name="end">The end.</param>
        /// <param name="alpha">The alpha.</param>
        /// <param name="highlighting">if set to <c>true</c> [highlighting].</param>
        void DrawArrow(IPrimitiveStyle style, Point begin, Point end, byte alpha, bool highlighting);
    }
}
