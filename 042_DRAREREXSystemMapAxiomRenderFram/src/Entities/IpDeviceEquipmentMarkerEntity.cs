/*
 * Serves as the base for device-equipment markers that can be pinned. While the marker is pinned,
 * the base position update is skipped. A change in pinned state triggers a full update and a title
 * refresh. On disposal, a pinned marker looks up the video camera entity whose name matches the
 * marker's parent component and asks it to unpin this entity.
 */
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal abstract class IpDeviceEquipmentMarkerEntity : BillboardMarkerEntity
    {
        protected IpDeviceEquipmentMarkerEntity(MapScene scene, IIpDeviceEquipmentMarker marker) : base(scene, marker)
        {
            marker.PinnedStateChanged += marker_PinnedStateChanged;
        }

        public IIpDeviceEquipmentMarker TypedMarker => Marker as IIpDeviceEquipmentMarker;

        protected override void UpdatePosition()
        {
            if (!TypedMarker.PinnedState.IsPinned)
                base.UpdatePosition();
        }

        #region Event Handlers
        private void marker_PinnedStateChanged(object sender, global::System.EventArgs e)
        {
            Update();
            UpdateTitleLabel();
        }
        #endregion // Event Handlers

        protected override void dispose(bool disposeManagedResources)
        {
            // This runs outside the IsDisposed guard. If no camera entity has the matching name,
            // nothing is unpinned.
            if (TypedMarker.PinnedState.IsPinned && Scene != null)
            {
                var camera = Scene.GetEntities<VideoCameraMarkerEntity>().FirstOrDefault(camera_ => camera_.Name == TypedMarker.ParentComponentName);
                camera?.UnpinEquipment(this);
            }

            if (!IsDisposed && disposeManagedResources)
            {
                TypedMarker.PinnedStateChanged -= marker_PinnedStateChanged;
            }

            base.dispose(disposeManagedResources);
        }
    }
}
