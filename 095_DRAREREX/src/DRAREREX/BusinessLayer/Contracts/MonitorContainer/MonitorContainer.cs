using System;
using System.Reactive.Linq;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;

using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer {
	/// <summary>
	/// Corba monitors container.
	/// The Dispose must be called to clean up all allocated memory.
	/// </summary>
	public class MonitorContainer : IMonitorContainer
    {
		/// <summary>
		/// Area-overlap ratio sent to the native time compressor together with the track timing
		/// settings below.
		/// </summary>
		const float AREA_INTERSECT = 0.6f;
		public const int APP_DATA_BUFFER_LENGTH = 1048576;
		/// <summary>
		/// Results may exceed one per viewport because rendering runs asynchronously; 256 is the
		/// hard cap for each result buffer.
		/// </summary>
		const int MAX_APP_DATA_RESULTS = 256; //обычно 1, но может иногда несколько из-за асинхронности
		const int MAX_TEXT_RESULTS    = 256; //обычно до 4, иногда n
		const int MAX_VIDEO_RESULTS   = 256; //до 64, иногда больше

		static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<MonitorContainer>();

		private IMonitor _monitor;
		private ICorbaRoot _corbaRoot;
		private bool _disposed = false;

		private RenderingResults<SVideoRenderingResults> _resultsVideo;
		private RenderingResults<SAppDataRenderingResults> _resultsAppData;
		private RenderingResults<STextRenderingResults> _resultsText;

		/// <summary>
		/// Thread-safe pool of available viewport IDs.
		/// Ensures each slot gets a unique ID at any point in time.
		/// </summary>
		private readonly FreeNgpViewportIdPool _viewportIdPool;

		private static readonly TimeSpan TIME_DIFF_BETWEEN_TRACKS = TimeSpan.FromSeconds(0); // time difference between two adjacent video tracks
		private static readonly TimeSpan SEARCHING_TIME_INTERVAL = TimeSpan.FromSeconds(120); //size of time interval in which we are looking for the tracks
		private static readonly TimeSpan TIME_STEP = TimeSpan.FromMilliseconds(500);

		public RenderingResults<SVideoRenderingResults> ResultsVideo {
            get { return _resultsVideo; }
        }

        public RenderingResults<SAppDataRenderingResults> ResultsAppData {
            get { return _resultsAppData; }
        }

        public RenderingResults<STextRenderingResults> ResultsTextData {
			get { return _resultsText; }
        }

		public IObservable<PortMediaStatistics[]> Statistics
			=> _monitor.Statistics;

		public MonitorContainer(ICorbaRoot corbaRoot) {
			_viewportIdPool = new FreeNgpViewportIdPool();
			doCreate(corbaRoot);
		}

		/// <summary>
		/// Result buffers are disposed before the native monitor is destroyed, and the shared root
		/// itself is left for its owner to release.
		/// </summary>
		public void Dispose() {
			if (_disposed)
				return;
			_disposed = true;

			if (_resultsVideo != null)
            {
                _resultsVideo.Dispose();
                _resultsVideo = null;
            }

            if (_resultsAppData != null)
            {
                _resultsAppData.Dispose();
                _resultsAppData = null;
            }

            if (_resultsText != null)
            {
                _resultsText.Dispose();
                _resultsText = null;
            }

			// Fields are not null-checked, so any method called after Dispose, other than Render,
			// will throw on the null _monitor.
			_monitor.DestroyMonitor(_corbaRoot.Id);
			_monitor = null;
		}

		/// <summary>
		/// Native code writes straight into the three arrays, sized by their current lengths; the
		/// counts it returns then set how many slots are valid and may trigger growth.
		/// </summary>
		public void Render() {
			if (_disposed)
				return;

			try
			{
				var ( videoCount, appDataCount, textCount ) =
					_monitor.RenderQueryResults(
						rootHandle(), 
						_resultsVideo._results.Length,  _resultsVideo._results,
						_resultsAppData._results.Length, _resultsAppData._results,
						_resultsText._results.Length, _resultsText._results);

				try
				{
					// Growing a buffer here only takes effect on the next Render, because this
					// frame was already written into the old array.
					_resultsVideo.EnsureCount(videoCount);
					_resultsAppData.EnsureCount(appDataCount);
					_resultsText.EnsureCount(textCount);
				}
				catch (Exception e) { Log.Error(e, "Failed to apply rendering results count"); }
			}
			catch (Exception e)
			{
				#region exception handling

				Log.Error(e, "Render failed");

				//we don't know what exactly failed and where :(
				_resultsVideo.Clear();
				_resultsAppData.Clear();
				_resultsText.Clear();

				#endregion
			}
		}

		/// <summary>
		/// Creates a monitor channel for viewing live.
		/// </summary>
		public void ConnectLive(Guid connectionId, int viewport, string sourceEndpoint, int msLowerBound, int msUpperBound, VideoRenderToTextureParams param) {
            _monitor.ConnectLive(_corbaRoot.Id, connectionId, msLowerBound, msUpperBound, viewport, sourceEndpoint, param);
        }

		/// <summary>
		/// Removes the safe box from streaming and removes the decoder from that URL
		/// </summary>
		public void DisconnectLive(Guid connectionId, int[] viewports) {
            _monitor.DisconnectLive(_corbaRoot.Id, connectionId, viewports);
        }

		/// <summary>
		/// Means that nothing can be added to the poste and the playback mode is not set.
		/// </summary>
		public void AddMetadataLive(Guid connectionId, int viewport, string sourceEndpoint, Params portParams) {
            _monitor.AddViewportToLive(_corbaRoot.Id, connectionId, viewport, sourceEndpoint, portParams);
        }

		/// <summary>
		/// Removes a box for streaming from an already connected port.
		/// After the last one is deleted - Live playback stops.
		/// The box starts to receive data again by calling AddMetadataLive
		/// </summary>
		public void RemoveMetadataLive(int viewport) {
            _monitor.RemoveViewportFromLive(_corbaRoot.Id, viewport);
        }

		/// <summary>
		/// Sets the parameters for the port's streaming box (so far only width, height and texture)
		/// </summary>
		public void SetPortParams(int viewport, Params param) {
            _monitor.SetPortParams(_corbaRoot.Id, viewport, param);
        }

		/// <summary>
		/// Audio without video connection
		/// </summary>
		public void ConnectAudioWithoutVideo(int viewport, string source, AudioParams param) {
			_monitor.ConnectAudioWithoutVideo(_corbaRoot.Id, viewport, source, param);
		}

		/// <summary>
		/// Audio without video connection
		/// </summary>
		public void DisconnectAudioWithoutVideo(int viewport) {
			_monitor.DisconnectAudioWithoutVideo(_corbaRoot.Id, viewport);
		}

		/// <summary>
		/// Creates a monitor channel for archive playback.
		/// cookie increments with each new server request
		/// </summary>
		public void ConnectArchive(Guid connectionId, int viewport, string beginTime, EStartPosition position, int cookie, string[] sourceEndpoints, PortEndpointSetting[] portSettings, VideoRenderToTextureParams param) {
			_monitor.ConnectArchive(_corbaRoot.Id, connectionId, viewport, beginTime, position, cookie, sourceEndpoints, portSettings, param);
        }

		/// <summary>
		/// Removes the safe box from the server and removes the decoder from that URL
		/// </summary>
		public void DisconnectArchive(Guid connectionId) {
            _monitor.DisconnectArchive(connectionId);
        }

        public void AddViewportToArchive(Guid connectionId, int viewport, int cookie, string[] sourceEndpoint, Params portParams) {
            _monitor.AddViewportToArchive(_corbaRoot.Id, connectionId, viewport, cookie, sourceEndpoint, portParams);
        }

		/// <summary>
		/// Removes a box from the archive repository from an already connected port.
		/// After the last one is deleted - the archive player stops.
		/// The box starts to receive data again by calling AddViewportToArchive
		/// </summary>
        public void RemoveViewportFromArchive(Guid connectionId, int viewport) {
            _monitor.RemoveViewportFromArchive(_corbaRoot.Id, connectionId, viewport);
        }

		public void RemoveViewportFromArchive(Guid connectionId, int[] viewports) {
			_monitor.RemoveViewportFromArchive(_corbaRoot.Id, connectionId, viewports);
		}

		/// <summary>
		/// According to <see cref="DRAREREX.BusinessLayer.Contracts.Domain.PortStorageChange"/> cookie==requestId so we can set requestId in settings
		/// </summary>
		public void SetArchivePosition(Guid connectionId, Domain.Archive.EPlayModeFlags mode, [In, Out] PortEndpointSetting[] settings, int requestId) {
            _monitor.SetArchivePosition(connectionId, mode, settings, requestId);
        }

		public void SetArchivePlaySpeed(Guid connectionId, Int16 speedMul, Int16 speedDiv) {
			_monitor.SetArchivePlaySpeed(connectionId, speedMul, speedDiv);
		}

		public void AdvanceArchiveFrame(Guid connectionId) {
			_monitor.ArchiveAdvanceFrame(connectionId);
		}

		/// <summary>
		/// Request statistics for all ports within the monitor.
		/// </summary>
		public void RequestStatistics() => _monitor.RequestStatistics(_corbaRoot.Id);

        public void ConnectTimeCompressor(
                             Guid connectionId,
                            int viewport,
                            int vmdaViewport,
                            string source,
                            string vmdaSource,
                            uint maxObj,
                            DateTime startTime,
                            DateTime stopTime,
                            TrackData[] trackData,
                            Params videoParam, Params vmdaParam) {
            
            // Timings are passed as TimeSpan strings, so the default "hh:mm:ss" format must match
            // what the native side parses, e.g. "00:02:00" for 120 s.
            _monitor.ConnectTimeCompressor(_corbaRoot.Id, connectionId, viewport, vmdaViewport, source, vmdaSource, AREA_INTERSECT, TIME_DIFF_BETWEEN_TRACKS.ToString(), maxObj, SEARCHING_TIME_INTERVAL.ToString(), TIME_STEP.ToString(), startTime.ToPosixString(),
					  stopTime.ToPosixString(), trackData, videoParam, vmdaParam);
        }
        public void DisconnectTimeCompressor(Guid connectionId, int viewport, int vmdaViewport, string source)
        {
            _monitor.DisconnectTimeCompressor(_corbaRoot.Id, connectionId, viewport, vmdaViewport, source);
        }

        public void GetTrackHistoryByAccessPoints(string[] vmdaSources, int sourcesCount, uint trackId, DateTime startTime, ref TrackFrame[] frames)
        {
            throw new NotSupportedException();
        }

        void doCreate(ICorbaRoot corbaRoot) {
			_monitor = DependencyInjector.ServiceLocator.GetInstance<IMonitor>();
			
			_corbaRoot = corbaRoot;

			_resultsVideo = new RenderingResults<SVideoRenderingResults>(null, null, MAX_VIDEO_RESULTS, doValidationVideoResults);

            // Each app-data slot owns a 1 MiB unmanaged buffer, so 256 slots can hold up to 256
            // MiB.
            _resultsAppData = new RenderingResults<SAppDataRenderingResults>(
                (ref SAppDataRenderingResults item) => item.DataPtr = Marshal.AllocHGlobal(APP_DATA_BUFFER_LENGTH),
                (ref SAppDataRenderingResults item) => Marshal.FreeHGlobal(item.DataPtr),
                MAX_APP_DATA_RESULTS, doValidationAppDataResults);

            // Each text slot owns a 64 KiB unmanaged buffer, freed when the slot is dropped or
            // disposed.
            _resultsText = new RenderingResults<STextRenderingResults>(
                (ref STextRenderingResults item) => item.DataPtr = Marshal.AllocHGlobal(64 * 1024),
                (ref STextRenderingResults item) => Marshal.FreeHGlobal(item.DataPtr),
                MAX_TEXT_RESULTS, doValidationTextResults);
		}

		private Guid rootHandle() {
			return _corbaRoot.Id;
		}

		#region IMonitorContainer viewport management methods

		/// <summary>Gets the next available viewport ID from the thread-safe pool.</summary>
		public int GetNextViewportId()
		{
			return _viewportIdPool.GetNextId();
		}

        /// <summary> Validation of data (tracks) transferred from CORBA for video, so that only actual data is rendered </summary>
        bool doValidationVideoResults(ref SVideoRenderingResults item)
        {
            // A result counts as current only while its viewport ID is still handed out by the
            // pool, so IDs that were returned make stale native results invisible.
            return _viewportIdPool.IsValidViewportId(item.Viewport);
        }

        /// <summary> Validation of data (tracks) transferred from CORBA for apps, so that only actual data is rendered </summary>
        bool doValidationAppDataResults(ref SAppDataRenderingResults item)
        {
            return _viewportIdPool.IsValidViewportId(item.Viewport);
        }

		/// <summary> Validation of data (tracks) transferred from CORBA for textes, so that only actual data is rendered </summary>
        bool doValidationTextResults(ref STextRenderingResults item)
        {
            return _viewportIdPool.IsValidViewportId(item.Viewport);
        }

		/// <summary>Returns an unused viewport ID to the pool after processing.</summary>
		public void ReturnViewportId(int viewportId)
		{
			_viewportIdPool.ReturnId(viewportId);
		}

		/// <summary>Refills the viewport ID pool with all available IDs.</summary>
		public void RefillViewportIdPool()
		{
			_viewportIdPool.RefillPool();
		}
		#endregion
	}
}
