/*
 * Describes a microphone grid with preview. It raises events when playback is switched or its
 * float volume changes, and exposes whether sound is active and the current volume.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface IMicrophoneControl : IGridWithPreview
    {
        event DRAREREX.Framework.Utility.DataEventHandler<bool> SoundPlaybackStatusChanged;

        event DRAREREX.Framework.Utility.DataEventHandler<float> SoundPlaybackVolumeChanged;

        bool IsSoundActive { get; set; }

        float SoundVolume { get; }

        /// <summary>Sets the sound level indicator back to silence.</summary>
        void ResetSoundIndicator();
    }
}
