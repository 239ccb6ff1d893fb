namespace DRAREREX.System.Map
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using BusinessLayer.Contracts.Map;
    using Contracts;
    using Framework.BaseUtils;
    using Framework.UI.Contracts.GraphicControls.MapToolbar;
    using Framework.Utility;

    /// <summary>
    /// Keeps the map toolbar's tabs in step with the map collection: a tab per map, the current map's tab selected,
    /// the edit mode and each map's editing state shown. A picked tab opens its map through the map view controller,
    /// a renamed or reordered tab renames or reorders the maps, a tab's delete removes its map, and a request for a
    /// new map goes on to whoever creates maps.
    /// </summary>
    public class MapSelectorController : IMapSelectorController
    {
        private readonly IMapManager _mapManager;
        private readonly IMapSelectorView _view;
        private bool _isDisposed;

        public MapSelectorController(IMapManager mapManager, IMapSelectorView view)
        {
            _mapManager = Guard.ArgumentNotNull(mapManager, nameof(mapManager));
            _view = Guard.ArgumentNotNull(view, nameof(view));

            _view.MapSelectionRequested += view_MapSelectionRequested;
            _view.MapCreationRequested += view_MapCreationRequested;
            _view.MapDeletionRequested += view_MapDeletionRequested;
            _view.MapRenameRequested += view_MapRenameRequested;
            _view.TabsOrderChanged += view_TabsOrderChanged;

            _mapManager.MapCollection.MapAdded += mapCollection_MapAdded;
            _mapManager.MapCollection.MapRemoved += mapCollection_MapRemoved;
            _mapManager.MapCollection.CollectionRefreshed += mapCollection_CollectionRefreshed;
            _mapManager.MapCollection.MapEditingStatusChanged += mapCollection_MapEditingStatusChanged;
            _mapManager.MapCollection.MapRenamed += mapCollection_MapRenamed;
            _mapManager.CurrentMapChanged += mapManager_CurrentMapChanged;
            _mapManager.EditModeChanged += mapManager_EditModeChanged;

            buildTabs(_mapManager.MapCollection.Maps);
            updateEditMode();
        }

        public IMapViewController MapController { get; set; }

        public event EventHandler MapCreationRequested;

        /// <summary>
        /// Removes the map from the collection; an unknown id changes nothing.
        /// </summary>
        public void ProcessMapDeletionRequest(Guid mapId)
        {
            var map = _mapManager.GetMapById(mapId);
            if (map != null)
                _mapManager.MapCollection.Remove(map);
        }

        private void buildTabs(IEnumerable<IMap> maps)
        {
            _view.BuildTabs(maps);
            selectCurrentMapTab();
        }

        private void selectCurrentMapTab()
        {
            _view.SelectedMapId = _mapManager.CurrentMap?.Id ?? Guid.Empty;
        }

        private void updateEditMode()
        {
            _view.IsEditMode = _mapManager.IsEditMode;
            _view.SetPermissionForCreatingMap(_mapManager.IsMapChangingPermitted);
        }

        #region View event handlers

        private void view_MapSelectionRequested(object sender, DataEventArgs<Guid> e) => MapController?.SelectMap(e.Data);

        private void view_MapCreationRequested(object sender, EventArgs e) => MapCreationRequested?.Invoke(this, EventArgs.Empty);

        private void view_MapDeletionRequested(object sender, DataEventArgs<Guid> e) => ProcessMapDeletionRequest(e.Data);

        private void view_MapRenameRequested(object sender, KeyValueDataEventArgs<Guid, string> e) => _mapManager.MapCollection.Rename(e.Key, e.Value);

        private void view_TabsOrderChanged(object sender, EventArgs e) => _mapManager.MapCollection.SetOrder(_view.Tabs.Select(tab => tab.MapId).ToArray());

        #endregion

        #region Map collection and map manager event handlers

        private void mapCollection_MapAdded(object sender, DataEventArgs<IMap> e) => _view.AddTab(e.Data);

        private void mapCollection_MapRemoved(object sender, KeyValueDataEventArgs<IMap, IEnumerable<IMap>> e) => _view.RemoveTab(e.Key.Id);

        private void mapCollection_CollectionRefreshed(object sender, DataEventArgs<IEnumerable<IMap>> e) => buildTabs(_mapManager.MapCollection.Maps);

        private void mapCollection_MapEditingStatusChanged(object sender, DataEventArgs<IMap> e) => _view.SetEditingStatusForTab(e.Data.Id, e.Data.EditingStatus);

        private void mapCollection_MapRenamed(object sender, DataEventArgs<IMap> e) => _view.UpdateTab(e.Data);

        private void mapManager_CurrentMapChanged(object sender, DataEventArgs<SetMapOptions> e) => selectCurrentMapTab();

        private void mapManager_EditModeChanged(object sender, EventArgs e) => updateEditMode();

        #endregion

        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;

            _view.MapSelectionRequested -= view_MapSelectionRequested;
            _view.MapCreationRequested -= view_MapCreationRequested;
            _view.MapDeletionRequested -= view_MapDeletionRequested;
            _view.MapRenameRequested -= view_MapRenameRequested;
            _view.TabsOrderChanged -= view_TabsOrderChanged;

            _mapManager.MapCollection.MapAdded -= mapCollection_MapAdded;
            _mapManager.MapCollection.MapRemoved -= mapCollection_MapRemoved;
            _mapManager.MapCollection.CollectionRefreshed -= mapCollection_CollectionRefreshed;
            _mapManager.MapCollection.MapEditingStatusChanged -= mapCollection_MapEditingStatusChanged;
            _mapManager.MapCollection.MapRenamed -= mapCollection_MapRenamed;
            _mapManager.CurrentMapChanged -= mapManager_CurrentMapChanged;
            _mapManager.EditModeChanged -= mapManager_EditModeChanged;
        }
    }
}
