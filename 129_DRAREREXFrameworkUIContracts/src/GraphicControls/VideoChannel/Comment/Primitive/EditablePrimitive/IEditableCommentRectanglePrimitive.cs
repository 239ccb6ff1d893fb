namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive
{
    using System.Drawing;

    /// <summary>
    /// Represents rectangle comment primitive.
    /// </summary>
    public interface IEditableCommentRectanglePrimitive : IEditableCommentPrimitive
    {
        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        /// <value>
        /// The style.
        /// </value>
        IPrimitiveStyle Style { get; set; }

        /// <summary>
        /// Gets the rectangle.
        /// </summary>
        RectangleF Rectangle { get; }

        /// <summary>
        /// Gets or sets the rectangle to draw.
        /// </summary>
        /// <value>
        /// The rectangle to draw.
        /// </value>
        Rectangle RectangleToDraw { get; set; }
    }
}
