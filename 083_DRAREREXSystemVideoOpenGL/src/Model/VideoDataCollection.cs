/*
 * Keeps the video data of each on-screen viewport under an internal integer id, and maps those ids
 * to the viewport ids handed out by the monitor container, which the live connection pool,
 * statistics collector and size requests use. Internal ids come from a local free-id pool and the
 * other ids from the monitor container; they go back on removal, or both pools are refilled by
 * Clear. A caller adds an entry with AddInternalViewport, connects it to a live stream or archive,
 * resizes it, disconnects it and finally removes it. Several entries can share one pooled live
 * connection. Both maps are concurrent dictionaries, so lookups and enumeration can overlap with
 * changes.
 */
namespace DRAREREX.System.Video.OpenGL.Model
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Concurrent;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using BusinessLayer.Contracts;
    using BusinessLayer.Contracts.Domain;
    using BusinessLayer.Contracts.LogicalObjects;
    using BusinessLayer.Contracts.MonitorContainer;
    using BusinessLayer.NblServices.MonitorContainer;
    using BusinessLayer.Utility;
    using Framework.BaseUtils.Logging;
    using Framework.UI.Contracts;
    using Framework.UI.Contracts.GraphicControls.VideoFrame;
    using Framework.Utility;
    using DependencyInjector = Framework.Utility.DependencyInjector;
    using Framework.Utility.Contracts;

    internal class VideoDataCollection : IEnumerable<int>, IDisposable
    {
        /// <summary>
        /// Minimum width difference, in pixels, that counts as a real resize; widths at or below it
        /// are also checked by ratio.
        /// </summary>
        private const int SIGNIFICANT_VIEWPORT_SIZE_CHANGE_NGP = 5;
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<VideoDataCollection>();

        private readonly IMonitorContainer _monitorContainer;
        private readonly IFreeIdPool _internalIdPool;
        /// <summary>
        /// Internal id to the viewport's video data; the keys are what this collection enumerates.
        /// </summary>
        private readonly ConcurrentDictionary<int, VideoData> _sourceCollection = new ConcurrentDictionary<int, VideoData>();
        /// <summary>
        /// Internal id to monitor-container viewport id; an entry exists only while a viewport
        /// holds such an id.
        /// </summary>
        private readonly ConcurrentDictionary<int, int> _viewportsIdMap = new ConcurrentDictionary<int, int>();
        private readonly LiveConnectionPool _connectionPool;
        private VideoStatisticsCollector _videoStatisticsCollector;

        private ITextureManager _textureManager;
        /// <summary>
        /// Resolved from the service locator on first use and cached afterwards.
        /// </summary>
        private ITextureManager textureManager => _textureManager ?? (_textureManager = DependencyInjector.ServiceLocator.GetInstance<ITextureManager>());

        public VideoDataCollection(IMonitorContainer monitorContainer)
        {
            _monitorContainer = monitorContainer;
            _internalIdPool = new FreeIdPool();
            _connectionPool = new LiveConnectionPool(monitorContainer);
            _videoStatisticsCollector = new VideoStatisticsCollector(monitorContainer);
        }

        public void Dispose()
        {
            // A null collector marks an earlier Dispose, so a second call does nothing.
            if (_videoStatisticsCollector == null)
            {
                return;
            }

            _connectionPool.Dispose();
            _videoStatisticsCollector.Dispose();
            _videoStatisticsCollector = null;
        }

        public bool AnyViewports()
        {
            return _viewportsIdMap.Any();
        }

        public void Clear()
        {
            // Resets statistics and refills both id pools in bulk instead of returning each id one
            // by one.
            _videoStatisticsCollector.ClientStatisticsReset();
            _monitorContainer.RefillViewportIdPool();
            _internalIdPool.RefillPool();
            _viewportsIdMap.Clear();

            foreach (var id in _sourceCollection.Keys)
            {
                // TryRemove before Dispose means an entry removed concurrently elsewhere is not
                // disposed twice here.
                if (_sourceCollection.TryRemove(id, out var source))
                {
                    source.Dispose();
                }
            }

            _sourceCollection.Clear();
        }

        public IEnumerable<KeyValuePair<int, int>> GetInternalViewports()
        {
            return _viewportsIdMap;
        }

        public int GetNgpViewportId(int internalId)
        {
            // Allocates a monitor-container id lazily on first request and remembers it, so later
            // calls for the same internal id return the same value.
            if (!_viewportsIdMap.TryGetValue(internalId, out var ngpViewport))
            {
                ngpViewport = _monitorContainer.GetNextViewportId();
                Log.Debug($"Add ngp viewport ngpViewport=#{ngpViewport} for viewport={internalId}");
                _viewportsIdMap.TryAdd(internalId, ngpViewport);
            }

            return ngpViewport;
        }

        /// <summary>
        /// The id is not recorded in the map; the caller owns it and gives it back through
        /// ReturnNgpViewportId.
        /// </summary>
        public int ReserveNgpViewportId()
        {
            return _monitorContainer.GetNextViewportId();
        }

        public void ReturnNgpViewportId(int ngpViewportId)
        {
            returnNgpViewportId(ngpViewportId);
        }

        private void returnNgpViewportId(int ngpViewportId)
        {
            _monitorContainer.ReturnViewportId(ngpViewportId);
        }

        private void removeViewportId(int viewportId)
        {
            // Only a mapped id releases anything: its statistics are disconnected and its id is
            // handed back to the monitor container.
            if (_viewportsIdMap.TryRemove(viewportId, out var ngpViewport))
            {
                _videoStatisticsCollector.DisconnectStatistics(ngpViewport);
                returnNgpViewportId(ngpViewport);
            }
        }

        public int AddInternalViewport(VideoData videoData)
        {
            var key = _internalIdPool.GetNextId();
            _sourceCollection.TryAdd(key, videoData);
            return key;
        }

        public IGrabberChannel GetGrabberChannelByViewportId(int internalId, out CameraStreamResolution streamResolution)
        {
            // Without a mapping the method returns null and the resolution stays at its default.
            streamResolution = default;

            if (!_viewportsIdMap.TryGetValue(internalId, out var ngpViewport))
            {
                return null;
            }

            return _connectionPool.GetSourceBy(ngpViewport, out streamResolution);
        }

        public VideoData GetVideoData(int internalId)
        {
            return _sourceCollection.TryGetValue(internalId, out var videoData) ? videoData : null;
        }

        public int GetInternalId(IVideoData videoData)
        {
            // Linear search matched with ==; a missing item yields the default pair, whose null
            // Value gives -1.
            var item = _sourceCollection.FirstOrDefault(pair => pair.Value == videoData);
            if (item.Value == null)
            {
                return -1;
            }

            return item.Key;
        }

        public VideoData GetSameChannelForVmda(VideoData data)
        {
            // Finds another live entry on the same camera adapter that already carries VMDA
            // tracking data; the given entry itself is excluded.
            return _sourceCollection.Values.FirstOrDefault(d => d != data && d.VideoDataMode == VideoDataMode.Live && d.CameraAdapter == data.CameraAdapter && d.VmdaTrackingData != null);
        }

        public VideoData ConnectToStream(int internalId, bool shouldSavePreviousFrameTexture, VideoStreamParams streamParams)
        {
            var data = GetVideoData(internalId);
            if (data?.CameraAdapter?.Camera == null)
            {
                return null;
            }

            // Mode, access point and resolution are set before the pool is asked, so they stay set
            // even when no connection is returned.
            data.VideoDataMode = VideoDataMode.Live;
            data.StreamAccessPoint = streamParams.AccessPoint;
            data.StreamResolution = streamParams.Resolution;
            var connection = _connectionPool.GetConnection(data, internalId, streamParams);
            if (connection != null)
            {
                data.LiveConnection = connection;
                data.SetTexture(connection.Texture, shouldSavePreviousFrameTexture);
                // The indexer overwrites any earlier mapping with the connection's id, and
                // statistics follow that id.
                _viewportsIdMap[internalId] = connection.ViewportId;
                ConnectToStatistics(connection.ViewportId, data);
                Log.Debug($"Add live connection for camera={data.CameraAdapter.Identity.DisplayId}, ngpViewport=#{connection.ViewportId}, viewport={internalId}, accessPoint={streamParams.AccessPoint}");
            }

            return data;
        }

        public VideoData ConnectToPreviewStream(int viewportId, Size viewPort, CameraStreamResolution resolution)
        {
            var data = GetVideoData(viewportId);
            if (data?.CameraAdapter?.Camera == null)
            {
                return null;
            }

            // The adapter name is the fallback; only with Default resolution does a non-empty
            // default-channel access point replace it.
            var accessPoint = data.CameraAdapter.Name;
            if (resolution == CameraStreamResolution.Default)
            {
                if (data.CameraAdapter.DefaultVideoChannel?.ChannelAccessPoint?.IsNullOrEmpty() == false)
                {
                    accessPoint = data.CameraAdapter.DefaultVideoChannel?.ChannelAccessPoint;
                }
            }

            // Without an access point no stream can be requested, so null is returned and the
            // entry is left unchanged.
            if (accessPoint.IsNullOrEmpty())
            {
                return null;
            }

            var streamParams = new VideoStreamParams
            {
                AccessPoint = accessPoint,
                Resolution = resolution,
                ViewPortSize = viewPort
            };

            data.VideoDataMode = VideoDataMode.Live;
            data.StreamAccessPoint = streamParams.AccessPoint;
            data.StreamResolution = streamParams.Resolution;
            var connection = _connectionPool.GetConnection(data, viewportId, streamParams);
            if (connection == null)
            {
                return data;
            }

            // Unlike ConnectToStream, the previous frame texture is not saved and statistics are
            // not connected.
            data.LiveConnection = connection;
            data.SetTexture(connection.Texture, false);
            _viewportsIdMap[viewportId] = connection.ViewportId;
            return data;
        }

        public void ConnectToStatistics(int ngpViewportId, IVideoData videoData)
        {
            _videoStatisticsCollector.ConnectToStatistics(ngpViewportId, videoData);
        }

        public void DisconnectViewport(int internalId, bool releaseTexture = true)
        {
            var data = GetVideoData(internalId);
            // Missing or already empty entries need no teardown.
            if (data == null || data.VideoDataMode == VideoDataMode.Empty)
            {
                return;
            }

            try
            {
                // The early return still runs the finally block, so a live entry also ends in
                // Empty mode.
                if (data.VideoDataMode == VideoDataMode.Live)
                {
                    disconnectViewportInLiveMode(internalId, data, releaseTexture);
                    return;
                }

                if (data.VideoDataMode == VideoDataMode.Export)
                {
                    (data.ArchiveConnection as IDisposable)?.Dispose();
                }
                else if (data.VideoDataMode == VideoDataMode.Archive)
                {
                    // If no id is mapped yet, GetNgpViewportId allocates one, which
                    // removeViewportId then hands back right away.
                    data.ArchiveConnection?.Disconnect(GetNgpViewportId(internalId));
                }

                removeViewportId(internalId);
                data.ArchiveConnection = null;
            }
            finally
            {
                data.Archives = null;
                data.VideoDataMode = VideoDataMode.Empty;
                // Resetting the requested size makes the next resize count as required, because a
                // last width of 0 always passes the check.
                data.LastRequestedVideoSourceSize = Size.Empty;
            }
        }

        public void RemoveViewport(int internalId)
        {
            Log.Debug($"Remove viewport={internalId}");
            // The data is disposed last, after its mapping and internal id have been released.
            _sourceCollection.TryRemove(internalId, out var data);
            removeViewportId(internalId);
            _internalIdPool.ReturnId(internalId);
            data?.Dispose();
        }

        public void ChangeViewportSize(int internalId, Size newSize, Size? screenSize = null, float? scaleRatio = null)
        {
            bool exists = _sourceCollection.TryGetValue(internalId, out var data);
            // Zero width, unknown ids and empty entries are ignored.
            if (newSize.Width == 0 || !exists || data.VideoDataMode == VideoDataMode.Empty)
            {
                return;
            }

            try
            {
                // The size is first converted for the entry's rotation angle; any failure is
                // logged, not thrown.
                updateViewportSize(GetNgpViewportId(internalId), VideoHelper.CalcSizeBeforeRotate(newSize, data.RotationAngle).ToSize(), data, screenSize, scaleRatio);
            }
            catch (Exception x)
            {
                Log.Error(x, $"ChangeViewportSize for viewport={internalId}");
            }
        }

        private bool isViewportSizeChangeRequired(int newWidth, int lastRequestedWidth)
        {
            return lastRequestedWidth == 0 || isChangeRequired(lastRequestedWidth, newWidth);
        }

        /// <summary>
        /// Example: 100 to 103 differs by 3 and neither width is at most 5, so false; 2 to 4
        /// differs by 2 but the ratio is 2, at least 1.5, so true; 4 to 5 has ratio 1.25, so false.
        /// </summary>
        private bool isChangeRequired(float actualWidth, float newWidth)
        {
            if (Math.Abs(actualWidth - newWidth) >= SIGNIFICANT_VIEWPORT_SIZE_CHANGE_NGP)
            {
                return true;
            }

            const float reductionFactor = 1.5f;
            return actualWidth <= SIGNIFICANT_VIEWPORT_SIZE_CHANGE_NGP || newWidth <= SIGNIFICANT_VIEWPORT_SIZE_CHANGE_NGP
                ? (actualWidth > newWidth ? actualWidth / newWidth : newWidth / actualWidth) >= reductionFactor
                : false;
        }

        private void updateViewportSize(int ngpViewportId, Size newSize, VideoData data, Size? screenSize, float? scaleRatio)
        {
            // Skipping widths at or below zero also keeps the ratio check above from dividing by
            // zero.
            if (newSize.Width <= 0 || data.Texture == null)
            {
                return;
            }

            if (isViewportSizeChangeRequired(newSize.Width, data.LastRequestedVideoSourceSize.Width))
            {
                // A null camera adapter makes the comparison false, so scaling is off unless the
                // adapter has panomorph switched off and the configuration enables decimation.
                var allowScaling = data.CameraAdapter?.PanomorphSettings.IsPanomorphOn == false && AllowScaling;
                setViewportSize(ngpViewportId, newSize, data, allowScaling, screenSize, scaleRatio);
            }
        }

        private void setViewportSize(int ngpViewportId, Size newSize, VideoData data, bool allowScaling, Size? screenSize, float? scaleRatio)
        {
            try
            {
                if (data.VideoDataMode != VideoDataMode.Empty)
                {
                    var texture = data.Texture;
                    if (texture != null && texture.IsInitialized)
                    {
                        var streamQuality = data.StreamResolution.ToEStream();
                        VideoRenderToTextureParams renderParams;
                        if (screenSize.HasValue && scaleRatio.HasValue)
                        {
                            Log.Debug($"SetPortParams texId={texture.Id}, " +
                                      $"camera={data.CameraAdapter.Identity.DisplayId}, " +
                                      $"width={newSize.Width}, " +
                                      $"height={newSize.Height}, " +
                                      $"streamQuality={streamQuality}, " +
                                      $"allowScaling={allowScaling}, " +
                                      $"screenWidth={screenSize.Value.Width}, " +
                                      $"screenHeight={screenSize.Value.Height}, " +
                                      $"scaleRatio={scaleRatio.Value}");
                            // Width is capped at short.MaxValue (32767); the height is passed
                            // unchanged.
                            renderParams = new VideoRenderToTextureParams(Math.Min(newSize.Width, short.MaxValue), newSize.Height, (int)texture.Id, allowScaling, streamQuality, screenSize.Value.Width, screenSize.Value.Height, scaleRatio.Value);
                        }
                        else
                        {
                            Log.Debug($"SetPortParams texId={texture.Id}, " +
                                      $"camera={data.CameraAdapter.Identity.DisplayId}, " +
                                      $"width={newSize.Width}, " +
                                      $"height={newSize.Height}, " +
                                      $"streamQuality={streamQuality}, " +
                                      $"allowScaling={allowScaling}");
                            // Without screen size and scale ratio, zeros and a ratio of 1 are
                            // sent.
                            renderParams = new VideoRenderToTextureParams(Math.Min(newSize.Width, short.MaxValue), newSize.Height, (int)texture.Id, allowScaling, streamQuality, 0, 0, 1f);
                        }

                        data.CurrentConnection?.SetVideoSize(ngpViewportId, renderParams);
                        // Recorded even when there is no current connection, so the same width is
                        // not requested again until it changes by enough.
                        data.LastRequestedVideoSourceSize = newSize;
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception x)
            {
                Log.Error(x, "Can't change viewport size.");
            }
        }

        /// <summary>
        /// Read from the main configuration on each access, so changes apply to the next resize.
        /// </summary>
        public static bool AllowScaling =>DependencyInjector.ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.ActivateImageDecimation;

        public void ProcessViewportsUpdate(IEnumerable<int> updatedViewports)
        {
            // Distinct makes internal viewports sharing one monitor-container id count a single
            // frame; for example, ids 1 and 2 both mapped to 7 add one frame to 7.
            var ngpViewports = _viewportsIdMap.Where(pair => updatedViewports.Contains(pair.Key)).Select(pair => pair.Value).Distinct();
            foreach (var ngpViewportId in ngpViewports)
            {
                _videoStatisticsCollector.IncrementClientFrameCount(ngpViewportId);
            }
        }

        public IEnumerator<int> GetEnumerator()
        {
            // Enumerates internal ids; the concurrent dictionary allows changes during
            // enumeration.
            return _sourceCollection.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _sourceCollection.Keys.GetEnumerator();
        }

        private void disconnectViewportInLiveMode(int internalId, VideoData data, bool releaseTexture = true)
        {
            var connection = _connectionPool.RemoveConnection(internalId);
            if (!releaseTexture)
            {
                // When the texture is kept, it is detached from the connection before the
                // connection is disposed below, and the entry gets a fresh texture with its
                // previous frame saved.
                connection?.DetachTexture();

                try
                {
                    var texture = textureManager.CreateVideoTexture(data.CameraAdapter.Identity);
                    data.SetTexture(texture, true);
                }
                catch (Exception ex)
                {
                    // A failed texture creation is only logged; teardown of the id and connection
                    // continues.
                    Log.Error($"Can't generate new texture {ex}");
                }
            }

            removeViewportId(internalId);
            connection?.Dispose();
        }


        public IEnumerable<VideoData> GetGroupMembers(VideoData data)
        {
            // Matches by reference on the live connection, so the result includes data itself;
            // entries without a connection match others without one. ToList returns a snapshot.
            return _sourceCollection.Values.Where(videoData => ReferenceEquals(videoData.LiveConnection, data.LiveConnection))
                                   .ToList();
        }
    }
}
