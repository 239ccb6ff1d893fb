/*
 * Readonly event data requesting archive playback on a channel: archive sources, track parameters
 * and an optional start position. Unlike ArchiveConnectRequestedEventArg it carries no viewport or
 * play speed, and ArchivePosition may be null.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor
{
	public class ArchiveRequestedEventArgs : EventArgs
	{
		public readonly int ChannelId;
		public readonly IEnumerable<IArchiveDataSource> Archives;
		public readonly ITrackParams TrackParams;
		public readonly DateTime? ArchivePosition;

		public ArchiveRequestedEventArgs(
			int channelId,
			IEnumerable<IArchiveDataSource> archives,
			ITrackParams trackParams,
			DateTime? archivePosition)
		{
			ChannelId = channelId;
			Archives = archives;
			TrackParams = trackParams;
			ArchivePosition = archivePosition;
		}
	}
}
