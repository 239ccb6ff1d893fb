/*
 * Sensor version of the IP device equipment marker drag behavior. It supplies the base class's
 * hooks by asking the video camera whether the sensor's rectangle can be pinned, and by pinning or
 * unpinning the sensor on that camera.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    class SensorMarkerReposition : IpDeviceEquipmentMarkerReposition<ISensor> 
    {
        public SensorMarkerReposition(ISensor markerEntity) : base(markerEntity)
        {
        }

        protected override PinnedState CanBeMarkerEntityPinned(IVideoCamera videoCamera, RectangleF entityRect)
        {
            return videoCamera.CanBeSensorPinned(entityRect);
        }

        protected override void PinMarkerEntityTo(IVideoCamera videoCamera)
        {
            videoCamera.PinSensor(MarkerEntity);
        }

        protected override void UnpinMarkerEntityFrom(IVideoCamera videoCamera)
        {
            videoCamera.UnpinSensor(MarkerEntity);
        }
    }
}
