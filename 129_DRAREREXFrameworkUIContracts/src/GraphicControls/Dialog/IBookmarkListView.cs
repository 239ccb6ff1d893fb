/*
 * Bookmark list widget: Bind attaches a bookmark data source. The view raises events to show a
 * bookmark's archive, export a bookmark, close, or switch the object tree panel's visibility.
 */
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog
{
    public interface IBookmarkListView : IWidget
    {
        event DataEventHandler<Bookmark> ShowArchive;
        event DataEventHandler<Bookmark> Export;
        event EventHandler Close;
        event EventHandler SwitchObjectTreePanelVisibility;
        void Bind( IBookmarkListDataSource dataSource );
    }
}
