/*
 * Sensor version of the IP device equipment reposition drag-and-drop strategy. It hands every
 * constructor argument, including the finish callback, straight to the base class and supplies
 * only the sensor pin and unpin calls on the video camera. Unlike SensorMarkerReposition, it adds
 * no pin check of its own.
 */
using System;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    class SensorRepositionDragDropStrategy : IpDeviceEquipmentMarkerRepositionDragDropStrategy<ISensor>
    {
        public SensorRepositionDragDropStrategy(
            ISensor markerEntity,
            IVideoMonitorView videoMonitorView,
            IMapScene mapScene,
            IMapManager mapManager, Action finishCallback)
            : base(markerEntity, videoMonitorView, mapScene, mapManager, finishCallback)
        {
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
