/*
 * Manages one archive playback connection on the monitor container, covering its video viewports
 * and the metadata viewports kept by the base class. Position requests pass through flow control.
 * The first request is sent at once and marks a response as awaited, and later requests overwrite
 * one pending slot. That slot is flushed when NotifyFrameReceived reports a frame or on a 500 ms
 * timer tick. Each send raises RequestId. Speed changes that flip direction or cross the key-frame
 * threshold resend the position, and added metadata triggers a throttled replay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.MonitorContainer
{
    /// <summary>
    /// Implementation of <see cref="IArchiveConnection"/>.
    /// </summary>
    public class ArchiveConnection : MultimediaConnection, IArchiveConnection
    {
        /// <summary>
        /// Speed ratio at or above which playback uses key frames only: 32/2 = 16 qualifies, 15/1
        /// does not. The absolute value is used, so direction doesn't matter.
        /// </summary>
        private const double KEY_FRAMES_SPEED = 16.0;
        /// <summary>
        /// Period of the timer that releases a stalled wait. It is a fixed interval, not a
        /// per-request timeout, so a wait can be cleared anywhere up to 500 ms after the send.
        /// </summary>
        private const int POSITION_TIMEOUT_MS = 500;

        private readonly List<int> _videoViewports = new List<int>();
        private readonly Subject<Unit> _resetPlayback = new Subject<Unit>();
        private readonly Subject<DateTime> _setArchivePosition = new Subject<DateTime>();
        /// <summary>
        /// _positionLock guards _pendingPosition and _waitingForResponse. _sendLock guards the
        /// viewport list and keeps each request ID increment together with the monitor call that
        /// uses it.
        /// </summary>
        private readonly object _positionLock = new object();
        private readonly object _sendLock = new object();

        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        private readonly bool _isPrecise;
        
        private List<IArchiveDataSource> _archives;
        private bool _isReverse;
        private bool _keyFramesMode;
        /// <summary>
        /// Stored as an absolute value, with the sign kept in _isReverse; zero means paused, which
        /// is what Playing reports.
        /// </summary>
        private short _lastPlaySpeed;
        private short _lastPlayDiv;

        private int _requestId;
        /// <summary>
        /// Newest position waiting to be sent; any older unsent position is overwritten.
        /// </summary>
        private DateTime? _pendingPosition;
        private bool _waitingForResponse;

        /// <inheritdoc/>
        public event EventHandler RequestIdChanged;
        /// <inheritdoc/>
        public int RequestId => _requestId;

        /// <inheritdoc/>
        public DateTime LastFrameTime { get; set; }

        /// <inheritdoc/>
        public bool Playing => _lastPlaySpeed != 0;

        /// <summary>
        /// Creates an instance of the <see cref="ArchiveConnection"/>.
        /// </summary>
        /// <param name="monitor">Instance of <see cref="IMonitorContainer"/>.</param>
        /// <param name="archives">Sequence of <see cref="IArchiveDataSource"/>.</param>
        public ArchiveConnection(IMonitorContainer monitor, IEnumerable<IArchiveDataSource> archives)
            : base(monitor)
        {
            _archives = archives.ToList();

            // When key-frame positioning is not enabled in the registry, forward positioning lands
            // on the exact frame.
            _isPrecise = !RegistryHelper.IsKeyFramePositioning();

            // A burst of AddMetadata calls yields one reset, one second after the last call.
            // Throttle delivers on a scheduler thread, not on the caller's thread.
            _cleanup.Add(
                _resetPlayback
                    .Throttle(TimeSpan.FromSeconds(1))
                    .Subscribe(_ => resetPlayback()));

            _cleanup.Add(
                _setArchivePosition
                    .Subscribe(onSetArchivePosition));

            // Runs for the connection's whole lifetime; all three subscriptions are disposed
            // together through _cleanup.
            _cleanup.Add(
                Observable.Interval(TimeSpan.FromMilliseconds(POSITION_TIMEOUT_MS))
                    .Subscribe(_ => trySendPendingOnTimeout()));
        }

        /// <inheritdoc/>
        public void Connect(int viewport,
            IEnumerable<IArchiveDataSource> archives,
            IMediaSource source,
            DateTime beginTime,
            VideoRenderToTextureParams param)
        {
            if (Disposed)
            {
                return;
            }

            lock (_sendLock)
            {
                _videoViewports.Add(viewport);
            }
            _archives = archives.ToList();
            // Connects with the current request ID. Unless the begin time is DateTime.MinValue, it
            // is sent again below through flow control, which raises the ID.
            Monitor.ConnectArchive(ConnectionId,
                viewport,
                convertToPosixTime(beginTime),
                getFrameStartPosition(),
                RequestId,
                getArchiveSources(source),
                buildPortEndpointSettings(beginTime),
                param);

            if (beginTime != DateTime.MinValue)
            {
                _setArchivePosition.OnNext(beginTime);
            }
        }

        /// <inheritdoc/>
        public void Disconnect(int viewport)
        {
            bool removed;
            lock (_sendLock)
            {
                removed = _videoViewports.Remove(viewport);
            }
            // Unknown viewports are ignored, so the monitor only gets removals for viewports it
            // was given.
            if (!removed)
            {
                return;
            }

            disconnectViewport(viewport);
        }

        /// <inheritdoc/>
        public override void AddMetadata(IVideoMetadata data)
        {
            base.AddMetadata(data);
            connectMetadata(data);
            // The new metadata viewport has no frames yet; the throttled reset replays from
            // LastFrameTime so it receives them.
            _resetPlayback.OnNext(Unit.Default);
        }

        /// <inheritdoc/>
        public override void RemoveMetadata(int viewport)
        {
            var data = GetMetadataById(viewport);
            if (data == null)
            {
                return;
            }

            base.RemoveMetadata(viewport);
            disconnectMetadata(data);
        }

        /// <inheritdoc/>
        public void ChangeArchive(int viewport,
            IEnumerable<IArchiveDataSource> archives,
            IMediaSource source,
            DateTime beginTime,
            VideoRenderToTextureParams param)
        {
            // The request ID restarts at 0 for the new archive set. Metadata is detached before
            // the video viewport and reattached after Connect has replaced _archives, so each
            // metadata viewport resolves its sources against the new archives.
            Interlocked.Exchange(ref _requestId, 0);
            raiseRequestIdChanged();

            disconnectMetadata();
            Disconnect(viewport);

            Connect(viewport, archives, source, beginTime, param);

            connectCachedMetadata();
        }

        /// <inheritdoc/>
        public void SetArchivePosition(DateTime position)
        {
            _setArchivePosition.OnNext(position);
        }

        /// <inheritdoc/>
        public void NotifyFrameReceived()
        {
            DateTime? toSend = null;

            lock (_positionLock)
            {
                // A frame means the awaited response arrived. With a pending position, that
                // position is sent now and the wait continues; otherwise the wait ends. Example:
                // positions A, B and C set quickly send A, store B, then overwrite B with C; the
                // next frame sends C, and B is never sent.
                _waitingForResponse = _pendingPosition.HasValue;
                if (_pendingPosition.HasValue)
                {
                    toSend = _pendingPosition.Value;
                    _pendingPosition = null;
                }
            }

            if (toSend.HasValue)
            {
                sendArchivePosition(toSend.Value);
            }
        }

        private void onSetArchivePosition(DateTime position)
        {
            bool shouldSend;

            lock (_positionLock)
            {
                // Only one position is in flight at a time; while waiting, the newest request
                // replaces the pending one. The monitor call itself happens outside the lock.
                if (_waitingForResponse)
                {
                    _pendingPosition = position;
                    return;
                }

                _waitingForResponse = true;
                shouldSend = true;
            }

            if (shouldSend)
            {
                sendArchivePosition(position);
            }
        }

        private void trySendPendingOnTimeout()
        {
            DateTime? toSend = null;

            lock (_positionLock)
            {
                // Nothing to do if no response is awaited; otherwise the wait is released the same
                // way a frame would release it.
                if (!_waitingForResponse)
                {
                    return;
                }

                _waitingForResponse = _pendingPosition.HasValue;
                if (_pendingPosition.HasValue)
                {
                    toSend = _pendingPosition.Value;
                    _pendingPosition = null;
                }
            }

            if (toSend.HasValue)
            {
                sendArchivePosition(toSend.Value);
            }
        }

        private void sendArchivePosition(DateTime position)
        {
            lock (_sendLock)
            {
                // The ID is raised before the call, so the monitor request and the endpoint
                // settings built below carry the new value. _sendLock keeps the increment and the
                // call in step across threads.
                Interlocked.Increment(ref _requestId);
                raiseRequestIdChanged();

                Monitor.SetArchivePosition(ConnectionId,
                    getArchivePositionMode(),
                    buildPortEndpointSettings(position),
                    _requestId);
            }

            // Repositioning is followed by the last nonzero speed, so playback continues from the
            // new position.
            if (_lastPlaySpeed != 0)
            {
                Monitor.SetArchivePlaySpeed(ConnectionId,
                    _lastPlaySpeed,
                    _lastPlayDiv);
            }
        }

        /// <inheritdoc/>
        public void SetArchivePlaySpeed(short speedMul, short speedDiv, DateTime lastTime)
        {
            _lastPlaySpeed = Math.Abs(speedMul);
            _lastPlayDiv = speedDiv;

            var keyFramesMode = Math.Abs((double) speedMul / speedDiv) >= KEY_FRAMES_SPEED;
            // A direction flip or a crossing of the key-frame threshold needs a new position in
            // the new play mode. Example: -2/1 while playing forward sets _isReverse, keeps
            // key-frame mode off (2 < 16) and resends lastTime with PLAY_TYPE_REVERSE. A speed of
            // 0 flips nothing, since it is neither below nor above 0.
            if ((speedMul < 0 && !_isReverse) || (speedMul > 0 && _isReverse) || keyFramesMode != _keyFramesMode)
            {
                _isReverse = speedMul < 0;
                _keyFramesMode = keyFramesMode;
                sendArchivePosition(lastTime);

                // sendArchivePosition already reapplied a nonzero speed, so only a zero speed
                // still needs the call below.
                if (_lastPlaySpeed != 0)
                {
                    return;
                }
            }
            Monitor.SetArchivePlaySpeed(ConnectionId, _lastPlaySpeed, _lastPlayDiv);
        }

        /// <inheritdoc/>
        public void AdvanceFrame(bool reverse)
        {
            // Changing the step direction repositions at LastFrameTime in the new mode before
            // stepping.
            if (reverse != _isReverse)
            {
                _isReverse = reverse;
                resetPlayback();
            }
            Monitor.AdvanceArchiveFrame(ConnectionId);
        }

        /// <inheritdoc/>
        public override void Dispose()
        {
            if (Disposed)
            {
                return;
            }

            _cleanup.Dispose();

            // Viewports are gathered before base.Dispose and the list clear, so the monitor
            // removal still gets all of them; the archive connection itself is dropped last.
            var viewports = GetAllViewports(_videoViewports).ToArray();

            base.Dispose();
            _videoViewports.Clear();
            Monitor.RemoveViewportFromArchive(ConnectionId, viewports);
            Monitor.DisconnectArchive(ConnectionId);
        }

        private void disconnectMetadata()
        {
            GetAllMetadata().ForEach(disconnectMetadata);
        }

        private void connectCachedMetadata()
        {
            GetAllMetadata().ForEach(connectMetadata);
        }

        private void connectMetadata(IVideoMetadata metadata)
        {
            // Metadata with no matching archive source stays cached but unattached;
            // connectCachedMetadata tries it again after an archive change.
            var archives = metadata.GetArchiveSources(_archives);

            if (!archives.Any())
            {
                return;
            }

            Monitor.AddViewportToArchive(ConnectionId,
                metadata.ViewportId,
                _requestId,
                archives,
                metadata.PortParams);
        }

        private void disconnectMetadata(IVideoMetadata metadata)
        {
            disconnectViewport(metadata.ViewportId);
        }

        private void disconnectViewport(int viewport)
        {
            Monitor.RemoveViewportFromArchive(ConnectionId, viewport);
        }

        private string[] getArchiveSources(IMediaSource mediaSource)
        {
            // Sources that don't resolve, or resolve to an empty string, are dropped and
            // duplicates removed, so several archives sharing a source give one entry.
            return _archives
                .Select(a =>
                {
                    if (!mediaSource.TryGetStorageSourceQualified(a, out var source))
                    {
                        return null;
                    }
                    return source;
                })
                .Where(s => !s.IsNullOrEmpty())
                .Distinct()
                .ToArray();
        }

        private EPlayModeFlags getArchivePositionMode()
        {
            var mode = _isReverse ? EPlayModeFlags.PLAY_TYPE_REVERSE : EPlayModeFlags.PLAY_TYPE_FORWARD;
            if (_keyFramesMode)
            {
                mode |= EPlayModeFlags.PLAY_TYPE_KEY_FRAMES;
            }
            return mode;
        }

        private PortEndpointSetting[] buildPortEndpointSettings(DateTime position)
        {
            var settings = new List<PortEndpointSetting>();

            // One setting per metadata viewport, then one per video viewport, all with the same
            // request ID, time and start mode.
            foreach (var viewport in GetAllMetadata().Select(m => m.ViewportId).Concat(_videoViewports))
            {
                settings.Add(new PortEndpointSetting(viewport,
                    RequestId,
                    convertToPosixTime(position),
                    getFrameStartPosition()));
            }

            return settings.ToArray();
        }

        private void resetPlayback()
        {
            // Nothing to replay before a first frame time has been recorded.
            if (LastFrameTime == DateTime.MinValue)
            {
                return;
            }
            // Goes through flow control, so the position may only be queued if a response is still
            // awaited.
            SetArchivePosition(LastFrameTime); 
            
            if (_lastPlaySpeed != 0)
            {
                Monitor.SetArchivePlaySpeed(ConnectionId, _lastPlaySpeed, _lastPlayDiv);
            }
        }

        private string convertToPosixTime(DateTime time)
        {
            // Local and unspecified times are treated as local and converted to UTC before
            // formatting.
            return time.ToUniversalTime().ToPosixString();
        }

        private EStartPosition getFrameStartPosition()
        {
            // Reverse playback always uses the reverse nearest mode, whatever the precise setting
            // is.
            if (_isReverse)
            {
                return EStartPosition.ReverseNearestAdjusted;
            }

            return _isPrecise ? EStartPosition.Precisely : EStartPosition.NearestAdjusted;
        }

        private void raiseRequestIdChanged()
        {
            CallHelper.Call(this, RequestIdChanged);
        }
    }
}
