/*
 * Holds the per-camera state of an OpenGL video viewport. This covers the captured GPU texture,
 * the live or archive connection, the playback mode and frame timing, and overlay data such as
 * detector metadata, VMDA tracks, text events and bookmarks. The renderer passes each rendered
 * frame to Update, which matches the frame's cookie against the current archive request, sets up
 * the texture geometry, raises size, flip and time events, and notifies the archive connection of
 * the first matching frame. A new archive request id resets that match and starts a stopwatch, so
 * Update can log the wait. Textures captured here are released in SetTexture or Dispose, and the
 * disposables gathered in _cleanup are disposed last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using DynamicData.Kernel;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.TimeCompressor;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.System.Video.OpenGL.Archive;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Video.OpenGL.Model
{
    //===========================================================================
    public class VideoData : IVideoData
    {
        #region Constructors

        //---------------------------------------------------------------------------
        public VideoData(ICameraAdapter cameraAdapter, Size textureSize, Boolean livePreviewOnly, Boolean buildDetectorMetadata)
        {
            CameraAdapter = cameraAdapter.ArgumentNotNull("cameraAdapter");
            // An explicit non-empty texture size wins. Otherwise an empty camera adapter gives
            // Size.Empty and any other adapter gives the default viewport size. For example, an
            // empty textureSize with a non-empty adapter yields DEFAULT_VIEW_PORT_SIZE.
            _lastVideoSize = !textureSize.IsEmpty ? textureSize : cameraAdapter.IsEmpty ? Size.Empty : GlobalConsts.DEFAULT_VIEW_PORT_SIZE;
            // Starting as Disconnected makes IsDisconnected true and both InLiveMode and
            // InArchiveMode false until a connection changes the mode. Until then, LastTitleObject
            // and ArchiveSnapshot return null.
            VideoDataMode = VideoDataMode.Disconnected;
            // Puts LastRenderedFrameTime at MinValue and starts the rendering stopwatch, so
            // RenderElapsed counts from construction until the first Update restarts it.
            resetFrameTime();

            Metadata = new VideoDataMetadata(cameraAdapter);
            ShowTrackLifeTime = !livePreviewOnly;
            if (buildDetectorMetadata)
            {
                // Metadata is filled once here with the default detector parameters;
                // UpdateDetectorParams refills it later when those parameters change.
                DetectorMetadataBuilder.ExecuteFillInDetectorEventMetadata(Metadata, CameraAdapter);
            }
            // A live-preview-only instance skips everything below, so Texture,
            // VideoRenderingStatistics and BookmarkData stay null, and no camera watch is set up.
            if (!livePreviewOnly)
            {
                var textureManager = DependencyInjector.ServiceLocator.GetInstance<ITextureManager>();
                // The texture is created for this camera's identity and captured under the class
                // name. Each capture under that name is matched by a ReleaseTexture in SetTexture
                // or Dispose.
                _texture = textureManager.CreateVideoTexture(cameraAdapter.Identity);
                _texture.CaptureTexture(nameof(VideoData));

                VideoRenderingStatistics = new VideoStatisticContainer();
                TimeCompressorMode = false;
                BookmarkData = new VideoDataBookmarks();
                RotationAngle = DEFAULT_ROTATION_ANGLE;

                if (CameraAdapter.Root != null && CameraAdapter.Root.DomainComponentCollections != null)
                {
                    // The camera watch subscription goes into _cleanup so Dispose ends it; each
                    // change it reports is handled by onCameraChanged.
                    _cleanup.Add(CameraAdapter.Root.DomainComponentCollections.WatchCamera(CameraAdapter.Name).Subscribe(onCameraChanged));
                }
            }
        }

        #endregion Constructors


        #region GPU texture

        //---------------------------------------------------------------------------
        /// <remarks>
        /// Traditionally, the origin of a texture image is at the bottom left, but
        /// in VideoData is at the top left.
        /// </remarks>
        public ITexture Texture { get { return _texture; } }
        /// <summary>
        /// While a delayed texture is held, it is shown instead of _texture. Update releases it on
        /// the next frame that is not end-of-stream.
        /// </summary>
        public IVideoTexture CurrentTexture => _delayedTexture ?? _texture;

        #endregion GPU texture

        #region Archive and live

        //---------------------------------------------------------------------------
        public ILiveConnection LiveConnection { get; set; }
        public Int32 PendingArchiveRequestCount;

        /// <summary>
        /// The archive iterator the older seek commands (ArchiveIterator/SeekCommand) seek; the archive plays through
        /// ArchiveConnection, and nothing in the running client sets it.
        /// </summary>
        public garvito.ngp.BusinessLayer.IArchiveIterator ArchiveIterator { get; set; }

        /// <summary>
        /// The binding of the live source to the monitor that the older ChangeViewportSizeCommand sets port params on;
        /// the live video now binds through LiveConnection, and nothing in the running client sets it.
        /// </summary>
        public garvito.ngp.BusinessLayer.ISourceToMonitorBinding SourceBinding { get; set; }

        //---------------------------------------------------------------------------
        public IArchiveConnection ArchiveConnection
        {
            get { return _archiveConnection; }
            set
            {
                // Assigning the same instance returns early so the handler is not attached twice.
                if (_archiveConnection == value)
                {
                    return;
                }

                if (_archiveConnection != null)
                {
                    // The old connection is detached so its request changes no longer touch this
                    // instance.
                    _archiveConnection.RequestIdChanged -= onArchiveRequestUpdated;
                }

                _archiveConnection = value;

                if (_archiveConnection != null)
                {
                    // Each RequestIdChanged of the new connection marks the current frame as not
                    // yet received and restarts the request timer.
                    _archiveConnection.RequestIdChanged += onArchiveRequestUpdated;
                }
            }
        }

        /// <summary>
        /// When both connections are set, the archive connection wins over the live one.
        /// </summary>
        public IMultimediaConnection CurrentConnection => ArchiveConnection ?? (IMultimediaConnection) LiveConnection;

        //---------------------------------------------------------------------------
        private void onArchiveRequestUpdated(object sender, EventArgs e)
        {
            // A new request id means the frame answering it has not arrived yet. Setting false
            // does not clear VMDA results; only the false-to-true change does that.
            HasRequestedFrame = false;
            if (_archiveRequestWatcher == null)
            {
                // The watcher is created lazily on the first request change. Restart then zeroes
                // and runs it, measuring the wait that Update logs as duration.
                _archiveRequestWatcher = Stopwatch.StartNew();
            }
            _archiveRequestWatcher.Restart();
        }


        #endregion Archive and live

        #region Archives and position

        //---------------------------------------------------------------------------
        public ICameraAdapter CameraAdapter { get; private set; }
        //---------------------------------------------------------------------------
        public IImmervisionPanomorphSettings PanomorphSettings => CameraAdapter.PanomorphSettings;

        //---------------------------------------------------------------------------
        public VideoDataMode VideoDataMode
        {
            get
            {
                return _videoDataMode;
            }
            set
            {
                if (_videoDataMode == value)
                {
                    return;
                }

                _videoDataMode = value;
            }
        }

        public CameraStreamResolution StreamResolution { get; set; }
        public String StreamAccessPoint { get; set; }

        //---------------------------------------------------------------------------
        public Size LastRequestedVideoSourceSize { get; set; }

        //---------------------------------------------------------------------------
        public IEnumerable<IArchiveDataSource> Archives { get; set; }

        /// <summary>
        /// True only for a non-null sequence with at least one element. Any enumerates the
        /// sequence, so the lazy filter built in onCameraChanged is re-run on each call.
        /// </summary>
        public Boolean IsArchives => Archives != null && Archives.Any();

        //---------------------------------------------------------------------------
        public Int32 ArchiveRequestId => ArchiveConnection?.RequestId ?? 0;
        //---------------------------------------------------------------------------
        public Boolean EOS { get; private set; }

        //---------------------------------------------------------------------------
        public DateTime LastRenderedFrameTime { get; set; }
        //---------------------------------------------------------------------------
        public TimeSpan RenderElapsed { get { return _renderingWatch.Elapsed; } }


        //---------------------------------------------------------------------------
        #endregion Current position

        #region Metadata

        //---------------------------------------------------------------------------
        public IVideoDataMetadata Metadata { get; }
        //---------------------------------------------------------------------------

        //---------------------------------------------------------------------------
        public DateTime TimelineTrackFlagTime { get; set; }
        //---------------------------------------------------------------------------
        #endregion Metadata

        #region Bookmarks

        public IVideoDataBookmarks BookmarkData { get; }
        public IVideoDataUserComments UserCommentData { get; } = new VideoDataUserComments();

        #endregion Bookmarks

        #region Statistic

        //---------------------------------------------------------------------------
        public VideoStatisticContainer VideoRenderingStatistics { get; }
        public Boolean IsDisconnected { get { return VideoDataMode == VideoDataMode.Disconnected; } }

        #endregion Statistic

        #region Rotation

        //---------------------------------------------------------------------------
        private const Int32 DEFAULT_ROTATION_ANGLE = 0;
        // 0, 90, 180, 270

        public Int32 RotationAngle { get; set; }

        #endregion Rotation

        #region Audio

        //---------------------------------------------------------------------------
        internal AudioData AudioData { get; set; }

        #endregion

        #region VMDA

        //---------------------------------------------------------------------------
        public IVmdaTrackingData VmdaTrackingData
        {
            get { return _vmdaTrackingData; }
            // Unlike ArchiveConnection there is no equality check, but assigning the same instance
            // detaches and then reattaches the handler, so exactly one subscription remains.
            set
            {
                if (_vmdaTrackingData != null)
                {
                    _vmdaTrackingData.TrackingDataChanged -= vmdaTrackingData_TrackingDataChanged;
                }
                _vmdaTrackingData = value;
                if (_vmdaTrackingData != null)
                {
                    _vmdaTrackingData.TrackingDataChanged += vmdaTrackingData_TrackingDataChanged;
                }
            }
        }

        /// <summary>
        /// Обновление ф-ии.
        /// </summary>
        public event EventHandler VmdaTrackingDataChanged;
        //---------------------------------------------------------------------------
        void vmdaTrackingData_TrackingDataChanged(object sender, EventArgs e)
        {
            // Relays the tracking data's change with this instance as the sender.
            CallHelper.Call(this, VmdaTrackingDataChanged);
        }

        #endregion VMDA

        #region Text event source events

        //---------------------------------------------------------------------------
        internal TextEventSourceData TextEventSourceData
        {
            get { return _textEventSourceData; }
            set
            {
                if (_textEventSourceData != null)
                {
                    _textEventSourceData.TextEventSourceDataChanged -= textEventSourceData_TextEventSourceDataChanged;
                }
                _textEventSourceData = value;
                if (_textEventSourceData != null)
                {
                    _textEventSourceData.TextEventSourceDataChanged += textEventSourceData_TextEventSourceDataChanged;
                }
            }
        }

        public event EventHandler<TextEventSourceDataChangedEventArgs> TextEventSourceDataChanged;
        void textEventSourceData_TextEventSourceDataChanged(object sender, TextEventSourceDataChangedEventArgs e)
        {
            // Relays the inner change with this instance as the sender and the original arguments
            // unchanged.
            CallHelper.Call(this, TextEventSourceDataChanged, e);
        }

        public TitleObject LastTitleObject(String textSource)
        {
            // Returns null when no text data is attached or the mode is neither live nor archive,
            // for example Disconnected. Otherwise it passes whether live mode is on.
            if ((_textEventSourceData == null) || !InLiveMode && !InArchiveMode)
            {
                return null;
            }
            return _textEventSourceData.LastTitleObject(textSource, InLiveMode);
        }

        #endregion event source events

        #region UI Renderer

        //---------------------------------------------------------------------------
        public ICollection<IDetectorTrackingObject> GetTrackingObjects()
        {
            // Returns null when no VMDA tracking data is attached.
            return VmdaTrackingData?.TrackingObjects;
        }

        public Boolean TimeCompressorMode { get; set; }

        public Size LastVideoSize => _lastVideoSize;

        //---------------------------------------------------------------------------
        // The archive panel's playback (083 ArchiveModel) connects the viewport as ArchiveExternal (the multi-archive mode),
        // an alert's review as Archive (the single-archive mode): both play the archive.
        public Boolean InArchiveMode => VideoDataMode == VideoDataMode.ArchiveFrame || VideoDataMode == VideoDataMode.Archive || VideoDataMode == VideoDataMode.ArchiveExternal;

        //---------------------------------------------------------------------------
        public Boolean InLiveMode => VideoDataMode == VideoDataMode.Live;

        //---------------------------------------------------------------------------
        public Boolean IsContentReceivedEver { get; set; }

        //---------------------------------------------------------------------------
        public bool ShowDetectorsParams
        {
            get { return _showDetectorsParams; }
            set
            {
                // The setter refreshes metadata only on an actual change, whereas
                // SetDetectorParams always refreshes.
                if (_showDetectorsParams == value) { return; }
                _showDetectorsParams = value;
                UpdateDetectorParams();
            }
        }

        public bool ShowCameraTransform { get; set; }

        public Boolean ShowTrackLifeTime { get; set; }

        public void SetDetectorParams(Boolean showDetectorsParams, String[] tracks, String detectorTypeName)
        {
            // Tracks and type name are stored for every later UpdateDetectorParams call, including
            // those triggered by the ShowDetectorsParams setter.
            _tracks = tracks;
            _detectorTypeNameParam = detectorTypeName;
            // Writing the field directly bypasses the setter, so metadata is refilled exactly
            // once, by the call below.
            _showDetectorsParams = showDetectorsParams;
            UpdateDetectorParams();
        }

        public void UpdateDetectorParams()
        {
            // With parameters hidden, metadata is refilled by the default overload. Otherwise it
            // uses the stored tracks and type name, which are still null if SetDetectorParams was
            // never called.
            if (!_showDetectorsParams)
            {
                DetectorMetadataBuilder.ExecuteFillInDetectorEventMetadata(Metadata, CameraAdapter);

            }
            else
            {
                DetectorMetadataBuilder.ExecuteFillInDetectorEventMetadata(Metadata,
                                                               CameraAdapter,
                                                                _tracks,
                                                               _detectorTypeNameParam);
            }
        }

        private void resetFrameTime()
        {
            // MinValue makes the first frame's timestamp differ from the stored one, so the first
            // Update raises LastRenderedFrameTimeChanged unless that timestamp is itself MinValue.
            LastRenderedFrameTime = DateTime.MinValue;
            _renderingWatch.Start();
        }

        public void SetTexture(IVideoTexture texture, Boolean savePrevious)
        {
            // Passing the texture already held is a no-op, so the capture count does not change.
            if (_texture == texture)
            {
                return;
            }
            if (savePrevious)
            {
                // With savePrevious, a non-empty current texture is kept as the delayed texture.
                // This way CurrentTexture keeps showing the last image until Update receives a
                // real frame; a null or empty current texture is simply released.
                if (_texture?.IsEmpty == false)
                {
                    // If a delayed texture is already held, it is released before being replaced.
                    _delayedTexture?.ReleaseTexture(nameof(VideoData));
                    _delayedTexture = _texture;
                }
                else
                {
                    _texture?.ReleaseTexture(nameof(VideoData));
                }
            }
            else
            {
                _texture?.ReleaseTexture(nameof(VideoData));
            }
            _texture = texture;
            // The new texture is captured unconditionally, so texture must not be null.
            _texture.CaptureTexture(nameof(VideoData));
        }

        public void AddTextEventSourceData(ITextSource source, IVideoMetadata metadata)
        {
            _textEventSourceData.Add(source, metadata);
            // After adding, subscribers receive the latest title for the source's access point,
            // which is null outside live and archive modes.
            CallHelper.Call(this, TextEventSourceDataChanged, new TextEventSourceDataChangedEventArgs(LastTitleObject(source.AccessPoint)));
        }

        public IVmdaTrackHistoryReader CreateVmdaTrackHistoryReader(IMonitorContainer monitor, IEnumerable<IArchiveDataSource> archives, IVmdaSource vmdaSource)
        {
            // Each call builds a new reader from the given monitor, archives and source.
            return new VMDATrackHistoryReader(monitor, archives, vmdaSource);
        }

        public void OnUpdated(Boolean forceCompleted)
        {
            // Raises Updated with this instance and the forceCompleted flag.
            CallHelper.Call(Updated, this, forceCompleted);
        }

        #endregion UI Renderer

        /// <summary>
        /// Collects the camera watch subscription and, once a snapshot is requested, the image
        /// receiver, its handler removal and the snapshot value. All of them are disposed at the
        /// end of Dispose.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        /// <summary>
        /// Shared across every ArchiveSnapshot call, so callers observe the same value; it starts
        /// as null.
        /// </summary>
        private readonly ObservableValue<Bitmap> _archiveSnapshot = new ObservableValue<Bitmap>(null);
        public IObservableValue<Bitmap> ArchiveSnapshot()
        {
            // Snapshots exist only in archive modes; any other mode returns null.
            if (!InArchiveMode)
            {
                return null;
            }

            // The receiver is created lazily on the first snapshot, and its handler removal is
            // registered together with it.
            if (_imagesReceiver == null)
            {
                _imagesReceiver = new ImagesReceiver("VID");
                _imagesReceiver.Images += imagesReceiver_ImagesReceived;
                _cleanup.Add(Disposable.Create(() => _imagesReceiver.Images -= imagesReceiver_ImagesReceived));
                _cleanup.Add(_imagesReceiver);
                _cleanup.Add(_archiveSnapshot);
            }

            if (_snapshotRequest != null)
            {
                // A pending earlier snapshot request is cancelled so only the newest one can
                // update the value.
                _imagesReceiver.CancelRequests(_snapshotRequest.Yield());
            }

            // The image of the texture on screen is published at once as a provisional snapshot,
            // to be replaced when the archive image arrives.
            _archiveSnapshot.OnNext(CurrentTexture.GetTextureImage());

            // Asks all archives for the frame at the last rendered time, converted to local time,
            // under a fresh Guid. The handler compares results against this id.
            _snapshotRequest = new ArchiveImageRequest(CameraAdapter, Archives.ToArray(), LastRenderedFrameTime.ToLocalTime(), Guid.NewGuid(), null);

            _imagesReceiver.RequestImages(_snapshotRequest.Yield());

            return _archiveSnapshot;
        }

        private ImagesReceiver _imagesReceiver;
        private ArchiveImageRequest _snapshotRequest;

        private void imagesReceiver_ImagesReceived(object sender, DataEventArgs<IEnumerable<ImagesReceiver.ImageResult>> e)
        {
            // Only results with a non-empty texture are handled. Among these, only the one
            // matching the latest request id updates the snapshot, while stale results are
            // dropped.
            e.Data.ForEach(imageRes =>
            {
                if (imageRes.Texture?.IsEmpty == false)
                {
                    try
                    {
                        if (imageRes.Request.Id == _snapshotRequest.Id)
                        {
                            var image = imageRes.Texture?.IsEmpty == false ? imageRes.Texture.GetTextureImage() : null;
                            imageRes.Texture?.Dispose();

                            _archiveSnapshot.OnNext(image);
                        }
                    }
                    finally
                    {
                        // Every non-empty result texture is disposed here whether it matched or
                        // not, even if reading the image throws.
                        imageRes.Texture?.Dispose();
                    }
                }
            });
        }

        #region Dispose

        private Boolean _isDisposed;

        //---------------------------------------------------------------------------
        public void Dispose()
        {
            // A second Dispose is a no-op.
            if (_isDisposed)
            {
                return;
            }
            if (_textEventSourceData != null)
            {
                _textEventSourceData.TextEventSourceDataChanged -= textEventSourceData_TextEventSourceDataChanged;
                _textEventSourceData = null;
            }
            // Disposes the tracking data, then the setter with null detaches its change handler.
            VmdaTrackingData?.Dispose();
            VmdaTrackingData = null;
            // Releases the captures taken under the class name for both the current and the
            // delayed texture.
            _texture?.ReleaseTexture(nameof(VideoData));
            _texture = null;
            _delayedTexture?.ReleaseTexture(nameof(VideoData));
            _delayedTexture = null;
            VideoRenderingStatistics?.Dispose();
            Metadata?.Clear();
            _isDisposed = true;

            // Disposing _cleanup last ends the camera watch and the snapshot receiver, handler and
            // value.
            _cleanup.Dispose();
        }

        #endregion Dispose

        private Size _lastVideoSize;
        private Boolean _lastFlipY;
        private IVideoTexture _texture;
        private IVideoTexture _delayedTexture;
        private Boolean _hasRequestedFrame;
        private IArchiveConnection _archiveConnection;
        private Stopwatch _archiveRequestWatcher;
        private Boolean _showDetectorsParams;
        private String[] _tracks;
        private String _detectorTypeNameParam;
        private VideoDataMode _videoDataMode;
        private IVmdaTrackingData _vmdaTrackingData;
        private TextEventSourceData _textEventSourceData;

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<VideoData>();


        /// <summary>
        /// Restarted on every Update, so RenderElapsed is the time since the last rendered frame.
        /// </summary>
        private readonly Stopwatch _renderingWatch = new Stopwatch();

        public Boolean HasRequestedFrame
        {
            get { return _hasRequestedFrame; }
            private set
            {
                if (value == _hasRequestedFrame)
                {
                    return;
                }
                _hasRequestedFrame = value;
                // Only the false-to-true change clears VMDA results, so tracking overlays from
                // before a new request drop when that request's first frame arrives.
                if (_hasRequestedFrame && VmdaTrackingData != null)
                {
                    VmdaTrackingData.ClearResults();
                }
            }
        }

        public event DataEventHandler<Size> ActualVideoSourceSizeChanged;
        public event EventHandler FlipYChanged;
        public event EventHandler LastRenderedFrameTimeChanged;
        public event EventHandler RequestedFrameReceived;
        public event DataEventHandler<Boolean> Updated;

        //Нельзя переименовать метод, так как имя используется в libs-src CenterPortal\Remote\NgpManager.cs
        internal Boolean Update(SVideoRenderingResults result, DateTime timeStampUtc)
        {
            var cookie = result.Cookie;
            // The cookie is the archive request id the frame answers. For example, with RequestId
            // 5 and HasRequestedFrame false, cookie 5 gives firstReceive true and sets
            // HasRequestedFrame; the next cookie-5 frame gives false, and a stale cookie 4 changes
            // nothing. Without an archive connection, ArchiveRequestId is 0, so cookie 0 matches.
            var firstReceive = !HasRequestedFrame && ArchiveRequestId == cookie;
            HasRequestedFrame |= (ArchiveRequestId == cookie);

            // Zero width marks end of stream. The texture is then not set up, no size events fire
            // and the delayed texture is kept, but timing below still updates.
            EOS = result.Width == 0;

            if (InArchiveMode)
            {
                // Expire is the milliseconds since the last request change, or 0 without a
                // watcher. Once the request is matched, the watcher is stopped and reset, so later
                // frames log 0.
                var expire = _archiveRequestWatcher?.ElapsedMilliseconds ?? 0;
                if (HasRequestedFrame)
                {
                    _archiveRequestWatcher?.Stop();
                    _archiveRequestWatcher?.Reset();
                }
                var suffix = $"[size:{result.Width}x{Math.Abs(result.Height)}, EOF:{EOS}]";
                if (firstReceive)
                {
                    // The first frame of a request is always logged at debug level; later frames
                    // are logged only when trace is enabled, so their message is not built
                    // otherwise.
                    Log.Debug($"Receive first texId={result.TexId} for ngpViewport=#{result.Viewport}, request={cookie}, position={timeStampUtc.ToLocalTime().ToShortString()}, camera={CameraAdapter.DisplayId.Value}, texture={suffix}, duration={expire}ms");
                }
                else if (Log.IsTraceEnabled)
                {
                    Log.Trace($"Receive texId={result.TexId} for ngpViewport=#{result.Viewport}, request={cookie}, position={timeStampUtc.ToLocalTime().ToShortString()}, camera={CameraAdapter.DisplayId.Value}, texture={suffix}, duration={expire}ms");
                }
            }

            if (!EOS)
            {
                CallHelper.Call(this, RequestedFrameReceived);

                // Height may be negative, and its sign carries the flip. For example, 1920 by
                // -1080 gives a 1920x1080 size with flipY false, while 1920 by 1080 gives flipY
                // true.
                var newTextureSize = new Size(result.Width, Math.Abs(result.Height));
                var newVideoSize = getNewVideoSize(newTextureSize);
                var newAtlasSize = new Size((int)result.TexAtlasW, (int)result.TexAtlasH);

                var flipY = result.Height >= 0;
                // The numeric target from the result is cast to the OpenTK texture target, and the
                // atlas size comes from the result's atlas width and height.
                _texture.Setup((OpenTK.Graphics.OpenGL.TextureTarget)result.TexTarget, newTextureSize, newAtlasSize, flipY);

                checkAndUpdateActualVideoSize(newVideoSize.Size, flipY);

                // A real frame is now in _texture, so the held delayed texture is released and
                // CurrentTexture falls back to _texture.
                _delayedTexture?.ReleaseTexture(nameof(VideoData));
                _delayedTexture = null;
            }

            // Only a changed timestamp updates the archive connection's last frame time and raises
            // LastRenderedFrameTimeChanged.
            if (LastRenderedFrameTime != timeStampUtc)
            {
                if (ArchiveConnection != null)
                {
                    ArchiveConnection.LastFrameTime = timeStampUtc;
                }
                LastRenderedFrameTime = timeStampUtc;
                CallHelper.Call(LastRenderedFrameTimeChanged, this);
            }
            _renderingWatch.Restart();

            if (firstReceive)
            {
                // Called once per request id, on the first frame matching it.
                ArchiveConnection?.NotifyFrameReceived();
            }

            return true;
        }

        //---------------------------------------------------------------------------
        public void UpdateTrackingData(BusinessLayer.Contracts.DetectorEventDetails.DetectorEventArgs detectorArgs)
        {
            // Does nothing when no tracking data is attached.
            VmdaTrackingData?.UpdateTrackingData(detectorArgs);
        }

        //---------------------------------------------------------------------------
        private static VideoSize getNewVideoSize(Size size)
        {
            return new VideoSize(size);
        }

        //---------------------------------------------------------------------------
        private void checkAndUpdateActualVideoSize(Size newVideoSize, Boolean flipY)
        {
            // A size change raises only ActualVideoSourceSizeChanged, recording the flip silently.
            // FlipYChanged fires only when the size is the same and the flip differs. For example,
            // 1280x720 with flip true then flip false raises FlipYChanged, whereas a move to
            // 1920x1080 raises only the size event.
            if (_lastVideoSize != newVideoSize)
            {
                _lastVideoSize = newVideoSize;
                _lastFlipY = flipY;

                CallHelper.Call(ActualVideoSourceSizeChanged, this, newVideoSize);
            }
            else if (_lastFlipY != flipY)
            {
                _lastFlipY = flipY;
                CallHelper.Call(FlipYChanged, this);
            }
        }

        private void onCameraChanged(ICameraAdapter cameraAdapter)
        {
            // Changes equal to the current adapter are ignored.
            if (CameraAdapter.Equals(cameraAdapter))
            {
                return;
            }
            CameraAdapter = cameraAdapter;//тоже обновляем

            // Without selected archives there is nothing to remap onto the new adapter.
            if (Archives == null)
            {
                return;
            }
            // The names are materialized now, so the filter compares against the archives selected
            // before this change.
            var oldArchives = Archives.Select(a => a.Name).AsList();
            // Keeps only those archives of the new adapter whose names were selected before. The
            // Where stays lazy and is re-evaluated each time Archives is enumerated.
            Archives = CameraAdapter.GetAvailableArchiveDataSources().Where(a => oldArchives.Any(name => name == a.Name));
        }
    }
}
