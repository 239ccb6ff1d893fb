/*
 * Manages the video viewports on a monitor. Each registered camera or archive source gets an
 * internal viewport id in a VideoDataCollection, and its video stream, audio, VMDA tracking and
 * text event metadata attach to it under container viewport ids that are reserved from a pool and
 * returned when detached. TrySetMonitorContainer binds the model to a monitor container and builds
 * the collection and the rendering updater around it, and it is refused while the model is
 * started. Start subscribes to the frame timer, and Stop unsubscribes and removes every source. On
 * each tick the container renders, watchers of container viewports that produced no result are
 * checked for lateness, and the viewports the updater reports as changed are processed and
 * announced through ViewportUpdated. After Dispose many members throw ObjectDisposedException,
 * while RemoveSource, ChangeViewportSize and the mode checks quietly do nothing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.TimeCompressor;
using DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl;
using DRAREREX.BusinessLayer.NblServices.MonitorContainer;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Model;
using ICamera = garvito.ngp.BusinessLayer.ICamera;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public partial class VideoMonitorModel : IVideoMonitorModel
    {
        #region Private fields and properties
        /// <summary>
        /// Timer whose Elapsed event drives rendering; it is subscribed only between Start and
        /// Stop, so frameTimer_Elapsed runs only while the model is started.
        /// </summary>
        private readonly IFrameTimer _frameTimer;
        /// <summary>
        /// Replaced together with the collection and the updater in TrySetMonitorContainer, so both
        /// are always built on the current container.
        /// </summary>
        private IMonitorContainer _ngpContainer;
        private VideoDataCollection _sourceCollection;
        private bool _isDisposed;
        private bool _isStarted;
        /// <summary>
        /// Set only after the container, collection and updater have all been assigned; Start
        /// checks it and only logs while it is false.
        /// </summary>
        private bool _isInitialized;
        private ViewportRenderingUpdater _viewportRenderingUpdater;

        private ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        /// <summary>
        /// Maps container viewport ids reserved for VMDA tracking and text event metadata back to
        /// the internal viewport they belong to. Entries are removed before the id is returned to
        /// the pool, and the rendering updater reads this map on each tick.
        /// </summary>
        private readonly NgpViewportIds _ngpViewportIdToInternalId = new NgpViewportIds();
        /// <summary>
        /// Keyed by container viewport id; a watcher here is notified when its viewport has gone
        /// without a rendering result for longer than it allows.
        /// </summary>
        private readonly ConcurrentDictionary<int, IViewportUpdateIntervalWatcher> _viewportUpdateIntervalWatchers = new ConcurrentDictionary<int, IViewportUpdateIntervalWatcher>();

        #endregion

        #region Public events and properties
        /// <summary>
        /// Raised only from the frame-timer tick, with the internal viewport ids that received new
        /// content.
        /// </summary>
        public event DataEventHandler<IEnumerable<int>> ViewportUpdated;
        public event KeyValueDataEventHandler<PlaySpeed, IEnumerable<int>> ArchivePlaySpeedChanged;

        public IMonitorContainer NgpContainer => _ngpContainer;
        #endregion

        #region Constructor, initialize

        /// <summary>
        /// Needs a non-null timer; the container is passed on to TrySetMonitorContainer, which
        /// accepts it here because a new model is not started.
        /// </summary>
        public VideoMonitorModel(IFrameTimer timer, IMonitorContainer monitorContainer)
        {
            Log.Trace("Constructor");

            _frameTimer = timer.ArgumentNotNull(nameof(timer));

            TrySetMonitorContainer(monitorContainer);
        }

        /// <summary>
        /// Returns false and keeps the current container while the model is started. Otherwise the
        /// collection and the updater are replaced by new instances built on the given container.
        /// </summary>
        public bool TrySetMonitorContainer(IMonitorContainer monitorContainer)
        {
            Log.Debug("Initial");
            checkDisposed();

            if (_isStarted)
            {
                Log.Debug("Could not reinitialize the VideoMonitorModel due to model is started.");
                return false;
            }

            // Cleared first so the model counts as uninitialized until all three members below
            // have been rebuilt.
            _isInitialized = false;

            _ngpContainer = monitorContainer.ArgumentNotNull(nameof(monitorContainer));
            _sourceCollection = new VideoDataCollection(_ngpContainer);
            _viewportRenderingUpdater = new ViewportRenderingUpdater(_ngpContainer);

            _isInitialized = true;

            return true;
        }

        /// <summary>
        /// A second call while started does nothing, and before initialization it only logs. The
        /// collection is cleared before the timer handler is attached, so the first tick sees only
        /// sources registered after Start.
        /// </summary>
        public void Start()
        {
            if (!_isInitialized)
            {
                Log.Debug("Could not start, VideoMonitorModel is not initialized.");
                return;
            }

            if (_isStarted) return;

            Log.Debug("Start");

            checkDisposed();
            _sourceCollection.Clear();
            _frameTimer.Elapsed += frameTimer_Elapsed;
            _isStarted = true;
        }

        /// <summary>
        /// Detaches the timer handler before removing sources, so later ticks stop rendering
        /// viewports that are being torn down. Each source is fully disconnected and removed before
        /// the collection is cleared.
        /// </summary>
        public void Stop()
        {
            if (!_isStarted) return;
            Log.Debug("Stop");

            checkDisposed();
            _frameTimer.Elapsed -= frameTimer_Elapsed;

            removeAllSources();

            _sourceCollection.Clear();

            _isStarted = false;
        }
        #endregion

        #region Sources

        /// <summary>
        /// Returns the internal viewport id under which the new video data is kept. The data is
        /// also handed back through the out parameter so a stream can then be connected to it.
        /// </summary>
        public int RegisterSource(ICameraAdapter cameraAdapter, Size viewportSize, out IVideoData data, bool buildDetectorMetadata = true)
        {
            return registerSource(cameraAdapter, viewportSize, false, out data, buildDetectorMetadata);
        }

        /// <summary>
        /// Same as RegisterSource, but the data is marked live-preview-only and detector metadata
        /// is never built.
        /// </summary>
        public int RegisterPreviewSource(ICameraAdapter cameraAdapter, Size viewportSize, out IVideoData data)
        {
            return registerSource(cameraAdapter, viewportSize, true, out data, false);
        }

        private int registerSource(ICameraAdapter cameraAdapter, Size viewportSize, bool livePreviewOnly, out IVideoData data, bool buildDetectorMetadata)
        {
            Log.Debug($"RegisterSource - {cameraAdapter.Name}, viewportSize={viewportSize}, detectorMetadata={buildDetectorMetadata}");
            checkDisposed();

            data = new VideoData(cameraAdapter, viewportSize, livePreviewOnly, buildDetectorMetadata);
            // The internal id returned here is the key that every other member takes.
            return _sourceCollection.AddInternalViewport((VideoData)data);
        }

        /// <summary>
        /// The access point comes from the registered camera's default video channel. If the
        /// viewport is unknown or any link in that chain is null, it becomes an empty string, and
        /// the overload below then returns null without connecting.
        /// </summary>
        public IVideoData ConnectToDisplayStream(int internalViewportId, Size viewPort, CameraStreamResolution streamResolution = CameraStreamResolution.Med, bool shouldSavePreviousFrameTexture = true)
        {
            var streamParams = new VideoStreamParams()
            {
                AccessPoint = _sourceCollection.GetVideoData(internalViewportId)?.CameraAdapter?.DefaultVideoChannel?.ChannelAccessPoint ?? string.Empty,
                Resolution = streamResolution,
                ViewPortSize = viewPort
            };

            return ConnectToDisplayStream(internalViewportId, streamParams, shouldSavePreviousFrameTexture);
        }

        /// <summary>
        /// Reconnects only when something differs: an unknown viewport, a viewport not in camera
        /// mode, or a different access point or resolution. Asking again for the same stream at the
        /// same resolution skips the disconnect and goes straight to the collection's
        /// ConnectToStream.
        /// </summary>
        public IVideoData ConnectToDisplayStream(int internalViewportId, VideoStreamParams streamParams, bool shouldSavePreviousFrameTexture = true)
        {
            var data = _sourceCollection.GetVideoData(internalViewportId);

            if (data == null || data.VideoDataMode != VideoDataMode.CameraViewport || data.StreamAccessPoint != streamParams.AccessPoint || data.StreamResolution != streamParams.Resolution)
            {
                Log.Debug($"ConnectToStream, viewport - {internalViewportId}, accessPoint - {streamParams.AccessPoint}, resolution - {streamParams.Resolution}");
                checkDisposed();

                // With shouldSavePreviousFrameTexture true, disconnectAll is false: audio and VMDA
                // tracking are dropped, but text event sources stay connected and the collection
                // is asked for a partial disconnect. With false, everything is torn down.
                disconnectViewport(internalViewportId, true, !shouldSavePreviousFrameTexture);
            }

            // An empty access point yields null, after any disconnect above has already happened.
            return !string.IsNullOrEmpty(streamParams.AccessPoint)
                ? _sourceCollection.ConnectToStream(internalViewportId, shouldSavePreviousFrameTexture, streamParams)
                : null;
        }

        public IVideoData ConnectToPreviewStream(int viewportId, Size viewPort, CameraStreamResolution resolution)
        {
            return _sourceCollection.ConnectToPreviewStream(viewportId, viewPort, resolution);
        }

        public void DisconnectViewport(int internalViewportId, bool disposeViewport = true)
        {
            Log.Trace($"DisconnectViewport, viewport id - {internalViewportId}");
            checkDisposed();
            disconnectViewport(internalViewportId, disposeViewport, false);
        }

        /// <summary>
        /// Does nothing without a camera, when audio is already attached, or in Misc mode.
        /// Otherwise the adapter's first microphone is used, and a camera without microphones gets
        /// no audio.
        /// </summary>
        public void ConnectAudio(int internalViewportId, int volume = 50)
        {
            checkDisposed();
            var data = getVideoData(internalViewportId);
            if (data?.CameraAdapter.Camera == null || data.AudioData != null || data.VideoDataMode == VideoDataMode.Misc) return;
            var microphone = data.CameraAdapter.Microphones.FirstOrDefault();
            if (microphone != null)
                connectAudio(data, microphone, volume);
        }

        public void ConnectAudio(int internalViewportId, IMicrophone microphone, int volume = 50)
        {
            microphone.ArgumentNotNull(nameof(microphone));
            checkDisposed();
            var data = getVideoData(internalViewportId);
            if (data == null || data.VideoDataMode == VideoDataMode.Misc) return;
            // The microphone is matched by identity name against the camera's equipment only when
            // the adapter has a camera; a microphone not found there is logged and ignored.
            if (data.CameraAdapter.Camera != null && data.CameraAdapter.Camera.Equipment.Microphones.Any(m => m.Identity.Name == microphone.Identity.Name) != true)
            {
                Log.Error("ConnectAudio Model get microphone that not contains in equipments for current camera adapter.");
                return;
            }

            // When audio is already attached, the call becomes a volume change rather than a
            // second connection.
            if (data.AudioData != null)
            {
                SetAudioVolume(internalViewportId, microphone, volume);
                return;
            }

            connectAudio(data, microphone, volume);
        }

        /// <summary>
        /// Plays the microphone's live address on its own at volume 100 and stores the resulting
        /// AudioData on the microphone, which SetAudioVolume later uses to move that audio onto a
        /// viewport.
        /// </summary>
        public void ConnectAudioWithoutVideo(IMicrophone microphone)
        {
            microphone.AudioData = connectAudioWithoutVideo(microphone.LiveAddress, 100);
        }

        /// <summary>
        /// The speaker volume is cast to short, and the AudioData is returned to the caller rather
        /// than stored.
        /// </summary>
        public AudioData ConnectAudioWithoutVideo(IMediaSourceSpeaker speaker)
        {
            return connectAudioWithoutVideo(speaker.LiveAddress, (short)speaker.Volume);
        }

        /// <summary>
        /// Stops the container's standalone audio for the data's viewport id and returns that id to
        /// the pool; the AudioData object itself is left as it is.
        /// </summary>
        public void DisconnectAudioWithoutVideo(AudioData data)
        {
            checkDisposed();
            _ngpContainer.DisconnectAudioWithoutVideo(data.NgpViewportId);
            _sourceCollection.ReturnNgpViewportId(data.NgpViewportId);
        }

        /// <summary>
        /// Also moves audio: for a viewport without audio, a busy microphone in the Stopped state
        /// (the state connectAudioWithoutVideo gives) has its standalone audio disconnected and
        /// reconnected as viewport metadata at the requested volume.
        /// </summary>
        public void SetAudioVolume(int internalViewportId, IMicrophone microphone, int volume)
        {
            checkDisposed();
            var data = getVideoData(internalViewportId);

            if (data != null && data.AudioData == null && microphone.IsBusy && microphone.PlayState == PlayState.Stopped)
            {
                DisconnectAudioWithoutVideo(microphone.AudioData);
                connectAudio(data, microphone, volume);
            }

            // Also reached after the move above, so newly moved audio receives the volume again
            // through SetMetadataParams. Viewports without a camera or audio, or in Misc mode, get
            // no change.
            if (data?.CameraAdapter.Camera == null || data.AudioData == null || data.VideoDataMode == VideoDataMode.Misc) return;

            // Volume is cast to short; the second argument is 0, as in every other AudioParams
            // built here.
            var appDataparams = new AudioParams((short)volume, 0);
            data.CurrentConnection.SetMetadataParams(data.AudioData.NgpViewportId, appDataparams);
        }

        /// <summary>
        /// With disposeViewport false, the metadata stays on the connection and only the pooled id
        /// and the AudioData reference are released.
        /// </summary>
        public void DisconnectAudio(int internalViewportId, bool disposeViewport = true)
        {
            checkDisposed();
            var data = getVideoData(internalViewportId);
            if (data?.AudioData == null) return;

            Log.Trace($"DisconnectAudio, viewport - {internalViewportId}");
            _sourceCollection.ReturnNgpViewportId(data.AudioData.NgpViewportId);

            if (disposeViewport)
                data.CurrentConnection.RemoveMetadata(data.AudioData.NgpViewportId);

            data.AudioData = null;
        }

        /// <summary>
        /// Records each container viewport id as belonging to the internal viewport in the VMDA
        /// tracking map.
        /// </summary>
        public void AddVmdaViewports(int internalViewportId, IEnumerable<int> ngpViewports)
        {
            addViewports(internalViewportId, ngpViewports, _ngpViewportIdToInternalId.ForVmdaTrackingMap);
        }

        public void ConnectVmdaTracking(int internalViewportId, IEnumerable<IVmdaSource> vmdaSources)
        {
            connectSources(internalViewportId,
                vmdaSources,
                connectVmdaTracking,
                _ngpViewportIdToInternalId.ForVmdaTrackingMap);
        }

        public void ConnectTextEventSources(int internalViewportId, IEnumerable<ITextSource> textEventSources)
        {
            connectSources(internalViewportId,
                textEventSources,
                connectTextEventSources,
                _ngpViewportIdToInternalId.ForTextEventSourcesMap);
        }

        /// <summary>
        /// Each id is added on its own, so a duplicate key, which IDictionary.Add rejects with an
        /// exception, is logged and skipped while the rest are still added. The outer handler
        /// covers failures while enumerating the input.
        /// </summary>
        private void addViewports(int internalViewportId, IEnumerable<int> ngpViewports, IDictionary<int, int> map)
        {
            try
            {
                foreach (var ngpViewport in ngpViewports)
                {
                    try
                    {
                        map.Add(ngpViewport, internalViewportId);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "Viewport already connected");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Exception trying connect source");
            }
        }

        /// <summary>
        /// Needs the viewport to be registered and to have a texture. The compressor renders into
        /// that texture using the main container viewport and a newly reserved auxiliary one, which
        /// is mapped back to the internal id and carries the compressor's VMDA tracking.
        /// </summary>
        public ITimeCompressor ConnectTimeCompressor(ITimeCompressor timeCompressorController,
                                                     int internalSourceId,
                                                     Size viewportSize)
        {
            // A null controller is only logged, and null is returned.
            if (timeCompressorController == null)
            {
                Log.Trace("ConnectTimeCompressor - parameter timeCompressorController = null.");
                return null;
            }
            try
            {
                Log.Trace($"ConnectTimeCompressor - viewport={internalSourceId}, viewportSize={viewportSize}");
                var mainViewport = _sourceCollection.GetNgpViewportId(internalSourceId);
                var auxViewport = _sourceCollection.ReserveNgpViewportId();
                _ngpViewportIdToInternalId.ForVmdaTrackingMap.Add(auxViewport, internalSourceId);
                var data = getVideoData(internalSourceId);
                // Assigns new tracking data that binds the compressor's VMDA source to the
                // auxiliary viewport, and switches the viewport into time-compressor mode.
                data.VmdaTrackingData = new VmdaTrackingData(timeCompressorController.VmdaSource, auxViewport);
                data.TimeCompressorMode = true;
                timeCompressorController.SetRenderingParams(viewportSize.Width,
                                                            viewportSize.Height,
                                                            (int)data.Texture.Id,
                                                            mainViewport,
                                                            auxViewport);
            }
            catch (Exception exc)
            {
                // Any failure in the steps above disposes the controller and makes the method
                // return null, so a non-null result means every setup step completed.
                Log.Error(exc, "ConnectTimeCompressor - error occurred, disposing timeCompressorController.");
                timeCompressorController.Dispose();
                timeCompressorController = null;
            }
            return timeCompressorController;
        }

        public void RegistryViewportUpdateIntervalWatcher(int ngpViewportId, IViewportUpdateIntervalWatcher watcher)
        {
            // Overwrites any watcher already registered for this viewport id.
            _viewportUpdateIntervalWatchers[ngpViewportId] = watcher;
        }

        public void UnregistryViewportUpdateIntervalWatcher(int ngpViewportId)
        {
            IViewportUpdateIntervalWatcher watcher;
            // A missing id is ignored.
            _viewportUpdateIntervalWatchers.TryRemove(ngpViewportId, out watcher);
        }

        /// <summary>
        /// Returns an empty array unless the data is in archive mode, has VMDA tracking with at
        /// least one source, and has at least one archive. Only the first VMDA source is read. The
        /// time is converted to UTC and the object id cast to uint before the reader is asked for
        /// the history, and each frame becomes one entry.
        /// </summary>
        public IVmdaObjectTrackingHistory[] GetArchiveVmdaTrackingHistory(int objectId, IVideoData videoData, DateTime currentTime)
        {
            if (!videoData.InArchiveMode) return Array.Empty<IVmdaObjectTrackingHistory>();

            var tracking = videoData.As<VideoData>().VmdaTrackingData;
            var vmdaSource = tracking?.VmdaTrackingObjects.Keys.FirstOrDefault();
            var archives = videoData.Archives;
            if (vmdaSource != null && archives != null && archives.Any())
            {
                var archiveHistory = videoData.CreateVmdaTrackHistoryReader(_ngpContainer, archives, vmdaSource);
                var frames = archiveHistory.GetTrackHistory((uint)objectId, currentTime.ToUniversalTime());
                return frames.Select(frame => new VmdaObjectTrackingHistory(frame)).ToArray();
            }
            return Array.Empty<IVmdaObjectTrackingHistory>();
        }

        /// <summary>
        /// Connects the enabled text sources, each under its own reserved container viewport, and
        /// returns those ids. Any existing text event data is fully disconnected first, so each
        /// call rebuilds the binding.
        /// </summary>
        private IEnumerable<int> connectTextEventSources(IEnumerable<ITextSource> textSources, VideoData videoData)
        {
            if (videoData.TextEventSourceData != null)
            {
                DisconnectTextEventSources(GetInternalId(videoData));
            }

            var ngpViewports = new List<int>();
            // Always true after the disconnect above, which sets the property to null.
            if (videoData.TextEventSourceData == null)
                videoData.TextEventSourceData = new TextEventSourceData();

            // Only enabled sources are connected; disabled ones get no viewport id.
            var textSourcesToConnect = getNewTextSources(videoData, textSources).Where(o => o.Enabled);

            foreach (var source in textSourcesToConnect)
            {
                int viewport = _sourceCollection.ReserveNgpViewportId();
                ngpViewports.Add(viewport);

                Log.Trace("connectTextEventSources - Call 'JoinGroup' for <" + source.LiveAddress + ">");
                // The metadata ties the reserved viewport id to the text source. It is registered
                // in the viewport's text event data before it is added to the current connection.
                var metadata = new VideoMetadata(viewport, source, new TextDataParams(0x0010000));
                videoData.AddTextEventSourceData(source, metadata);

                videoData.CurrentConnection.AddMetadata(metadata);
            }
            return ngpViewports;
        }

        /// <summary>
        /// Builds metadata for each VMDA source but doesn't attach it: the result maps each newly
        /// reserved container viewport id to its metadata, and adding it to a connection is left to
        /// the caller. Video data not held by the collection (internal id -1) yields an empty map
        /// and reserves nothing. Otherwise each id is recorded in the tracking data, which is
        /// created if missing.
        /// </summary>
        public IDictionary<int, IVideoMetadata> CreateVmdaBinding(IEnumerable<IVmdaSource> vmdaSources, IVideoData videoData)
        {
            var result = new Dictionary<int, IVideoMetadata>();

            var internalViewportId = GetInternalId(videoData);
            if (internalViewportId == -1)
            {
                return result;
            }

            var tracking = videoData.VmdaTrackingData;
            if (tracking == null)
            {
                tracking = new VmdaTrackingData();
                videoData.VmdaTrackingData = tracking;
            }

            foreach (var source in vmdaSources)
            {
                // Unit sources use Hbon data, Mask sources use Mask data, and every other type
                // uses Vmda, so createAppData's default branch is never reached from here.
                var type = source.Type == VmdaSourceType.Unit ? AppDataType.Hbon :
                           source.Type == VmdaSourceType.Mask ? AppDataType.Mask :
                           AppDataType.Vmda;

                var ngpViewPort = _sourceCollection.ReserveNgpViewportId();
                // The internal viewport id is passed as the main port index in the app data.
                var metadata = new VideoMetadata(ngpViewPort, source, createAppData(type, internalViewportId));
                result[ngpViewPort] = metadata;

                Log.Trace($"connectVmdaTracking, ngpViewPort=#{ngpViewPort}, vmdaSource='{source.Name}");
                tracking.AddSourceVmdaTracking(source, ngpViewPort);
            }
            return result;
        }

        /// <summary>
        /// Each type becomes a four-character code built from the letters shown, together with the
        /// main port index; any type outside the three cases throws NotImplementedException.
        /// </summary>
        private static AppDataParams createAppData(AppDataType type, int mainPortIndex)
        {
            AppDataParams appDataParams;
            switch (type)
            {
                case AppDataType.Vmda:
                    appDataParams = new AppDataParams(MathHelper.MakeFourCC('V', 'M', 'D', 'A'), mainPortIndex);
                    break;

                case AppDataType.Hbon:
                    appDataParams = new AppDataParams(MathHelper.MakeFourCC('H', 'B', 'O', 'N'), mainPortIndex);
                    break;

                case AppDataType.Mask:
                    appDataParams = new AppDataParams(MathHelper.MakeFourCC('M', 'A', 'S', 'K'), mainPortIndex);
                    break;

                default:
                    throw new NotImplementedException();
            }
            return appDataParams;
        }

        /// <summary>
        /// The id is removed from the text event map before it is returned to the pool, so a reused
        /// id can't still point to this viewport.
        /// </summary>
        private void disconnectTextEventSourceBinding(VideoData videoData, int viewport, bool disposeViewport = true)
        {
            if (disposeViewport)
                videoData.CurrentConnection.RemoveMetadata(viewport);

            _ngpViewportIdToInternalId.ForTextEventSourcesMap.Remove(viewport);

            _sourceCollection.ReturnNgpViewportId(viewport);
        }

        /// <summary>
        /// Does nothing when the viewport is unknown or has no text event data. Otherwise each
        /// metadata viewport is released, then the data is disposed and cleared so a later connect
        /// starts fresh.
        /// </summary>
        public void DisconnectTextEventSources(int internalViewportId, bool disposeViewport = true)
        {
            checkDisposed();

            var videoData = getVideoData(internalViewportId);

            if (videoData?.TextEventSourceData == null)
            {
                return;
            }

            Log.Trace($"DisconnectTextEventSources, viewport - {internalViewportId}");

            videoData.TextEventSourceData.GetMetadataViewports()
                .ForEach(d => disconnectTextEventSourceBinding(videoData, d, disposeViewport));

            videoData.TextEventSourceData.Dispose();
            videoData.TextEventSourceData = null;
        }

        /// <summary>
        /// Mirrors DisconnectTextEventSources for VMDA tracking: unknown viewports or ones without
        /// tracking are left alone; otherwise every tracking viewport is released before the
        /// tracking data is disposed and cleared.
        /// </summary>
        public void DisconnectVmdaTracking(int internalViewportId, bool disposeViewport = true)
        {
            checkDisposed();

            var data = getVideoData(internalViewportId);
            var tracking = data?.VmdaTrackingData;
            if (tracking == null)
            {
                return;
            }

            Log.Trace($"DisconnectVmdaTracking, viewport - {internalViewportId}");

            tracking.TrackingViewPorts().ForEach(v => disconnectVmdaViewport(data, v, disposeViewport));
            tracking.Dispose();
            data.VmdaTrackingData = null;
        }

        /// <summary>
        /// With no tracking data, every fresh source counts as new. Otherwise the viewports of the
        /// bindings that RemoveOldVmdaSourceBindings hands back are released here, and the sources
        /// that GetAbsentVmdaSourcesFrom reports are returned.
        /// </summary>
        private IEnumerable<IVmdaSource> getNewVmdaSources(VideoData videoData, IEnumerable<IVmdaSource> freshVmdaSources)
        {
            if (videoData.VmdaTrackingData == null)
            {
                return freshVmdaSources;
            }

            videoData.VmdaTrackingData
                .RemoveOldVmdaSourceBindings(freshVmdaSources)
                .ForEach(v => disconnectVmdaViewport(videoData, v));

            return videoData.VmdaTrackingData.GetAbsentVmdaSourcesFrom(freshVmdaSources);
        }

        /// <summary>
        /// Null-conditional on the connection, so it also runs for a viewport that has none. The
        /// map entry is removed before the id goes back to the pool, as in the text event version.
        /// </summary>
        private void disconnectVmdaViewport(VideoData videoData, int viewport, bool disposeViewport = true)
        {
            if (disposeViewport)
                videoData.CurrentConnection?.RemoveMetadata(viewport);

            _ngpViewportIdToInternalId.ForVmdaTrackingMap.Remove(viewport);

            _sourceCollection.ReturnNgpViewportId(viewport);
        }


        /// <summary>
        /// Counterpart of getNewVmdaSources for text sources; released bindings also have their
        /// metadata removed from the connection.
        /// </summary>
        private IEnumerable<ITextSource> getNewTextSources(VideoData videoData, IEnumerable<ITextSource> freshTextSources)
        {
            if (videoData.TextEventSourceData == null)
            {
                return freshTextSources;
            }

            videoData.TextEventSourceData
                .RemoveOldSourceBindings(freshTextSources)
                .ForEach(o => disconnectTextEventSourceBinding(videoData, o.ViewportId));

            return videoData.TextEventSourceData.GetAbsentTextSourcesFrom(freshTextSources);
        }

        /// <summary>
        /// Delegates to the collection and passes its stream resolution out through the out
        /// parameter.
        /// </summary>
        public IGrabberChannel GetGrabberChannelByViewportId(int internalViewportId, out CameraStreamResolution streamResolution)
        {
            checkDisposed();

            var grabberChannel = _sourceCollection.GetGrabberChannelByViewportId(internalViewportId, out var outStreamResolution);
            streamResolution = outStreamResolution;
            return grabberChannel;
        }

        /// <summary>
        /// Null for an unknown viewport.
        /// </summary>
        public ICameraAdapter GetSource(int internalViewportId)
        {
            checkDisposed();
            var data = getVideoData(internalViewportId);
            return data?.CameraAdapter;
        }

        public IVideoData GetVideoData(int internalViewportId)
        {
            return getVideoData(internalViewportId);

        }

        /// <summary>
        /// As CreateVmdaBinding relies on, -1 stands for data that the collection doesn't hold.
        /// </summary>
        public int GetInternalId(IVideoData videoData)
        {
            return _sourceCollection.GetInternalId(videoData);
        }

        /// <summary>
        /// Полное удаление информации об отображаемом камере/архиве из пула
        /// </summary>
        /// <param name="internalViewportId"></param>
        /// <param name="disposeViewport"></param>
        public void RemoveSource(int internalViewportId, bool disposeViewport = true)
        {
            // After Dispose this returns quietly instead of throwing. Audio, VMDA and text event
            // sources are released, and the collection disconnects the viewport fully before its
            // entry is removed.
            Log.Trace($"RemoveSource, viewport id - {internalViewportId}");
            if (_isDisposed) return;
            disconnectViewport(internalViewportId, disposeViewport);
            _sourceCollection.RemoveViewport(internalViewportId);
        }

        /// <summary>
        /// Self-contained remove (disconnect + remove)
        /// </summary>
        /// <param name="internalViewportId"></param>
        public void RemoveViewportSource(int internalViewportId)
        {
            // Only the collection's full disconnect and removal run; the audio, VMDA and text
            // event teardown that RemoveSource performs is not called.
            Log.Trace($"RemoveSource, viewport id - {internalViewportId}");
            if (_isDisposed) return;

            _sourceCollection.DisconnectViewport(internalViewportId, true);
            _sourceCollection.RemoveViewport(internalViewportId);
        }

        private void removeAllSources()
        {
            Log.Trace("removeAllSources");
            checkDisposed();

            // A buffered iterator is used because RemoveSource removes entries from the collection
            // while this loop runs.
            foreach (int internalViewportId in _sourceCollection.CreateBufferedIterator())
            {
                RemoveSource(internalViewportId);
            }
        }

        public void ChangeViewportSize(int internalViewportId,
                                       Size newSize,
                                       Size? screenSize = null,
                                       float? scaleRatio = null)
        {
            // Ignored after Dispose.
            if (_isDisposed) return;
            _sourceCollection.ChangeViewportSize(internalViewportId, newSize, screenSize, scaleRatio);
        }

        public int GetNgpViewportId(int internalViewportId)
        {
            return _sourceCollection.GetNgpViewportId(internalViewportId);
        }

        /// <summary>
        /// DateTime.MinValue for an unknown viewport; otherwise the stored frame time converted to
        /// local time.
        /// </summary>
        public DateTime GetLastRenderedFrameTimeForViewport(int internalViewportId)
        {
            checkDisposed();

            var data = getVideoData(internalViewportId);

            return data == null ? DateTime.MinValue : data.LastRenderedFrameTime.ToLocalTime();
        }

        #endregion

        #region Filters
        /// <summary>
        /// Builds a new list on each call, with ids 1 to 3; all three filters share one step-value
        /// array.
        /// </summary>
        public IEnumerable<IVideoFilter> GetAvailableFilterList()
        {
            checkDisposed();

            var stepValues = new[] { 0.5, 0.5, 0.5, 0.5 };

            var filterList = new List<IVideoFilter>
            {
                new VideoFilter(1, StringResources.VideoMonitorModel_FilterContrast, VideoFilterProgram.Contrast, stepValues),
                new VideoFilter(2, StringResources.VideoMonitorModel_FilterSharpness, VideoFilterProgram.Sharpness, stepValues),
                new VideoFilter(3, StringResources.VideoMonitorModel_FilterDeinterlace, VideoFilterProgram.Deinterlace, stepValues)
            };

            return filterList;
        }

        public bool IsLiveVideo(int internalViewportId)
        {
            return checkMode(internalViewportId, VideoDataMode.CameraViewport);
        }

        public bool IsMultiArchive(int internalViewportId)
        {
            return checkMode(internalViewportId, VideoDataMode.MultiArchiveViewport);
        }

        public bool IsSingleArchive(int internalViewportId)
        {
            return checkMode(internalViewportId, VideoDataMode.SingleArchiveViewport);
        }

        /// <summary>
        /// Returns false after Dispose or for an unknown viewport rather than throwing.
        /// </summary>
        private bool checkMode(int internalViewportId, VideoDataMode mode)
        {
            if (_isDisposed) return false;

            var data = getVideoData(internalViewportId);
            return data != null && data.VideoDataMode == mode;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Stop runs before the flag is set, so every source is removed while the collection is
        /// still usable, and the collection is disposed only afterwards. A second call returns at
        /// once.
        /// </summary>
        public void Dispose()
        {
            Log.Trace("Dispose enter");
            if (_isDisposed) return;

            Stop();

            Log.Trace("_sourceCollection disposing");
            _sourceCollection.Dispose();

            _isDisposed = true;
            Log.Trace("Dispose exit");
        }
        #endregion

        public IEnumerable<VideoData> GetGroupMembers(VideoData data)
        {
            return _sourceCollection.GetGroupMembers(data);
        }

        /// <summary>
        /// Only raises ArchivePlaySpeedChanged with the given speed and viewports; no viewport
        /// state changes here.
        /// </summary>
        public void UpdateMultiArchivePlaySpeed(IEnumerable<int> viewports, PlaySpeed playSpeed)
        {
            ArchivePlaySpeedChanged.Call(this, playSpeed, viewports);
        }

        /// <summary>
        /// Only constructs the compressor on the current container; ConnectTimeCompressor attaches
        /// it to a viewport.
        /// </summary>
        public ITimeCompressor CreateTimeCompressor(ICamera camera,
                                                    DateTime startingPoint,
                                                    DateTime stopTime,
                                                    uint maxObjects,
                                                    IArchiveDataSource archive,
                                                    IVmdaSource vmdaSource,
                                                    TrackId[] trackIds)
        {
            return new TimeCompressorImpl(camera, NgpContainer, startingPoint, stopTime,
                                          maxObjects, archive, vmdaSource, trackIds);
        }

        /// <summary>
        /// Passes straight through to the collection.
        /// </summary>
        public void ConnectToStatistics(int ngpViewportId, IVideoData videoData)
        {
            _sourceCollection.ConnectToStatistics(ngpViewportId, videoData);
        }

        #region Private methods

        /// <summary>
        /// Runs on each timer tick while started: the container renders, watchers are checked
        /// against the viewports in the container's video results, and then changed viewports are
        /// updated and announced. Any exception, including ObjectDisposedException after Dispose,
        /// is logged and not rethrown into the timer.
        /// </summary>
        private void frameTimer_Elapsed(object sender, EventArgs e)
        {
            try
            {
                checkDisposed();

                // A tick with no viewports does no rendering at all.
                if (!_sourceCollection.AnyViewports()) return;

                renderServerVideoSource();
                checkViewportUpdateIntervalWatchers(_ngpContainer.ResultsVideo.Select(result => result.Viewport));

                updateVideoInActiveViewports();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Video render error");
            }
        }

        /// <summary>
        /// Has its own handler, so a render failure is logged and the watcher check and viewport
        /// update still run on this tick.
        /// </summary>
        private void renderServerVideoSource()
        {
            try
            {
                if (_isDisposed == false)
                    _ngpContainer.Render();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Exception in renderServerVideoSource");
            }
        }

        /// <summary>
        /// The updater receives the collection and the viewport id map and returns the internal ids
        /// that changed.
        /// </summary>
        private void updateVideoInActiveViewports()
        {
            processViewportsUpdating(_viewportRenderingUpdater.UpdateVideoAndTracking(_sourceCollection, _ngpViewportIdToInternalId));
        }

        /// <summary>
        /// An empty result neither reaches the collection nor raises ViewportUpdated. The
        /// collection processes the update before subscribers are notified.
        /// </summary>
        private void processViewportsUpdating(IEnumerable<int> updatedViewportList)
        {
            if (!updatedViewportList.Any()) return;

            _sourceCollection.ProcessViewportsUpdate(updatedViewportList);

            ViewportUpdated.Call(this, updatedViewportList);
        }

        /// <summary>
        /// Watchers whose viewport appeared in this tick's results are skipped. For the rest, the
        /// time since their last update is measured in UTC: a last update 1200 ms ago with a
        /// maximum of 1000 ms calls ViewportNotUpdatedTooLong, while 800 ms does not.
        /// </summary>
        private void checkViewportUpdateIntervalWatchers(IEnumerable<int> updatedViewportList)
        {
            if (_viewportUpdateIntervalWatchers.Count == 0)
            {
                return;
            }

            foreach (var watcher in _viewportUpdateIntervalWatchers
                                       .Where(pair => !updatedViewportList.Contains(pair.Key))
                                       .Select(pair => pair.Value))
            {
                var delay = DateTime.UtcNow - watcher.LastUpdateViewportTime.ToUniversalTime();
                if (delay.TotalMilliseconds > watcher.MaxDelayForNextViewportUpdate)
                {
                    watcher.ViewportNotUpdatedTooLong();
                }
            }
        }

        private VideoData getVideoData(int internalViewportId)
        {
            return _sourceCollection.GetVideoData(internalViewportId);
        }

        /// <summary>
        /// Throws ObjectDisposedException once Dispose has finished; members that must stay quiet
        /// after Dispose test _isDisposed themselves instead.
        /// </summary>
        private void checkDisposed()
        {
            if (_isDisposed)
                throw new ObjectDisposedException("VideoMonitorModel");
        }

        /// <summary>
        /// Unknown viewports are ignored. The collection disconnect sits in finally, so it still
        /// runs if releasing audio, VMDA or text sources throws, and that exception then
        /// propagates. With disconnectAll false, text event sources are kept.
        /// </summary>
        private void disconnectViewport(int internalViewportId, bool disposeViewport = true, bool disconnectAll = true)
        {
            if (getVideoData(internalViewportId) == null) return;

            try
            {
                DisconnectAudio(internalViewportId, disposeViewport);
                DisconnectVmdaTracking(internalViewportId, disposeViewport);

                if (disconnectAll)
                {
                    DisconnectTextEventSources(internalViewportId, disposeViewport);
                }
            }
            finally
            {
                Log.Trace($"Disconnect viewport. ViewportId = {internalViewportId}");
                _sourceCollection.DisconnectViewport(internalViewportId, disconnectAll);
            }
        }

        /// <summary>
        /// Reserves a container viewport for the microphone, adds audio metadata at the given
        /// volume to the current connection, and records the audio as running; DisconnectAudio
        /// later returns that id to the pool.
        /// </summary>
        private void connectAudio(VideoData videoData, IMicrophone microphone, int volume)
        {
            Log.Trace($"connectAudio microphone name {microphone.Identity.Name}");
            var ngpViewport = _sourceCollection.ReserveNgpViewportId();
            var metadata = new VideoMetadata(ngpViewport, microphone, new AudioParams((short)volume, 0));
            videoData.CurrentConnection.AddMetadata(metadata);
            videoData.AudioData = new AudioData(ngpViewport, PlayState.Running);
        }

        /// <summary>
        /// Unlike connectAudio, the container plays this stream on its own and the returned data
        /// starts as Stopped; DisconnectAudioWithoutVideo releases it.
        /// </summary>
        private AudioData connectAudioWithoutVideo(string source, short volume)
        {
            int ngpViewport = _sourceCollection.ReserveNgpViewportId();
            _ngpContainer.ConnectAudioWithoutVideo(ngpViewport, source, new AudioParams(volume, 0));
            return new AudioData(ngpViewport, PlayState.Stopped);
        }
        #endregion
    }
}
