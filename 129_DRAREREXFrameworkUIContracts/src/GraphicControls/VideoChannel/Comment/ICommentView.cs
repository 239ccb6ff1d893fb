namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment
{
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;
    using DRAREREX.Framework.Utility;
    using System;
    using System.Drawing;

    /// <summary>
    /// Represents view of comments.
    /// </summary>
    public interface ICommentView : IGraphicControl
    {
        /// <summary>
        /// Occurs when close is requested.
        /// </summary>
        event EventHandler CloseRequested;

        /// <summary>
        /// Occurs when hide is requested.
        /// </summary>
        event DataEventHandler<bool> HideRequested;

        /// <summary>
        /// Gets static primitive.
        /// </summary>
        /// <value>
        /// The primitive.
        /// </value>
        ICommentPrimitive Primitive { get; }

        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <value>
        /// The style.
        /// </value>
        ICommentViewStyle Style { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is collapsed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is collapsed; otherwise, <c>false</c>.
        /// </value>
        bool IsCollapsed { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is context menu visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is context menu visible; otherwise, <c>false</c>.
        /// </value>
        bool AllowHide { get; set; }

        /// <summary>
        /// Sets the alpha.
        /// </summary>
        /// <param name="viewAlpha">The alpha.</param>
        /// <param name="primitiveAlpha">The primitive alpha.</param>
        /// <param name="primitiveHighlighting">if set to <see langword="true"/> [primitive required highlighting].</param>
        void SetAlpha(byte viewAlpha, byte primitiveAlpha, bool primitiveHighlighting);

        /// <summary>
        /// Collapses this instance.
        /// </summary>
        void Collapse();

        /// <summary>
        /// Expands this instance.
        /// </summary>
        void Expand();

        /// <summary>
        /// Gets minimal width for event title.
        /// </summary>
        /// <returns></returns>
        int GetMinWidthForTitle();

        /// <summary>
        /// Gets comment text preffered size.
        /// </summary>
        /// <param name="text">Comment text.</param>
        /// <returns>Preffered size.</returns>
        Size GetCommentTextPreferredSize(string text);
    }
}
