/*
 * Contract for a tabbed archive query view: the presenter fills tabs from a query list with one
 * marked selected and switches tabs by name, and the view reports picks and hide-menu requests
 * through events.
 */
using System;
using System.Collections.Generic;

using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.ArchiveQueries
{
    public interface IArchiveQueryView : IGraphicControl
    {
        event DataEventHandler<string> QuerySelected;
        event EventHandler RequestHideMenu;

        void UpdateQueryTabs(IEnumerable<IQuery> queries, IQuery selectedQuery);
        void ChangeSelectedTab(string name);
    }
}
