using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents controller which manages microphone in the  video channel.
    /// </summary>
    public interface ISoundController : IDisposable
    {
        /// <summary>
        /// Event occurs when list of available source object was changed.
        /// </summary>
        event EventHandler AvailableMicrophoneListChanged;

        /// <summary>
        /// Event occurs when audio volume (microphone's sound) was changed.
        /// </summary>
        event DataEventHandler<int> AudioVolumeChanged;

        /// <summary>
        /// Event occurs when mute state was changed. 
        /// </summary>
        event DataEventHandler<bool> AudioMutedStateChanged;

        /// <summary>
        /// Event occurs when selected microphone was changed. 
        /// </summary>
        event DataEventHandler<IMicrophone> MicrophoneChanged;

        /// <summary>
        /// Gets or sets value of available source for listening.
        /// </summary>
        IEnumerable<IMicrophone> AvailableMicrophoneList { get; set; }

        /// <summary>
        /// Gets or sets current audio source (microphone).
        /// </summary>
        IMicrophone CurrentMicrophone { get; set; }

        /// <summary>
        /// Gets the last microphone.
        /// </summary>
        IMicrophone LastMicrophone { get; }

        /// <summary>
        /// Represents owner video channel.
        /// </summary>
        IVideoChannel Channel { get; }

        /// <summary>
        /// Gets or sets value of audio volume (microphone's sound).
        /// </summary>
        int AudioVolume { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether audio volume should be turn off or not.
        /// </summary>
        bool IsAudioMuted { get; set; }

        /// <summary>
        /// Sets sound level for channel. This level is taken from multi screen/channel controller.
        /// If the controller has sound level then it will be set to channel. 
        /// Otherwise the volume will be default - 100.
        /// Also the new value will be applied. 
        /// </summary>
        void SetDefaultSoundLevelMicrophone();

        /// <summary>
        /// Sets parameters in video channel.
        /// </summary>
        /// <param name="microphone">Microphone display name.</param>
        /// <param name="audioVolume">Microphone's sound volume.</param>
        void SetMicrophoneParameters(string microphone, int audioVolume);
    }
}
