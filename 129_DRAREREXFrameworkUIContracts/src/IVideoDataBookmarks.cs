/*
 * Settable bookmark collection for video data that can be cleared and raises BookmarksChanged.
 */
using System;
using System.Collections.Generic;
using Norvivio.Bl.Bookmarks;

namespace DRAREREX.Framework.UI.Contracts
{
    public interface IVideoDataBookmarks
    {
        void Clear();

        IEnumerable<Bookmark> Bookmarks { get; set; }
        event EventHandler BookmarksChanged;
    }
}
