/*
 * Contract for a map tab selector widget. Tabs are filled all at once with BuildTabs or changed
 * one map at a time with AddTab, UpdateTab and RemoveTab, keyed by the map Guid. User actions come
 * out as request events that carry the map Guid; rename also carries the new name.
 * TabsCountChanged and TabsOrderChanged report changes to the tab layout.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar
{
    public interface IMapSelectorView : IWidget
    {
        IEnumerable<IMapTab> Tabs { get; }
        Guid SelectedMapId { set; get; }

        void SetLayoutConstraints(System.Drawing.Size maximumSize);

        event DataEventHandler<Guid> MapSelectionRequested;
        event EventHandler MapCreationRequested;
        event DataEventHandler<Guid> MapDeletionRequested;
        event KeyValueDataEventHandler<Guid, string> MapRenameRequested;

        event EventHandler TabsCountChanged;
        event EventHandler TabsOrderChanged;

        bool IsEditMode { set; get; }

        void AddTab(IMap map);
        void UpdateTab(IMap map);
        void RemoveTab(Guid mapId);
        void BuildTabs(IEnumerable<IMap> mapCollection);
        void SetEditingStatusForTab(Guid mapId, EditingStatus editingStatus);

        void SetPermissionForCreatingMap(bool canCreateMap);
    }
}
