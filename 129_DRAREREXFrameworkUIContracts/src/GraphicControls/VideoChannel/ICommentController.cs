namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    using System;
    using System.Collections.Generic;
    using DRAREREX.Framework.Utility;
    using GraphicControls.VideoChannel.Comment;
    using GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive;

    /// <summary>
    /// Such object controls the selection, creation and change comment area.
    /// </summary>
    public interface ICommentController : IDisposable
    {
        /// <summary>
        /// Occurs when a new comment is added by a user.
        /// </summary>
        event DataEventHandler<IComment> CommentAdded;

        /// <summary>
        /// Occurs when go to the comment time is requested.
        /// </summary>
        event DataEventHandler<DateTime> GoToCommentTimeRequested;

        /// <summary>
        /// Occurs when a comment must be added to all archives.
        /// </summary>
        event DataEventHandler<IEnumerable<IComment>> AddCommentToAllArchivesRequested;

        /// <summary>
        /// Occurs when a interval must be removed.
        /// </summary>
        event DataEventHandler<(TimeRange, IVideoChannel)> RemoveIntervalRequested;

        /// <summary>
        /// Gets a value indicating comment is editing.
        /// </summary>
        /// <value>
        ///   <c>true</c> if comment is editing; otherwise, <c>false</c>.
        /// </value>
        bool IsCommentEditing(bool countNewComments = false);

        /// <summary>
        /// Gets the comment.
        /// </summary>
        /// <returns>Comment object.</returns>
        IComment GetComment();

        /// <summary>
        /// Shows the comment dialog.
        /// </summary>
        /// <param name="escalate">if set to <c>true</c> [escalate].</param>
        void ShowCommentDialog(bool escalate);
    }
}
