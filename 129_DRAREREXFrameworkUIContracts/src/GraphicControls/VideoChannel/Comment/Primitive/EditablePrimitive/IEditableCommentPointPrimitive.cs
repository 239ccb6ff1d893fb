namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive
{
    using System.Drawing;

    /// <summary>
    /// Represents editable point comment primitive.
    /// </summary>
    public interface IEditableCommentPointPrimitive : IEditableCommentPrimitive
    {
        /// <summary>
        /// Gets the point.
        /// </summary>
        PointF Point { get; }

        /// <summary>
        /// Gets or sets the point to draw.
        /// </summary>
        Point PointToDraw { get; set; }
    }
}
