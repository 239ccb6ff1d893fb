/*
 * Reports bookmark additions, updates and removals through events and takes the matching change
 * requests. A removal event carries only a string, while additions and updates carry the whole
 * bookmark.
 */
using System;
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Bookmarks
{
    public interface IBookmarkObserver : IDisposable
    {
        event DataEventHandler<Bookmark> BookmarkAdded;
        event DataEventHandler<Bookmark> BookmarkUpdated;
        event DataEventHandler<string> BookmarkRemoved;

        bool IsBusy { get; }

        /// <summary>
        /// Raised when a requested change fails, with the bookmark and the kind of change that was
        /// tried.
        /// </summary>
        event DataEventHandler<(Bookmark Bookmark, ChangeAction Action)> CrudError;
        
        void AddBookmark(Bookmark bookmark);
        void UpdateBookmark(Bookmark bookmark);
        void RemoveBookmark(Bookmark bookmark);
        void SetExportedTime(Bookmark bookmark, DateTime exportedTimeUtc);
    }
}
