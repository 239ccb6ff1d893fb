/*
 * Shows a speaker on the map. When its component adapter is also a camera adapter, a click starts
 * or stops that camera's audio source. The audio source's start and stop events refresh the
 * marker, so the marker follows the source whether the toggle came from this click or from
 * elsewhere. Without a camera adapter, clicks do nothing and no audio events are hooked.
 */
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map
{
    public class SpeakerController : MarkerController<
        IIpDeviceEquipmentMarker,
        ISpeakerMarkerEntity,
        BusinessLayer.Contracts.Domain.Component.ISpeaker,
        IComponentAdapter>
    {
        /// <summary>
        /// Null unless the component adapter casts to ICameraAdapter. The click handler and Dispose
        /// both check it before touching the audio source.
        /// </summary>
        readonly ICameraAdapter _cameraAdapter;

        public SpeakerController(
            IIpDeviceEquipmentMarker marker,
            IComponentAdapter componentAdapter,
            IBusinessLayerProvider businessLayerProvider,
            IMapScene mapScene,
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
            MarkerEntity.MouseClick += markerEntity_OnMouseClick;
            if (ComponentAdapter.TryCast<ICameraAdapter>(out var cameraAdapter))
            {
                _cameraAdapter = cameraAdapter;
                _cameraAdapter.AudioSourceAdapter.WorkStarted += audioSourceAdapter_StateChanged;
                _cameraAdapter.AudioSourceAdapter.WorkStopped += audioSourceAdapter_StateChanged;
            }
        }

        void audioSourceAdapter_StateChanged(object sender, global::System.EventArgs e)
        {
            UpdateMarkerState();
        }

        protected override BusinessLayer.Contracts.Domain.Component.ISpeaker GetComponent(string componentName)
        {
            // Single throws unless exactly one speaker has this name. The result is then cast with
            // As to the domain speaker type.
            return ComponentAdapter.Equipment
                .Speakers.Single(speaker => speaker.Identity.Name == componentName)
                .As<BusinessLayer.Contracts.Domain.Component.ISpeaker>();
        }

        protected override ISpeakerMarkerEntity CreateMarkerEntity(IMap map, IIpDeviceEquipmentMarker marker)
        {
            var mapScene = MapScene.CreateEquipmentMarkerEntity(map, marker).As<ISpeakerMarkerEntity>();
            mapScene.UpdateState(Component.GetSpeakerState());
            return mapScene;
        }

        public override void OnUpdateMarkerState()
        {
            MarkerEntity.UpdateState(Component.GetSpeakerState());
        }

        public override void RemoveMarkerFromScene()
        {
            // The click handler is removed before the disposed check, so clicks stop being handled
            // even when the scene removal is skipped.
            MarkerEntity.MouseClick -= markerEntity_OnMouseClick;

            if (IsDisposed)
                return;

            MapScene.RemoveMarker(Component.Identity.Name);
        }
        
        public override void Dispose()
        {
            MarkerEntity.MouseClick -= markerEntity_OnMouseClick;
            // The audio handlers were hooked only when a camera adapter was found, so they are
            // removed only in that case.
            if (_cameraAdapter != null)
            {
                _cameraAdapter.AudioSourceAdapter.WorkStarted -= audioSourceAdapter_StateChanged;
                _cameraAdapter.AudioSourceAdapter.WorkStopped -= audioSourceAdapter_StateChanged;
            }
            
            base.Dispose();
        }

        /// <summary>
        /// Inactive speakers ignore clicks. Otherwise IsWorking decides the direction: a stopped
        /// source is started and a running one is stopped.
        /// </summary>
        void markerEntity_OnMouseClick(object sender, ChainedMouseEventArgs e)
        {
            if (!Component.IsActivated)
                return;

            if (_cameraAdapter == null)
                return;
            
            if (!_cameraAdapter.AudioSourceAdapter.IsWorking)
                _cameraAdapter.AudioSourceAdapter.Start();
            else
                _cameraAdapter.AudioSourceAdapter.Stop();

        }
    }
}
