/*
 * Drives one time-compressed archive playback session on the monitor container, keyed by a
 * connection ID created per instance. Nothing is connected at construction. The first
 * SetRenderingParams call resolves the camera's archive storage source and the VMDA source, then
 * connects with the video port, VMDA port and render parameters. Once connected, later calls only
 * push port parameters, a port change disconnects and reconnects, and Dispose disconnects once.
 * Pause, Resume and AdvanceFrame forward straight to the monitor by connection ID. _lockThis
 * guards the ports, the connected flag and the storage access point.
 */
using System;
using System.Linq;

using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.TimeCompressor;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    /// <summary>
    /// Time compressor implementation for <see cref="DRAREREX.BusinessLayer.Contracts.TimeCompressor.ITimeCompressor"/>.
    /// </summary>
    public class TimeCompressorImpl : ITimeCompressor
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<TimeCompressorImpl>();

        private readonly IArchiveDataSource _archive;
        private int _portVideo;
        /// <summary>
        /// The VMDA port starts at 1 while the video port starts at 0, so the default ports already
        /// differ, as the five-argument SetRenderingParams requires.
        /// </summary>
        private int _portVmda = 1;
        private readonly ICamera _camera;
        private readonly IMonitorContainer _monitor;
        private readonly DateTime _startingPoint;
        private readonly DateTime _stopTime;
        private readonly uint _maxObjects;
        private readonly IVmdaSource _vmdaSource;
        /// <summary>
        /// True only after ConnectTimeCompressor returned without throwing. It decides whether a
        /// parameter call reconnects or just updates, and whether Dispose disconnects.
        /// </summary>
        private bool _addedToMonitor;
        private bool _disposed;
        /// <summary>
        /// Filled from the camera's bound archive channel on the first connect and reused for the
        /// render parameters and for every disconnect.
        /// </summary>
        private string _storageAccessPoint = string.Empty;
        private readonly Guid _connectionId;
        private readonly TrackId[] _trackIds;
        private readonly object _lockThis = new object();

        /// <summary>
        /// Creates an instance of the <see cref="TimeCompressorImpl"/>.
        /// </summary>
        /// <param name="camera"><see cref="ICamera"/> cameras for compression.</param>
        /// <param name="monitor"><see cref="IMonitorContainer"/> monitor container.</param>
        /// <param name="startingPoint"><see cref="DateTime"/> start time for compression.</param>
        /// <param name="stopTime"><see cref="DateTime"/> stop time for compression.</param>
        /// <param name="maxObjects">Maximum number of cameras compressed.</param>
        /// <param name="archive"><see cref="IArchiveDataSource"/> archive access point.</param>
        /// <param name="vmdaSource"><see cref="IVmdaSource"/> access point of VMDA source.</param>
        public TimeCompressorImpl(ICamera camera, IMonitorContainer monitor, DateTime startingPoint, DateTime stopTime, uint maxObjects, IArchiveDataSource archive, IVmdaSource vmdaSource, TrackId[] trackIds)
        {
            _camera = camera;
            _monitor = monitor;
            _startingPoint = startingPoint;
            _stopTime = stopTime;
            _maxObjects = maxObjects;
            _archive = Guard.ArgumentNotNull(archive, nameof(archive));
            _vmdaSource = Guard.ArgumentNotNull(vmdaSource, nameof(vmdaSource));
            _trackIds = trackIds;
            // A fresh ID per instance, so each compressor is a separate connection on the monitor.
            _connectionId = Guid.NewGuid();
        }

        /// <summary>
        /// Access point of VMDA source.
        /// </summary>
        public IVmdaSource VmdaSource
        {
            get { return _vmdaSource; }
        }

        /// <summary>
        /// Compressed video port.
        /// </summary>
        public int VideoPort
        {
            get { lock (_lockThis) return _portVideo; }
        }

        /// <summary>
        /// Continues playback with last played speed.
        /// </summary>
        public void Resume()
        {
            // Speed is given as multiplier over divisor; this sets a ratio of 1/1.
            _monitor.SetArchivePlaySpeed(_connectionId, 1, 1);
        }

        /// <summary>
        /// Sets playback speed to zero.
        /// </summary>
        public void Pause()
        {
            // A multiplier of 0 stops playback on this connection.
            _monitor.SetArchivePlaySpeed(_connectionId, 0, 1);
        }

        /// <summary>
        /// Advances playback to next compressed frame.
        /// </summary>
        public void AdvanceFrame()
        {
            _monitor.AdvanceArchiveFrame(_connectionId);
        }

        /// <summary>
        /// Sets rendering parameters to time compressor.
        /// </summary>
        public void SetRenderingParams(int width, int height, int texture)
        {
            lock (_lockThis)
            {
                // Already connected: only the port parameters change and no source is resolved
                // again.
                if (_addedToMonitor)
                {
                    _monitor.SetPortParams(_portVideo, makeCompositeParams(width, height, texture));
                    _monitor.SetPortParams(_portVmda, makeVmdaParams());
                    return;
                }

                // If the bound channel is not a GrabberChannelImpl, the storage access point keeps
                // its current value, which is initially empty.
                if (_camera.GetBoundToArchiveVideoChannel(_archive.GetAllChannels()) is GrabberChannelImpl channel)
                {
                    channel.TryGetStorageSourceQualified(_archive, out _storageAccessPoint);
                }

                // Without a VMDA source nothing is connected and _addedToMonitor stays false, so
                // the next call tries the whole connect again.
                if (!_vmdaSource.TryGetStorageSourceQualified(_archive, out var vmdaSource))
                {
                    Log.Error($"Archive vmda sources not found in archive {_archive.Name}");
                    return;
                }

                // Null track IDs are passed on as null; otherwise each track's time range becomes
                // a pair of POSIX time strings.
                var trackIds = _trackIds?
                    .Select(track => new TrackData
                    {
                        Id = track.Id,
                        IntervalStart = track.Range.Begin.ToPosixString(),
                        IntervalEnd = track.Range.End.ToPosixString()
                    })
                    .ToArray();

                // A failed connect is logged and leaves the instance unconnected, so the next call
                // retries from the start.
                try
                {
                    // The composite parameters are built here, after the lookup above, because
                    // they embed _storageAccessPoint; the VMDA parameters embed the current video
                    // port.
                    _monitor.ConnectTimeCompressor(_connectionId,
                        _portVideo,
                        _portVmda,
                        _storageAccessPoint,
                        vmdaSource,
                        _maxObjects,
                        _startingPoint,
                        _stopTime,
                        trackIds,
                        makeCompositeParams(width, height, texture),
                        makeVmdaParams());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "CompressByAccessPointAsync: can't create compress access point");
                    return;
                }

                // Set only after ConnectTimeCompressor succeeded, so later calls only update port
                // parameters and Dispose disconnects.
                _addedToMonitor = true;
            }
        }

        /// <summary>
        /// Sets rendering parameters to time compressor.
        /// </summary>
        public void SetRenderingParams(int width, int height, int texture, int videoPort, int vmdaPort)
        {
            lock (_lockThis)
            {
                // Equal ports are rejected before any state is changed.
                if (videoPort == vmdaPort)
                    throw new ArgumentException("The video port must differ from the VMDA port.");

                // A port change on a live connection disconnects with the old ports and storage
                // access point, and the nested call then reconnects from scratch. With unchanged
                // ports the nested call only updates parameters.
                if (_addedToMonitor && (videoPort != _portVideo || vmdaPort != _portVmda))
                {
                    _monitor.DisconnectTimeCompressor(_connectionId, _portVideo, _portVmda, _storageAccessPoint);
                    _addedToMonitor = false;
                }

                _portVideo = videoPort;
                _portVmda = vmdaPort;
                // C# locks are re-entrant, so this call takes _lockThis again without blocking.
                SetRenderingParams(width, height, texture);
            }
        }

        private CompositeVideoRenderToTextureParams makeCompositeParams(int width, int height, int texture)
        {
            return new CompositeVideoRenderToTextureParams(_storageAccessPoint,
                new VideoRenderToTextureParams(width, height, texture, true, EStream.Auto));
        }

        private AppDataParams makeVmdaParams()
        {
            // Tags the VMDA stream with a four-character code and ties it to the video port, so it
            // must be built after _portVideo is set.
            return new AppDataParams(MathHelper.MakeFourCC('T', 'C', 'O', 'M'), _portVideo);
        }

        /// <summary>
        /// Removes time compressor and releases its resources.
        /// </summary>
        public void Dispose()
        {
            // Repeated calls return at the _disposed check; an instance that never connected only
            // marks itself disposed.
            lock (_lockThis)
            {
                if (_disposed)
                    return;
                _disposed = true;
                if (!_addedToMonitor)
                    return;
                _monitor.DisconnectTimeCompressor(_connectionId, _portVideo, _portVmda, _storageAccessPoint);
            }
        }
    }
}
