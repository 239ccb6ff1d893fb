/*
 * Collects rendering statistics per viewport and writes them into the statistic containers of the
 * videos shown there. ConnectToStatistics and DisconnectStatistics keep the map from viewport id
 * to its videos and hook each container's start and stop events. Starting collection for a
 * viewport seeds a stored statistics object from its first video. Every 15 seconds, while any
 * viewport is connected, the monitor container is asked for port statistics, which arrive through
 * its Statistics stream in updateStatistics and are merged with the locally counted client frame
 * rate. Change and low-bandwidth ids are batched per second before clones reach the videos or a
 * warning is shown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class VideoStatisticsCollector : IDisposable
    {
        /// <summary>
        /// Window length for batching viewport ids pushed into both subjects, so bursts of updates
        /// within one second are handled together.
        /// </summary>
        private const int WAIT_MILLISECONDS = 1000;
        /// <summary>
        /// Period of the timer that asks the monitor container for fresh port statistics.
        /// </summary>
        private const int UPDATE_INTERVAL_MS = 15000;

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<VideoStatisticsCollector>();

        private readonly ViewportFrameRateCounter _viewportFrameRateCounter;
        /// <summary>
        /// Viewport id to the videos connected in it; the first entry is the one used to seed
        /// statistics and name the camera in warnings.
        /// </summary>
        private readonly IDictionary<int, List<IVideoData>> _connectedViewports;
        /// <summary>
        /// Viewport ids whose collection has started; used to refuse a second start and to ignore
        /// stops for viewports never started.
        /// </summary>
        private readonly IList<int> _statisticViewports;
        /// <summary>
        /// One mutable statistics object per collecting viewport; updateStatistics edits it in
        /// place and only clones of it are handed to videos.
        /// </summary>
        private readonly ConcurrentDictionary<int, VideoRenderingStatistics> _statistics;
        /// <summary>
        /// Carries viewport ids whose stored statistics changed; batched in the constructor and
        /// consumed by onStatisticUpdated.
        /// </summary>
        private readonly Subject<int> _onUpdateStatistics;
        
        private INotificationPanelManager _notificationManager;
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        private readonly IMonitorContainer _monitorContainer;
        /// <summary>
        /// Carries viewport ids reported with low bandwidth; batched in the constructor and
        /// consumed by onLowBandwidth.
        /// </summary>
        private readonly Subject<int> _onLowBandwidth;

        private bool showInsufficientBandwidthWarning => DependencyInjector.ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>()
            .MainConfigurationManager.UIOptions.ShowInsufficientBandwidthWarning;

        public VideoStatisticsCollector(IMonitorContainer monitorContainer)
        {
            _viewportFrameRateCounter = new ViewportFrameRateCounter();
            _monitorContainer = Guard.ArgumentNotNull(monitorContainer, nameof(monitorContainer));
            _connectedViewports = new Dictionary<int, List<IVideoData>>();
            _statisticViewports = new List<int>();
            _statistics = new ConcurrentDictionary<int, VideoRenderingStatistics>();

            _onUpdateStatistics = new Subject<int>();
            _onLowBandwidth = new Subject<int>();
            // Buffer emits a list every second even when nothing arrived, so empty lists are
            // filtered out before the handler runs.
            _cleanup.Add(_onUpdateStatistics.Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS)).Where(items => items.Count > 0).Subscribe(onStatisticUpdated));
            _cleanup.Add(_onUpdateStatistics);
            _cleanup.Add(_onLowBandwidth.Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS)).Where(items => items.Count > 0).Subscribe(onLowBandwidth));
            _cleanup.Add(_onLowBandwidth);
            _cleanup.Add(_monitorContainer.Statistics.Subscribe(updateStatistics));
            _cleanup.Add(Observable.Interval(TimeSpan.FromMilliseconds(UPDATE_INTERVAL_MS)).Subscribe(_ =>
            {
                // No request is sent while no viewport is connected, so an idle collector causes
                // no statistics traffic.
                if (!_connectedViewports.Any())
                {
                    return;
                }

                _monitorContainer.RequestStatistics();
            }));
        }

        public void Dispose()
        {
            // Makes repeated Dispose calls a no-op.
            if (_cleanup.IsDisposed)
            {
                return;
            }
            _cleanup.Dispose();
        }

        public void ClientStatisticsReset()
        {
            // The keys are copied first because DisconnectStatistics removes entries from the
            // dictionary being walked.
            _connectedViewports.Keys.ToArray().ForEach(DisconnectStatistics);
            _viewportFrameRateCounter.Reset();
        }

        public void ConnectToStatistics(int ngpViewportId, IVideoData videoData)
        {
            var statisticContainer = videoData.VideoRenderingStatistics;
            if (statisticContainer == null)
            {
                return;
            }

            // The first video connected to a viewport creates its list; later ones are appended to
            // it.
            if (!_connectedViewports.TryGetValue(ngpViewportId, out var camerasInViewport))
            {
                camerasInViewport = new List<IVideoData>();
                _connectedViewports.Add(ngpViewportId, camerasInViewport);
            }

            // Connecting the same video twice would double the event handlers, so a repeat is
            // ignored.
            if (camerasInViewport.Contains(videoData))
            {
                return;
            }

            camerasInViewport.Add(videoData);
            Log.Debug($"Connect to statistics ngpViewport=#{ngpViewportId}, camera={videoData.CameraAdapter.Identity.DisplayId}, live={videoData.InLiveMode}");

            statisticContainer.StartCollectingStatistics += videoData_StartCollectingStatistics;
            statisticContainer.StopCollectingStatistics += videoData_StopCollectingStatistics;
            // A container already collecting will not raise its start event again, so collection
            // is started right away.
            if (statisticContainer.IsCollectingStatistics)
            {
                startCollectStatistics(statisticContainer);
            }
        }

        public void DisconnectStatistics(int ngpViewportId)
        {
            if (!_connectedViewports.TryGetValue(ngpViewportId, out var videoDataList))
            {
                return;
            }

            // Dropping the stored statistics first means an updateStatistics pass running
            // meanwhile skips this viewport.
            _statistics.TryRemove(ngpViewportId, out _);

            videoDataList.ForEach(videoData =>
            {
                var statisticContainer = videoData.VideoRenderingStatistics;
                if (statisticContainer != null)
                {
                    statisticContainer.StartCollectingStatistics -= videoData_StartCollectingStatistics;
                    statisticContainer.StopCollectingStatistics -= videoData_StopCollectingStatistics;
                    // Stopping runs before the viewport is removed from the map, because
                    // tryGetNgpViewportId must still find it to resolve the id.
                    stopCollectingStatistics(statisticContainer);
                }

                _connectedViewports.Remove(ngpViewportId);
                Log.Debug($"Disconnect statistics ngpViewport=#{ngpViewportId}, camera={videoData.CameraAdapter.Identity.DisplayId}, live={videoData.InLiveMode}");
            });
        }

        private void videoData_StartCollectingStatistics(object sender, EventArgs e)
        {
            if (sender is VideoStatisticContainer statisticContainer)
            {
                startCollectStatistics(statisticContainer);
            }
        }

        private void videoData_StopCollectingStatistics(object sender, EventArgs e)
        {
            if (sender is VideoStatisticContainer statisticContainer)
            {
                stopCollectingStatistics(statisticContainer);
            }
        }

        private void startCollectStatistics(VideoStatisticContainer statisticContainer)
        {
            // Collection starts once per viewport: an unknown container, an unconnected viewport
            // or one already in _statisticViewports returns early.
            if (!tryGetNgpViewportId(statisticContainer, out var ngpViewportId)
                || !_connectedViewports.TryGetValue(ngpViewportId, out var cameraList)
                || _statisticViewports.Contains(ngpViewportId))
            {
                return;
            }

            // Only the first video's current values seed the viewport's statistics, whichever
            // video's container raised the start.
            var firsrCameraInList = cameraList.FirstOrDefault();
            if (firsrCameraInList == null)
            {
                return;
            }

            Log.Debug($"Start collecting rendering statistics ngpViewport=#{ngpViewportId}, camera={firsrCameraInList.CameraAdapter.Identity.DisplayId}, live={firsrCameraInList.InLiveMode}");
            _statisticViewports.Add(ngpViewportId);
            _viewportFrameRateCounter.StartFrameRateCountingFor(ngpViewportId);
            // A clone is stored so later in-place edits do not change the first video's own
            // statistics object.
            _statistics.TryAdd(ngpViewportId, cloneStatistics(firsrCameraInList.VideoRenderingStatistics.Value));
            // Pushing the id makes the seeded values reach every connected video in the viewport
            // at the next one-second batch.
            _onUpdateStatistics.OnNext(ngpViewportId);
        }

        private void stopCollectingStatistics(VideoStatisticContainer statisticContainer)
        {
            if (!tryGetNgpViewportId(statisticContainer, out var ngpViewportId)
                || !_statisticViewports.Contains(ngpViewportId))
            {
                return;
            }

            _statisticViewports.Remove(ngpViewportId);
            _statistics.TryRemove(ngpViewportId, out _);
            _viewportFrameRateCounter.StopFrameRateCountingFor(ngpViewportId);
            Log.Debug($"Stop collecting rendering statistics ngpViewport=#{ngpViewportId}");
        }

        public void IncrementClientFrameCount(int ngpViewportId)
        {
            _viewportFrameRateCounter.IncrementFrameCount(ngpViewportId);
        }

        /// <summary>
        /// Finds the viewport whose video list holds a container with the same Id as the given one.
        /// </summary>
        private bool tryGetNgpViewportId(VideoStatisticContainer statisticContainer, out int ngpViewportId)
        {
            var viewport = _connectedViewports.FirstOrDefault(viewport => viewport.Value.Any(videoData => videoData.VideoRenderingStatistics.Id == statisticContainer.Id));
            // With no match FirstOrDefault yields the default pair, whose Key is 0; that case
            // reports false and sets the id to -1.
            if (viewport.Key == default)
            {
                ngpViewportId = -1;
                return false;
            }

            ngpViewportId = viewport.Key;
            return true;
        }

        private void onStatisticUpdated(IEnumerable<int> ngpViewports)
        {
            // An id can be pushed several times within one batch, so Distinct writes each viewport
            // once per batch.
            ngpViewports.Distinct().ForEach(ngpViewportId =>
            {
                if (_statistics.TryGetValue(ngpViewportId, out var statistics)
                    && _connectedViewports.TryGetValue(ngpViewportId, out var cameraList))
                {
                    // we update all connected cameras and they can decide themselves update UI or not
                    cameraList.Where(isConnected).ForEach(videoData => videoData.VideoRenderingStatistics.Value = cloneStatistics(statistics));
                }
            });
        }

        /// <summary>
        /// Resolved on first use and then cached in _notificationManager.
        /// </summary>
        private INotificationPanelManager notificationManager => _notificationManager ?? (_notificationManager = DependencyInjector.ServiceLocator.GetInstance<INotificationPanelManager>());

        /// <summary>
        /// Note: not all cameras dedicate display on own port. So for them network statistics returned by ports count job.
        /// </summary>
        private void updateStatistics(PortMediaStatistics[] monitorStatistics)
        {
            try
            {
                Log.Trace($"GetPortStatistics for viewports.count={monitorStatistics.Where(s => s.PortIndex != default).Count()}");

                foreach (var viewport in _connectedViewports)
                {
                    var ngpViewportId = viewport.Key;
                    // Port statistics are matched to the viewport by comparing PortIndex with the
                    // viewport id.
                    var viewportStatistics = monitorStatistics.FirstOrDefault(s => ngpViewportId == s.PortIndex);

                    // Low bandwidth is reported for every connected viewport, whether or not
                    // collection has started for it.
                    if (viewportStatistics.LowBandwidth)
                    {
                        _onLowBandwidth.OnNext(ngpViewportId);
                    }

                    if (_statistics.TryGetValue(ngpViewportId, out var statistics))
                    {
                        var hasChanged = false;
                        var serverFrameSize = new Size(viewportStatistics.Width, viewportStatistics.Height);
                        // A port entry with empty frame size and zero bitrate carries no data, so
                        // the stored statistics are left as they are.
                        if (!serverFrameSize.IsEmpty || viewportStatistics.Bitrate != default)
                        {
                            if (statistics.ServerFrameSize != serverFrameSize)
                            {
                                statistics.ServerFrameSize = serverFrameSize;
                                hasChanged = true;
                            }

                            // For example a reported bitrate of 2,500,000 is stored as 2500.
                            var bitrate = viewportStatistics.Bitrate / 1000; // kbit/s
                            if (statistics.Bitrate != bitrate)
                            {
                                statistics.Bitrate = bitrate;
                                hasChanged = true;
                            }

                            if (!MathHelper.FloatEqual(statistics.ServerFps, viewportStatistics.ReceiveFps))
                            {
                                statistics.ServerFps = viewportStatistics.ReceiveFps;
                                hasChanged = true;
                            }

                            // Client fps comes from frames counted through
                            // IncrementClientFrameCount, and is 0 for a viewport without a running
                            // counter.
                            var clientFps = _viewportFrameRateCounter.GetCurrentFps(ngpViewportId);
                            if (!MathHelper.FloatEqual(clientFps, statistics.ClientFps))
                            {
                                statistics.ClientFps = clientFps;
                                hasChanged = true;
                            }

                            // Client fps is capped at server fps: a client rate of 30 with a
                            // server rate of 25 is stored as 25.
                            if (statistics.ClientFps > statistics.ServerFps) // just in sync with stat color coding
                            {
                                statistics.ClientFps = statistics.ServerFps;
                                hasChanged = true;
                            }

                            if (viewport.Value.Any())
                            {
                                // Among connected videos with a known size, the widest last video
                                // size is taken; 1280x720 and 1920x1080 give 1920x1080.
                                var clientFrameSize = viewport.Value.Where(isConnected).Where(videoData => !videoData.LastVideoSize.IsEmpty).Select(videoData => videoData.LastVideoSize).OrderByDescending(videoSize => videoSize.Width).FirstOrDefault();
                                // Only a width change updates the stored client frame size; a size
                                // with the same width and another height is ignored.
                                if (clientFrameSize != Size.Empty && statistics.ClientFrameSize.Width != clientFrameSize.Width)
                                {
                                    statistics.ClientFrameSize = clientFrameSize;
                                    hasChanged = true;
                                }
                            }

                            if (hasChanged)
                            {
                                // Only viewports with a changed value are pushed, so unchanged
                                // statistics are not copied to the videos again.
                                _onUpdateStatistics.OnNext(ngpViewportId);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while merging is logged and swallowed, so the monitor container's
                // statistics subscription stays alive.
                Log.Error(e, "Failed to update client statistics");
            }
        }

        private void onLowBandwidth(IEnumerable<int> ngpViewports)
        {
            // The configuration flag is read once per batch and applies to every viewport in it.
            var showNotification = showInsufficientBandwidthWarning;
            ngpViewports.ForEach(ngpViewportId => {
                if (_connectedViewports.TryGetValue(ngpViewportId, out var connectedCameras) && connectedCameras.Any())
                {
                    var firstVideoData = connectedCameras.First();
                    // The warning names the first connected video's camera; a missing or empty
                    // camera adapter skips both log and notification.
                    if (firstVideoData.CameraAdapter?.IsEmpty == false)
                    {
                        var cameraAdapter = firstVideoData.CameraAdapter;
                        Log.Warn($"Insufficient bandwidth: ngpViewport=#{ngpViewportId}, camera={cameraAdapter.DisplayId}");
                        if (showNotification)
                        {
                            notificationManager.AddMessage($"{cameraAdapter.DisplayIdWithName}: {StringResources.InsufficientBandwidth}", false, true, true);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Copies every figure into a new object, so videos and the stored per-viewport statistics
        /// never share one instance.
        /// </summary>
        private static VideoRenderingStatistics cloneStatistics(VideoRenderingStatistics source)
        {
            return new VideoRenderingStatistics(source.Bitrate, source.ServerFps, source.ClientFps, source.ClientFrameSize, source.ServerFrameSize);
        }

        /// <summary>
        /// A video counts as connected only when it is not disconnected and has a non-empty,
        /// initialized texture.
        /// </summary>
        private static bool isConnected(IVideoData videoData)
        {
            return videoData != null && !videoData.IsDisconnected && videoData.Texture is { IsEmpty: false } && videoData.Texture.IsInitialized;
        }
    }
}
