namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive
{
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Represents ellipse comment primitive.
    /// </summary>
    public interface IEditableEllipseCommentPrimitive : IEditableCommentPrimitive
    {
        /// <summary>
        /// Gets or sets the ellips to draw.
        /// </summary>
        /// <value>
        /// The ellips to draw.
        /// </value>
        Ellipse EllipsToDraw { get; set; }
    }
}
