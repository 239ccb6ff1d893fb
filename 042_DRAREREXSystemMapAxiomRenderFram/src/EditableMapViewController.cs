/*
 * Adds map editing to the controllable map view: creating new, child and parent maps through a map
 * dialog, editing map properties, and adding or removing camera, sensor, relay, region,
 * virtual-object and transition markers. Scene, view and context-menu handlers are attached in the
 * base class's subscribe hooks and detached in the matching unsubscribe hooks. Map-manager,
 * monitor and toolbar handlers are attached in PostInitialize and detached in PreDispose. Each
 * creation flow stores its context in fields before showing the dialog, and the close callback
 * reads them back. New markers go into the business map through AddMarker before their scene
 * entity is built.
 */
namespace DRAREREX.System.Map.AxiomRenderFramework
{
   using global::System;
   using global::System.Collections.Generic;
   using global::System.ComponentModel;
   using global::System.Drawing;
   using global::System.Linq;
   using global::System.Threading.Tasks;
   using global::System.Windows.Forms;

   using Axiom.Math;

   using DRAREREX.BusinessLayer.Contracts;
   using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
   using DRAREREX.BusinessLayer.Contracts.Map;
   using DRAREREX.BusinessLayer.Model.Map;
   using DRAREREX.Framework.BaseUtils;
   using DRAREREX.Framework.UI.Contracts;
   using DRAREREX.Framework.UI.Contracts.GraphicControls;
   using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
   using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
   using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
   using DRAREREX.Framework.UI.Contracts.GraphicControls.MapDialog;
   using DRAREREX.Framework.UI.GraphicControls;
   using DRAREREX.Framework.UI.GraphicControls.MapDialog;
   using DRAREREX.Framework.UI.LocalizableResources;
   using DRAREREX.Framework.UI.Utility;
   using DRAREREX.Framework.Utility;
   using DRAREREX.System.Map.AxiomRenderFramework.Controls;
   using DRAREREX.System.Map.AxiomRenderFramework.Entities;
   using DRAREREX.System.Map.Contracts;
   using DRAREREX.System.Video.Contracts;
   using DRAREREX.System.Video.Contracts.Controllers.Monitor;
   using DRAREREX.System.Video.OpenGL;

   using MapArrangement = DRAREREX.BusinessLayer.Contracts.Map.MapArrangement;

   /// <summary>
   /// Map view controller that makes it possible to view interactive maps on multiple levels with video, sensor and relay markers representing corresponding objects.
   /// It also allows to edit contents of maps.
   /// </summary>
   public class EditableMapViewController : ControllableMapViewController
   {
      #region constants

      /// <summary>
      /// File extensions accepted for map images; the create, edit and add-parent dialogs all use
      /// the filter built from this list.
      /// </summary>
      private static readonly string[] _supportedFilesExtensions = new[] { "png", "jpg", "jpeg", "jpe", "gif", "bmp", "svg" };

      /// <summary>
      /// Static initializers run in textual order, so this must stay below
      /// _supportedFilesExtensions or the helper would receive null.
      /// </summary>
      private static readonly string _mapImageFilter = FileFilterHelper.GetFilesFilter(
         new Dictionary<string, string[]> { { StringResources.FilterName_SupportedFiles, _supportedFilesExtensions } });

      /// <summary>
      /// Radius, in fractions of the map surface size, of the circle around the surface centre on
      /// which getPositionForNewVideoCameraMarker places new camera markers.
      /// </summary>
      private const double CIRCLE_RADIUS_FOR_POSITION_NEW_VIDEO_CAMERA = 0.05;

      #endregion constants

      #region fields

      #region services

      /// <summary>
      /// Its delete-map menu item is shown or hidden whenever the map or the map view mode changes.
      /// </summary>
      private readonly ILayoutSelectorButtonPresenter _layoutSelectorButtonPresenter;

      #endregion services

      /// <summary>
      /// Marker waiting for a map that is created while there is no current map.
      /// CreateMapWithMarker sets it; a cancelled dialog, placement on the new map, or removal of a
      /// marker with the same component name clears it.
      /// </summary>
      private IMarker _markerOnNullMap;
      /// <summary>
      /// Parent map id stored by CreateNewMap for createMapDialog_Closed; if no raster map is found
      /// for it, the new map simply becomes current.
      /// </summary>
      private Guid _parentMap;
      /// <summary>
      /// Child map id stored by the add-parent flow and read back in
      /// createAddMapParentDialog_Closed.
      /// </summary>
      private Guid _childMap;
      /// <summary>
      /// Position for attaching a new child or parent map; one field serves both flows, so the
      /// dialog opened last decides the value.
      /// </summary>
      private Vector3 _newMapRelativePosition;

      #endregion fields

      #region initialization

      public EditableMapViewController(IBaseFormController formController, IMapToolbarManager mapToolbarManager, ILayoutSelectorButtonPresenter layoutSelectorButtonPresenter)
       : base(formController, mapToolbarManager)
      {
         // The presenter is required; the flag set below is a base-class setting that this
         // controller turns off.
         _layoutSelectorButtonPresenter = Guard.ArgumentNotNull(layoutSelectorButtonPresenter, "layoutSelectorButtonPresenter");
         SetMapViewModeAndArrangementFromSameLayout = false;
      }

      #endregion initialization

      #region methods

      #region ControllableMapViewController implementation

      protected override void SubscribeToMapScene()
      {
         // Scene handlers are attached after the base has subscribed, and UnsubscribeFromMapScene
         // must detach the same pair.
         base.SubscribeToMapScene();
         Scene.InactiveCameraClicked += scene_InactiveCameraClicked;
         Scene.RequestToRemoveMarker += requestToRemoveMarker;
      }

      protected override void UnsubscribeFromMapScene()
      {
         base.UnsubscribeFromMapScene();
         Scene.InactiveCameraClicked -= scene_InactiveCameraClicked;
         Scene.RequestToRemoveMarker -= requestToRemoveMarker;
      }  

      protected override void PostInitialize()
      {
         // Both ChangesApplied and MapCollectionUpdated route to the same image-cache cleanup;
         // PreDispose removes exactly these subscriptions.
         base.PostInitialize();
         MonitorController.EditingModeChanged += monitorController_EditingModeChanged;
         MapManager.EditModeChanged += mapManager_EditModeChanged;
         MapManager.ChangesApplied += mapManager_MapCollectionChanges;
         MapManager.MapCollectionUpdated += mapManager_MapCollectionChanges;
         MapToolbar.SearchSettingsButton.Click += mapToolbarManager_ShowMapSearchSettings;
      }

      public override void CreateNewMap(Guid parentMap, PointF relativePosition)
      {
         // Passing null for the map asks the dialog for a brand-new map; nothing is added until
         // the dialog closes with OK.
         var mapDialog = MapSystemFactory.CreateMapDialog(
            ControlsFactory,
            StringResources.NewMapDialog_Caption,
            _mapImageFilter,
            VideoMonitorView.MapView.Size,
            null, null);

         // Stored before Show so that createMapDialog_Closed can read the parent and the placement
         // point when the user confirms.
         _parentMap = parentMap;
         _newMapRelativePosition = relativePosition.ToVector3();

         // The add-first-map hint is dismissed as soon as any map creation starts.
         VideoMonitorView.MapView.CloseAddFirstMapHint();

         mapDialog.Show(VideoMonitorView, createMapDialog_Closed);
         mapDialog.MapNameValidating += createMapDialog_MapNameValidating;
      }

      private void createMapDialog_MapNameValidating(object sender, CancelEventArgs e)
      {
         var mapDialog = sender.As<IMapDialog>();
         // Cancels validation when any existing map already has exactly this name; string == is
         // case-sensitive, so "Floor" and "floor" are both accepted.
         e.Cancel = MapManager.MapCollection.Maps.Any(m => m.Name == mapDialog.Map.Name);
      }

      private void createMapDialog_Closed(IMapDialog dialog)
      {
         // A pending marker drawn on the null map is removed from the scene whatever the dialog
         // result, and the allocated adapters are refreshed to match.
         if (_markerOnNullMap != null)
         {
            RemoveMarkerFromMapScene(_markerOnNullMap.ComponentName);
            UpdateAllocatedOnMapAdapters();
         }

         // On cancel, the pending marker is dropped so that a later map creation doesn't pick it
         // up.
         if (dialog.DialogResult != DialogResult.OK)
         {
            _markerOnNullMap = null;
            return;
         }

         var newMap = dialog.Map;
         // The image resource is normalised before the map enters the collection, and the pending
         // marker moves onto the new map only while there is still no current map.
         addOrUpdateImageResourceForRasterMap(newMap);
         addVideoCameraMarkerToSpecifiedMapIfCurrentMapIsNull(newMap);

         MapManager.MapCollection.Add(newMap);

         // A raster map whose parent is found is attached as a child at the stored position, and
         // the current map is force-reloaded so the child shows. A geo map, or a parent that can't
         // be found, makes the new map current instead.
         if (!(newMap is GeoMap))
         {
            var map = MapManager.GetMapById(_parentMap) as Map;
            if (map != null)
            {
               // The parent's image plane is looked up by map name, so the parent must already be
               // present in the scene's MapImages under that name.
               var mapImagePlane = Scene.MapPlane.MapImages[map.Name];
               mapImagePlane.AddChildMap(newMap as Map, _newMapRelativePosition);

               SetMap(MapManager.CurrentMap, new SetMapOptions { ForceMapReload = true });
               return;
            }
         }
         MapManager.CurrentMap = newMap;
      }

      private void mapSceneContextMenuProcessor_RequestToChangeMapImageProperties(object sender, EventArgs e)
      {
         // The dialog edits a copy, so a cancelled dialog leaves the real map untouched. The copy
         // takes its position and zoom from the live surface, so the dialog starts from the
         // current view.
         var edittingMap = SpecifiedMap.Copy();
         edittingMap.Position = Scene.MapSurface.Position;
         edittingMap.Zoom = Scene.MapSurface.Zoom;
         var mapDialog = MapSystemFactory.CreateMapDialog(
          ControlsFactory,
         StringResources.EditMapDialog_Caption,
         _mapImageFilter,
         VideoMonitorView.MapView.Size,
         edittingMap, null);

         mapDialog.Show(VideoMonitorView, editMapPropertiesDialog_Closed);
         mapDialog.MapNameValidating += editMapPropertiesDialog_MapNameValidating;
      }

      private void editMapPropertiesDialog_MapNameValidating(object sender, CancelEventArgs e)
      {
         var mapDialog = sender.As<IMapDialog>();
         // The map being edited is excluded by Id, so keeping its own name passes while taking
         // another map's name fails.
         e.Cancel = MapManager.MapCollection.Maps.Any(m => m.Id != mapDialog.Map.Id && m.Name == mapDialog.Map.Name);
      }

      private void editMapPropertiesDialog_Closed(IMapDialog dialog)
      {
         // Only OK applies: the image is normalised first, then updateCurrentMap swaps the edited
         // copy into the collection.
         if (dialog.DialogResult != DialogResult.OK)
         {
            return;
         }

         addOrUpdateImageResourceForRasterMap(dialog.Map);
         updateCurrentMap(dialog.Map);
      }

      protected override void PreDispose()
      {
         // Mirrors PostInitialize; every subscription made there must be removed here.
         base.PreDispose();
         MonitorController.EditingModeChanged -= monitorController_EditingModeChanged;
         MapManager.EditModeChanged -= mapManager_EditModeChanged;
         MapManager.ChangesApplied -= mapManager_MapCollectionChanges;
         MapManager.MapCollectionUpdated -= mapManager_MapCollectionChanges;
         MapToolbar.SearchSettingsButton.Click -= mapToolbarManager_ShowMapSearchSettings;
      }

      protected override void PostDispose()
      {
         base.PostDispose();
         // The shared GMap.NET state is shut down only after the base dispose has run.
         shutdownGMaps();
      }

      private static void shutdownGMaps()
      {
         // GMaps.Instance is a process-wide singleton, so these steps affect every geo map in the
         // process. Tile caching is cancelled, the instance is told no maps remain, WaitForCache
         // is signalled so anything blocked on it can proceed, and the memory cache is cleared.
         var instance = GMap.NET.GMaps.Instance;
         instance.CancelTileCaching();
         instance.NoMapInstances = true;
         instance.WaitForCache.Set();
#pragma warning disable SA1129 // Do not use default value type constructor
         instance.MemoryCache.Clear();
#pragma warning restore SA1129 // Do not use default value type constructor
      }

      protected override void InitializeContextMenu()
      {
         base.InitializeContextMenu();
         // The same requestToRemoveMarker handler serves the camera, sensor, relay and generic
         // marker menus; UnsubscribeFromContextMenu must mirror this list entry for entry.
         VideoCameraContextMenuProcessor.RequestToRemove += requestToRemoveMarker;
         VideoCameraContextMenuProcessor.RequestToAddRelay += videoCameraContextMenuProcessor_RequestToAddRelay;
         VideoCameraContextMenuProcessor.RequestToAddSensor += videoCameraContextMenuProcessor_RequestToAddSensor;
         SensorContextMenuProcessor.RequestToRemove += requestToRemoveMarker;
         RelayContextMenuProcessor.RequestToRemove += requestToRemoveMarker;
         MarkerContextMenuProcessor.RequestToRemove += requestToRemoveMarker;
         MapSceneContextMenuProcessor.RequestToAddCamera += mapSceneContextMenuProcessor_RequestToAddCamera;
         MapSceneContextMenuProcessor.RequestToAddTransitionToMap += mapSceneContextMenuProcessor_RequestToAddTransitionToMap;
         MapSceneContextMenuProcessor.RequestToAddRelay += mapSceneContextMenuProcessor_RequestToAddRelay;
         MapSceneContextMenuProcessor.RequestToAddSensor += mapSceneContextMenuProcessor_RequestToAddSensor;
         MapSceneContextMenuProcessor.RequestToRemoveMap += mapSceneContextMenuProcessor_RequestToRemoveMap;
         MapSceneContextMenuProcessor.RequestToAddMap += mapSceneContextMenuProcessor_RequestToAddMap;
         MapSceneContextMenuProcessor.RequestToChangeMapImageProperties += mapSceneContextMenuProcessor_RequestToChangeMapImageProperties;
         MapSceneContextMenuProcessor.RequestToAddRegion += requestToAddRegion;
         MapSceneContextMenuProcessor.RequestToAddVirtualObject += requestToAddVirtualObject;
         MapSceneContextMenuProcessor.RequestToAddMapParent += mapSceneContextMenuProcessor_RequestToAddMapParent;
      }

      protected override void UnsubscribeFromContextMenu()
      {
         base.UnsubscribeFromContextMenu();
         // Each line undoes one subscription from InitializeContextMenu; a missing line would
         // leave that handler attached.
         VideoCameraContextMenuProcessor.RequestToRemove -= requestToRemoveMarker;
         VideoCameraContextMenuProcessor.RequestToAddRelay -= videoCameraContextMenuProcessor_RequestToAddRelay;
         VideoCameraContextMenuProcessor.RequestToAddSensor -= videoCameraContextMenuProcessor_RequestToAddSensor;
         SensorContextMenuProcessor.RequestToRemove -= requestToRemoveMarker;
         RelayContextMenuProcessor.RequestToRemove -= requestToRemoveMarker;
         MarkerContextMenuProcessor.RequestToRemove -= requestToRemoveMarker;
         MapSceneContextMenuProcessor.RequestToAddCamera -= mapSceneContextMenuProcessor_RequestToAddCamera;
         MapSceneContextMenuProcessor.RequestToAddTransitionToMap -= mapSceneContextMenuProcessor_RequestToAddTransitionToMap;
         MapSceneContextMenuProcessor.RequestToAddRelay -= mapSceneContextMenuProcessor_RequestToAddRelay;
         MapSceneContextMenuProcessor.RequestToAddSensor -= mapSceneContextMenuProcessor_RequestToAddSensor;
         MapSceneContextMenuProcessor.RequestToRemoveMap -= mapSceneContextMenuProcessor_RequestToRemoveMap;
         MapSceneContextMenuProcessor.RequestToAddMap -= mapSceneContextMenuProcessor_RequestToAddMap;
         MapSceneContextMenuProcessor.RequestToChangeMapImageProperties -= mapSceneContextMenuProcessor_RequestToChangeMapImageProperties;
         MapSceneContextMenuProcessor.RequestToAddRegion -= requestToAddRegion;
         MapSceneContextMenuProcessor.RequestToAddVirtualObject -= requestToAddVirtualObject;
         MapSceneContextMenuProcessor.RequestToAddMapParent -= mapSceneContextMenuProcessor_RequestToAddMapParent;
      }

      protected override void OnMapChanged()
      {
         // The delete-map item is visible only while a map is specified; the visibility updates
         // run before the base reacts to the change.
         _layoutSelectorButtonPresenter.SetDeleteMapItemVisibility(SpecifiedMap != null);
         notifyVideoMonitorViewAboutMapVisibility();
         base.OnMapChanged();
      }

      protected override void PostMapViewModeSet()
      {
         // The add-first-map hint has no place in Immersion or None mode.
         if ((MapViewMode == MapViewMode.Immersion) || (MapViewMode == MapViewMode.None))
         {
            VideoMonitorView.MapView.CloseAddFirstMapHint();
         }

         // Unlike OnMapChanged, here the delete item depends on the view mode rather than on
         // whether a map is specified.
         _layoutSelectorButtonPresenter.SetDeleteMapItemVisibility(MapViewMode != MapViewMode.None);
         notifyVideoMonitorViewAboutMapVisibility();
         base.PostMapViewModeSet();
      }

      private void mapSceneContextMenuProcessor_RequestToAddCamera(object sender, KeyValueDataEventArgs<String, Vector3> e)
      {
         // Key is the camera's component name and Value the clicked position; if no adapter exists
         // for that name, nothing is added.
         ICameraAdapter cameraAdapter = BusinessLayerProvider.GetCameraAdapter(e.Key);
         if (cameraAdapter != null)
         {
            addCameraAdapterToMap(cameraAdapter, e.Value);
         }
      } 

      private void mapSceneContextMenuProcessor_RequestToAddTransitionToMap(object sender, KeyValueDataEventArgs<Guid, Vector3> e)
      {
         var linkedMapId = e.Key;
         // A transition is added only if the linked map is among the available maps. Its name is a
         // fresh GUID string, so every transition marker is unique.
         if (MapManager.GetAvailableMaps().Any(map => map.Id == linkedMapId))
         {
            var marker = new TransitionToLinkedMapMarker(Guid.NewGuid().ToString(), linkedMapId, e.Value);
            SpecifiedMap.AddMarker(marker);
            var transitionToLinkedMapMarkerEntity = Scene.CreateTransitionToLinkedMapMarkerEntity(SpecifiedMap, marker);
            transitionToLinkedMapMarkerEntity.SetRelativePosition(e.Value);
         }
      } 

      private void mapSceneContextMenuProcessor_RequestToAddSensor(object sender, KeyValueDataEventArgs<String, Vector3> e)
      {
         // Scene-menu requests carry the component name in Key and a clicked position, with no
         // camera, so the marker is unpinned.
         addEquipment<SensorMarker>(e.Key, string.Empty, e.Value);
      }

      private void mapSceneContextMenuProcessor_RequestToAddRelay(object sender, KeyValueDataEventArgs<String, Vector3> e)
      {
         addEquipment<RelayMarker>(e.Key, string.Empty, e.Value);
      }

      private void videoCameraContextMenuProcessor_RequestToAddSensor(object sender, KeyValueDataEventArgs<String, String> e)
      {
         // Camera-menu requests carry the camera name in Key and the component name in Value; the
         // position is zero because the marker is pinned to the camera.
         addEquipment<SensorMarker>(e.Value, e.Key, Vector3.Zero);
      }

      private void videoCameraContextMenuProcessor_RequestToAddRelay(object sender, KeyValueDataEventArgs<String, String> e)
      {
         addEquipment<RelayMarker>(e.Value, e.Key, Vector3.Zero);
      }

      private void addEquipment<TMarker>(String componentName, String cameraName, Vector3 position) where TMarker : IpDeviceEquipmentMarker
      {
         // Only SensorMarker is singled out; any other TMarker produces a RelayMarker.
         bool isSensor = typeof(TMarker) == typeof(SensorMarker);
         IpDeviceEquipmentMarker marker = isSensor ?
            (IpDeviceEquipmentMarker)new SensorMarker(componentName, cameraName) :
                        new RelayMarker(componentName, cameraName);

         marker.RelativePosition = position;
         // A non-empty camera name pins the marker to that camera, sensors on the left edge and
         // relays on the right, with offset 0. For example, addEquipment<RelayMarker>("R1",
         // "Cam1", Vector3.Zero) pins R1 to Cam1's right edge.
         marker.PinnedState = string.IsNullOrEmpty(cameraName) ?
            PinnedState.Unpinned :
            new PinnedState(cameraName, isSensor ? PinEdge.Left : PinEdge.Right, 0);

         // The business map gets the marker first; the scene builder then creates its entity from
         // it.
         SpecifiedMap.AddMarker(marker);
         MapSceneBuilder.CreateComponentEquipment(SpecifiedMap, marker, null);
      }

      private void requestToAddRegion(object sender, DataEventArgs<Vector3> e)
      {
         // The region starts at the clicked point and is added to both the business map and the
         // scene.
         var marker = new RegionMarker(e.Data);
         SpecifiedMap.AddMarker(marker);
         Scene.CreateRegion(SpecifiedMap, marker);
      }

      private void requestToAddVirtualObject(object sender, DataEventArgs<Vector3> e)
      {
         // The default title only prefills the dialog; the marker reaches the map and the scene
         // only through the OK callback.
         var marker = new VirtualObjectMarker(e.Data) { Title = "Virtual object" };
         editVirtualObject(marker, newMarker =>
         {
            SpecifiedMap.AddMarker(newMarker);
            Scene.CreateVirtualObject(SpecifiedMap, newMarker);
         });
      }

      private void onEditVirtualObject(IMenuItem item)
      {
         // The Tag is the entity that FillMarkerContextMenu attached to this item. On OK the
         // dialog has already changed its marker, so the entity only needs to refresh from it.
         var entity = item.Tag as VirtualObjectEntity;
         editVirtualObject(entity.TypedMarker, marker =>
         {
            entity.UpdateMarker();
         });
      }

      private void editVirtualObject(VirtualObjectMarker marker, Action<VirtualObjectMarker> onOk)
      {
         var dialog = new VirtualObjectDialog();
         // The dialog receives the manager's script list and, when a marker is given, that
         // marker's current title, script and variables.
         dialog.Scripts = MapManager.Scripts;
         if (marker != null)
         {
            dialog.MarkerName = marker.Title;
            dialog.ScriptId = marker.ScriptId;
            dialog.ScriptVariables = marker.ScriptVariables;
         }

         dialog.Show(
            VideoMonitorView,
            ok =>
            {
               if (ok)
               {
                  // The whole script collection is replaced with the dialog's, then the marker
                  // fields are copied. DisplayTitle is always switched on before the caller's onOk
                  // runs.
                  MapManager.Scripts = dialog.Scripts;
                  marker.Title = dialog.MarkerName;
                  marker.DisplayTitle = true;
                  marker.ScriptId = dialog.ScriptId;
                  marker.ScriptVariables = dialog.ScriptVariables;

                  onOk.Invoke(marker);
               }
            });
      }

      internal override void FillMarkerContextMenu(MarkerEntity marker, List<IMenuItem> items)
      {
         // The edit item goes first and carries the entity as its tag; the processor's common
         // items and the base items follow.
         if (marker is VirtualObjectEntity)
         {
            items.Add(MarkerContextMenuProcessor.CreateMenuItem("Edit virtual object", onEditVirtualObject, null, marker));
         }

         MarkerContextMenuProcessor.CreateMenuItems(items);
         base.FillMarkerContextMenu(marker, items);
      }

      /// <summary>
      /// Occurs when map have to be delete from collection.
      /// </summary>
      private void mapSceneContextMenuProcessor_RequestToRemoveMap(object sender, DataEventArgs<Guid> eventArgs)
      {
         // An unknown id leaves the collection unchanged.
         Guid id = eventArgs.Data;
         IMap map = MapManager.GetMapById(id);
         if (map != null)
         {
            MapManager.MapCollection.Remove(map);
         }
      }

      /// <summary>
      /// Occurs when new map have to be add to collection.
      /// </summary>
      private void mapSceneContextMenuProcessor_RequestToAddMap(object sender, KeyValueDataEventArgs<Guid, Vector3> e)
      {
         // The clicked point is passed as a PointF; CreateNewMap converts it back to a Vector3 for
         // _newMapRelativePosition.
         CreateNewMap(e.Key, e.Value.ToPointF());
      }

      private void mapSceneContextMenuProcessor_RequestToAddMapParent(object sender, KeyValueDataEventArgs<Guid, Vector3> e)
      {
         // The child id is stored for the close callback and also passed to the dialog as a
         // string.
         _childMap = e.Key;
         var mapDialog = MapSystemFactory.CreateMapDialog(
            ControlsFactory,
            StringResources.AddParentMapDialog_Caption,
            _mapImageFilter,
            VideoMonitorView.MapView.Size,
            null,
            _childMap.ToString());

          // Converted through PointF the same way CreateNewMap does, so both flows store the
          // position in the same form.
          _newMapRelativePosition = e.Value.ToPointF().ToVector3();

         VideoMonitorView.MapView.CloseAddFirstMapHint();

         mapDialog.Show(VideoMonitorView, createAddMapParentDialog_Closed);
      }

      private void createAddMapParentDialog_Closed(IMapDialog dialog)
      {
         // Same steps as createMapDialog_Closed, except that there is no scene clean-up of a
         // pending marker before the result check.
         if (dialog.DialogResult != DialogResult.OK)
         {
            _markerOnNullMap = null;
            return;
         }

         var newMap = dialog.Map;
         addOrUpdateImageResourceForRasterMap(newMap);
         addVideoCameraMarkerToSpecifiedMapIfCurrentMapIsNull(newMap);

         MapManager.MapCollection.Add(newMap);

         if (!(newMap is GeoMap))
         {
            // The child is looked up among the available maps by id. The new map is attached above
            // the child's image plane, and the view switches to the new parent rather than
            // reloading the current map.
            var map = MapManager.GetAvailableMaps().FirstOrDefault(m => m.Id == _childMap) as Map;
            if (map != null)
            {
               var mapImagePlane = Scene.MapPlane.MapImages[map.Name];
               mapImagePlane.AddParentMap(newMap as Map, _newMapRelativePosition);

               SetMap(newMap, new SetMapOptions { ForceMapReload = true });
               return;
            }
         }
         MapManager.CurrentMap = newMap;
      }

      /// <summary>
      /// Update current map.
      /// </summary>
      private void updateCurrentMap(IMap newMap)
      {
         // The arrangement takes the dialog's zoom and position so the view keeps the framing
         // chosen there. The collection entry is replaced under the current map's id, and the map
         // is then reapplied.
         MapArrangement.Zoom = newMap.Zoom;
         MapArrangement.Position = newMap.Position;
         Guid id = MapManager.CurrentMap.Id;
         MapManager.MapCollection.UpdateMap(id, newMap);
         SetMap(MapManager.CurrentMap);
      }

      /// <summary>
      /// Add marker on map scene.
      /// </summary>
      /// <param name="plane">Image plane markers should be added to.</param>
      /// <param name="m">Marker business object.</param>
      internal override async Task AddMarkerAsync(MapImagePlane plane, Marker m)
      {
         // The first matching type wins, so the order of these checks matters for a marker that
         // fits several branches; markers matching none are not drawn.
         if (m is TransitionToLinkedMapMarker transitionMarker)
         {
            MapSceneBuilder.CreateTransitionToLinkMap(plane.Map, transitionMarker);
         }
         else if (m is DeviceNodeMarker deviceNodeMarker)
         {
            await MapSceneBuilder.CreateDeviceNodeAsync(plane.Map, deviceNodeMarker);
         }
         else if (m is VideoCameraMarker videoMarker)
         {
            // A camera marker whose adapter is unknown gets no entity, but the allocated adapters
            // are refreshed in both cases.
            ICameraAdapter camera = BusinessLayerProvider.GetCameraAdapter(videoMarker.ComponentName);
            if (camera != null)
            {
               addVideoCameraMarker(plane, videoMarker, camera);
            }

            UpdateAllocatedOnMapAdapters();
         }
         else if (m is IpDeviceEquipmentMarker equipmentMarker)
         {
            MapSceneBuilder.CreateComponentEquipment(plane.Map, equipmentMarker, null);
         }
         else if (m is MacroMarker macroMarker)
         {
            Scene.CreateMacro(plane.Map, macroMarker);
         }
      }

      private void addVideoCameraMarker(MapImagePlane plane, VideoCameraMarker marker, ICameraAdapter cameraAdapter)
      {
         // After the entity is built, it is found by component name, and the plane's map position
         // is updated for it before the camera is selected.
         MapSceneBuilder.CreateVideoCamera(plane.Map, marker, cameraAdapter, onlyViewOnArm: false);

         MarkerEntity s = Scene.MarkerEntities.FirstOrDefault(m => m.Name == marker.ComponentName);
         plane.UpdateMapPosition(s.Yield());

         Scene.SetSelectedVideoCamera(marker.ComponentName);
      }

      /// <summary>
      /// Sets the marker to place on the new map and opens the map creation dialog.
      /// </summary>
      public override void CreateMapWithMarker(IMarker marker)
      {
         // Guid.Empty and PointF.Empty give the dialog no parent to attach to, so after OK the new
         // map becomes the current map and receives this marker.
         _markerOnNullMap = marker;
         CreateNewMap(Guid.Empty, PointF.Empty);
      }

      /// <summary>
      /// Removes images of maps that no longer exist from the cache.
      /// </summary>
      protected override void OnMapsRefreshed(object sender, DataEventArgs<IEnumerable<IMap>> e)
      {
         // Pruning runs after the base has processed the refreshed maps.
         base.OnMapsRefreshed(sender, e);
         removeUnusedImagesFromCache();
      }

      protected override void SubscribeToView()
      {
         base.SubscribeToView();
         // Both view requests add a camera at a generated position; UnsubscribeFromView removes
         // the same pair.
         VideoMonitorView.ChannelCollection.AddCameraAdapterToMapRequest += channelCollection_AddCameraAdapterToMapRequest;
         VideoMonitorView.AddMarkerOnMapRequested += addMarkerOnMapRequestedHandler;
      }

      protected override void UnsubscribeFromView()
      {
         base.UnsubscribeFromView();
         VideoMonitorView.ChannelCollection.AddCameraAdapterToMapRequest -= channelCollection_AddCameraAdapterToMapRequest;
         VideoMonitorView.AddMarkerOnMapRequested -= addMarkerOnMapRequestedHandler;
      }

      private void requestToRemoveMarker(object sender, DataEventArgs<String> e)
      {
         RemoveMarker(e.Data);
      }

      public override void RemoveMarker(String name)
      {
         // A camera marker is removed together with the markers tied to it; any other marker is
         // removed alone. A name with no business marker is still removed from the scene.
         var marker = MapManager.FindMarker(name);
         if (marker is IVideoCameraMarker)
         {
            removeMarkersForVideoCamera(name);
            UpdateAllocatedOnMapAdapters();
         }
         else
         {
            removeMarker(marker, name);
         }

         if (MapManager.CurrentMap == null)
         {
            // While there is no current map, removing the pending marker's component clears it so
            // that map creation no longer places it.
            if (_markerOnNullMap?.ComponentName == name)
            {
               _markerOnNullMap = null;
            }
         }
      }

      private void removeMarker(IMarker marker, String name)
      {
         if (marker != null)
         {
            // The marker is removed from every level of the specified map, not only the visible
            // one.
            SpecifiedMap.Levels.ForEach(map => map.RemoveMarker(marker));
         }

         RemoveMarkerFromMapScene(name);
      }

      /// <summary>
      /// Remove markers for specified camera from current map.
      /// They can be in other maps however.
      /// </summary>
      /// <param name="cameraName">Unique name of video camera.</param>
      private void removeMarkersForVideoCamera(String cameraName)
      {
         // MarkerControllers is keyed by marker name. Names whose business marker can't be found
         // yield null and are dropped by OfType.
         var cameraRelatedMarkers = MarkerControllers
            .Where(pair => pair.Value.IsRelatedToComponent(cameraName))
            .Select(pair => MapManager.FindMarker(pair.Key))
            .OfType<IMarker>();

         // ToList takes a snapshot before any removal, because the query reads MarkerControllers
         // lazily.
         foreach (var removingMarker in cameraRelatedMarkers.ToList())
         {
            var equipmentMarker = removingMarker as IpDeviceEquipmentMarker;
            // The camera's own marker and any other non-equipment marker are always removed;
            // sensors and relays go only when pinned, so unpinned equipment stays on the map.
            if (equipmentMarker == null || equipmentMarker.PinnedState.IsPinned)
            {
               removeMarker(removingMarker, removingMarker.ComponentName);
            }
         }
      }

      private void scene_InactiveCameraClicked(object sender, InactiveCameraClickedEventArgs e)
      {
         // If a layout containing the clicked camera was applied and that layout isn't bound to a
         // map, the map and layout mode are reapplied.
         var mapWasChanged = MapManager.SwitchToSuitableLayoutIfSelectedCameraAbsentInCurrentLayout(e.CameraName);
         if (mapWasChanged && (Layout.MapId == Guid.Empty))
         {
            ApplyMapAndLayoutMode();
         }
      }

      protected override void OnStateTransitionCompleted()
      {
         base.OnStateTransitionCompleted();

         // After a transition, the hint appears only when the mode has moved from None to
         // MapAndLayout and isAddFirstMapHintCanBeShowed allows it.
         if (isAddFirstMapHintCanBeShowed() &&
            (Scene.MapViewMode == MapViewMode.MapAndLayout) &&
            (Scene.MapViewModeState.PrevMapViewModeState != null) &&
            (Scene.MapViewModeState.PrevMapViewModeState.MapViewMode == MapViewMode.None))
         {
            VideoMonitorView.MapView.ShowAddFirstMapHint();
         }
      }

      protected override void SetArrangementValue(Action<MapArrangement> setter)
      {
         // One value is written to as many as three arrangements: the base one, the one stored for
         // this layout and map, and, in edit mode, the arrangement of a layout bound to this map.
         base.SetArrangementValue(setter);
         setter(MapManager.MapArrangementCollection[CurrentLayoutId, SpecifiedMapId]);
         if (IsEditMode && isCurrentLayoutLinkedToCurrentMap())
         {
            setter(Layout.MapArrangement);
         }
      }

      private bool isCurrentLayoutLinkedToCurrentMap()
      {
         // An empty id never counts as linked, even when no map is specified.
         return ((Layout.MapId == SpecifiedMapId) && (Layout.MapId != Guid.Empty));
      }

      private bool isAddFirstMapHintCanBeShowed()
      {
         // The hint appears at most once, and only in MapAndLayout or MapOnly with the toolbar in
         // edit mode and no maps at all.
         if (!VideoMonitorView.MapView.IsAddFirstMapHintShowedOneTime)
         {
            if ((MapViewMode == MapViewMode.MapAndLayout) ||
               (MapViewMode == MapViewMode.MapOnly))
            {
               if (MapToolbar.IsEditMode)
               {
                  return MapManager.HasMaps == false;
               }
            }
         }

         return false;
      }

      protected override void TransitToLinkedMap(IMap map)
      {
         // Setting CurrentMap on the business layer's manager is what moves the view to the linked
         // map.
         BusinessLayerProvider.MapManager.CurrentMap = map;
      }

      private void addOrUpdateImageResourceForRasterMap(IMap map)
      {
         // Geo maps have no raster image to manage.
         if (map is IGeoMap)
         {
            return;
         }

         // A missing source file name or loader falls back to the default image.
         if (String.IsNullOrEmpty(map.ImageResource.SourceFileName) ||
            (map.ImageResource.Loader == null))
         {
            map.ImageResource = MapImageResource.Default;
         }

         // A non-default image is stored in the map manager, which then becomes its loader, so
         // later loads go through the manager.
         if (!map.ImageResource.IsDefault)
         {
            MapManager.AddOrUpdateImageResource(map.ImageResource.Open(), map.ImageResource.Name);
            map.ImageResource.Loader = MapManager;
         }

         // Every image type except Scn is given the default map size.
         if (map.ImageResource.Type != ImageType.ImageType_Scn)
         {
            map.SetDefaultSize();
         }
      }

      private void addVideoCameraMarkerToSpecifiedMapIfCurrentMapIsNull(IMap specifiedMap)
      {
         // Runs only when a marker is waiting and there is still no current map; the marker is
         // then handed over once and cleared.
         if ((_markerOnNullMap == null) || (MapManager.CurrentMap != null))
         {
            return;
         }

         specifiedMap.AddMarker(_markerOnNullMap);
         _markerOnNullMap = null;
      }

      private void mapManager_EditModeChanged(object sender, EventArgs e)
      {
         // Entering edit mode reloads the current map so that the marker controllers get their
         // connection states. The flag is then pushed to the toolbar, scene, immersion controller
         // and every context-menu processor.
         if (IsEditMode)
         {
            // It is necessary to set some marker controllers connection states.
            SetMap(MapManager.CurrentMap);
         }

         MapToolbar.IsEditMode = IsEditMode;
         Scene.IsEditMode = IsEditMode;
         ImmersionModeController.IsEditMode = IsEditMode;
         VideoCameraContextMenuProcessor.IsEditMode = IsEditMode;
         SensorContextMenuProcessor.IsEditMode = IsEditMode;
         RelayContextMenuProcessor.IsEditMode = IsEditMode;
         MapSceneContextMenuProcessor.IsEditMode = IsEditMode;
         MarkerContextMenuProcessor.IsEditMode = IsEditMode;

         // Each mode change either shows or closes the hint, so its state always matches the
         // current conditions.
         if (isAddFirstMapHintCanBeShowed())
         {
            VideoMonitorView.MapView.ShowAddFirstMapHint();
         }
         else
         {
            VideoMonitorView.MapView.CloseAddFirstMapHint();
         }

         UpdateMapButtonVisibility();
      }

      private void mapManager_MapCollectionChanges(object sender, EventArgs e)
      {
         // Both the applied-changes and collection-updated events prune the image cache.
         removeUnusedImagesFromCache();
      }

      private void addMarkerOnMapRequestedHandler(object sender, DataEventArgs<String> e)
      {
         // The request carries a camera name; unknown names are ignored. The channel-collection
         // request below carries the adapter itself.
         ICameraAdapter camera = BusinessLayerProvider.GetCameraAdapter(e.Data);
         if (camera != null)
         {
            var markerRelativePosition = getPositionForNewVideoCameraMarker();
            addCameraAdapterToMap(camera, markerRelativePosition);
         }
      }

      private void channelCollection_AddCameraAdapterToMapRequest(object sender, DataEventArgs<ICameraAdapter> e)
      {
         var markerRelativePosition = getPositionForNewVideoCameraMarker();
         addCameraAdapterToMap(e.Data, markerRelativePosition);
      }

      private void addCameraAdapterToMap(ICameraAdapter cameraAdapter, Vector3 markerRelativePosition)
      {
         // No specified map means nowhere to put the marker. A camera that already has a marker on
         // any map, found by FindMarker, is not added again.
         if (SpecifiedMap == null)
         {
            return;
         }

         if (MapManager.FindMarker(cameraAdapter.Name) == null)
         {
            VideoCameraMarker videoMarker;

            // On a geo map a camera with a known geo position is placed there instead of at the
            // suggested point, and its field of view is turned to the camera's azimuth.
            if (SpecifiedMap is IGeoMap)
            {
               var geoPosition = cameraAdapter.Camera.GeoPosition;

               if (!geoPosition.IsEmpty)
               {
                  markerRelativePosition = Scene.MapSurface.MapProvider.FromMapPointToRelative(geoPosition);
               }

               videoMarker = new VideoCameraMarker(cameraAdapter.Name, markerRelativePosition, Scene.GetDefaultFieldOfView());

               if (!geoPosition.IsEmpty)
               {
                  videoMarker.SetFieldOfViewDirectionByAzimuth(cameraAdapter.Camera.GeoLocationAzimut);
               }
            }
            else
            {
               videoMarker = new VideoCameraMarker(cameraAdapter.Name, markerRelativePosition, Scene.GetDefaultFieldOfView());
            }

            // The marker enters the business map, its entity is built on the current image plane,
            // and all markers are rebuilt.
            SpecifiedMap.AddMarker(videoMarker);

            addVideoCameraMarker(Scene.MapPlane.MapImage, videoMarker, cameraAdapter);
            MapSceneBuilder.RebuildMarkers();
         }
      }

      private Vector3 getPositionForNewVideoCameraMarker()
      {
         var random = new Random();
         // x is uniform in [-r, r], and y = ±sqrt(r² − x²) with a random sign, so the point lies
         // on the circle of radius r, not inside it. With r = 0.05 and x = 0.03, y is ±0.04.
         var x = ((random.NextDouble() * 2) - 1) * CIRCLE_RADIUS_FOR_POSITION_NEW_VIDEO_CAMERA;
         var R2 = global::System.Math.Pow(CIRCLE_RADIUS_FOR_POSITION_NEW_VIDEO_CAMERA, 2);
         var y = ((random.Next() % 2 == 0 ? 1 : -1) * global::System.Math.Sqrt(R2 - (x * x)));

         var width = Scene.Width;
         var depth = Scene.Depth;
         // Scaling y by width/depth stretches the circle to the scene's aspect ratio.
         var scale = width / depth;
         var local = new PointF((float)x, (float)(y * scale));

         // Adding 0.5 moves the origin to the surface centre. On an 800×600 surface with local
         // (0.03, 0.04) this gives pixel (424, 324).
         var xx = Scene.MapSurface.Size.Width * (local.X + 0.5f);
         var yy = Scene.MapSurface.Size.Height * (local.Y + 0.5f);
         var globalPos = Scene.MapSurface.FromLocalToMapPoint(new Point((int)xx, (int)yy));

         if (!(SpecifiedMap is IGeoMap))
         {
            // For raster maps each axis is multiplied by half the map size; for example, a global
            // X of 0.2 on a map 100 wide gives 10. Geo maps convert through the map provider
            // instead.
            return new Vector3(globalPos.X * SpecifiedMap.Size.x / 2.0, globalPos.Y * SpecifiedMap.Size.y / 2.0, 0);
         }

         return Scene.MapSurface.MapProvider.FromMapPointToRelative(globalPos);
      }

      private void notifyVideoMonitorViewAboutMapVisibility()
      {
         // Channels see the map as visible only when the view mode isn't None and a map is
         // specified.
         bool mapIsVisibleOnScreen = MapViewMode != MapViewMode.None;
         VideoMonitorView.ChannelCollection.SetMapVisibility(mapIsVisibleOnScreen && (SpecifiedMap != null));
      }

      private void removeUnusedImagesFromCache()
      {
         // Images named by any map in the collection, plus the null map's image, are kept; every
         // other image is evicted from the shared tile image cache. Maps without an image resource
         // contribute no name.
         var imagesNames = MapManager.MapCollection.Maps
            .Where(map => (map.ImageResource != null))
            .Select(map => map.ImageResource.Name).ToList();

         if (NullMap != null)
         {
            imagesNames.Add(NullMap.ImageResource.Name);
         }

         TileImageFactory.Instance.ImageCache.RemoveUnusedImages(imagesNames);
      }

      private void monitorController_EditingModeChanged(object sender, DataEventArgs<bool> e)
      {
         // Entering editing binds the current map to the last applied layout and clears the
         // selection. Leaving editing, when no layout is being edited, reapplies the last layout.
         if (e.Data)
         {
            assignMapToLayout();

            // clear selection when edit mode becomes active.
            Scene.RemoveSelectionExcept(null);
         }
         else if (!MonitorController.IsLayoutEditing)
         {
            SetMapViewModeAndArrangementFromLayout(MonitorController.GetLastAppliedLayout());
         }

         if (!MonitorController.IsLayoutEditing)
         {
            // Immersion mode is switched off on either transition unless a layout is being edited.
            if (ImmersionModeController.IsActivated)
            {
               ImmersionModeController.SwitchOffImmersionMode(false);
            }
         }
      }

      private void assignMapToLayout()
      {
         ILayout layout = MonitorController.GetLastAppliedLayout();

         // Immersion is never stored in a layout; with no specified map the layout's mode is
         // forced to None.
         layout.MapViewMode = GetMapViewModeExceptImmersion();

         if (SpecifiedMapId == Guid.Empty)
         {
            layout.MapViewMode = MapViewMode.None;
         }

         // None gives the layout an empty arrangement and map id. Otherwise the layout gets a
         // clone of the arrangement, so later view changes don't alter it through a shared
         // instance.
         if (layout.MapViewMode == MapViewMode.None)
         {
            layout.MapArrangement = new MapArrangement();
            layout.MapId = Guid.Empty;
         }
         else
         {
            layout.MapId = SpecifiedMapId;
            layout.MapArrangement = MapArrangement.Clone();
         }

         SetMapViewModeAndArrangementFromLayout(layout);
      }

      /// <summary>
      /// Show map search settings dialog.
      /// </summary>
      private void mapToolbarManager_ShowMapSearchSettings(object sender, EventArgs e)
      {
         // Search settings apply only to geo maps; for raster maps the button does nothing.
         var map = SpecifiedMap as IGeoMap;

         if (map == null)
         {
            return;
         }

         var dialog = MapSystemFactory.CreateMapSearchDialog(ControlsFactory, map);
         dialog.ShowMiddleCenter(VideoMonitorView.GetRootPane());
      }

      #endregion ControllableMapViewController implementation

      #endregion methods
   }
}
