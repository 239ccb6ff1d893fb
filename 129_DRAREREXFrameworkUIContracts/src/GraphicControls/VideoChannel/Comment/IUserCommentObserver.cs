namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment
{
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.Utility;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Such object resend new user comment.
    /// </summary>
    public interface IUserCommentObserver : IDisposable
    {
        /// <summary>
        /// Occurs when new comment is arrived.
        /// </summary>
        event KeyValueDataEventHandler<string, IEnumerable<UserComment>> UserCommentAdded;

        /// <summary>
        /// Adds the user comments.
        /// </summary>
        /// <param name="camera">The camera.</param>
        /// <param name="archiveName">Name of the archive.</param>
        /// <param name="comments">The comments.</param>
        void AddUserComments(ICameraAdapter camera, string archiveName, IEnumerable<IComment> comments);
    }
}
