/*
 * Extension methods that copy a camera adapter, sensor ray, relay, microphone or speaker into the
 * state objects used to draw map markers. Each method starts from a fresh default state and
 * returns it unchanged when the source is null; otherwise it copies activation and the flags
 * specific to that device.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map
{
    public static class MarkerStateExtensions
    {
        public static VideoCameraState GetVideoCameraState(this ICameraAdapter cameraAdapter, MapViewMode mapViewMode, bool isSearch, bool videoOn)
        {
            VideoCameraState state = new VideoCameraState();
            if(cameraAdapter == null)
                return state;

            // Video counts as on only in Capture, Play or Playback mode, with videoOn set and no
            // search. For example, Play with videoOn true and isSearch true gives false.
            state.IsVideoOn = ((mapViewMode == MapViewMode.Capture) || (mapViewMode == MapViewMode.Play) || (mapViewMode == MapViewMode.Playback)) && videoOn && !isSearch;
            state.IsRecordActive = cameraAdapter.IsRecordingActive;
            // A missing zone counts as no alert.
            state.IsAlert = cameraAdapter.Zone?.HasActiveAlert??false;
            state.IsArmed = cameraAdapter.IsArmed;
            state.Disconnected = cameraAdapter.IsConnectionBroken;
            state.IsInactive = !cameraAdapter.IsActivated;

            return state;
        }

        public static SensorState GetSensorState(this IRay sensor, IComponentAdapter componentAdapter)
        {
            SensorState state = new SensorState();
            if (sensor == null)
                return state;

            state.IsTriggered = sensor.GetCurrentState();

            // Sensors on non-camera adapters, including a null adapter, are always shown as armed.
            if (componentAdapter is ICameraAdapter cameraAdapter)
            {
                state.IsArmed = cameraAdapter.IsArmed;
            }
            else
            {
                state.IsArmed = true;
            }

            state.IsInactive = !sensor.IsActivated;

            return state;
        }

        public static RelayState GetRelayState(this IRelay relay)
        {
            RelayState state = new RelayState();
            if(relay == null)
            {
                return state;
            }

            state.IsTurnedOn = relay.GetCurrentSwitch();
            state.IsInactive = !relay.IsActivated;

            return state;
        }

        public static MicrophoneState GetMicrophoneState(this IMicrophone microphone)
        {
            MicrophoneState state = new MicrophoneState();
            if (microphone != null)
            {
                state.IsInactive = !microphone.IsActivated;
                state.IsBusy = microphone.IsBusy;
            }

            return state;
        }

        public static SpeakerState GetSpeakerState(this ISpeaker speaker)
        {
            SpeakerState state = new SpeakerState();
            if (speaker != null)
            {
                state.IsInactive = !speaker.IsActivated;
                state.IsBroadcasting = speaker.IsBroadcasting;
            }

            return state;
        }
    }
}
