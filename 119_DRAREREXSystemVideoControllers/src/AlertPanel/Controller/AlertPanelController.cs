/*
 * Drives the alert preview panel: it binds a time-ordered, size-limited window of alerts from the
 * business layer to the panel as thumbnails, and gives each visible thumbnail a live archive
 * preview. Alerts flow through an Rx/DynamicData pipeline that resolves camera and archive data in
 * the background, then builds thumbnails on the main thread. Visibility changes from the panel are
 * batched, and visible thumbnails get an ArchiveImagesReceiver tracked by viewport id. Hidden ones
 * are queued and torn down a few seconds later unless they become visible again. Start must
 * precede ZoomAlerts and Stop, because the cache and cleanup container are created there.
 */
namespace DRAREREX.System.Video.Controllers.AlertPanel.Controller
{
    using global::System;
    using global::System.Collections.Concurrent;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Reactive.Disposables;
    using global::System.Reactive.Linq;
    using global::System.Reactive.Subjects;
    using global::System.Threading.Tasks;
    using DynamicData;
    using Framework.BaseUtils;
    using Framework.BaseUtils.Logging;
    using Framework.Utility;
    using Framework.UI.Contracts;
    using Framework.UI.Contracts.Factories;
    using Framework.UI.Contracts.GraphicControls;
    using Framework.UI.Contracts.GraphicControls.PlayControl;
    using Framework.UI.Contracts.GraphicControls.VideoFrame;
    using Framework.UI.Contracts.LayoutManager;
    using Framework.UI.Contracts.GraphicControls.Thumbnail;
    using Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
    using Framework.UI.Utility;
    using BusinessLayer.Contracts;
    using BusinessLayer.Contracts.LogicalObjects;
    using BusinessLayer.LogicalObjects;
    using BusinessLayer.Utility;
    using Contracts.Controls.AlertPanel;
    using Contracts.Controls.AlertSelector;
    using Contracts.Model;
    using Controllers.AlertSelector;
    using OpenGL.Archive;
    using OpenGL.ArchiveIterator;
    using BusinessLayer.Contracts.Domain.Archive;
    using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

    public class AlertPanelController : IAlertPanelController
    {
        private static readonly ILogger Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AlertPanelController>();
        private static readonly PlaySpeed _defaultPausePlaySpeed = new PlaySpeed(1, 1) { IsPause = true };
        private const int WAIT_MILLISECONDS = 250;
        private CompositeDisposable _cleanup;
        /// <summary>
        /// Active preview requests keyed by the internal viewport id the receiver allocated. An
        /// entry exists from receiver creation until removeAlertSource tears it down.
        /// </summary>
        private readonly ConcurrentDictionary<int, ThumbnailRequest> _viewportAlertRequests = new ConcurrentDictionary<int, ThumbnailRequest>();
        private readonly IAlertPanel _alertPanel;
        /// <summary>
        /// Builds alert infos and thumbnails, and is shared by the background and main-thread
        /// stages of the pipeline.
        /// </summary>
        private readonly ThumbnailBuilder _thumbnailBuilder;
        private IObservableCache<IAlertThumbnail, Guid> _displayedAlerts;
        private ITextureManager _textureManager;
        private IVideoMonitorModelProxy _videoModel;
        private readonly TimeSpan _alertPreviewDuration;
        private readonly int _maxAlertCount;
        private readonly IConfigurationStorage _configurationStorage;
        private bool _isStarted;
        /// <summary>
        /// Thumbnails waiting for delayed teardown, keyed by AlertId. Membership here also
        /// suppresses image results, video updates and preview updates for that alert. It is
        /// replaced with a new cache on every subscribeToCache.
        /// </summary>
        private SourceCache<IAlertThumbnail, Guid> _queueToRemoveSources = new SourceCache<IAlertThumbnail, Guid>(a => a.AlertId);
        /// <summary>
        /// Receives raw thumbnail state changes from the panel; subscribeToView batches them.
        /// </summary>
        private readonly Subject<IAlertThumbnail> _onThumbnailStateChanged = new Subject<IAlertThumbnail>();
        /// <summary>
        /// Window of alerts pulled from the ordered alert list, always starting at index 0 with
        /// _maxAlertCount items.
        /// </summary>
        private BehaviorSubject<IVirtualRequest> _virtualRequests;
        private bool _isAlertZoomed = true;

        #region properties

        /// <summary>
        /// Resolved lazily from the service locator. A null result is not kept, so the next access
        /// retries the lookup.
        /// </summary>
        private ITextureManager textureManager
        {
            get
            {
                return _textureManager ?? (_textureManager = DependencyInjector.ServiceLocator.GetInstanceOrDefault<ITextureManager>());
            }
        }

        #endregion

        #region ctor

        public AlertPanelController(IAlertPanel alertPanel, IUIControlsFactory controlFactory, TimeSpan alertPreviewDuration, int maxAlertCount)
        {
            _alertPanel = Guard.ArgumentNotNull(alertPanel, nameof(alertPanel));
            _maxAlertCount = maxAlertCount;
            _alertPreviewDuration = alertPreviewDuration;
            _thumbnailBuilder = new ThumbnailBuilder(controlFactory);
            // Configuration comes from the service locator, not from the arguments; it supplies
            // the zoom multiplier and limit used by zoomAlert.
            _configurationStorage = Guard.ArgumentNotNull(DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>(), "configurationStorage");
        }
        #endregion

        #region events

        public event DataEventHandler<IAlertInfo> AlertSelected;

        #endregion

        #region public methods

        public void Start(IVideoMonitorModelProxy model)
        {
            // The early return applies only when the controller is already started and the
            // view-only alert access check fails.
            if (_isStarted && !SecurityPermissionChecker.CheckAlertAccess(Norvivio.Bl.Security.EAlertAccess.AlertAccessViewOnly))
            {
                return;
            }

            Log.Debug("Start");
            _isStarted = true;
            // subscribeToCache must run first: it creates _cleanup, which subscribeToView then
            // adds its buffered subscription to.
            subscribeToCache();
            subscribeToView();

            _videoModel = Guard.ArgumentNotNull(model, nameof(model));
            _videoModel.Model.ViewportUpdated += model_ViewportUpdated;
        }

        public void Stop()
        {
            if (!_isStarted) { return; }

            Log.Debug("Stop");
            _isStarted = false;
            unsubscribeFromCache();
            unsubscribeFromView();
            var videoMonitorModel = _videoModel.Model;
            if (videoMonitorModel != null)
            {
                videoMonitorModel.ViewportUpdated -= model_ViewportUpdated;
            }
            _videoModel = null;
        }

        /// <summary>
        /// Reapplies zoom to every displayed thumbnail. Thumbnails without video data are skipped
        /// inside zoomAlert, and _displayedAlerts must already exist from Start.
        /// </summary>
        public void ZoomAlerts(bool isAlertZoomed)
        {
            _isAlertZoomed = isAlertZoomed;
            foreach (var displayedAlert in _displayedAlerts.Items)
            {
                zoomAlert(displayedAlert);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Called when the pipeline drops a thumbnail and during cleanup. Errors are logged and
        /// swallowed so one faulty thumbnail does not stop the rest from being disposed.
        /// </summary>
        private void disposeAlertThumbnail(IAlertThumbnail alert)
        {
            try
            {
                removeAlertSource(alert, force: true);
                alert.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "Error while disposing alert");
            }
        }

        /// <summary>
        /// Returns the existing request for the thumbnail's viewport or creates one. Removing the
        /// thumbnail from the removal queue first cancels any pending teardown, so a thumbnail
        /// scrolled out and back in keeps its receiver. On creation, the alert info takes the
        /// receiver's viewport ids, and the request is stored under that new id. Returns false only
        /// if building the receiver throws.
        /// </summary>
        private bool tryGetReceiver(IAlertThumbnail thumbnail, out ThumbnailRequest request)
        {
            _queueToRemoveSources.Remove(thumbnail);
            if (!_viewportAlertRequests.TryGetValue(thumbnail.AlertInfo.ViewportId, out request))
            {
                var alertInfo = thumbnail.AlertInfo;
                try
                {
                    var adapter = new ArchiveIteratorAdapter(_videoModel.Model);
                    var archives = alertInfo.Archives;
                    // Asks for a single image with an empty size; the remaining flags are passed
                    // as they stand.
                    var receiver = new ArchiveImagesReceiver("APN",
                        _videoModel.Model, textureManager, adapter, alertInfo.Camera,
                         alertInfo.Camera.GetVideoChannelFor(archives, alertInfo.DetectorEvent?.Detector), archives,
                        numberOfReceiveImages:1, Size.Empty, true, false);
                    thumbnail.AlertInfo.ViewportId = receiver.InternalViewportId;
                    thumbnail.AlertInfo.NgpViewportId = receiver.NgpViewportId;
                    request = new ThumbnailRequest(thumbnail, alertInfo, receiver, adapter);
                    _viewportAlertRequests.TryAdd(alertInfo.ViewportId, request);
                    receiver.RequestCompleted += receiver_RequestCompleted;

                    Log.Debug("Create preview " + getLogText(alertInfo));
                    return true;
                }
                catch (Exception e)
                {
                    Log.Error(e, "Create preview failed " + getLogText(alertInfo));
                }

                return false;
            }

            Log.Trace($"ThumbnailRequest already exists (viewportId={thumbnail.AlertInfo.ViewportId})");

            return true;
        }

        /// <summary>
        /// Accepts only the first result for a viewport still owned by this controller. Results are
        /// ignored when the request is unknown, the alert is queued for removal, a result is
        /// already stored, or the model is gone.
        /// </summary>
        private void receiver_RequestCompleted(object sender, DataEventArgs<ArchiveImageRequestResult> e)
        {
            var result = e.Data;
            if (!_viewportAlertRequests.TryGetValue(result.ViewportId, out var receiverInfo) 
                || _queueToRemoveSources.Lookup(result.Request.Id).HasValue || receiverInfo.Result != null || _videoModel?.Model == null)
            {
                return;
            }

            var videoData = _videoModel.Model.GetVideoData(result.ViewportId);
            if (videoData == null) return;

            receiverInfo.Result = result;
            receiverInfo.Thumbnail.VideoData = videoData;
            receiverInfo.AlertInfo.Camera = result.Request.Camera;
            receiverInfo.AlertInfo.Data = videoData;

            // From now on, frame updates refresh the thumbnail through videoData_Updated;
            // removeAlertSource detaches this handler.
            receiverInfo.Thumbnail.VideoData.Updated += videoData_Updated;
            receiverInfo.Thumbnail.ProcessContentUpdate();
            // Fills detector metadata and applies zoom right away instead of waiting for the
            // model's next viewport update.
            onViewportUpdated(result.ViewportId);
        }

        /// <summary>
        /// Maps the video data back to its internal viewport id and refreshes the thumbnail only
        /// once a result exists and the alert is not queued for removal.
        /// </summary>
        private void videoData_Updated(object sender, EventArgs e)
        {
            if (sender is IVideoData videoData == false) { return; }
            
            var viewportId = _videoModel.Model.GetInternalId(videoData);
            if (!_viewportAlertRequests.TryGetValue(viewportId, out var requestInfo) 
                || _queueToRemoveSources.Lookup(requestInfo.Id).HasValue || requestInfo.Result == null)
            {
                return;
            }
            requestInfo.Thumbnail.ProcessContentUpdate();
        }

        /// <summary>
        /// Tears down an alert's preview. Without force, it acts only if the alert is still queued,
        /// so a thumbnail that tryGetReceiver pulled back out of the queue survives the delayed
        /// pass. A missing info or a viewport id of -1 means nothing is allocated, so the alert is
        /// only dropped from the queue.
        /// </summary>
        private void removeAlertSource(IAlertThumbnail alertThumbnail, bool force)
        {
            var alertInfo = alertThumbnail?.AlertInfo;
            if (alertInfo == null || alertInfo.ViewportId == -1)
            {
                _queueToRemoveSources.Remove(alertThumbnail);
                return;
            }
            if (!force && !_queueToRemoveSources.Lookup(alertThumbnail.AlertId).HasValue)
            {
                return;
            }

            Log.Debug("Dispose preview " + getLogText(alertInfo));
            // The id is captured before being reset to -1 below, because RemoveSource still needs
            // the original value.
            var viewportId = alertInfo.ViewportId;
            _queueToRemoveSources.Remove(alertThumbnail);
            if(_viewportAlertRequests.TryRemove(alertInfo.ViewportId, out var requestWithOutstandingTasks))
            {
                if(requestWithOutstandingTasks.Thumbnail.VideoData != null)
                {
                    requestWithOutstandingTasks.Thumbnail.VideoData.Updated -= videoData_Updated;
                }

                requestWithOutstandingTasks.Receiver.Dispose();
            }

            alertInfo.ViewportId = alertInfo.NgpViewportId = -1;
            _videoModel.Model.RemoveSource(viewportId, true);
            alertInfo.Data = null;
            alertThumbnail.VideoData = null;
        }

        private void processAlertSelected(IAlertInfo alertInfo)
        {
            CallHelper.Call(AlertSelected, this, alertInfo);
        }

        /// <summary>
        /// Reuses the thumbnail already in the displayed cache for this AlertId, so pipeline
        /// updates do not replace existing controls.
        /// </summary>
        private IAlertThumbnail createOrUpdateAlertThumbnail(IAlertInfo alertInfo)
        {
            var alert = _displayedAlerts.Lookup(alertInfo.AlertId);
            return !alert.HasValue
                ? _thumbnailBuilder.CreateThumbnail(alertInfo)
                : _thumbnailBuilder.UpdateThumbnail(alert.Value, alertInfo);
        }

        /// <summary>
        /// Zoomed mode fits the view to the metadata bounds, scaled by the configured multiplier
        /// and capped by the configured maximum. Unzoomed mode resets instantly to factor 1.
        /// </summary>
        private void zoomAlert(IAlertThumbnail thumbnail)
        {
            if (thumbnail.Frame.VideoData == null)
            {
                return;
            }
            if (_isAlertZoomed)
            {
                thumbnail.Frame.ZoomStrategy.SetZoomPositionByBounds(thumbnail.Frame.VideoData.Metadata,
                    _configurationStorage.MultiplierAlertPreviewWindowZoom,
                    _configurationStorage.MaxAlertPreviewWindowZoom);
                return;
            }
            thumbnail.Frame.ZoomStrategy.ExecuteZoomInstant(1);
        }
        
        private static void onError(Exception ex, Guid alertId)
        {
            Log.Error(ex, $"Alert transform failed. Alert id={alertId}");
        }

        private void subscribeToCache()
        {
            var provider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            var alertManager = provider.AlertManager;
            _virtualRequests = new BehaviorSubject<IVirtualRequest>(new VirtualRequest(0, _maxAlertCount));

            // Alerts are transformed to infos off the main thread. Null infos, from a missing
            // provider, camera or archive, are dropped. Thumbnails are then built on the main
            // thread, and removed items are disposed. On a pipeline error, everything is rebuilt
            // and this sequence completes empty. Publish lets the cache and the panel share one
            // upstream subscription, which starts only at Connect below.
            var displayedConnectable = alertManager.OrderedByTime
                .Virtualise(_virtualRequests)
                .TransformSafeAsync(createOrUpdateAlertInfoAsync, error => onError(error.Exception, error.Key))
                .Filter(info => info != null)
                .SubscribeOnBackground()
                .ObserveOnMain()
                .TransformSafe(createOrUpdateAlertThumbnail, error => onError(error.Exception, error.Key))
                .OnItemRemoved(disposeAlertThumbnail, true)
                .Catch<IChangeSet<IAlertThumbnail, Guid>, Exception>(ex =>
                {
                    Log.Error(ex, "Can`t process alerts");
                    resubscribeAlerts();
                    return Observable.Empty<IChangeSet<IAlertThumbnail, Guid>>();
                })
                .Publish();

            _displayedAlerts = displayedConnectable.AsObservableCache();
            _alertPanel.Bind(displayedConnectable);

            _queueToRemoveSources = new SourceCache<IAlertThumbnail, Guid>(a => a.AlertId);
            // Disposal stops the alert stream first, then disposes any thumbnails still displayed
            // or queued, then releases the cache, the window subject and the queue.
            _cleanup = new CompositeDisposable
            {
                displayedConnectable.Connect(),
                Disposable.Create(() =>
                {
                    _displayedAlerts.Items.ForEach(disposeAlertThumbnail);
                    _queueToRemoveSources.Items.ForEach(disposeAlertThumbnail);
                }),
                _displayedAlerts,
                _virtualRequests,
                _queueToRemoveSources
            };
            // Teardown is deferred: additions to the queue are collected for 5 seconds and then
            // handled on a background thread. For example, a thumbnail hidden at 0 s and shown
            // again at 2 s has left the queue by the time the batch runs, so it is kept.
            _cleanup.Add(
                _queueToRemoveSources
                    .Connect()
                    .Buffer(TimeSpan.FromSeconds(5))
                    .Where(items => items.Count > 0)
                    .ObserveOnBackground()
                    .SelectMany(r => r)
                    .OnItemAdded(item => { removeAlertSource(item, false); })
                    .Subscribe()
            );
        }

        private void unsubscribeFromCache()
        {
            _cleanup?.Dispose();
        }

        /// <summary>
        /// Any missing dependency yields null instead of an exception; the pipeline filters those
        /// alerts out.
        /// </summary>
        private async Task<IAlertInfo> createOrUpdateAlertInfoAsync(IAlert alert)
        {
            var provider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            if (provider == null)
            {
                return null;
            }

            var cameraAdapter = await provider.GetCameraAdapterAsync(alert.CameraName, alert.Domain).ConfigureAwait(false);
            if (cameraAdapter == null)
            {
                return null;
            }

            var archives = AlertProxy.GetWritingArchives(cameraAdapter, alert);
            if (archives == null)
            {
                return null;
            }

            return _thumbnailBuilder.CreateAlertInfo(alert, cameraAdapter, archives);
        }

        private void thumbnailStateChanged(object sender, DataEventArgs<IAlertThumbnail> e)
        {
            var thumbnail = e.Data;
            if (thumbnail == null)
            {
                return;
            }

            _onThumbnailStateChanged.OnNext(thumbnail);
        }

        /// <summary>
        /// When the controller is stopped or the panel is hidden, every thumbnail in the batch is
        /// queued for removal. Otherwise only the invisible ones are queued, and visible ones get a
        /// receiver and a preview update, newest alert first. The playback button chooses normal
        /// play or the paused speed.
        /// </summary>
        private void onThumbnailStateChanged(IEnumerable<IAlertThumbnail> thumbnails)
        {
            try
            {
                // Exceptions are logged here so that a failing batch does not propagate into the
                // Rx subscription that delivers it.
                var isControllerStarted = _isStarted && isAlertPanelVisible();


                thumbnails
                    .Where(thumbnail => !isControllerStarted || !thumbnail.IsVisible)
                    .ForEach(thumbnail => { _queueToRemoveSources.AddOrUpdate(thumbnail); });

                thumbnails
                    .Where(thumbnail => isControllerStarted && thumbnail.IsVisible)
                    .OrderByDescending(thumbnail => thumbnail.AlertInfo.AlertDateTime)
                    .ForEach(thumbnail =>
                    {
                        if (tryGetReceiver(thumbnail, out var request))
                        {
                            updatePreview(request,
                                thumbnail.PlaybackButton.IsChecked ? PlaySpeed.DefaultPositivePlaySpeed : _defaultPausePlaySpeed);
                        }
                    });
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(onThumbnailStateChanged));
            }
        }

        /// <summary>
        /// A panel that is visible but has zero height counts as hidden.
        /// </summary>
        private bool isAlertPanelVisible()
        {
            return _alertPanel.IsVisible && _alertPanel.Height > 0;
        }

        /// <summary>
        /// The order matters: disposing _cleanup also ends the buffered view subscription, and
        /// subscribeToCache must create the new _cleanup before subscribeToView adds to it.
        /// </summary>
        private void resubscribeAlerts()
        {
            unsubscribeFromCache();
            unsubscribeFromView();
            subscribeToCache();
            subscribeToView();
        }

        private void subscribeToView()
        {
            _alertPanel.AlertSelected += view_AlertSelected;
            _alertPanel.ThumbnailStateChanged += thumbnailStateChanged;
            // Groups state changes into 250 ms windows, skips empty windows, and handles each
            // window on the main thread. Distinct collapses repeat events for the same thumbnail
            // within a window.
            _cleanup.Add(
                _onThumbnailStateChanged
                    .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                    .Where(items => items.Count > 0)
                    .ObserveOnMain()
                    .Subscribe(thumbnails => { onThumbnailStateChanged(thumbnails.Distinct()); })
                );
        }

        private void unsubscribeFromView()
        {
            _alertPanel.AlertSelected -= view_AlertSelected;
            _alertPanel.ThumbnailStateChanged -= thumbnailStateChanged;
        }

        /// <summary>
        /// Does nothing for alerts with no viewport or alerts queued for removal. The first call
        /// requests an image at the alert time. Once a result has arrived, later calls only adjust
        /// the play speed.
        /// </summary>
        private void updatePreview(ThumbnailRequest request, PlaySpeed speed)
        {
            var alertInfo = request.AlertInfo;
            if (alertInfo.ViewportId == -1 || _queueToRemoveSources.Lookup(request.Thumbnail.AlertId).HasValue)
            {
                return;
            }

            if (request.Result != null)
            {
                request.Adapter.ChangePlaySpeedIfRequired(alertInfo.ViewportId, alertInfo.AlertDateTime, speed);
            }
            else
            {
                request.Receiver.RequestImage(new ArchiveImageRequest(alertInfo.Camera, alertInfo.AlertDateTime, alertInfo.AlertId, alertInfo.DetectorEvent?.Detector));
            }

        }

        private void view_AlertSelected(object sender, DataEventArgs<IAlertThumbnail> e)
        {
            // Expects the thumbnail's Tag to hold its IAlertInfo; the cast throws otherwise.
            processAlertSelected((IAlertInfo)e.Data.Tag);
        }

        /// <summary>
        /// Model viewport updates are ignored while stopped or while the panel is hidden.
        /// </summary>
        private void model_ViewportUpdated(object sender, DataEventArgs<IEnumerable<int>> e)
        {
            if (!_isStarted || !isAlertPanelVisible()) return;
            e.Data.ForEach(onViewportUpdated);
        }

        /// <summary>
        /// Acts only on viewports this controller owns that already have a result and data.
        /// Metadata is filled before zoomAlert because zoom-by-bounds reads that metadata.
        /// </summary>
        private void onViewportUpdated(int viewportId)
        {
            if (!_viewportAlertRequests.TryGetValue(viewportId, out var requestInfo) || requestInfo.Result == null || requestInfo.AlertInfo.Data == null) return;
            DetectorMetadataBuilder.FillMetadataForEvents(requestInfo.AlertInfo.Data.Metadata, requestInfo.AlertInfo.DetectorEvent);
            zoomAlert(requestInfo.Thumbnail);
        }

        private string getLogText(IAlertInfo alert)
        {
            return $"for alert={alert.AlertId}, viewport={alert.ViewportId}, ngpViewport=#{alert.NgpViewportId}, alert time={getTimeForLog(alert.AlertDateTime)}, cameraId={alert.CameraIdentity.DisplayId}";
        }

        private string getTimeForLog(DateTime time)
        {
            // The "o" format is the ISO 8601 round-trip form, so log times keep full precision and
            // kind.
            return time.ToString("o");
        }
        #endregion

        /// <summary>
        /// Per-viewport preview state. Id mirrors the AlertId so it can be checked against the
        /// removal queue. Result stays null until the receiver's first accepted image and is then
        /// set only once.
        /// </summary>
        private class ThumbnailRequest
        {
            public Guid Id { get; }
            public IAlertThumbnail Thumbnail { get; }
            public IAlertInfo AlertInfo { get; }
            public ArchiveIteratorAdapter Adapter { get;}
            public ArchiveImagesReceiver Receiver { get;}
            public ArchiveImageRequestResult Result { get; set; }

            public ThumbnailRequest(IAlertThumbnail thumbnail, IAlertInfo alertInfo, ArchiveImagesReceiver receiver, ArchiveIteratorAdapter adapter)
            {
                Id = alertInfo.AlertId;
                Thumbnail = thumbnail;
                AlertInfo = alertInfo;
                Adapter = adapter;
                Receiver = receiver;
            }
        }
    }
}
