/*
 * Keeps the map marker for one microphone in step with its audio state, and lets a click toggle
 * listening to it. The constructor hooks three events: audio source changes and channel mute
 * changes both refresh the marker. A marker click connects or disconnects the microphone's audio
 * without video through the video monitor model. Dispose removes those handlers and, if audio is
 * still connected, tears it down the same way a second click would.
 */
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Map
{
    public class MicrophoneController : MarkerController<
        IIpDeviceEquipmentMarker,
        IMicrophoneMarkerEntity,
        BusinessLayer.Contracts.Domain.Component.IMicrophone,
        IComponentAdapter>
    {
        /// <summary>
        /// Holds the monitor model that makes the audio-only connect and disconnect, both for
        /// clicks and in Dispose.
        /// </summary>
        readonly IVideoMonitorModelProxy _videoMonitorModel;

        public MicrophoneController(
            IIpDeviceEquipmentMarker marker,
            IComponentAdapter componentAdapter,
            IBusinessLayerProvider businessLayerProvider,
            IMapScene mapScene,
            IVideoMonitorView videoMonitorView,
            IVideoMonitorModelProxy videoMonitorModel,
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
            _videoMonitorModel = videoMonitorModel;

            Component.AudioSourceChanged += component_AudioSourceChanged;
            VideoChannelCollection.AudioMutedStateChanged += videoChannelCollection_AudioMutedStateChanged;

            MarkerEntity.MouseClick += markerEntity_OnMouseClick;
        }

        void component_AudioSourceChanged(object sender, EventArgs e)
        {
            UpdateMarkerState();
        }

        /// <summary>
        /// Fires for a mute change on any channel, whatever key and value the args carry. The
        /// refresh is skipped while the scene holds no marker under this microphone's name.
        /// </summary>
        void videoChannelCollection_AudioMutedStateChanged(object sender, KeyValueDataEventArgs<int, bool> e)
        {
            if (!MapScene.ContainsMarker(Component.Identity.Name))
                return;
            UpdateMarkerState();
        }

        protected override BusinessLayer.Contracts.Domain.Component.IMicrophone GetComponent(string componentName)
        {
            // Single throws when no microphone, or more than one, has this name, so the name must
            // match exactly one entry.
            return ComponentAdapter.Equipment.Microphones.Single(
                microphone => microphone.Identity.Name == componentName);
        }

        protected override IMicrophoneMarkerEntity CreateMarkerEntity(IMap map, IIpDeviceEquipmentMarker marker)
        {
            // The new entity gets the microphone's current state at creation, before any event has
            // fired.
            var mapScene = MapScene.CreateEquipmentMarkerEntity(map, marker).As<IMicrophoneMarkerEntity>();
            mapScene.UpdateState(Component.GetMicrophoneState());
            return mapScene;
        }

        public override void Dispose()
        {
            MarkerEntity.MouseClick -= markerEntity_OnMouseClick;
            Component.AudioSourceChanged -= component_AudioSourceChanged;
            VideoChannelCollection.AudioMutedStateChanged -= videoChannelCollection_AudioMutedStateChanged;
            // A non-null AudioData means audio is still connected. It is disconnected before the
            // source is disposed, in the same order as the click handler.
            if (Component.AudioData != null)
            {
                _videoMonitorModel.Model.DisconnectAudioWithoutVideo(Component.AudioData);
                Component.DisposeAudioSource();
            }
            base.Dispose();
        }

        public override void OnUpdateMarkerState()
        {
            MarkerEntity.UpdateState(Component.GetMicrophoneState());
        }

        public override void RemoveMarkerFromScene()
        {
            if (IsDisposed)
                return;
            
            MapScene.RemoveMarker(Component.Identity.Name);
        }

        /// <summary>
        /// Toggles audio on each click of an activated microphone, using AudioData as the on/off
        /// flag: null connects, and non-null disconnects and disposes the source.
        /// </summary>
        void markerEntity_OnMouseClick(object sender, ChainedMouseEventArgs e)
        {
            if (!Component.IsActivated)
                return;

            if (Component.AudioData == null)
            {
                _videoMonitorModel.Model.ConnectAudioWithoutVideo(Component);
            }
            else
            {
                _videoMonitorModel.Model.DisconnectAudioWithoutVideo(Component.AudioData);
                Component.DisposeAudioSource();
            }
        }
    }
}
