namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface IMicrophoneControl : IGridWithPreview
    {
        event Utility.DataEventHandler<bool> SoundPlaybackStatusChanged;

        event Utility.DataEventHandler<float> SoundPlaybackVolumeChanged;

        bool IsSoundActive { get; set; }

        /// <summary>
        /// Current playback volume; SoundPlaybackVolumeChanged reports each change.
        /// </summary>
        float SoundVolume { get; }
    }
}
