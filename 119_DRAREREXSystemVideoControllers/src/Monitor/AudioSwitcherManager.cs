/*
 * Keeps a list of audio switchers and, when any of them raises ConnectToAudioRequired, mutes every
 * other one and revokes its playback ownership, so only the requesting switcher keeps playing. Add
 * and Remove pair the list entry with the event subscription and ignore repeats.
 * BeginSpeakerListen passes a channel id to every switcher, and Dispose detaches all handlers and
 * empties the list.
 */
using System;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    /// <summary>
    ///     Auto-mute similar audio sources when one of them switched to playing.
    /// </summary>
    public class AudioSwitcherManager : IAudioSwitcherManager, IDisposable
    {
        private readonly IList<IAudioSwitcher> _switchers;

        public AudioSwitcherManager()
        {
            _switchers = new List<IAudioSwitcher>();
        }

        public void Remove(IAudioSwitcher audioSwitcher)
        {
            if (!_switchers.Contains(audioSwitcher))
            {
                return;
            }
            audioSwitcher.ConnectToAudioRequired -= audioSwitcher_ConnectToAudioRequired;
            _switchers.Remove(audioSwitcher);
        }

        /// <summary>
        /// The Contains check keeps a switcher from being subscribed twice, which would run the
        /// handler twice per request.
        /// </summary>
        public void Add(IAudioSwitcher audioSwitcher)
        {
            if (_switchers.Contains(audioSwitcher))
            {
                return;
            }
            _switchers.Add(audioSwitcher);
            audioSwitcher.ConnectToAudioRequired += audioSwitcher_ConnectToAudioRequired;
        }

        public void BeginSpeakerListen(int channelId)
        {
            foreach (var switcherItem in _switchers)
            {
                switcherItem.BeginSpeakerListen(channelId);
            }
        }

        public void Dispose()
        {
            foreach (var switcherItem in _switchers)
            {
                switcherItem.ConnectToAudioRequired -= audioSwitcher_ConnectToAudioRequired;
            }
            _switchers.Clear();
        }

        #region Event Handlers
        
        private void audioSwitcher_ConnectToAudioRequired(object sender, EventArgs e)
        {
            // Others are picked by reference to the sender; a sender not in the list gets every
            // listed switcher muted.
            foreach (var switcherItem in _switchers.Where(switcherItem => switcherItem != sender))
            {
                switcherItem.Mute(true);
                switcherItem.RevokeCurrentAudioPlaybackOwnership();
            }
        }
        #endregion
    }
}
