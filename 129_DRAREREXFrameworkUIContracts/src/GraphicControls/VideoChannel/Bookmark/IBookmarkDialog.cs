/*
 * Primary dialog contract that exposes two bookmarks, OriginBookmark and Bookmark; the edit dialog
 * contract builds on it, so callers of either can read both.
 */
using Norvivio.Bl.Bookmarks;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark
{
    public interface IBookmarkDialog : IPrimaryDialog
    {
        Norvivio.Bl.Bookmarks.Bookmark OriginBookmark { get; }
        Norvivio.Bl.Bookmarks.Bookmark Bookmark { get; }
    }
}
