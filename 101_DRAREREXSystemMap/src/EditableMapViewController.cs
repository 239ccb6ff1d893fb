/*
 * Turns the map view on a video monitor into an editor: it creates, edits and removes maps, and
 * adds and removes camera, sensor, relay, device-node and map-transition markers. Requests come in
 * as events from context menus, the drag-and-drop manager, the channel list and dialogs, and each
 * handler changes the map model (SpecifiedMap, MapManager) before it changes the scene (Scene,
 * MapSceneBuilder). Changes to viewport, zoom and display toggles are written to the arrangement
 * stored for the current layout and map, and in edit mode also to a layout linked to that map. A
 * camera marker dropped while no map exists is held until the create-map dialog closes.
 * Subscriptions made in PostInitialize are removed in PreDispose, and the GMap.NET singleton is
 * shut down after disposal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Component.Map;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapObjectDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapSearchDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Map
{
    public class EditableMapViewController : ControllableMapViewController
    {
        /// <summary>
        /// Radius of the circle, in mosaic-local units that span -0.5..0.5 of the surface, on which
        /// new unpositioned markers are placed around the centre.
        /// </summary>
        private const double CIRCLE_RADIUS_FOR_POSITION_NEW_VIDEOCAMERA = 0.05;

        /// <summary>
        /// Semicolon-separated file patterns inserted into the localized open-file filter shared by
        /// the create and edit map dialogs.
        /// </summary>
        private const string LIST_OF_ALL_SUPPORTED_FORMATS = "*.png;*.jpg;*.jpeg;*.jpe;*.gif;*.bmp";

        private readonly ILayoutSelectorButtonPresenter _layoutSelectorButtonPresenter;

        /// <summary>
        /// Created in PostInitialize because it needs the Scene, and disposed in PreDispose; it
        /// raises the add, remove and create-map requests handled below.
        /// </summary>
        private IMarkerEntityDragDropManager _markerEntityDragDropManager;

        /// <summary>
        /// Camera marker dropped while no map exists; it waits here until createMapDialog_Closed
        /// adds it to the new map or drops it, or until requestToRemoveMarker clears it.
        /// </summary>
        private IVideoCameraMarker _videoCameraMarkerOnNullMap;

        private static readonly string MapImageFilter =
            StringResources.NewMapDialog_FileOpenFilterDisplayNameFormat(LIST_OF_ALL_SUPPORTED_FORMATS);

        public EditableMapViewController(IVideoMonitorView videoMonitorView, IVideoMonitorModelProxy videoMonitorModel,
            ISlideButtonContainer mapButton, IMapToolbarManager mapToolbarManager, IRenderingContext renderingContext,
            IMapSystemFactory mapSystemFactory, IUIControlsFactory controlsFactory, IMonitorController monitorController,
            IMapManager mapManager, ILayoutSelectorButtonPresenter layoutSelectorButtonPresenter,
            IDesktopLayoutController desktopLayoutController)
            : base(
                videoMonitorView, videoMonitorModel, mapButton, mapToolbarManager, renderingContext, mapSystemFactory,
                controlsFactory, monitorController, mapManager, desktopLayoutController)
        {
            // The presenter is kept for toggling the delete-map menu item in OnMapChanged and
            // PostMapViewModeSet.
            _layoutSelectorButtonPresenter = Guard.ArgumentNotNull(layoutSelectorButtonPresenter, "layoutSelectorButtonPresenter");
            SetMapViewModeAndArrangementFromSameLayout = false;
        }

        protected override void SubscribeToMapScene()
        {
            base.SubscribeToMapScene();
            // These scene events carry edits made on the scene; the handlers below copy them back
            // into the marker entities of SpecifiedMap.
            Scene.InactiveCameraClicked += scene_InactiveCameraClicked;
            Scene.VideoCameraFieldOfViewChanged += videoCamera_FieldOfViewChanged;
            Scene.CameraVideoFrameArrangementChanged += videoCamera_VideoFrameArrangementChanged;
            Scene.VideoCameraMarkerImmersionDataChanged += videoCameraMarker_ImmersionDataChanged;
            Scene.RequestToRemoveMarker += requestToRemoveMarker;
        }

        protected override void PostInitialize()
        {
            base.PostInitialize();

            MonitorController.EditingModeChanged += monitorController_EditingModeChanged;

            // Needs Scene, VideoMonitorView and MapManager from the base initialization, so it
            // comes after base.PostInitialize.
            _markerEntityDragDropManager = MapSystemFactory.CreateMarkerEntityDragDropManager(Scene, VideoMonitorView,
                MapManager);
            _markerEntityDragDropManager.RequestAddVideoCameraMarker += markerEntityDragDropManager_RequestAddVideoCameraMarker;
            _markerEntityDragDropManager.RequestRemoveVideoCameraMarker += markerEntityDragDropManager_RequestRemoveVideoCameraMarker;
            _markerEntityDragDropManager.RequestAddTransitionToLinkedMapMarker +=
                markerEntityDragDropManager_RequestAddTransitionToLinkedMapMarker;
            _markerEntityDragDropManager.RequestRemoveTransitionToLinkedMapMarker +=
                markerEntityDragDropManager_RequestRemoveTransitionToLinkedMapMarker;
            _markerEntityDragDropManager.RequestCreateMapWithMarker += markerEntityDragDropManager_RequestCreateMapWithMarker;

            MapManager.EditModeChanged += mapManager_EditModeChanged;
            // ChangesApplied and MapCollectionUpdated share one handler, which only prunes unused
            // images from the tile caches.
            MapManager.ChangesApplied += mapManager_MapCollectionChanges;
            MapManager.ChangesReverted += mapManager_ChangesReverted;
            MapManager.MapCollection.MapRemoved += mapCollection_MapRemoved;
            MapManager.MapCollectionUpdated += mapManager_MapCollectionChanges;

            MapToolbarManager.SearchSettingsClicked += mapToolbarManager_ShowMapSearchSettings;
        }

        public override void CreateNewMap()
        {
            // A null map argument opens the dialog in create mode; the edit path passes a copy of
            // the current map instead.
            IMapDialog createMapDialog = MapSystemFactory.CreateMapDialog(string.Empty, MapImageFilter, ControlsFactory,
                null);
            createMapDialog.Caption = StringResources.NewMapDialog_Caption;
            createMapDialog.Closed += createMapDialog_Closed;
            // The hint is closed first so it does not stay over the dialog.
            VideoMonitorView.MapView.CloseAddFirstMapHint();
            createMapDialog.Show(VideoMonitorView);
        }

        protected override void PreDispose()
        {
            base.PreDispose();

            MonitorController.EditingModeChanged -= monitorController_EditingModeChanged;

            // The drag-drop manager is disposed rather than unsubscribed from one event at a time.
            _markerEntityDragDropManager.Dispose();

            MapManager.EditModeChanged -= mapManager_EditModeChanged;
            MapManager.ChangesApplied -= mapManager_MapCollectionChanges;
            MapManager.ChangesReverted -= mapManager_ChangesReverted;
            MapManager.MapCollection.MapRemoved -= mapCollection_MapRemoved;
            MapManager.MapCollectionUpdated -= mapManager_MapCollectionChanges;

            MapToolbarManager.SearchSettingsClicked -= mapToolbarManager_ShowMapSearchSettings;
        }

        protected override void PostDispose()
        {
            base.PostDispose();
            // The GMap.NET singleton is shut down only after the base disposal has finished.
            shutdownGMaps();
        }

        private static void shutdownGMaps()
        {
            // Process-wide singleton: tile caching is cancelled, no instances are reported, any
            // thread blocked on WaitForCache is released, and the in-memory tile cache is emptied.
            GMap.NET.GMaps gmaps = GMap.NET.Singleton<GMap.NET.GMaps>.Instance;
            gmaps.CancelTileCaching();
            gmaps.NoMapInstances = true;
            gmaps.WaitForCache.Set();
            gmaps.MemoryCache.Clear();
        }

        protected override void InitializeContextMenu()
        {
            base.InitializeContextMenu();

            // All three marker menus and the scene share requestToRemoveMarker, so removal follows
            // the same path whatever the marker type.
            VideoCameraContextMenuProcessor.RequestToRemove += requestToRemoveMarker;
            VideoCameraContextMenuProcessor.RequestToAddRelay += videoCameraContextMenuProcessor_RequestToAddRelay;
            VideoCameraContextMenuProcessor.RequestToAddSensor += videoCameraContextMenuProcessor_RequestToAddSensor;

            SensorContextMenuProcessor.RequestToRemove += requestToRemoveMarker;

            RelayContextMenuProcessor.RequestToRemove += requestToRemoveMarker;

            MapSceneContextMenuProcessor.RequestToAddCamera += mapSceneContextMenuProcessor_RequestToAddCamera;
            MapSceneContextMenuProcessor.RequestToAddSecurityEquipment +=
                mapSceneContextMenuProcessor_RequestToAddSecurityEquipment;
            MapSceneContextMenuProcessor.RequestToAddTransitionToMap +=
                mapSceneContextMenuProcessor_RequestToAddTransitionToMap;
            MapSceneContextMenuProcessor.RequestToAddRelay += mapSceneContextMenuProcessor_RequestToAddRelay;
            MapSceneContextMenuProcessor.RequestToAddSensor += mapSceneContextMenuProcessor_RequestToAddSensor;
            MapSceneContextMenuProcessor.RequestToRemoveMap += mapSceneContextMenuProcessor_RequestToRemoveMap;
            MapSceneContextMenuProcessor.RequestToAddMap += mapSceneContextMenuProcessor_RequestToAddMap;
            MapSceneContextMenuProcessor.RequestToChangeMapImageProperties +=
                mapSceneContextMenuProcessor_RequestToChangeMapImageProperties;
        }

        protected override void OnMapChanged()
        {
            // Deleting a map is offered only while a map is shown.
            _layoutSelectorButtonPresenter.SetDeleteMapItemVisibility(SpecifiedMap != null);
            notifyVideoMonitorViewAboutMapVisibility();
            base.OnMapChanged();
        }

        protected override void PostMapViewModeSet()
        {
            // The add-first-map hint is closed in Boss mode and when the map is hidden.
            if (MapViewMode == MapViewMode.Boss || MapViewMode == MapViewMode.None)
            {
                VideoMonitorView.MapView.CloseAddFirstMapHint();
            }
            _layoutSelectorButtonPresenter.SetDeleteMapItemVisibility(MapViewMode != MapViewMode.None);
            notifyVideoMonitorViewAboutMapVisibility();
            base.PostMapViewModeSet();
        }

        private void mapSceneContextMenuProcessor_RequestToAddCamera(object sender, KeyValueDataEventArgs<string, PointF> e)
        {
            string cameraName = e.Key;
            PointF position = e.Value;
            // A name with no matching available adapter is ignored, so no marker is created.
            ICameraAdapter cameraAdapter = getCameraAdapterByCameraName(cameraName);
            if (cameraAdapter == null)
            {
                return;
            }
            addCameraAdapterToMap(cameraAdapter, position);
        }

        private void mapSceneContextMenuProcessor_RequestToAddSecurityEquipment(object sender, EventArgs e)
        {
            // The dialog works on SpecifiedMap and reports add, edit and remove requests back
            // through events instead of changing the map itself.
            IMapObjectDialog d = MapSystemFactory.CreateMapObjectDialog(string.Empty, ControlsFactory, SpecifiedMap);
            d.Caption = StringResources.EditObjectMapDialog_Caption;
            d.RequestToAddMarker += addSecurityEquipmentDialog_RequestToAddMarker;
            d.RequestToEditMarker += addSecurityEquipmentDialog_RequestToEditMarker;
            d.RequestToRemoveMarker += requestToRemoveMarker;
            d.Show(VideoMonitorView);
        }

        private void addSecurityEquipmentDialog_RequestToEditMarker(object sender, KeyValueDataEventArgs<string, DeviceNodeMarkerStyleInfo> e)
        {
            // Looks up an existing device-node marker by component name; if none matches, the edit
            // is ignored.
            IDeviceNodeMarker deviceNodeMarker =
                SpecifiedMap.Markers.OfType<IDeviceNodeMarker>().FirstOrDefault(m => m.ComponentName == e.Key);
            if (deviceNodeMarker != null)
            {
                deviceNodeMarker.IconsKey = e.Value.IconKey;
                deviceNodeMarker.LinesKey = e.Value.LineKey;
                deviceNodeMarker.AutoOpen = e.Value.IsOpen;
            }
        }

        private void addSecurityEquipmentDialog_RequestToAddMarker(object sender, KeyValueDataEventArgs<string, DeviceNodeMarkerStyleInfo> e)
        {
            IDeviceNodeMarker deviceNodeMarker = MapSystemFactory.CreateDeviceNodeMarker(e.Key, e.Value.IconKey,
                e.Value.LineKey,
                e.Value.IsOpen);
            // New device nodes get a random point on the small circle around the surface centre
            // and are not pinned to any camera.
            deviceNodeMarker.Position = getPositionForNewVideoCameraMarker();
            deviceNodeMarker.PinnedState = PinnedState.Unpinned;
            SpecifiedMap.AddMarker(deviceNodeMarker);
            MapSceneBuilder.CreateDeviceNode(deviceNodeMarker);
        }

        private void mapSceneContextMenuProcessor_RequestToAddTransitionToMap(object sender,
            KeyValueDataEventArgs<Guid, PointF> e)
        {
            Guid linkedMapId = e.Key;
            // A transition is created only if its target map is still among the available maps.
            bool isLinkedMapExist = MapManager.GetAvailableMaps().Any(map => map.Id == linkedMapId);
            if (!isLinkedMapExist)
            {
                return;
            }
            PointF position = e.Value;
            string markerName = getNewTransitionToMapMarkerName();
            ITransitionToLinkedMapMarker markerEntity = MapSystemFactory.CreateTransitionToLinkedMapMarker(markerName,
                linkedMapId,
                position);
            SpecifiedMap.AddMarker(markerEntity);
            Scene.CreateTransitionToLinkedMap(markerEntity);
        }

        private string getNewTransitionToMapMarkerName()
        {
            // A fresh GUID string gives each transition marker a unique component name, so lookups
            // and removals by name find just this marker.
            return Guid.NewGuid().ToString();
        }

        private void mapSceneContextMenuProcessor_RequestToAddSensor(object sender, KeyValueDataEventArgs<string, PointF> e)
        {
            string sensorName = e.Key;
            PointF position = e.Value;
            // An empty owner name together with Unpinned leaves the sensor free on the map instead
            // of attached to a camera.
            ISensorMarker sensorMarker = MapSystemFactory.CreateSensorMarker(sensorName, String.Empty);
            sensorMarker.Position = position;
            sensorMarker.PinnedState = PinnedState.Unpinned;
            SpecifiedMap.AddMarker(sensorMarker);
            MapSceneBuilder.CreateSensor(sensorMarker, null);
        }

        private void mapSceneContextMenuProcessor_RequestToAddRelay(object sender, KeyValueDataEventArgs<string, PointF> e)
        {
            string relayName = e.Key;
            PointF position = e.Value;
            // Same as the sensor path: no owner, placed at the clicked point, unpinned.
            IRelayMarker relayMarker = MapSystemFactory.CreateRelayMarker(relayName, String.Empty);
            relayMarker.Position = position;
            relayMarker.PinnedState = PinnedState.Unpinned;
            SpecifiedMap.AddMarker(relayMarker);
            MapSceneBuilder.CreateRelay(relayMarker, null);
        }

        private void mapSceneContextMenuProcessor_RequestToRemoveMap(object sender, DataEventArgs<Guid> eventArgs)
        {
            Guid mapToRemoveId = eventArgs.Data;

            // Only maps returned by GetAvailableMaps can be removed; an unknown id does nothing.
            // Transition markers pointing at the removed map are cleaned up in
            // mapCollection_MapRemoved.
            IMap mapToRemove = MapManager.GetAvailableMaps().FirstOrDefault(map => map.Id == mapToRemoveId);
            if (mapToRemove == null)
            {
                return;
            }

            MapManager.MapCollection.Remove(mapToRemove);
        }

        private void mapSceneContextMenuProcessor_RequestToAddMap(object sender, EventArgs e)
        {
            // Creating a map from this menu is allowed only while no map is shown.
            if (SpecifiedMap != null)
            {
                return;
            }

            CreateNewMap();
        }

        private void mapSceneContextMenuProcessor_RequestToChangeMapImageProperties(object sender, EventArgs e)
        {
            // The dialog edits a copy that takes the scene's current position and zoom, so a
            // cancelled dialog leaves the live map untouched.
            IMap clonedMap = SpecifiedMap.Copy();
            clonedMap.Position = Scene.MapSurface.Position;
            clonedMap.Zoom = Scene.MapSurface.Zoom;

            IMapDialog editMapPropertiesDialog = MapSystemFactory.CreateMapDialog(string.Empty, MapImageFilter,
                ControlsFactory,
                clonedMap);
            editMapPropertiesDialog.Caption = StringResources.EditMapDialog_Caption;
            editMapPropertiesDialog.Closed += editMapPropertiesDialog_Closed;
            editMapPropertiesDialog.Show(VideoMonitorView);
        }

        private void editMapPropertiesDialog_Closed(object sender, EventArgs eventArgs)
        {
            var editMapPropertiesDialog = sender as IMapDialog;
            if (editMapPropertiesDialog == null)
            {
                return;
            }
            editMapPropertiesDialog.Closed -= editMapPropertiesDialog_Closed;
            // Any result other than OK discards the edited copy.
            if (editMapPropertiesDialog.DialogResult != global::System.Windows.Forms.DialogResult.OK)
            {
                editMapPropertiesDialog.Dispose();
                return;
            }

            IMap newMap = editMapPropertiesDialog.Map;
            // Map is read before Dispose, because the dialog is not used afterwards.
            editMapPropertiesDialog.Dispose();
            addOrUpdateImageResourceForRasterMap(newMap);
            updateCurrentMap(newMap);
        }

        private void updateCurrentMap(IMap newMap)
        {
            // The edited viewport is written to the arrangement before the map is replaced, so
            // SetMap shows the new map at the position and zoom chosen in the dialog.
            MapArrangement.Zoom = newMap.Zoom;
            MapArrangement.Position = newMap.Position;

            // The update is keyed by the id of MapManager.CurrentMap, and SetMap then reloads
            // whatever the collection now holds for it.
            Guid selectedMapId = MapManager.CurrentMap.Id;
            MapManager.MapCollection.UpdateMap(selectedMapId, newMap);
            SetMap(MapManager.CurrentMap);
        }

        private void videoCameraContextMenuProcessor_RequestToAddSensor(object sender, KeyValueDataEventArgs<string, string> e)
        {
            // In camera-menu events the key is the owning camera's name and the value is the new
            // sensor's name.
            string sensorName = e.Value;
            string ownerName = e.Key;
            ISensorMarker sensorMarker = MapSystemFactory.CreateSensorMarker(sensorName, ownerName);
            // Pinned below the owner camera with offset 0. The marker is added to the map even
            // when no adapter matches the owner, but it appears in the scene only if the adapter
            // is found.
            sensorMarker.PinnedState = new PinnedState(ownerName, PinEdge.Down, 0);
            SpecifiedMap.AddMarker(sensorMarker);
            ICameraAdapter cameraAdapter = getCameraAdapterByCameraName(ownerName);
            if (cameraAdapter != null)
            {
                MapSceneBuilder.CreateSensor(sensorMarker, cameraAdapter);
            }
        }

        private void videoCameraContextMenuProcessor_RequestToAddRelay(object sender, KeyValueDataEventArgs<string, string> e)
        {
            string relayName = e.Value;
            string ownerName = e.Key;
            IRelayMarker relayMarker = MapSystemFactory.CreateRelayMarker(relayName, ownerName);
            // Relays use PinEdge.Bottom where sensors use PinEdge.Down; otherwise this follows the
            // sensor path exactly.
            relayMarker.PinnedState = new PinnedState(ownerName, PinEdge.Bottom, 0);
            SpecifiedMap.AddMarker(relayMarker);
            ICameraAdapter cameraAdapter = getCameraAdapterByCameraName(ownerName);
            if (cameraAdapter != null)
            {
                MapSceneBuilder.CreateRelay(relayMarker, cameraAdapter);
            }
        }

        private void markerEntityDragDropManager_RequestAddVideoCameraMarker(object sender, DataEventArgs<IVideoCameraMarker> e)
        {
            IVideoCameraMarker videoCameraMarker = e.Data;
            // The scene camera is built and selected only if an adapter with the marker's name
            // exists; the allocation list is refreshed either way.
            ICameraAdapter cameraAdapter = getCameraAdapterByCameraName(videoCameraMarker.ComponentName);
            if (cameraAdapter != null)
            {
                MapSceneBuilder.CreateVideoCamera(videoCameraMarker, cameraAdapter, false);
                Scene.SetSelectedVideoCamera(videoCameraMarker.ComponentName);
            }
            UpdateAllocatedOnMapAdapters();
        }

        private void markerEntityDragDropManager_RequestRemoveVideoCameraMarker(object sender, DataEventArgs<string> e)
        {
            RemoveMarkerFromMapScene(e.Data);
            UpdateAllocatedOnMapAdapters();
        }

        private void markerEntityDragDropManager_RequestAddTransitionToLinkedMapMarker(object sender, DataEventArgs<ITransitionToLinkedMapMarker> e)
        {
            Scene.CreateTransitionToLinkedMap(e.Data);
        }

        private void markerEntityDragDropManager_RequestRemoveTransitionToLinkedMapMarker(object sender, DataEventArgs<string> e)
        {
            Scene.RemoveTransitionToLinkedMap(e.Data);
        }

        private void markerEntityDragDropManager_RequestCreateMapWithMarker(object sender,
            DataEventArgs<IVideoCameraMarker> e)
        {
            // With no map present, the dropped marker is kept and the create-map dialog is opened;
            // createMapDialog_Closed decides what happens to it.
            _videoCameraMarkerOnNullMap = e.Data;
            CreateNewMap();
        }

        private void mapCollection_MapRemoved(object sender, KeyValueDataEventArgs<IMap, IEnumerable<IMap>> e)
        {
            var mapToRemoveId = e.Key.Id;
            foreach (IMap map in MapManager.MapCollection)
            {
                // ToList takes a snapshot so that markers can be removed from map.Markers while
                // iterating. Every map is scanned, so transitions to the removed map disappear
                // from all maps, not only the current one.
                foreach (IMarker marker in map.Markers.Where(m => m is ITransitionToLinkedMapMarker && ((ITransitionToLinkedMapMarker) m).LinkedMap == mapToRemoveId).ToList())
                {
                    map.RemoveMarker(marker);
                    Scene.RemoveTransitionToLinkedMap(marker.ComponentName);
                }
            }
            // The removed map's image is no longer referenced by any map, so the caches are
            // pruned.
            removeUnusedImagesFromCache();
        }

        protected override void SubscribeToView()
        {
            base.SubscribeToView();
            VideoMonitorView.ChannelCollection.AddCameraAdapterToMapRequest += channelCollection_AddCameraAdapterToMapRequest;
        }

        protected override void UnsubscribeFromView()
        {
            base.UnsubscribeFromView();
            VideoMonitorView.ChannelCollection.AddCameraAdapterToMapRequest -= channelCollection_AddCameraAdapterToMapRequest;
        }

        private void requestToRemoveMarker(object sender, DataEventArgs<string> e)
        {
            var componentName = e.Data;
            removeMarker(componentName);
            // If the removed marker is the one waiting for a new map, it is dropped so the create
            // dialog will not add it.
            if (MapManager.CurrentMap == null && _videoCameraMarkerOnNullMap != null && _videoCameraMarkerOnNullMap.ComponentName == componentName)
            {
                _videoCameraMarkerOnNullMap = null;
            }
        }

        private void removeMarker(string name)
        {
            IMarker marker;
            // If the name is not on SpecifiedMap, marker is null and neither type branch matches,
            // so only RemoveMarkerFromMapScene runs. Scene elements can therefore be removed even
            // without a model entry.
            bool isMarkerExist = tryFindMarkerOnCurrentMap(name, out marker);
            if (marker is IVideoCameraMarker)
            {
                // Camera removal is delegated to removeMarkersForVideoCamera, which removes every
                // marker whose controller reports a relation to this camera, and then refreshes
                // which adapters count as placed.
                removeMarkersForVideoCamera(name);
                UpdateAllocatedOnMapAdapters();
                return;
            }
            if (marker is ITransitionToLinkedMapMarker)
            {
                if (isMarkerExist)
                {
                    SpecifiedMap.RemoveMarker(marker);
                }
                // Transition markers have their own scene removal call instead of
                // RemoveMarkerFromMapScene.
                Scene.RemoveTransitionToLinkedMap(name);
                return;
            }
            if (isMarkerExist)
            {
                SpecifiedMap.RemoveMarker(marker);
            }
            RemoveMarkerFromMapScene(name);
        }

        private void removeMarkersForVideoCamera(string cameraName)
        {
            // The marker names are collected with ToList first because RemoveMarkerFromMapScene
            // can change MarkerControllers during the loop.
            foreach (string markerName in MarkerControllers.Where(keyValuePair => keyValuePair.Value.IsRelatedToCamera(cameraName))
                .Select(keyValuePair => keyValuePair.Key).ToList())
            {
                IMarker marker;
                if (tryFindMarkerOnCurrentMap(markerName, out marker))
                {
                    SpecifiedMap.RemoveMarker(marker);
                }
                RemoveMarkerFromMapScene(markerName);
            }
        }

        private void scene_InactiveCameraClicked(object sender, InactiveCameraClickedEventArgs e)
        {
            // The map and view mode are reapplied only when the layout actually changed and the
            // new layout has no map linked to it (MapId is Guid.Empty).
            bool isLayoutChanged = MapManager.SwitchToSuitableLayoutIfSelectedCameraAbsentInCurrentLayout(
                e.CameraName);
            if (isLayoutChanged && Layout.MapId == Guid.Empty)
            {
                ApplyMapAndLayoutMode();
            }
        }

        protected override void OnStateTransitionCompleted()
        {
            base.OnStateTransitionCompleted();
            // The hint appears only on a transition into Mosaic from None, and only if
            // isAddFirstMapHintCanBeShowed allows it.
            if (isAddFirstMapHintCanBeShowed() && Scene.MapViewMode == MapViewMode.Mosaic && Scene.MapViewModeState.PrevMapViewModeState != null &&
                Scene.MapViewModeState.PrevMapViewModeState.MapViewMode == MapViewMode.None)
            {
                VideoMonitorView.MapView.ShowAddFirstMapHint();
            }
        }

        public override void TrySetSuitableMapIfCameraAbsentInCurrentMap(string cameraName)
        {
            // не меняем карту, если находимся в режиме редактирования или смотрим не в режиме мозаики
            if (!MapManager.IsEditMode && Scene.MapViewMode == MapViewMode.Mosaic)
            {
                // Switches only when no map is shown or the camera has no marker on the shown map.
                if (SpecifiedMap == null || SpecifiedMap.Markers.Any(marker => marker.ComponentName == cameraName) == false)
                {
                    MapManager.SwitchToSuitableMapIfSelectedCameraAbsentInCurrentMap(cameraName);
                }
            }
        }

        protected override void OnMapTopViewportPositionChangedInScene(MapViewMode mode)
        {
            base.OnMapTopViewportPositionChangedInScene(mode);
            if (mode == MapViewMode.Mosaic)
            {
                // Each scene change is stored in the arrangement for the pair (current layout,
                // shown map). In edit mode the same value is also copied into the layout's own
                // arrangement when the layout is linked to this map, and the On*ChangedInScene
                // handlers below all follow this pattern.
                MapManager.MapArrangementCollection[CurrentLayoutId, SpecifiedMapId].MapTopViewportPosition = MapArrangement.MapTopViewportPosition;
                if (MapManager.IsEditMode && isCurrentLayoutLinkedToCurrentMap())
                {
                    Layout.MapArrangement.MapTopViewportPosition = MapArrangement.MapTopViewportPosition;
                }
            }
        }

        protected override void OnThumbnail3dValueChangedInScene()
        {
            base.OnThumbnail3dValueChangedInScene();
            MapManager.MapArrangementCollection[CurrentLayoutId, SpecifiedMapId].IsThumbnail3dOn = MapArrangement.IsThumbnail3dOn;
            if (MapManager.IsEditMode && isCurrentLayoutLinkedToCurrentMap())
            {
                Layout.MapArrangement.IsThumbnail3dOn = MapArrangement.IsThumbnail3dOn;
            }
        }

        protected override void OnLabelOnOffValueChangedInScene()
        {
            base.OnLabelOnOffValueChangedInScene();
            MapManager.MapArrangementCollection[CurrentLayoutId, SpecifiedMapId].IsLabelOn = MapArrangement.IsLabelOn;
            if (MapManager.IsEditMode && isCurrentLayoutLinkedToCurrentMap())
            {
                Layout.MapArrangement.IsLabelOn = MapArrangement.IsLabelOn;
            }
        }

        protected override void OnBlinkOnOffValueChangedInScene()
        {
            base.OnBlinkOnOffValueChangedInScene();
            MapManager.MapArrangementCollection[CurrentLayoutId, SpecifiedMapId].IsBlinkOn = MapArrangement.IsBlinkOn;
            if (MapManager.IsEditMode && isCurrentLayoutLinkedToCurrentMap())
            {
                Layout.MapArrangement.IsBlinkOn = MapArrangement.IsBlinkOn;
            }
        }

        protected override void OnZoomValueChangedInScene()
        {
            base.OnZoomValueChangedInScene();
            MapManager.MapArrangementCollection[CurrentLayoutId, SpecifiedMapId].Zoom = MapArrangement.Zoom;
            if (MapManager.IsEditMode && isCurrentLayoutLinkedToCurrentMap())
            {
                Layout.MapArrangement.Zoom = MapArrangement.Zoom;
            }
        }

        protected override void OnZoomPositionChangedInScene()
        {
            base.OnZoomPositionChangedInScene();
            MapManager.MapArrangementCollection[CurrentLayoutId, SpecifiedMapId].Position = MapArrangement.Position;
            if (MapManager.IsEditMode && isCurrentLayoutLinkedToCurrentMap())
            {
                Layout.MapArrangement.Position = MapArrangement.Position;
            }
        }

        protected override void OnVideoTransparencyChangedInScene()
        {
            base.OnVideoTransparencyChangedInScene();
            // Transparency is stored per view mode, so Mosaic and other modes keep separate
            // values.
            var transparency = Scene.VideoTransparency;
            MapManager.MapArrangementCollection[CurrentLayoutId, SpecifiedMapId].SetVideoTransparency(MapViewMode, transparency);
            if (MapManager.IsEditMode && isCurrentLayoutLinkedToCurrentMap())
            {
                Layout.MapArrangement.SetVideoTransparency(MapViewMode, transparency);
            }
        }

        private bool isCurrentLayoutLinkedToCurrentMap()
        {
            // The Guid.Empty test stops a layout without a map from counting as linked when no map
            // is shown and SpecifiedMapId is also empty.
            return Layout.MapId == SpecifiedMapId && Layout.MapId != Guid.Empty;
        }

        private bool isAddFirstMapHintCanBeShowed()
        {
            // All of these must hold: the hint was never shown before, the mode is Mosaic or
            // Immersion, the toolbar is in edit mode, and no maps are available.
            if (VideoMonitorView.MapView.IsAddFirstMapHintShowedOneTime == false)
            {
                if (MapViewMode == MapViewMode.Mosaic || MapViewMode == MapViewMode.Immersion)
                {
                    if (MapToolbarManager.IsEditMode)
                    {
                        return MapManager.GetAvailableMaps().Any() == false;
                    }
                }
            }
            return false;
        }

        private void videoCamera_FieldOfViewChanged(object sender, KeyValueDataEventArgs<string, VideoCameraFieldOfView> e)
        {
            // Copies the field of view edited in the scene into the camera marker on SpecifiedMap;
            // the cast yields null for non-camera markers, and then nothing happens.
            var marker = SpecifiedMap.Markers.FirstOrDefault(mrk => mrk.ComponentName == e.Key) as IVideoCameraMarker;
            if (marker != null)
            {
                marker.FieldOfView = e.Value;
            }
        }

        private void videoCamera_VideoFrameArrangementChanged(object sender, KeyValueDataEventArgs<string, CameraVideoFrameArrangement> e)
        {
            var marker = SpecifiedMap.Markers.FirstOrDefault(mrk => mrk.ComponentName == e.Key) as IVideoCameraMarker;
            if (marker != null)
            {
                marker.VideoFrameArrangement = e.Value;
            }
        }

        private void videoCameraMarker_ImmersionDataChanged(object sender, KeyValueDataEventArgs<string, VideoCameraImmersionData> e)
        {
            var marker = SpecifiedMap.Markers.FirstOrDefault(mrk => mrk.ComponentName == e.Key) as IVideoCameraMarker;
            if (marker != null)
            {
                marker.ImmersionData = e.Value;
            }
        }

        protected override void TransitToLinkedMap(IMap map)
        {
            // Linked-map navigation just sets the business layer's current map.
            BusinessLayerProvider.MapManager.CurrentMap = map;
        }

        private ICameraAdapter getCameraAdapterByCameraName(string cameraName)
        {
            // Null entries in the adapter collection are skipped; the first adapter whose name
            // matches is returned, or null if none does.
            return BusinessLayerProvider.AvailableCameraAdapterCollection.FirstOrDefault(
                adapter => adapter != null && adapter.Name == cameraName);
        }

        private void createMapDialog_Closed(object sender, EventArgs e)
        {
            var createMapDialog = sender as IMapDialog;
            if (createMapDialog == null)
            {
                return;
            }

            createMapDialog.Closed -= createMapDialog_Closed;

            if (_videoCameraMarkerOnNullMap != null)
            {
                // The pending marker is removed from the scene whatever the dialog result: on OK
                // it is added to the new map's model and comes back when the new map is shown, and
                // on cancel it is dropped.
                RemoveMarkerFromMapScene(_videoCameraMarkerOnNullMap.ComponentName);
                UpdateAllocatedOnMapAdapters();
            }

            if (createMapDialog.DialogResult != global::System.Windows.Forms.DialogResult.OK)
            {
                _videoCameraMarkerOnNullMap = null;
                createMapDialog.Dispose();
                return;
            }

            IMap newMap = createMapDialog.Map;
            createMapDialog.Dispose();
            // The image resource is registered before the map joins the collection, so the new map
            // can load its image through MapManager.
            addOrUpdateImageResourceForRasterMap(newMap);
            // The pending marker is added to the new map before it becomes current, and only while
            // no map was current.
            addVideoCameraMarkerToSpecifiedMapIfCurrentMapIsNull(newMap);
            MapManager.MapCollection.Add(newMap);
            MapManager.CurrentMap = newMap;
        }

        private void addOrUpdateImageResourceForRasterMap(IMap map)
        {
            // Geo maps take their tiles from GMap.NET and carry no raster image resource.
            if (map is IGeoMap)
            {
                return;
            }
            // A resource with no source file name or no loader is replaced by the default image.
            if (string.IsNullOrEmpty(map.ImageResource.SourceFileName) || map.ImageResource.Loader == null)
            {
                map.ImageResource = MapImageResource.Default;
            }
            if (map.ImageResource.IsDefault == false)
            {
                // A non-default image is stored in MapManager under its name, and the resource
                // then loads through MapManager instead of its original loader.
                MapManager.AddOrUpdateImageResource(map.ImageResource.Open(), map.ImageResource.Name);
                map.ImageResource.Loader = MapManager;
            }
        }

        private void addVideoCameraMarkerToSpecifiedMapIfCurrentMapIsNull(IMap specifiedMap)
        {
            if (_videoCameraMarkerOnNullMap != null)
            {
                if (MapManager.CurrentMap == null)
                {
                    // Once added, the pending reference is cleared so the marker is not reused for
                    // a later map.
                    specifiedMap.AddMarker(_videoCameraMarkerOnNullMap);
                    _videoCameraMarkerOnNullMap = null;
                }
            }
        }

        private void mapManager_ChangesReverted(object sender, EventArgs e)
        {
            // After a revert the current map is reloaded from MapManager, and images referenced
            // only by discarded changes are removed from the caches.
            SetMap(MapManager.CurrentMap);
            removeUnusedImagesFromCache();
        }

        private void mapManager_EditModeChanged(object sender, EventArgs e)
        {
            bool isEditMode = MapManager.IsEditMode;

            // Every component with its own edit flag, namely the toolbar, scene, immersion
            // controller and all four context-menu processors, is set from MapManager.IsEditMode.
            MapToolbarManager.IsEditMode = isEditMode;

            Scene.IsEditMode = isEditMode;

            ImmersionModeController.IsEditMode = isEditMode;

            VideoCameraContextMenuProcessor.IsEditMode = isEditMode;
            SensorContextMenuProcessor.IsEditMode = isEditMode;
            RelayContextMenuProcessor.IsEditMode = isEditMode;
            MapSceneContextMenuProcessor.IsEditMode = isEditMode;

            // The hint check runs after the toolbar flag is set, because
            // isAddFirstMapHintCanBeShowed reads MapToolbarManager.IsEditMode.
            if (isAddFirstMapHintCanBeShowed())
            {
                VideoMonitorView.MapView.ShowAddFirstMapHint();
            }
            else
            {
                VideoMonitorView.MapView.CloseAddFirstMapHint();
            }

            var geoMap = SpecifiedMap as IGeoMap;
            // On entering edit mode on a geo map, camera positions are refreshed twice: from the
            // markers of the scene cameras, and from the camera markers stored on
            // MapManager.CurrentMap.
            if (isEditMode && geoMap != null)
            {
                var cameras = Scene.GetEntities<IVideoCamera>();
                geoMap.UpdateCamerasPositions(cameras.Select(camera => camera.Marker));
                geoMap.UpdateCamerasPositions(
                    MapManager.CurrentMap.Markers.Where(marker => marker is IVideoCameraMarker).Select(
                        marker => marker as IVideoCameraMarker));
            }

            updateMapButtonVisibility();
        }

        private void mapManager_MapCollectionChanges(object sender, EventArgs e)
        {
            removeUnusedImagesFromCache();
        }

        private void channelCollection_AddCameraAdapterToMapRequest(object sender, DataEventArgs<ICameraAdapter> e)
        {
            ICameraAdapter cameraAdapter = e.Data;
            // Cameras added from the channel list have no drop point, so they get a random point
            // near the surface centre.
            PointF markerPosition = getPositionForNewVideoCameraMarker();
            addCameraAdapterToMap(cameraAdapter, markerPosition);
        }

        private void addCameraAdapterToMap(ICameraAdapter cameraAdapter, PointF markerPosition)
        {
            // Nothing is added without a shown map; a camera already on the map by name is not
            // added twice, but the allocation list is still refreshed.
            if (SpecifiedMap == null)
            {
                return;
            }
            if (!SpecifiedMap.Markers.Any(mrk => mrk.ComponentName == cameraAdapter.Name))
            {
                IVideoCameraMarker cameraMarker = MapSystemFactory.CreateVideoCameraMarker(cameraAdapter.Name,
                    markerPosition,
                    Scene.GetDefaultFieldOfView());
                SpecifiedMap.AddMarker(cameraMarker);

                var geoMap = SpecifiedMap as IGeoMap;
                if (geoMap != null)
                {
                    // On a geo map the position from settings overrides the random or clicked
                    // position before the scene camera is built.
                    geoMap.UpdatePositionFromSettings(cameraMarker);
                }

                MapSceneBuilder.CreateVideoCamera(cameraMarker, cameraAdapter, false);
                Scene.SetSelectedVideoCamera(cameraMarker.ComponentName);
            }
            UpdateAllocatedOnMapAdapters();
        }

        private PointF getPositionForNewVideoCameraMarker()
        {
            var random = new Random();
            // Picks a point on a circle of radius R = 0.05: x is uniform in [-R, R], y = ±sqrt(R²
            // - x²) with a random sign, and y is then scaled by Width/Depth. For example, x = 0.03
            // gives y = ±0.04, and with a ratio of 2 this becomes ±0.08.
            double x = (2 * random.NextDouble() - 1) * CIRCLE_RADIUS_FOR_POSITION_NEW_VIDEOCAMERA; // [-R, R]
            double r2 = Math.Pow(CIRCLE_RADIUS_FOR_POSITION_NEW_VIDEOCAMERA, 2);
            double y = (random.Next() % 2 == 0 ? 1 : -1) * Math.Sqrt(r2 - x*x);
            double ratio = (double)Scene.Width / (double)Scene.Depth;
            var positionInLocalMosaicCoordinates = new PointF((float)x, (float)(y * ratio));

            // Local units are shifted by 0.5 so that 0 is the surface centre. On a 1000×800
            // surface, (0.03, 0.08) becomes pixel (530, 464), which FromLocalToMapPoint converts
            // into map coordinates.
            x = Scene.MapSurface.Size.Width * (positionInLocalMosaicCoordinates.X + 0.5f);
            y = Scene.MapSurface.Size.Height *
                (positionInLocalMosaicCoordinates.Y + 0.5f);
            return Scene.MapSurface.FromLocalToMapPoint(new Point((int)x, (int)y));
        }

        private void notifyVideoMonitorViewAboutMapVisibility()
        {
            bool isMapVisible = MapViewMode != MapViewMode.None;
            // Channels are told the map is visible only when the view mode is not None and a map
            // is shown.
            VideoMonitorView.ChannelCollection.SetMapVisibility(isMapVisible && SpecifiedMap != null);
        }

        private bool tryFindMarkerOnCurrentMap(string componentName, out IMarker marker)
        {
            // Returns false with a null marker when no map is shown or the name is absent.
            marker = SpecifiedMap != null
                ? SpecifiedMap.Markers.FirstOrDefault(mrk => mrk.ComponentName == componentName)
                : null;
            return marker != null;
        }

        private void removeUnusedImagesFromCache()
        {
            // Image names of all maps in the collection, plus the NullMap image, are kept; other
            // images in the Axiom tile cache are removed. The GL tile cache receives an empty keep
            // list.
            IList<string> notRemoveableImages =
                MapManager.MapCollection.Where(map => map.ImageResource != null).Select(map => map.ImageResource.Name)
                    .ToList();
            if (NullMap != null)
            {
                notRemoveableImages.Add(NullMap.ImageResource.Name);
            }
            AxiomTileImageFactory.Instance.ImageCache.RemoveUnusedImages(notRemoveableImages);
            GlTileImageFactory.Instance.ImageCache.RemoveUnusedImages(new List<string>());
        }

        private void monitorController_EditingModeChanged(object sender, DataEventArgs<bool> e)
        {
            // Entering monitor editing saves the current map state into the last applied layout.
            // On leaving, and only if no layout editing is in progress, the view is restored from
            // that layout.
            if (e.Data)
            {
                assignMapToLayout();
            }
            else if (!MonitorController.IsLayoutEditing)
            {
                SetMapViewModeAndArrangementFromLayout(MonitorController.GetLastAppliedLayout());
            }

            // Immersion mode is switched off whenever layout editing is not in progress, whether
            // editing was just entered or left.
            if (!MonitorController.IsLayoutEditing && ImmersionModeController.IsActivated)
            {
                ImmersionModeController.SwitchOffImmersionMode(false);
            }
        }

        private void assignMapToLayout()
        {
            var layout = MonitorController.GetLastAppliedLayout();
            // Immersion is never stored in a layout, and a layout with no map shown gets
            // MapViewMode.None.
            layout.MapViewMode = GetMapViewModeExceptImmersion();
            if (SpecifiedMapId == Guid.Empty)
            {
                layout.MapViewMode = MapViewMode.None;
            }
            if (layout.MapViewMode == MapViewMode.None)
            {
                // обнуляем привязанную к Layout'у карту
                layout.MapArrangement = new MapArrangement();
                layout.MapId = Guid.Empty;
            }
            else
            {
                // привязываем к Layout'у карту, но чтобы в случае нажатия клавиши Cancel область просмотра не сохранялась,
                // MapArrangement присваивается по значению, а не по ссылке
                layout.MapId = SpecifiedMapId;
                layout.MapArrangement = MapArrangement.Clone();
            }
            // The layout is applied right back so that the view matches what was just stored.
            SetMapViewModeAndArrangementFromLayout(layout);
        }

        private void mapToolbarManager_ShowMapSearchSettings(object sender, EventArgs e)
        {
            var geoMap = SpecifiedMap as IGeoMap;
            // Search settings exist only for geo maps; for raster maps the click is ignored.
            if (geoMap == null)
            {
                return;
            }

            IMapSearchDialog mapSearchDialog = MapSystemFactory.CreateMapSearchDialog(ControlsFactory, geoMap);
            mapSearchDialog.Caption = StringResources.MapSearchDialog_Caption;
            mapSearchDialog.Show(VideoMonitorView);
        }
    }
}
