/*
 * Drives a map marker that leads to another map and keeps the marker's title equal to the linked
 * map's name. The constructor resolves the map manager, listens for map renames and looks up the
 * linked map by its id. When that map is found, it is stored and the title and tooltip are set. A
 * later rename of the same map, matched by id, replaces the stored map and rewrites the title.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using IBaseComponent = DRAREREX.BusinessLayer.Contracts.IBaseComponent;

namespace DRAREREX.System.Map
{
    public class TransitionToLinkedMapController :
        MarkerController<
            ITransitionToLinkedMapMarker,
            ITransitionToLinkedMapMarkerEntity,
            IBaseComponent,
            IComponentAdapter>,
        ITransitionToLinkedMapController
    {
        IMapManager _mapManager;
        IMap _linkedMap;


        /// <summary>
        /// Created once per controller instance, giving each controller its own identifier.
        /// </summary>
        public Guid Guid { get; } = Guid.NewGuid();
        

        public TransitionToLinkedMapController(
            ITransitionToLinkedMapMarker marker,
            IComponentAdapter component,
            IBusinessLayerProvider businessLayerProvider,
            IMapScene mapScene,
            IVideoMonitorView videoMonitorView,
            IMap map)
            :
            base(
                marker,
                component,
                businessLayerProvider,
                videoMonitorView,
                mapScene, 
                map)
        {
            _mapManager = DependencyInjector.ServiceLocator.GetInstance<IMapManager>();
            _mapManager.MapCollection.MapRenamed += mapCollection_MapRenamed;
            var linkedMap = getMap(marker.LinkedMap);
            // When the id matches no map, _linkedMap stays null and the rename handler will never
            // update this marker.
            if (linkedMap != null)
                changeLinkedMap(linkedMap);
        }

        void mapCollection_MapRenamed(object sender, DataEventArgs<IMap> e)
        {
            var renamedMap = e.Data;
            // Renames of other maps are ignored. The renamed instance replaces the stored one, so
            // the title reads the new name.
            if (renamedMap != null && _linkedMap != null && renamedMap.Id == _linkedMap.Id)
                changeLinkedMap(renamedMap);
        }

        void changeLinkedMap(IMap map)
        {
            _linkedMap = map;
            UpdateMarkerTitleAndToolTip();
        }

        IMap getMap(Guid mapId)
        {
            return _mapManager.GetMapById(mapId);
        }


        public override void OnUpdateMarkerState()
        {
            MarkerEntity.UpdateMarker();
        }

        public override void RemoveMarkerFromScene()
        {
            if (IsDisposed)
                return;
            
            // Removal uses the marker entity's name, because this controller has no component to
            // take a name from.
            MapScene.RemoveMarker(MarkerEntity.Name);
        }

        protected override ITransitionToLinkedMapMarkerEntity CreateMarkerEntity(IMap map, ITransitionToLinkedMapMarker marker)
        {
            return MapScene.CreateTransitionToLinkedMapMarkerEntity(map, marker);
        }

        protected override IBaseComponent GetComponent(string componentName)
        {
            // No component backs a map transition marker; null is returned for any name.
            return null;
        }

        protected override void UpdateMarkerTitleAndToolTip()
        {
            // Both guards make this a no-op until a linked map is known and the marker entity
            // exists.
            if (_linkedMap == null)
                return;

            if (MarkerEntity == null)
                return;
            
            MarkerEntity.Title = _linkedMap.Name;
            MarkerEntity.ToolTipInfo.Title = StringResources.TransitionToOtherMap_ToolTip_Title;
        }

        public override void Dispose()
        {
            if (IsDisposed)
                return;

            _mapManager.MapCollection.MapRenamed -= mapCollection_MapRenamed;
            _mapManager = null;

            base.Dispose();
        }
    }
}
