/*
 * Serializable holder for the horizontal and vertical margins of a bookmark view style.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark
{
    [Serializable]
    public class BookmarkViewStyle : IBookmarkViewStyle
    {
        public int HorizontalMargin { get; set; }
        public int VerticalMargin { get; set; }
    }
}
