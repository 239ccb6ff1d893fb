using System;
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents bookmark controller.
    /// </summary>
    public interface IBookmarkController : IDisposable
    {
        /// <summary>
        /// Occurs when time corresponding to the bookmark is changed.
        /// </summary>
        event DataEventHandler<DateTime> GoToBookmarkTimeRequested;

        /// <summary>
        /// Occurs when bookmark export is requested.
        /// </summary>
        event DataEventHandler<Norvivio.Bl.Bookmarks.Bookmark> ExportRequested;

        /// <summary>
        /// Occurs when open bookmark list is requested.
        /// </summary>
        event EventHandler OpenListRequested;

        /// <summary>
        /// Shows bookmark dialog.
        /// </summary>
        /// <param name="range">Video range to be covered by the bookmark.</param>
        void ShowBookmarkDialog(TimeRange range, string[] cameras);

        /// <summary>
        /// Shows bookmark dialog.
        /// </summary>
        void ShowBookmarkDialog();
    }
}
