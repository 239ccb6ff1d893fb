namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive
{
    using System.Drawing;
    using GraphicControls.Button;
    using GraphicControls.VideoChannel.Comment;
    using GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive;
    using GraphicControls.VideoFrame;
    using Framework.UI.Contracts.GraphicControls.Widget;

    /// <summary>
    /// Such control allows to edit comments.
    /// </summary>
    public interface ICommentPrimitiveEditor : IWidget
    {
        /// <summary>
        /// Gets the drawing area for stub.
        /// </summary>
        IVideoFrameDrawingArea DrawingArea { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is area active.
        /// </summary>
        /// <value>
        /// true if this instance is area active; otherwise, false.
        /// </value>
        bool IsAreaActive { get; set; }

        /// <summary>
        /// Gets the undefined point.
        /// </summary>
        /// <value>
        /// The undefined point.
        /// </value>
        Point UndefinedPoint { get; }

        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <value>
        /// The style.
        /// </value>
        IPrimitiveStyle Style { get; }

        /// <summary>
        /// Adds the specified comment.
        /// </summary>
        /// <param name="comment">The comment view.</param>
        void Add(ICommentView comment);

        /// <summary>
        /// Removes the specified comment.
        /// </summary>
        /// <param name="comment">The comment view.</param>
        void Remove(ICommentView comment);

        /// <summary>
        /// Sets a comment dialog.
        /// </summary>
        /// <param name="dialog">The comment dialog.</param>
        void SetDialog(ICommentDialog dialog);

        /// <summary>
        /// Sets a comment primitive.
        /// </summary>
        /// <param name="primitive">The comment primitive.</param>
        void SetCommentPrimitive(IEditableCommentPrimitive primitive);

        /// <summary>
        /// Updates the locations.
        /// </summary>
        void UpdateLocations();

        /// <summary>
        /// Checks if the specified point belong to editable primitive.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns><see langword="true"/> if the specified point belong to editable primitive, otherwise <see langword="false"/>.</returns>
        bool IsPointBelongToEditablePrimitive(Point point);
    }
}
