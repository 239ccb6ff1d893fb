/*
 * Fetches single frames from a camera's archive through its own viewport registered in the video
 * monitor model. RequestImage stores the request as current and pushes it into a subject whose
 * handler runs queued requests one at a time, optionally waits, then sets render parameters and
 * seeks the archive iterator. The frame arrives through the video data's Updated event, which
 * checks the texture and its distance from the requested position. It then completes the request,
 * retries it, or gives up with an empty result. Results flow through a second subject into the
 * RequestCompleted event and usually free the receiver. Cancel and KeepAlive close stuck requests,
 * and Dispose unhooks events and removes the viewport.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.OpenGL.ArchiveIterator;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace DRAREREX.System.Video.OpenGL.Archive
{
	public class ArchiveImagesReceiver : global::System.IDisposable
	{
		private const int MAX_REQUEST_ATTEMPTS = 3;

		/// <summary>
		/// Largest allowed gap between the rendered frame time and the requested position: ±1 s in
		/// precise mode, otherwise ±10 s.
		/// </summary>
		private static readonly TimeSpan PRECISE_FRAME_TIME_THRESHOLD = TimeSpan.FromMilliseconds(1000.0);

		private static readonly TimeSpan KEY_FRAME_TIME_THRESHOLD = TimeSpan.FromMilliseconds(10000.0);

		/// <summary>
		/// Used when the caller passes an empty size; 32767 is also the width clamp in
		/// changeArchivePosition, where only a smaller width sets the fourth render parameter to
		/// true.
		/// </summary>
		private static readonly Size VIEWPORT_SIZE = new Size(32767, 32767);

		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ArchiveImagesReceiver>();

		private readonly IVideoData _videoData;

		private readonly bool _captureTexture;

		/// <summary>
		/// When true, the next seek first calls SetVideoSize; it is cleared only after a successful
		/// set and raised again on every retry.
		/// </summary>
		private bool _updatePortParams;

		/// <summary>
		/// The request being served, or null when the receiver is free; volatile so the event
		/// handlers and the async pipeline read the latest value.
		/// </summary>
		private volatile ArchiveImageRequest _request;

		public readonly int InternalViewportId;

		public readonly int NgpViewportId;

		private readonly string _logTag;

		private readonly CompositeDisposable _cleanup;

		private readonly bool _allowShowPrivacyVideoInArchive;

		private readonly PrivacyRestrictions _privacyRestrictions;

		private readonly bool _allowShowPrivacyVideo;

		/// <summary>
		/// Set from tracking objects in videoData_Updated; while true, recent positions get a
		/// randomised wait before seeking.
		/// </summary>
		public bool HasPrivacyVideo;

		private volatile bool _isBusy;

		private const int MAX_IDLE_TIME_IN_SECONDS = 30;

		/// <summary>
		/// Base wait for privacy video; the actual delay is base plus Random.Next(2 × base), so
		/// 1500–4499 ms.
		/// </summary>
		private static readonly int REQUEST_TIMEOUT_INTERVAL_MS = 1500;

		private static readonly TimeSpan REQUEST_NEED_TIMEOUT_INTERVAL = TimeSpan.FromMilliseconds(10000.0);

		private readonly Random _timeoutRandom;

		/// <summary>
		/// Time of the last completion (or of construction); idleTimeInSeconds and IsIdle measure
		/// from it.
		/// </summary>
		private DateTime _lastRequestReceived;

		/// <summary>
		/// Set by a camera component change or connection idle; once set, IsIdle reports true and
		/// videoData_Updated ignores frames.
		/// </summary>
		private bool _isConnectionSuspend;

		private readonly TimeSpan _frameThreshold;

		private readonly ArchiveIteratorAdapter _adapter;

		private readonly ITextureManager _textureManager;

		private readonly IReadOnlyList<IArchiveDataSource> _archives;

		private readonly CancellationDisposable _token;

		private readonly ICameraAdapter _camera;

		private readonly Subject<ArchiveImageRequestResult> _onRequestCompleted;

		private int _requestCounter;

		private Size _viewPortSize;

		private readonly Subject<ArchiveImageRequest> _onRequestImage;

		private double idleTimeInSeconds
		{
			get
			{
				return (DateTime.UtcNow - _lastRequestReceived).TotalSeconds;
			}
		}

		/// <summary>
		/// True when the connection is suspended, or when no request has completed for more than 30
		/// s.
		/// </summary>
		public bool IsIdle
		{
			get
			{
				if (!_isConnectionSuspend)
				{
					return idleTimeInSeconds > MAX_IDLE_TIME_IN_SECONDS;
				}
				return true;
			}
		}

		public bool IsBusy
		{
			get
			{
				return _isBusy;
			}
		}

		public int RequestCounter
		{
			get
			{
				return _requestCounter;
			}
		}

		public string VideoChannel { get; }

		public ICameraAdapter Camera
		{
			get
			{
				return _camera;
			}
		}

		public IReadOnlyList<IArchiveDataSource> Archives
		{
			get
			{
				return _archives;
			}
		}

		public event DataEventHandler<ArchiveImageRequestResult>? RequestCompleted;

		/// <summary>
		/// Registers a viewport of its own in the model for the camera; each request seeks that
		/// viewport's single-archive connection and waits for the frame. numberOfReceiveImages is
		/// the receiver's number among its owner's receivers, shown in its log tag.
		/// </summary>
		public ArchiveImagesReceiver(string ownerName, DRAREREX.System.Video.Contracts.Model.IVideoMonitorModel model, ITextureManager textureManager, ArchiveIteratorAdapter adapter, ICameraAdapter camera, string videoChannel, IEnumerable<IArchiveDataSource> archives, int numberOfReceiveImages, Size viewPortSize, bool isPrecise, bool captureTexture)
		{
			_camera = camera;
			_adapter = adapter;
			_textureManager = textureManager;
			// Copied to an array so the same list is reused for every seek.
			_archives = archives.ToArray();
			VideoChannel = videoChannel;
			_viewPortSize = viewPortSize.IsEmpty ? VIEWPORT_SIZE : viewPortSize;
			_frameThreshold = isPrecise ? PRECISE_FRAME_TIME_THRESHOLD : KEY_FRAME_TIME_THRESHOLD;
			_captureTexture = captureTexture;
			_updatePortParams = true;
			_logTag = $"[{ownerName}#{numberOfReceiveImages}]";
			_timeoutRandom = new Random();
			_lastRequestReceived = DateTime.UtcNow;
			_allowShowPrivacyVideo = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.PrivateMode);
			_allowShowPrivacyVideoInArchive = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.FeatureAccessAllowShowPrivacyVideoInArchive);
			_privacyRestrictions = SecurityPermissionChecker.PrivacyRestrictions;
			_token = new CancellationDisposable();
			_onRequestImage = new Subject<ArchiveImageRequest>();
			_onRequestCompleted = new Subject<ArchiveImageRequestResult>();

			// The out video data is the texture and event source used by every later handler; its
			// internal id addresses the model and iterator.
			InternalViewportId = model.RegisterSource(camera, _viewPortSize, out _videoData, false);
			// This id is used only for SetVideoSize on the archive connection.
			NgpViewportId = model.GetNgpViewportId(InternalViewportId);
			_videoData.Updated += videoData_Updated;
			camera.ComponentChanged += cameraAdapter_ComponentChanged;
			// The connection is captured so the same instance is unsubscribed on dispose.
			var connection = camera.Root?.Connection;
			if (connection != null)
			{
				connection.ConnectionIdle += root_ConnectionIdle;
			}

			// Disposed in order: the token cancels any pending delay first, then the subscriptions
			// stop, events are unhooked, the viewport is removed, and the subjects are disposed
			// last.
			_cleanup = new CompositeDisposable(
				_token,
				_onRequestImage.Select(request => Observable.FromAsync(() => onImageRequestedAsync(request))).Concat().Subscribe(),
				_onRequestCompleted.Subscribe(onRequestCompleted),
				Disposable.Create(() =>
				{
					_videoData.Updated -= videoData_Updated;
					camera.ComponentChanged -= cameraAdapter_ComponentChanged;
					if (connection != null)
					{
						connection.ConnectionIdle -= root_ConnectionIdle;
					}
					model.RemoveSource(InternalViewportId);
				}),
				_onRequestImage,
				_onRequestCompleted);
		}

		public event EventHandler? HasPrivacyVideoChanged;

		private void cameraAdapter_ComponentChanged(object? sender, EventArgs e)
		{
			_isConnectionSuspend = true;
		}

		private void root_ConnectionIdle(object? sender, EventArgs e)
		{
			_isConnectionSuspend = true;
		}

		/// <summary>
		/// Example: HasPrivacyVideo true and the position 5 s before now gives 1500 and true; a
		/// position 20 s old gives 0 and false. The position is compared with local time here.
		/// </summary>
		private bool tryGetWaitTimeout(ArchiveImageRequest request, out int timeout)
		{
			bool isRecentPosition = DateTime.Now - request.Position <= REQUEST_NEED_TIMEOUT_INTERVAL;
			timeout = 0;
			if (HasPrivacyVideo && isRecentPosition)
			{
				timeout = REQUEST_TIMEOUT_INTERVAL_MS;
			}
			return timeout > 0;
		}

		/// <summary>
		/// Completes the current request empty and frees the receiver when it has been busy with no
		/// completion for 60 s or more, twice the IsIdle threshold.
		/// </summary>
		public void KeepAlive()
		{
			if (!_cleanup.IsDisposed && _isBusy && _request != null && idleTimeInSeconds >= 60.0)
			{
				Guid id = _request.Id;
				Log.Warn(getLogMessage(id, $"request image timeout. IdleTime={(int)idleTimeInSeconds}sec"));
				onRequestCompleted(id, _request, DateTime.MinValue, isEmpty: true, releaseReceiver: true);
			}
		}

		public void Dispose()
		{
			_cleanup.Dispose();
		}

		/// <summary>
		/// Matches via the overloaded ==, so an equal request with another Id also qualifies.
		/// releaseReceiver is false, so _request and _isBusy stay set.
		/// </summary>
		public void Cancel(ArchiveImageRequest request)
		{
			if (!_cleanup.IsDisposed && request.Camera == _camera && _request == request)
			{
				onRequestCompleted(request.Id, request, DateTime.MinValue, isEmpty: true, releaseReceiver: false, forceCancel: true);
			}
		}

		public void Cancel(Guid requestId)
		{
			if (!_cleanup.IsDisposed && _request != null && _request.Id == requestId)
			{
				onRequestCompleted(requestId, _request, DateTime.MinValue, isEmpty: true, releaseReceiver: false, forceCancel: true);
			}
		}

		/// <summary>
		/// Replaces the current request without completing the old one; queued entries that no
		/// longer equal _request return early in onImageRequestedAsync.
		/// </summary>
		public void RequestImage(ArchiveImageRequest request)
		{
			if (!_cleanup.IsDisposed)
			{
				_request = request;
				_isBusy = true;
				_request.SentTime = DateTime.UtcNow;
				_onRequestImage.OnNext(_request);
			}
		}

		private async Task onImageRequestedAsync(ArchiveImageRequest request)
		{
			if (_cleanup.IsDisposed || _request == null || _request != request)
			{
				return;
			}
			Guid requestId = request.Id;
			try
			{
				Interlocked.Increment(ref _requestCounter);
				Log.Debug(getLogMessage(request, "request image"));
				// SentTime is reset here, after the wait and before the seek, so the logged
				// duration excludes queueing and delay.
				request.SentTime = DateTime.UtcNow;
				if (tryGetWaitTimeout(request, out var timeout))
				{
					TimeSpan delay = TimeSpan.FromMilliseconds(timeout + _timeoutRandom.Next(timeout * 2));
					Log.Warn(getLogMessage(requestId, $"wait {(int)delay.TotalMilliseconds}ms"));
					// Dispose cancels the token, and the resulting cancellation exception lands in
					// the catch below.
					await Task.Delay(delay, _token.Token).ConfigureAwait(continueOnCapturedContext: false);
				}
				if (!_token.IsDisposed)
				{
					request.SentTime = DateTime.UtcNow;
					changeArchivePosition(requestId, request.Position);
				}
			}
			catch (global::System.Exception exception)
			{
				Log.Error(exception, getLogMessage(requestId, "request image failed"));
				onRequestCompleted(requestId, request, DateTime.MinValue, isEmpty: true, releaseReceiver: true);
			}
		}

		private void release()
		{
			_request = null;
			_isBusy = false;
		}

		/// <summary>
		/// Reconnects the viewport to the single archive on every call, sets render size when
		/// pending, then seeks one frame back from the position. Exceptions are only logged, so the
		/// request stays busy until a frame arrives or KeepAlive times it out.
		/// </summary>
		private void changeArchivePosition(Guid requestId, DateTime position)
		{
			ArchiveIteratorAdapter archiveIterator = getArchiveIterator(requestId);
			try
			{
				if (_updatePortParams)
				{
					Log.Trace(getLogMessage(requestId, $"set port params width={_viewPortSize.Width}"));
					if (!_cleanup.IsDisposed)
					{
						IVideoData videoData = _videoData;
						// Render parameters need an initialised texture; until then
						// _updatePortParams stays true and the next seek tries again.
						if (videoData != null && videoData.CameraAdapter != null && ((ITextureHolder)videoData).Texture is { IsInitialized: true })
						{
							// Example: a 640-wide viewport sends width 640 with the flag true; the
							// default size sends 32767 with the flag false.
							int width = Math.Min(_viewPortSize.Width, 32767);
							_videoData.ArchiveConnection.SetVideoSize(NgpViewportId, new VideoRenderToTextureParams(width, 0, (int)((ITextureHolder)_videoData).Texture.Id, width != 32767, EStream.Custom, 0, 0, 1f));
							_updatePortParams = false;
						}
					}
				}
				Log.Trace(getLogMessage(requestId, "change archive position"));
				_request.SentTime = DateTime.UtcNow;
				archiveIterator.ChangeArchivePosition(InternalViewportId, position, SeekPosition.FrameBack);
			}
			catch (global::System.Exception exception)
			{
				Log.Error(exception, getLogMessage(requestId, "exception in ChangeArchivePosition"));
			}
		}

		/// <summary>
		/// Acts only if the request is still current, frees the receiver and re-issues it. Attempts
		/// 1 and 2 lead to another seek; a failure on attempt 3 completes it empty, so there are
		/// three seeks in all.
		/// </summary>
		private void tryUpdateArchivePosition(ArchiveImageRequest request)
		{
			if (_request != request)
			{
				return;
			}
			_request = null;
			_isBusy = false;
			// Reached when both are null, since == returns true for two nulls.
			if (request == null)
			{
				return;
			}
			if (request.Attempt < MAX_REQUEST_ATTEMPTS)
			{
				request.Attempt++;
				_updatePortParams = true;
				RequestImage(request);
			}
			else
			{
				onRequestCompleted(request.Id, request, DateTime.MinValue, isEmpty: true, releaseReceiver: true);
			}
		}

		private void videoData_Updated(object? sender, DataEventArgs<bool> e)
		{
			if (_cleanup.IsDisposed || _isConnectionSuspend || !_isBusy || _request == null)
			{
				return;
			}
			bool isTextureEmpty = isEmpty(_videoData);
			// An empty texture with e.Data false is ignored to wait for the next update; with
			// e.Data true it counts as a failed frame and is retried.
			if (isTextureEmpty && !e.Data)
			{
				return;
			}
			ArchiveImageRequest request = _request;
			bool isChecked = _videoData.Texture.CheckTexture();
			// Converted to local time before subtracting the requested position.
			DateTime dateTime = _videoData.LastRenderedFrameTime.ToLocalTime();
			TimeSpan timeSpan = dateTime - request.Position;
			// Runs only while the user lacks private mode and no privacy video has been seen, so
			// this only switches HasPrivacyVideo from false to true.
			if (!_allowShowPrivacyVideo && !HasPrivacyVideo)
			{
				ICollection<IDetectorTrackingObject> trackingObjects = _videoData.GetTrackingObjects();
				if (trackingObjects != null)
				{
					bool shouldBeMasked = trackingObjects.Any((IDetectorTrackingObject obj) => obj.ShouldBeMasked(_allowShowPrivacyVideoInArchive, _privacyRestrictions));
					if (HasPrivacyVideo != shouldBeMasked)
					{
						HasPrivacyVideo = shouldBeMasked;
						CallHelper.Call(this, this.HasPrivacyVideoChanged);
					}
				}
			}
			// Example in precise mode: requested 12:00:00, frame at 12:00:00.8 gives a 0.8 s gap,
			// so the request completes; a frame at 12:00:02 falls to the last branch and is
			// retried.
			if (!isTextureEmpty && isChecked && timeSpan >= -_frameThreshold && timeSpan <= _frameThreshold)
			{
				TimeSpan duration = DateTime.UtcNow - request.SentTime;
				Log.Debug(getLogMessage(request.Id, $"received width={_videoData.Texture.TextureSize.Width}, duration={(int)duration.TotalMilliseconds}ms"));
				onRequestCompleted(request.Id, request, dateTime, isEmpty: false, releaseReceiver: true);
			}
			else if (isTextureEmpty || !isChecked)
			{
				Log.Warn(getLogMessage(request.Id, $"received isEmpty={isTextureEmpty}, isChecked={isChecked}"));
				tryUpdateArchivePosition(request);
			}
			else
			{
				Log.Warn(getLogMessage(request.Id, $"received width={_videoData.Texture.TextureSize.Width}, time={dateTime.ToShortString()} is different on the INVALID delta {timeSpan}"));
				tryUpdateArchivePosition(request);
			}
		}

		/// <summary>
		/// The texture is copied only for non-empty results with capture enabled, since later seeks
		/// render into the same viewport texture.
		/// </summary>
		private void onRequestCompleted(Guid requestId, ArchiveImageRequest request, DateTime position, bool isEmpty, bool releaseReceiver, bool forceCancel = false)
		{
			IVideoTexture texture = null;
			ICollection<IDetectorTrackingObject> col = null;
			if (isEmpty && forceCancel)
			{
				Log.Debug(getLogMessage(requestId, "cancelled"));
			}
			else
			{
				if (isEmpty)
				{
					Log.Warn(getLogMessage(requestId, "received texture=EMPTY"));
				}
				else if (_captureTexture)
				{
					texture = _textureManager.Copy(_videoData.Texture).As<IVideoTexture>();
					col = _videoData.GetTrackingObjects();
				}
			}
			onRequestCompleted(releaseReceiver, new ArchiveImageRequestResult(position: position, texture: texture, viewportId: InternalViewportId, request: request, trackingObjects: col ?? new Collection<IDetectorTrackingObject>(), isEmpty: isEmpty));
		}

		/// <summary>
		/// Subject.OnNext raises RequestCompleted synchronously before release, so handlers still
		/// see IsBusy true.
		/// </summary>
		private void onRequestCompleted(bool releaseReceiver, ArchiveImageRequestResult result)
		{
			_lastRequestReceived = DateTime.UtcNow;
			_onRequestCompleted.OnNext(result);
			if (releaseReceiver)
			{
				release();
			}
		}

		private void onRequestCompleted(ArchiveImageRequestResult result)
		{
			this.RequestCompleted.Call(this, result);
		}

		/// <summary>
		/// Null data, data that is not a texture holder, or a missing texture all count as empty.
		/// </summary>
		private bool isEmpty(IVideoData? data)
		{
			return (data as ITextureHolder)?.Texture?.IsEmpty ?? true;
		}

		/// <summary>
		/// Keeps only VMDA sources of the single listed VmdaSourceType, filters them by the
		/// viewport's detector display parameters, and connects the viewport; the shared adapter is
		/// returned.
		/// </summary>
		private ArchiveIteratorAdapter getArchiveIterator(Guid requestId)
		{
			Log.Trace(getLogMessage(requestId, "connect viewport to single archive"));
			IVmdaSource[] vmdaSourceArray = (from source in _camera.GetAvailableVmdaSources()
				where source.Type.In(new VmdaSourceType[1] { VmdaSourceType.Hikvision })
				select source).FilterForConnection(_videoData.ShowDetectorsParams).ToArray();
			_adapter.ConnectViewportToSingleArchive(InternalViewportId, _archives, vmdaSourceArray, VideoChannel);
			return _adapter;
		}

		private string getLogMessage(Guid requestId, string message)
		{
			return _logTag + " texId=" + getTextureIdStr() + ", requestId=" + requestId.ToHexString() + ", message: " + message;
		}

		private string getLogMessage(ArchiveImageRequest request, string message)
		{
			// The attempt number appears only from the second attempt onward.
			string attemptText = ((request.Attempt > 1) ? $", attempt={request.Attempt}" : "");
			return _logTag + " texId=" + getTextureIdStr() + ", requestId=" + request.Id.ToHexString() + ", position=" + request.Position.ToShortString() + attemptText + ", message: " + message;
		}

		private string getTextureIdStr()
		{
			// Logs "empty" when no texture exists yet.
			return (_videoData as ITextureHolder)?.Texture?.Id.ToString() ?? "empty";
		}
	}
}
