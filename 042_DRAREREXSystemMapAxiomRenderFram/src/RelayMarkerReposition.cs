/*
 * Relay version of the IP device equipment marker drag behavior. It supplies the base class's
 * hooks by asking the video camera whether the relay's rectangle can be pinned, and by pinning or
 * unpinning the relay on that camera.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    class RelayMarkerReposition : IpDeviceEquipmentMarkerReposition<IRelay> 
    {
        public RelayMarkerReposition(IRelay markerEntity) : base(markerEntity)
        {
        }

        protected override PinnedState CanBeMarkerEntityPinned(IVideoCamera videoCamera, RectangleF entityRect)
        {
            return videoCamera.CanBeRelayPinned(entityRect);
        }

        protected override void PinMarkerEntityTo(IVideoCamera videoCamera)
        {
            videoCamera.PinRelay(MarkerEntity);
        }

        protected override void UnpinMarkerEntityFrom(IVideoCamera videoCamera)
        {
            videoCamera.UnpinRelay(MarkerEntity);
        }
    }
}
