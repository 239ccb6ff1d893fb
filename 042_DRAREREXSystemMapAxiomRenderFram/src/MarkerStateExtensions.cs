/*
 * Extension methods that turn camera adapters, sensors, relays and device nodes into the state
 * objects for their map markers. The video flag in each state depends on the map view mode and on
 * whether the camera already appears in one of the monitor's channels. Cameras and channels are
 * matched on the adapter's Name. Null or missing inputs give a default-constructed state instead
 * of an error, except for device nodes.
 */
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.System.Map.Contracts;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    public static class MarkerStateExtensions
    {
        public static VideoCameraState GetVideoCameraState(
            this ICameraAdapter cameraAdapter,
            MapViewMode mapViewMode,
            IVideoMonitorView videoMonitorView,
            MapThumbnailModes mapThumbnailMode)
        {
            var state = new VideoCameraState();
            if (cameraAdapter != null && videoMonitorView != null && videoMonitorView.ChannelCollection.Channels != null)
            {
                // Because && binds tighter than ||, video is on for Camera, CrossCamera or Sensor
                // mode with ActiveCamera thumbnails. With AllCameras thumbnails it is on for
                // CrossCamera or Sensor, or for Camera while no channel already shows this camera.
                // Example: Camera mode with AllCameras and the camera already in a channel gives
                // false.
                state.IsVideoOn = ((mapViewMode == MapViewMode.Camera) ||
                                   (mapViewMode == MapViewMode.CrossCamera) ||
                                   mapViewMode == MapViewMode.Sensor) &&
                                  mapThumbnailMode == MapThumbnailModes.ActiveCamera ||
                                  (mapThumbnailMode == MapThumbnailModes.AllCameras &&
                                  (mapViewMode == MapViewMode.CrossCamera ||
                                   mapViewMode == MapViewMode.Sensor ||
                                   (mapViewMode == MapViewMode.Camera &&
                                   !videoMonitorView.ChannelCollection.Channels.Any(channel => channel.CameraAdapter.Name == cameraAdapter.Name))));
                // An active search turns video off whatever the mode.
                if (videoMonitorView.IsSearchingOn)
                {
                    state.IsVideoOn = false;
                }
                state.IsRecordActive= cameraAdapter.IsRecordingActive;
                state.IsAlert = cameraAdapter.Zone != null && cameraAdapter.Zone.HasActiveAlert;
                state.IsArmed = cameraAdapter.IsArmed;
                state.Disconnected = cameraAdapter.IsConnectionBroken;
            }
            return state;
        }

        public static SensorState GetSensorState(
            this IRay sensor,
            MapViewMode mapViewMode,
            IVideoChannelCollection channelCollection,
            string cameraName)
        {
            var state = new SensorState();
            if (sensor == null)
            {
                return state;
            }

            // Without a camera name, the sensor is reported armed and shows no video; with a name
            // but no channel list, neither branch runs and the default state is returned.
            if (string.IsNullOrEmpty(cameraName))
            {
                state.IsVideoOn = false;
                state.IsArmed = true;
                state.IsTriggered = sensor.GetCurrentState();
            }
            else if (channelCollection != null && channelCollection.Channels != null)
            {
                ICameraAdapter cameraAdapter;
                var channel = channelCollection.Channels.FirstOrDefault(_ => _.CameraAdapter.Name == cameraName);
                // A camera shown in no channel is looked up among all available camera adapters
                // from the business layer provider; if none matches, the sensor is reported
                // unarmed.
                if (channel == null)
                {
                    cameraAdapter = ServiceLocator.GetInstance<IBusinessLayerProvider>().GetAvailableCameraAdapters().FirstOrDefault(adp => adp.Name == cameraName);
                }
                else
                {
                    cameraAdapter = channel.CameraAdapter;
                }
                state.IsVideoOn = (mapViewMode == MapViewMode.Camera) && channel == null;
                state.IsArmed = (cameraAdapter != null) && cameraAdapter.IsArmed;
                state.IsTriggered = sensor.GetCurrentState();
            }

            return state;
        }

        public static RelayState GetRelayState(
            this IRelay relay,
            MapViewMode mapViewMode,
            IVideoChannelCollection channelCollection,
            string cameraName)
        {
            var state = new RelayState();
            if (relay == null)
            {
                return state;
            }

            if (string.IsNullOrEmpty(cameraName))
            {
                state.IsVideoOn = false;
                state.IsTurnedOn = relay.GetCurrentSwitch();
            }
            else if (channelCollection != null && channelCollection.Channels != null)
            {
                // Video is on only in Camera mode when no channel shows the named camera; a name
                // without a channel list leaves the default state.
                state.IsVideoOn = (mapViewMode == MapViewMode.Camera) &&
                                  !channelCollection.Channels.Any(channel => channel.CameraAdapter.Name == cameraName);
                state.IsTurnedOn = relay.GetCurrentSwitch();
            }
            return state;
        }

        public static DeviceNodeState GetDeviceNodeState(this IDeviceNode deviceNode)
        {
            // Has no null check, so deviceNode must not be null.
            return new DeviceNodeState(deviceNode.States);
        }
    }
}
