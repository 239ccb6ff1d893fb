/*
 * Event data for a request to connect archive video. It names the target viewport and channel, the
 * archive sources, the track parameters and the play speed, all fixed at construction in readonly
 * fields. SkipAudit defaults to false, so a caller must pass true explicitly to set it.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
	public class ArchiveConnectRequestedEventArg : EventArgs
	{
		public readonly int Viewport;
		public readonly int ChannelId;
		public readonly IEnumerable<IArchiveDataSource> Archives;
		public readonly ITrackParams TrackParams;
		public readonly PlaySpeed PlaySpeed;
		public readonly bool SkipAudit;

		public ArchiveConnectRequestedEventArg(
			int viewport,
			int channelId,
			IEnumerable<IArchiveDataSource> archives,
			ITrackParams trackParams,
			PlaySpeed playSpeed,
			bool skipAudit = false)
		{
			Viewport = viewport;
			ChannelId = channelId;
			Archives = archives;
			TrackParams = trackParams;
			PlaySpeed = playSpeed;
			SkipAudit = skipAudit;
		}
	}
}
