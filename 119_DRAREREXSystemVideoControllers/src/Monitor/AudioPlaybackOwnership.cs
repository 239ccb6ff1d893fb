/*
 * Immutable record pairing a channel id with a microphone; instances come only from the two
 * factories, and the empty one holds channel id -1 and a null microphone.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    internal class AudioPlaybackOwnership
    {
        private AudioPlaybackOwnership(int channelId, IMicrophone microphone)
        {
            ChannelId = channelId;
            Microphone = microphone;
        }

        private AudioPlaybackOwnership()
            : this(-1, null) { }

        public int ChannelId { get; private set; }

        public IMicrophone Microphone { get; private set; }

        public static AudioPlaybackOwnership CreateEmpty()
        {
            return new AudioPlaybackOwnership();
        }

        /// <summary>
        /// Stores the arguments as given; neither is checked.
        /// </summary>
        public static AudioPlaybackOwnership Create(int channelId, IMicrophone microphone)
        {
            return new AudioPlaybackOwnership(channelId, microphone);
        }
    }
}
