/*
 * Moves an IP device equipment marker while it is dragged and lets it pin to its parent video
 * camera. Each drag step asks the camera whether the marker pins at the mouse point; otherwise the
 * base class moves it.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class IpDeviceEquipmentMarkerReposition : MarkerEntityReposition
    {
        public IpDeviceEquipmentMarkerReposition(IpDeviceEquipmentMarkerEntity markerEntity)
            : base(markerEntity)
        {
        }

        /// <summary>
        /// Looks up the camera by the marker's parent component name. If the camera reports a pin
        /// at this point, the pinned state is stored and the camera pins the marker, and true is
        /// returned without calling the base move. Otherwise a marker that was pinned is first
        /// unpinned, then moved freely by the base drag.
        /// </summary>
        protected override bool Drag(Point mouseLocation)
        {
            var ipDeviceMarkerEntity = MarkerEntity as IpDeviceEquipmentMarkerEntity;
            var videoCamera = Scene.GetCamera(ipDeviceMarkerEntity.TypedMarker.ParentComponentName);
            if (videoCamera != null)
            {
                var pinnedState = videoCamera.CanBeEquipmentPinned(ipDeviceMarkerEntity, mouseLocation);
                if (pinnedState.IsPinned)
                {
                    ipDeviceMarkerEntity.TypedMarker.PinnedState = pinnedState;
                    videoCamera.PinEquipment(ipDeviceMarkerEntity);
                    return true;
                }

                if (ipDeviceMarkerEntity.TypedMarker.PinnedState.IsPinned)
                {
                    videoCamera.UnpinEquipment(ipDeviceMarkerEntity);
                }
            }

            return base.Drag(mouseLocation);
        }
    }
}
