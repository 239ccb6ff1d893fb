/*
 * Holds the current bookmark sequence and raises BookmarksChanged on every assignment, including
 * Clear. Null is turned into an empty sequence, so readers never get null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Model
{
    internal class VideoDataBookmarks : IVideoDataBookmarks
    {
        private IEnumerable<Bookmark> _bookmarks;
        public VideoDataBookmarks()
        {
            _bookmarks = Enumerable.Empty<Bookmark>();
        }

        /// <summary>
        /// Goes through the setter, so listeners are notified of the clear.
        /// </summary>
        public void Clear() => Bookmarks = null;
        public IEnumerable<Bookmark> Bookmarks
        {
            get => _bookmarks;
            set
            {
                // The event fires even when the same sequence is assigned again; there is no
                // equality check.
                _bookmarks = value ?? Enumerable.Empty<Bookmark>();
                onBookmarksChanged();
            }
        }

        public event EventHandler BookmarksChanged;

        private void onBookmarksChanged() => CallHelper.Call(this, BookmarksChanged);
    }
}
