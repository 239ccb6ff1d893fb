/*
 * Merges two sources of archive-position requests, the time picker's TimeChanged and the channel
 * bookmark controller's GoToBookmarkTimeRequested, into one ArchivePositionChangeRequested event
 * that carries the channel together with the requested time. The constructor subscribes to both
 * and Dispose unsubscribes. StopArchivePlayback only forwards a request as
 * StopArchivePlaybackRequested.
 */
using System;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
	public class ArchiveEventsWatcher : IArchiveEventsWatcher
	{
		private readonly IVideoChannel _videoChannel;
		private readonly TimePickerController _timePickerController;

		/// <summary>
		/// Получает и задает менеджер выделения.
		/// </summary>
		public IArchiveSelectionManager SelectionManager { get; set; }

		public ArchiveEventsWatcher(IVideoChannel videoChannel, TimePickerController timePickerController)
		{
			_videoChannel = videoChannel.ArgumentNotNull(nameof(videoChannel));
			_timePickerController = timePickerController.ArgumentNotNull(nameof(timePickerController));

			// The bookmark controller is optional; without it only the time picker feeds position
			// requests.
			if (_videoChannel.BookmarkController != null)
				_videoChannel.BookmarkController.GoToBookmarkTimeRequested += channel_ArchivePositionChangeRequested;
			_timePickerController.TimeChanged += elements_TimeBoxTimeChanged;
		}

		#region IDisposable Members

		public void Dispose()
		{
			if (_videoChannel.BookmarkController != null)
				_videoChannel.BookmarkController.GoToBookmarkTimeRequested -= channel_ArchivePositionChangeRequested;
			_timePickerController.TimeChanged -= elements_TimeBoxTimeChanged;
		}

		#endregion

		#region Events
		public event DataEventHandler<Pair<IVideoChannel, DateTime>> ArchivePositionChangeRequested;
		private void onArchivePositionChangeRequested(DateTime requestPosition)
		{
			// The channel is paired with the time so a subscriber listening to several watchers
			// knows which channel asked.
			ArchivePositionChangeRequested.Call(this, new Pair<IVideoChannel, DateTime>(_videoChannel, requestPosition));
		}

		public event EventHandler StopArchivePlaybackRequested;
		public void StopArchivePlayback()
		{
			StopArchivePlaybackRequested.Call(this);
		}

		#endregion

		#region Event Handlers

		private void elements_TimeBoxTimeChanged(object sender, DataEventArgs<DateTime> e)
		{
			onArchivePositionChangeRequested(e.Data);
		}

		private void channel_ArchivePositionChangeRequested(object sender, DataEventArgs<DateTime> e)
		{
			onArchivePositionChangeRequested(e.Data);
		}

		#endregion
	}
}
