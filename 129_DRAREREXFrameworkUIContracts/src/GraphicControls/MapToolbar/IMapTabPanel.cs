/*
 * Contract for a panel that lays out map tabs as an ordered list. Tabs are added, removed or moved
 * to an index. ScrollTabs shifts the view by a delta and returns a bool. GetVisibleIndexes lists
 * the positions on screen, and CancelDrag aborts a tab drag.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar
{
    public interface IMapTabPanel : IWidget
    {
        IList<IMapTab> Tabs { get; }
        int AllTabsPreferredWidth { get; }
        Guid SelectedMapId { set; get; }
        int FirstTabOffset { get; }

        void Remove(IMapTab mapTab);
        void Add(IMapTab mapTab);
        void SetLayoutConstraints();
        event DataEventHandler<Guid> MapSelectionRequested;
        event DataEventHandler<Guid> MapDeletionRequested;
        event EventHandler TabsOrderChanged;
        event EventHandler ScrollCompleted;
        IEnumerable<int> GetVisibleIndexes();
        void TryToSelectMap(Guid mapId);
        bool ScrollTabs(int delta);
        void MoveTab(int newIndex, IMapTab mapTab);
        void CancelDrag();
    }
}
