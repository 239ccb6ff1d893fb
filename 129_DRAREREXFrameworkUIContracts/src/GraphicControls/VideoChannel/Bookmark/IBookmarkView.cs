/*
 * Contract for a bookmark shown over the video, raising collapse, list, export, edit and remove
 * requests as events. It carries the bookmark, a replaceable drawn primitive and a margin style.
 * Update refreshes the shown text and categories, and UpdateControlsState refreshes its controls.
 */
using System;

using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark
{
    public interface IBookmarkView : IGraphicControl
    {
        event EventHandler CollapsedChanged;
        event EventHandler OpenListRequest;
        event EventHandler ExportRequest;
        event EventHandler EditRequest;
        event EventHandler RemoveRequest;


        Norvivio.Bl.Bookmarks.Bookmark Bookmark { get; }
        IBookmarkPrimitive Primitive { get; set; }
        IBookmarkViewStyle Style { get; }
        bool IsCollapsed { get; }

        void Update(string message, string[] categories);
        void UpdateControlsState();
    }

    public interface IBookmarkViewStyle
    {
        int HorizontalMargin { get; }
        int VerticalMargin { get; }
    }
}
