/*
 * Lets a video camera marker be dragged to a new place on the map. The dragged payload is the
 * camera adapter looked up by the marker's component name, and a drop is allowed only when the
 * scene, the map manager, the collected adapters and the location all pass the checks in
 * OnQueryDropAcceptance.
 */
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class VideoCameraRepositionDragDropStrategy : MarkerEntityRepositionDragDropStrategy<VideoCameraMarkerEntity>
    {
        public VideoCameraRepositionDragDropStrategy(
            VideoCameraMarkerEntity markerEntity,
            ControllableMapViewController controller,
            Action finishCallback) :
            base(markerEntity, controller, finishCallback)
        {
        }

        public override object GetDragDropObject()
        {
            return DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().
                GetCameraAdapter(MarkerEntity.Marker.ComponentName);
        }

        protected override void OnQueryDropAcceptance(QueryDropAcceptanceEventArgs eventArgs)
        {
            // Adapters carried by the drag data are added to CameraAdapters, and the acceptance
            // test below requires that list to be non-empty.
            if (eventArgs.Data is ICameraAdapter cameraAdapter)
            {
                CameraAdapters.Add(cameraAdapter);
            }

            // A drop is refused in layout-only mode, when the scene is disabled, outside edit
            // mode, with no current map, when any collected adapter has no camera, or at an
            // invalid location.
            eventArgs.IsDropAcceptable =
                Scene.MapViewMode != MapViewMode.LayoutOnly &&
                Scene.IsEnabled &&
                MapManager.IsEditMode &&
                CameraAdapters.Count > 0 &&
                !CameraAdapters.Any(a => a?.Camera == null) &&
                MapManager.CurrentMap != null &&
                IsValidDropLocation(eventArgs.Location);
        }
    }
}
