/*
 * Readonly event data reporting that video on a channel became frozen or unfrozen.
 */
using System;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor
{
	public class VideoFrozenChangedEventArgs : EventArgs
	{
		public readonly int ChannelId;
		public readonly bool IsVideoFrozen;

		public VideoFrozenChangedEventArgs(int channelId, bool isVideoFrozen)
		{
			ChannelId = channelId;
			IsVideoFrozen = isVideoFrozen;
		}
	}
}
