/*
 * Adds sound playback controls to the preview grid by forwarding everything to the SoundLevel of
 * the DevicePreview it is given. The events, IsSoundActive, SoundVolume and ResetSoundIndicator
 * all go through DevicePreview, so it must be set before any of them is used.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Slider;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    public class MicrophoneControl : GridWithPreview, IMicrophoneControl
    {
        private IContainer components;

        public MicrophoneControl()
        {
            InitializeComponent();
        }

        public IDevicePreview DevicePreview { get; set; }

        /// <summary>
        /// Subscription goes to the current DevicePreview's slider, so handlers must be removed
        /// before DevicePreview is replaced, or the removal targets the new one.
        /// </summary>
        public event DataEventHandler<bool> SoundPlaybackStatusChanged
        {
            add { DevicePreview.SoundLevel.MutedStateChanged += value; }
            remove { DevicePreview.SoundLevel.MutedStateChanged -= value; }
        }

        public event DataEventHandler<float> SoundPlaybackVolumeChanged
        {
            add { DevicePreview.SoundLevel.ValueChanged += value; }
            remove { DevicePreview.SoundLevel.ValueChanged -= value; }
        }

        /// <summary>
        /// Inverts the muted flag: active means not muted, and setting it to false mutes the sound.
        /// </summary>
        public bool IsSoundActive
        {
            get { return !DevicePreview.SoundLevel.IsMuted; }
            set { DevicePreview.SoundLevel.IsMuted = !value; }
        }

        public float SoundVolume
        {
            get { return DevicePreview.SoundLevel.Value; }
        }

        public void ResetSoundIndicator()
        {
            // Sets the displayed audio level to zero without changing the volume or the mute
            // state.
            DevicePreview.SoundLevel.AudioLevel = 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
