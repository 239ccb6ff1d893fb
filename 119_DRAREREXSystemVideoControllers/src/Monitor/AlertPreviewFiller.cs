/*
 * Plays a short archive clip around the next alert awaiting review for one camera, in one viewport
 * registered with the video monitor model. AttachPreview takes the zone's next alert and
 * reconnects the viewport to that alert's writing archives only when the archive set has changed.
 * It then seeks to one second before the alert, sets a play speed and fills in detector metadata.
 * The viewport id, video data and archive set are shared state: disconnecting stops playback and
 * clears the alert, and removing the viewport also unregisters the source. Replacing the camera or
 * disposing tears the viewport down.
 */
namespace DRAREREX.System.Video.Controllers.Monitor
{
	using global::System;
	using global::System.Drawing;

	using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
	using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
	using DRAREREX.BusinessLayer.Contracts.MediaSource;
	using DRAREREX.BusinessLayer.LogicalObjects;
	using DRAREREX.Framework.BaseUtils;
	using DRAREREX.Framework.BaseUtils.Logging;
	using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
	using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
	using DRAREREX.Framework.Utility;
	using DRAREREX.System.Video.Contracts.Controllers.Monitor;
	using DRAREREX.System.Video.Contracts.Model;
	using DRAREREX.System.Video.OpenGL.Archive;
	using DRAREREX.System.Video.OpenGL.ArchiveIterator;
	using garvito.ngp.BusinessLayer;

	public class AlertPreviewFiller : IAlertPreviewFiller
	{
		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AlertPreviewFiller>();

		/// <summary>
		/// Half-width of the preview window around the alert position; playback starts this far
		/// before the alert.
		/// </summary>
		internal static readonly TimeSpan SHIFT_FROM_ALERT = new TimeSpan(0, 0, seconds: 1);

		private readonly IVideoMonitorModelProxy _videoMonitorModel;
		private ArchiveIteratorAdapter _archiveIteratorAdapter;
		private ICameraAdapter _cameraAdapter;
		private bool _isDisposed;

		private IAlert _activeAlert;
		/// <summary>
		/// -1 means no source is registered with the model; connectToArchive sets it and
		/// removeViewport resets it.
		/// </summary>
		private int _activeViewportId = -1;
		private IVideoData _activeVideoData;
		private IArchiveDataSource[] _archives;

		public AlertPreviewFiller(IVideoMonitorModelProxy videoMonitorModel, ICameraAdapter cameraAdapter)
		{
			_videoMonitorModel = Guard.ArgumentNotNull(videoMonitorModel, nameof(videoMonitorModel));
			_archiveIteratorAdapter = new ArchiveIteratorAdapter(_videoMonitorModel.Model);
			_cameraAdapter = Guard.ArgumentNotNull(cameraAdapter, nameof(cameraAdapter));
		}

		public void Dispose()
		{
			if (_isDisposed)
			{
				return;
			}

			_isDisposed = true;
			removeViewport();
			_archiveIteratorAdapter = null;
		}

		public int ViewportId
		{
			get
			{
				return _activeViewportId;
			}
		}

		public DateTime AlertTime { get; private set; }

		public DateTime LastRendererFrameTime
		{
			get
			{
				return _videoMonitorModel.Model.GetLastRenderedFrameTimeForViewport(_activeViewportId);
			}
		}

		public IVideoData AttachPreview(Size previewSize, out bool isNewAlert)
		{
			isNewAlert = true;
			var nextAlert = _cameraAdapter.Zone.NextActiveAlertForReview;
			// With no alert to review, the whole viewport is released and callers get null.
			if (nextAlert == null)
			{
				Log.Error("SecuredZoneProxy without active alert.");
				removeViewport();
				return null;
			}

			// Same alert id as the last call: the cached video data is returned without seeking
			// again, and isNewAlert reports false.
			if (_activeAlert != null && nextAlert.Id == _activeAlert.Id)
			{
				isNewAlert = false;
				return _activeVideoData;
			}

			connectToArchive(AlertProxy.GetWritingArchives(_cameraAdapter, nextAlert), previewSize);
			AlertTime = nextAlert.GetAlertPosition();
			// For example, an alert at 10.0 s into the recording gives a range of 9.0–11.0 s, and
			// only Begin is used for the seek.
			var previewTimeRange = new TimeRange(AlertTime - SHIFT_FROM_ALERT, AlertTime + SHIFT_FROM_ALERT);
			_archiveIteratorAdapter.ChangeArchivePosition(_activeViewportId, previewTimeRange.Begin, SeekPosition.Begin);
			_archiveIteratorAdapter.ChangeArchivePlaySpeed(_activeViewportId, new PlaySpeed(1, 4), false);
			showMetadata(nextAlert);
			_activeAlert = nextAlert;
			return _activeVideoData;
		}

		private void connectToArchive(IArchiveDataSource[] archives, Size previewSize)
		{
			// An unchanged archive set, compared without regard to order, keeps the current
			// connection; the caller still seeks afterwards.
			if (CollectionHelper.CollectionEqualsWithoutOrder(_archives, archives))
			{
				return;
			}

			disconnectFromArchive();
			// The source is registered once and reused across archive changes; only removeViewport
			// releases it.
			if (_activeViewportId == -1)
			{
				_activeViewportId = _videoMonitorModel.Model.RegisterSource(_cameraAdapter, previewSize, out _activeVideoData, true);
			}

			_archiveIteratorAdapter.ConnectViewportToSingleArchive(_activeViewportId, archives, new IVmdaSource[] { }, "");
			_archives = archives;
		}

		private void disconnectFromArchive()
		{
			DetachPreview();
			// The model is asked to disconnect only after a connection has been made, so a fresh
			// filler skips this call.
			if (_archives != null)
			{
				_videoMonitorModel.Model.DisconnectViewport(_activeViewportId, true);
			}

			_archives = null;
		}

		private void removeViewport()
		{
			// Disconnecting must come first because it uses _activeViewportId, which is reset
			// below.
			disconnectFromArchive();
			if (_activeViewportId == -1)
			{
				return;
			}

			_videoMonitorModel.Model.RemoveSource(_activeViewportId, true);
			_activeViewportId = -1;
			_activeVideoData = null;
		}

		public void ChangeViewportSize(Size newSize)
		{
			if (_activeViewportId != -1)
			{
				_videoMonitorModel.Model.ChangeViewportSize(_activeViewportId, newSize, null, null);
			}
		}

		public void DetachPreview()
		{
			// Play speed changes only while connected. Clearing _activeAlert makes the next
			// AttachPreview seek again, even for the same alert.
			if (_archives != null)
			{
				_archiveIteratorAdapter.ChangeArchivePlaySpeed(_activeViewportId, new PlaySpeed(0, 1), false);
			}

			_activeAlert = null;
		}

		public void ReplaceCamera(ICameraAdapter cameraAdapter)
		{
			// The same instance keeps the current state, while a different camera drops the
			// viewport so that the next AttachPreview registers a new source for it.
			if (cameraAdapter == _cameraAdapter)
			{
				return;
			}

			removeViewport();
			_cameraAdapter = Guard.ArgumentNotNull(cameraAdapter, nameof(cameraAdapter));
		}

		private void showMetadata(IAlert alert)
		{
			// Without a registered source there is no metadata to fill.
			if (_activeVideoData == null)
			{
				return;
			}

			DetectorMetadataBuilder.FillMetadataForEvents(_activeVideoData.Metadata, alert.DetectorEvent);
		}
	}
}
