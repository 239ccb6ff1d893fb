/*
 * Shows a ray sensor on the map and labels it with the latest alarm reading. State changes on the
 * ray refresh the marker. Detector notifications for this ray's name are filtered to alert-on
 * events and pushed into a subject. They are then throttled so that a burst collapses to its last
 * event, and handed to onDetectorEvent, which writes the ray label and level onto the matching
 * sensor entity. The subscriptions and the subject are all registered through AddDisposable.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using Bl = Norvivio.Bl;

namespace DRAREREX.System.Map
{
    public class SensorController : MarkerController<
        IIpDeviceEquipmentMarker,
        ISensorMarkerEntity,
        IRay,
        IComponentAdapter>
    {
        /// <summary>
        /// Quiet period for the throttle: an alert is delivered only after 250 ms pass with no
        /// newer one. For example, alerts at 0, 100 and 200 ms yield one delivery, of the 200 ms
        /// alert, at 450 ms.
        /// </summary>
        const int WAIT_MILLISECONDS = 250;

        IMarkerEntityContextMenuProcessor _contextMenuProcessor;


        public SensorController(
            IIpDeviceEquipmentMarker marker,
            IComponentAdapter componentAdapter,
            IBusinessLayerProvider businessLayerProvider,
            IMapScene mapScene,
            IMarkerEntityContextMenuProcessor contextMenuProcessor,
            IVideoMonitorView videoMonitorView,
            IMap map)
            :
            base(
                marker,
                componentAdapter,
                businessLayerProvider,
                videoMonitorView,
                mapScene, 
                map)
        {
            _contextMenuProcessor = contextMenuProcessor;
            Component.StateChanged += component_EquipmentEvent;
            
            // Sits between the notification callback and the marker update, so that throttling
            // applies only to the forwarded alert-on events.
            var detectorEventSubj = new Subject<DetectorEventArgs>();
            
            AddDisposable(ComponentAdapter.Root.NotificationService.DetectorEvent
                .Connect(new [] { Component.Identity.Name })
                .Subscribe(detectorEvent =>
                {
                    // Only alert-on events are forwarded; other states never reach the marker
                    // label.
                    if (detectorEvent.State == Bl.Events.DetectorEvent.Types.AlertState.On)
                        detectorEventSubj.OnNext(detectorEvent.ToDetectorEventArgs());
                }));
            AddDisposable(detectorEventSubj
                .Throttle(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .ObserveOnMain()
                .Subscribe(onDetectorEvent));
            AddDisposable(detectorEventSubj);
        }
        


        protected override IRay GetComponent(string componentName)
        {
            return ComponentAdapter.Equipment.Rays.Single(ray => ray.Identity.Name == componentName);
        }

        protected override ISensorMarkerEntity CreateMarkerEntity(IMap map, IIpDeviceEquipmentMarker marker)
        {
            var mapScene = MapScene.CreateEquipmentMarkerEntity(map, marker).As<ISensorMarkerEntity>();
            mapScene.UpdateState(Component.GetSensorState(ComponentAdapter));
            return mapScene;
        }

        public override void OnUpdateMarkerState()
        {
            MarkerEntity.UpdateState(Component.GetSensorState(ComponentAdapter));
        }

        public override void RemoveMarkerFromScene()
        {
            if (IsDisposed)
                return;
            
            MapScene.RemoveSensor(Component.Identity.Name);
        }

        public override void ShowContextMenu(Point mouseLocation)
        {
            if (IsDisposed)
                return;

            if (_contextMenuProcessor == null)
                return;

            _contextMenuProcessor.Show(Component.Identity.Name, mouseLocation);
        }

        public override void Dispose()
        {
            if (IsDisposed)
                return;

            Component.StateChanged -= component_EquipmentEvent;
            _contextMenuProcessor = null;
            base.Dispose();
        }

        void component_EquipmentEvent(object sender, EventArgs e)
        {
            UpdateMarkerState();
        }

        void onDetectorEvent(DetectorEventArgs args)
        {
            if (Component == null)
                return;

            // Only the first detail is considered, and it must be a RayInfo. A null args also ends
            // here, because the null-conditional makes rayInfo null.
            var rayInfo = args?.Details.FirstOrDefault() as RayInfo;
            if (rayInfo == null)
                return;

            // The entity is found in the scene by name, not through MarkerEntity. If no sensor
            // entity with this name is present, the reading is dropped.
            var sensorMarkerEntity = MapScene
                .GetEntities<ISensorMarkerEntity>()
                .FirstOrDefault(s => s.Name == Component.Identity.Name);
            if (sensorMarkerEntity == null)
                return;

            // Label and level go on two lines, with the level rounded to three decimals. For
            // example, label A and level 1.23456 give "A\n1.235".
            sensorMarkerEntity.Level = $"{rayInfo.Label}\n{Math.Round(rayInfo.Level, 3)}";
        }
    }
}
