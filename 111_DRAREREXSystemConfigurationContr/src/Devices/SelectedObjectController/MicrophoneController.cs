/*
 * Drives the microphone page of the device configuration dialog. It mirrors the microphone's
 * stored sound on/off state into the dialog's microphone control and routes the preview camera's
 * matching microphone into the preview viewport's audio. The constructor wires the configurable
 * object's status stream, the preview controller's camera set/removing events and the control's
 * playback events. Start and Stop attach the sound level indicator and the host form's Resize
 * handler, and Dispose unhooks the events the constructor hooked. Audio is connected only while
 * sound is active, a preview frame and viewport exist, and the window is not minimized.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class MicrophoneController : VideoPreviewSupportedController
    {
        private readonly IMicrophoneControl _microphoneControl;
        private readonly IMicrophoneConfigurableObject _microphoneConfigurableObject;

        public MicrophoneController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view,
                                    IDisplayableObject selectedObject,
                                    PreviewController previewController, IVideoMonitorModelProxy videoMonitorModel)
            : base(rootConfigurableObject, view, selectedObject, previewController, view.MicrophoneControl, videoMonitorModel)
        {
            _microphoneControl = View.MicrophoneControl;
            _microphoneConfigurableObject = (IMicrophoneConfigurableObject)SelectedConfigurableObject;
            // The status subscription goes into the base Cleanup collection, while the event
            // handlers below are removed explicitly in Dispose.
            Cleanup.Add(_microphoneConfigurableObject.StatusChanged.Subscribe(onStatusChanged));
            CheckSelectedObject(DisplayableObjectType.Microphone);

            PreviewController.SourceCameraSet += previewController_SourceCameraSet;
            PreviewController.SourceCameraRemoving += previewController_SourceCameraRemoving;
            _microphoneControl.SoundPlaybackStatusChanged += microphoneControl_SoundPlaybackStatusChanged;
            _microphoneControl.SoundPlaybackVolumeChanged += microphoneControl_SoundPlaybackVolumeChanged;
        }

        public override void Start()
        {
            if (IsStarted)
                return;

            base.Start();
            // Start copies the stored sound flag into the control, so the control shows the saved
            // state before any playback event arrives.
            _microphoneControl.IsSoundActive = _microphoneConfigurableObject.IsSoundActive;
            View.DevicePreview.SoundLevel.IsVisible = true;
            updateSoundLevelState();
            // The Resize handler is attached to the form hosting the control, which can be absent
            // when the control has no parent form; Stop detaches it the same way.
            var dialog = View.Control.FindForm();

            if (dialog != null) dialog.Resize += form_Resize;
        }

        protected override void ProcessDeviceSelection()
        {
            // Replaces the base selection handling: the only effect is enabling removal, and only
            // when configuration allows IP-server channel removal and the microphone belongs to an
            // IP server.
            if (ConfigurationStorage.AllowIpServerChannelRemove && CheckBelongsToIpServer())
                View.SetObjectRemoveEnabled(true);
        }

        public override void Stop()
        {
            if (!IsStarted)
                return;

            // The indicator is both hidden and disabled, so a later Start must set visibility
            // again, and updateSoundLevelState re-derives the enabled state.
            View.DevicePreview.SoundLevel.IsVisible = View.DevicePreview.SoundLevel.IsEnabled = false;
            stopAudioProcessing();
            var dialog = View.Control.FindForm();
            if (dialog != null) dialog.Resize -= form_Resize;

            base.Stop();
        }

        public override void Dispose()
        {
            PreviewController.SourceCameraSet -= previewController_SourceCameraSet;
            PreviewController.SourceCameraRemoving -= previewController_SourceCameraRemoving;
            _microphoneControl.SoundPlaybackVolumeChanged -= microphoneControl_SoundPlaybackVolumeChanged;
            _microphoneControl.SoundPlaybackStatusChanged -= microphoneControl_SoundPlaybackStatusChanged;
            base.Dispose();
        }

        private void onStatusChanged(IConfigurableObject configurableObject)
        {
            updateSoundLevelState();

            // A microphone that stops while sound is on switches the control's sound off, so the
            // control does not show sound active for a stopped device.
            if (!_microphoneConfigurableObject.IsStarted && _microphoneControl.IsSoundActive)
                _microphoneControl.IsSoundActive = false;
        }

        private void microphoneControl_SoundPlaybackVolumeChanged(object sender, DataEventArgs<float> e)
        {
            Log.Debug($"Handling SoundPlaybackVolumeChanged  event. Selected object - '{View.SelectedObject}', sound volume - {e.Data}");

            // Volume is applied only while sound is active, and the int cast truncates the
            // fractional volume, e.g. 37.9 becomes 37.
            if (!_microphoneConfigurableObject.IsSoundActive)
                return;

            var microphone = getCurrentMicrophone();
            if (microphone != null)
                VideoMonitorModel.Model.SetAudioVolume(
                    PreviewController.CameraPreviewViewportId,
                    microphone,
                    (int)e.Data);
        }

        private void microphoneControl_SoundPlaybackStatusChanged(object sender, DataEventArgs<bool> e)
        {
            // The event data is the inverse of the active flag, so true from the control means
            // sound off; the negated value is what gets stored and applied.
            Log.Debug(string.Format("Handling SoundPlaybackStatusChanged event. Selected object - '{0}', sound switched flag - {1}", View.SelectedObject, !e.Data));
            onSoundPlaybackStatusChanged(!e.Data);

            // Connecting uses a fixed volume of 50, so the control's current volume is reapplied
            // afterwards to make the audible level match the control.
            if (!_microphoneConfigurableObject.IsSoundActive)
                return;

            var microphone = getCurrentMicrophone();
            if (microphone != null)
                VideoMonitorModel.Model.SetAudioVolume(
                    PreviewController.CameraPreviewViewportId,
                    microphone,
                    (int) _microphoneControl.SoundVolume);
        }

        private void onSoundPlaybackStatusChanged(bool isSoundActive)
        {
            _microphoneConfigurableObject.IsSoundActive = isSoundActive;
            updateSoundActivity(isSoundActive);
        }

        private void form_Resize(object sender, EventArgs e)
        {
            if (!(sender is Form dialog))
                return;

            // Minimizing drops the audio connection but keeps IsSoundActive set, so restoring the
            // window reconnects; when sound is inactive, resizing does nothing.
            if (dialog.WindowState == FormWindowState.Minimized && _microphoneConfigurableObject.IsSoundActive)
            {
                stopAudioProcessing();
                return;
            }

            if (dialog.WindowState != FormWindowState.Minimized && _microphoneConfigurableObject.IsSoundActive)
                startAudioProcessing();
        }

        private void updateSoundActivity(bool soundActivity)
        {
            // Without a camera adapter neither connect nor disconnect runs, so turning sound off
            // then leaves the model untouched.
            if (PreviewController.CameraAdapter == null)
                return;

            if (soundActivity)
            {
                var microphone = getCurrentMicrophone();
                if (microphone != null)
                    VideoMonitorModel.Model.ConnectAudio(PreviewController.CameraPreviewViewportId, microphone, 50);
            }
            else
                VideoMonitorModel.Model.DisconnectAudio(PreviewController.CameraPreviewViewportId, true);
        }

        private void startAudioProcessing()
        {
            // A viewport id of -1 marks a missing preview viewport, so both a frame and a real
            // viewport are needed before audio is reconnected.
            if (PreviewController.VideoFrame != null && PreviewController.CameraPreviewViewportId != -1)
                updateSoundActivity(_microphoneConfigurableObject.IsSoundActive);
        }

        private void stopAudioProcessing()
        {
            // Disconnecting checks only for a frame, not for a valid viewport id.
            if (PreviewController.VideoFrame == null)
                return;

            VideoMonitorModel.Model.DisconnectAudio(PreviewController.CameraPreviewViewportId, true);
        }

        private void previewController_SourceCameraSet(object sender, EventArgs e)
        {
            startAudioProcessing();
        }

        private void previewController_SourceCameraRemoving(object sender, EventArgs e)
        {
            stopAudioProcessing();
        }

        private BusinessLayer.Contracts.Domain.Component.IMicrophone getCurrentMicrophone()
        {
            // The microphone is found by matching each adapter microphone's identity name against
            // the descriptor's access point. A non-unit business object, a missing adapter or
            // microphone list, or no match yields null, and callers then skip the audio call.
            if (!(_microphoneConfigurableObject.BusinessObject is BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor typeDescriptor))
                return null;

            var accessPoint = typeDescriptor.AccessPoint;
            return PreviewController.CameraAdapter?.Microphones?.FirstOrDefault(m => m.Identity.Name == accessPoint);
        }

        private void updateSoundLevelState()
        {
            // The level indicator is enabled exactly while the microphone device is started.
            View.DevicePreview.SoundLevel.IsEnabled = _microphoneConfigurableObject.IsStarted;
        }
    }
}
