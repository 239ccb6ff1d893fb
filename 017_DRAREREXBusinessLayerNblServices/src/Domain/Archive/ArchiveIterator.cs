/*
 * Drives archive playback of a list of sources into one viewport of a monitor. The iterator starts
 * unbound, and Bind supplies the monitor container, controller and archive group, then replays a
 * seek that was requested before binding. The position lives in _sourceReaderBeginTime: it is
 * refreshed from the monitor's last rendered sample, moved by seeks and clamped to the range.
 * Play, Seek, ResetPlayback and AdvanceFrame all end in checkConnection, which merges the sources
 * into an endpoint on first use and later resets playback when direction or position changed.
 * Dispose disconnects the viewport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using garvito.ngp.mmss.Monitor;
using garvito.ru.MMSS;
using garvito.ru.MMSS.MonitorR;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;

namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive
{
    /// <summary>
    /// archive iterator for SourceGroup
    /// </summary>
    internal class ArchiveIterator : IArchiveIterator
        , INblArchiveIterator
    {
        private bool _disposed;
        private readonly List<string> _sources;
        /// <summary>
        /// Null until createConnection obtains a merged endpoint; IsConnected and checkConnection
        /// test it.
        /// </summary>
        private EndpointRef? _endpoint;
        private TimeRange _range;
        private int _cookie;
        private MediaSourceGroupBinding _binding;
        private Monitor _controller;
        private IMonitorContainer _monitorContainer;
        private ArchiveGroupWrap _archiveGroup;
        private int _viewport;

        private ArchiveIteratorState _state;

        private DateTime _sourceReaderBeginTime;
        /// <summary>
        /// A seek target waiting to be applied by checkConnection; DateTime.MinValue means none is
        /// pending.
        /// </summary>
        private DateTime _seekPositionTime;
        private int _velocityMul;
        /// <summary>
        /// Direction last applied to the archive group's playback.
        /// </summary>
        private bool _isRevers;
        public DateTime CurrentPosition
        {
            get
            {
                checkDisposed();

                // Before Bind there is no monitor container, so the stored position is returned
                // unrefreshed.
                if (_monitorContainer != null)
                {
                    updateLastRenderedTime();
                }
                return _sourceReaderBeginTime;
            }
        }

        /// <summary>
        /// Starts true so the first connection counts as needing a reset.
        /// </summary>
        private bool _needToResetPlayback = true;
        private uint _velocityDiv = 1;

        /// <summary>
        /// Holds a seek made while no controller existed; Bind replays it and ResetPlayback clears
        /// it.
        /// </summary>
        private AutoSeekOnConnect _autoSeekOnConnect;

        /// <summary>
        /// ctor 
        /// </summary>
        /// <param name="sources">list of sources to play</param>
        /// <param name="range">time range of archive</param>
        public ArchiveIterator(IEnumerable<string> sources, TimeRange range, bool isEmbedded)
        {
            // The iterator stays in this state until Bind finds a controller.
            _state = ArchiveIteratorState.ControllerNotFound;

            _sources = new List<string>(sources);

            _range = range;
            IsEmbedded = isEmbedded;

            // Playback initially starts at the beginning of the range, with no seek pending.
            _sourceReaderBeginTime = range.Begin;
            _seekPositionTime = DateTime.MinValue;
        }

        /// <summary>
        /// get\set source mode
        /// </summary>
        public bool IsGroupwise { get; set; }
        /// <summary>
        /// keep last rendered timestamp on disconnect
        /// </summary>
        public bool KeepTimestamp { get; set; }

        /// <summary>
        /// get embedded value
        /// </summary>
        public bool IsEmbedded { get; }


        /// <summary>
        /// get position of archive
        /// </summary>
        public TimeRange Position
        {
            get
            {
                // A zero-length range at the current position.
                var res = TimeRange.VoidRange;
                res.Begin = CurrentPosition;
                res.End = res.Begin;

                return res;
            }
        }

        /// <summary>
        /// get\set Period of time for archiving
        /// </summary>
        public TimeRange Range
        {
            get
            {
                checkDisposed();
                return _range;
            }
            set
            {
                checkDisposed();
                _range = value;
            }
        }

        /// <summary>
        /// get state, connection, etc
        /// </summary>
        public ArchiveIteratorState State
        {
            get
            {
                checkDisposed();

                // With no controller the reported state is ControllerNotFound, whatever _state
                // holds.
                if (_controller == null)
                {
                    return ArchiveIteratorState.ControllerNotFound;
                }
                
                return _state;
            }
        }

        /// <summary>start\stop playback</summary>
        /// <param name="velocityMul">multiplier for speed</param>
        /// <param name="velocityDiv">divider for speed</param>
        public void Play(int velocityMul, uint velocityDiv)
        {
            Log.Trace("velocityMul<{0}>, velocityDiv<{1}>", velocityMul, velocityDiv);

            checkDisposed();

            if (_controller == null)
            {
                throw new Exception("Iterator is not connected to rendering controller yet.");
            }

            // A zero divider forces a stop, and a stop forces the divider to 1; Play(2, 0) gives
            // mul 0 and div 1, while Play(-2, 3) keeps both.
            _velocityMul = velocityDiv != 0 ? velocityMul : 0;

            _velocityDiv = (uint)(_velocityMul != 0 ? velocityDiv : 1);
            updateLastRenderedTime();

            // In groupwise mode neither connection nor speed is touched; only direction and state
            // are updated.
            if (!IsGroupwise)
            {
                if (_velocityMul != 0)
                {
                    // Connecting only when moving, reverse when the multiplier is negative,
                    // passing the enum's zero value as frame start.
                    checkConnection(_velocityMul < 0, 0);
                }
                // Speed is passed as absolute values; direction is carried separately through the
                // reset mode.
                _archiveGroup.SetPlaybackSpeed((short)Math.Abs(_velocityMul), (short) Math.Abs(_velocityDiv));
            }
            _isRevers = CalcReverse(_velocityMul, _isRevers);

            // The state follows the sign-free speed: any nonzero multiplier means Play.
            _state = _velocityMul != 0 ? ArchiveIteratorState.Play : ArchiveIteratorState.Stop;
        }

        public void Pause()
        {
            // A stop keeps the previous direction because CalcReverse keeps it for a zero
            // multiplier.
            Play(0, 1);
        }

        public void AdvanceFrame(FrameStartPosition frameStartPosition)
        {
            Log.Trace("frameStartPosition<{0}>", frameStartPosition);

            checkDisposed();

            if (_controller == null)
            {
                throw new Exception("Iterator is not connected to rendering controller yet.");
            }

            // Stepping frames always happens from a stopped state.
            if (ArchiveIteratorState.Stop != _state)
            {
                Pause();
            }

            updateLastRenderedTime();

            // Starting from the last timestamp means stepping backward, so the connection is
            // checked in reverse.
            var isReverse = frameStartPosition == FrameStartPosition.Last;
            checkConnection(isReverse, frameStartPosition);
        }

        public void AdvanceOne()
        {
            // Steps the archive group directly; the position, state and connection fields are left
            // as they are.
            _archiveGroup.Advance();
        }


        /// <summary>
        /// seek archive position
        /// </summary>
        /// <param name="seekPosition"></param>
        /// <param name="timeSpan"></param>
        public void Seek(SeekPosition seekPosition, TimeSpan timeSpan)
        {
            Seek(seekPosition, timeSpan, FrameStartPosition.Default);
        }

        public void Seek(SeekPosition seekPosition, TimeSpan timeSpan, FrameStartPosition frameStartPosition)
        {
            Log.Trace("seekPosition<{0}> timeSpan<{1}> frameStartPosition<{2}>", seekPosition, timeSpan, frameStartPosition);

            // Before binding, the seek is remembered and Bind replays it.
            if (!checkControllerNotNull(seekPosition, timeSpan))
            {
                return;
            }

            // State and speed are saved because Pause overwrites them; after repositioning,
            // playback resumes at the same speed only if it was playing.
            var state = _state;
            var velocityMul = _velocityMul;
            var velocityDiv = _velocityDiv;
            Pause();
            ResetPlayback(_isRevers, seekPosition, timeSpan, frameStartPosition);

            if (state != ArchiveIteratorState.Play)
            {
                return;
            }
            Play(velocityMul, velocityDiv);
        }

        public bool IsDisposed
        {
            get { return _disposed; }
        }
        
        public void Dispose()
        {
            if (!_disposed)
            {
                // The endpoint is torn down before setting the flag, since doDestroyEndpoint calls
                // checkDisposed and would throw afterwards.
                doDestroyEndpoint();

                _disposed = true;
            }
        }

        public void Bind(MediaSourceGroupBinding binding, int viewport)
        {
            Log.Trace("For archives<{0}> and liveAddress<{1}>",
                                 binding.Archives.Aggregate(string.Empty, (res, arch) => res += "@" + arch.Name),
                                 binding.LiveAddress);

            checkDisposed();

            _binding = binding;
            _monitorContainer = _binding.MonitorContainer;
            // The controller may be null; the state then stays ControllerNotFound.
            _controller = _monitorContainer.Controller;

            _archiveGroup = _binding.SourceGroup.ArchiveGroup;
            _viewport = viewport;

            if (_controller != null) _state = ArchiveIteratorState.Stop;

            // Replays a seek made before a controller was available.
            if (_autoSeekOnConnect != null) Seek(_autoSeekOnConnect.Pos, _autoSeekOnConnect.TS);
        }

        /// <summary>
        /// get PortEndpointSetting for connect to monitor
        /// </summary>
        /// <param name="seekPosition">offset by file</param>
        /// <param name="timeSpan">offset by time</param>
        /// <param name="frameStartPosition">play sample aligned on this condition from begin of interval</param>
        /// <param name="tryFindAnyLastRT"></param>
        /// <returns></returns>
        public PortEndpointSetting CalcPlaybackSettings(SeekPosition seekPosition, TimeSpan timeSpan, FrameStartPosition frameStartPosition,
            bool tryFindAnyLastRT = false)
        {
            // Computes endpoint settings without applying them. If the stored position lies
            // outside the range, the start snaps to the end for negative velocity and to the
            // beginning otherwise.
            updateLastRenderedTime(tryFindAnyLastRT);
            var beginTime = getSourceReaderBeginTime(seekPosition, timeSpan);
            if (isNeedToCorrectCurrentPosition())
            {
                beginTime = isCurrentVelocityReverse() ? _range.End : _range.Begin;
            }


            var endpointParam = new PortEndpointSetting
            {
                startTime = beginTime.ToPosixString(),
                startPos = convertStartPosition(frameStartPosition),
                portIndex = _viewport,
                cookie = _cookie
            };
            Log.Trace("SeekPosition<{0}> TimeSpan<{1}> frameStartPosition<{2}> StartTime<{3}> Viewport<{4}> Binding<{5}>",
                                 seekPosition, timeSpan, frameStartPosition, endpointParam.startTime, _viewport, _binding.LiveAddress);
            return endpointParam;
        }

        public bool IsVideo()
        {
            // Video is recognized only by ".video" appearing in the live address.
            return _binding.LiveAddress.Contains(".video");
        }

        public bool IsBinded
        {
            get { return _binding != null; }
        }

        private struct EndpointParams
        {
            public DateTime BeginTime { get; set; }

            public bool Reverse { get; set; }

            public FrameStartPosition FrameStartPosition { get; set; }
        }

        private class AutoSeekOnConnect
        {
            public readonly SeekPosition Pos;
            public readonly TimeSpan TS;

            public AutoSeekOnConnect(SeekPosition seekPosition, TimeSpan timeSpan)
            {
                Pos = seekPosition;
                TS = timeSpan;
            }
        }

        public void ResetPlayback(bool isRevers, SeekPosition seekPosition, TimeSpan timeSpan, FrameStartPosition frameStartPosition)
        {
            Log.Trace("SeekPosition<{0}> TimeSpan<{1}>", seekPosition, timeSpan);

            checkDisposed();

            if (!checkControllerNotNull(seekPosition, timeSpan))
            {
                return;
            }

            // The position is refreshed from what was last rendered first, so a relative seek
            // starts from the frame on screen.
            updateLastRenderedTime();
            var sourceReaderBeginTime = getSourceReaderBeginTime(seekPosition, timeSpan);
            // Only a changed time requests a reset; seeking to the same time leaves the reset flag
            // as it was.
            if (sourceReaderBeginTime != _sourceReaderBeginTime)
            {
                _sourceReaderBeginTime = sourceReaderBeginTime;
                // Recording the target as pending lets checkConnection prefer it over a snapped or
                // refreshed position.
                _seekPositionTime = sourceReaderBeginTime;
                _needToResetPlayback = true;
            }

            checkConnection(isRevers, frameStartPosition);

            // An explicit reset supersedes any seek remembered from before binding.
            _autoSeekOnConnect = null;
        }

        public void SetCookie(int cookie)
        {
            _cookie = cookie;
        }

        private void doDestroyEndpoint()
        {
            checkDisposed();
            // Without an endpoint there is nothing to disconnect.
            if (_endpoint == null)
            {
                return;
            }
            try
            {
                if (_controller != null)
                {
                    Log.Trace("Viewport<{0}> LiveAddress<{1}>", _viewport, _binding.LiveAddress);
                    _archiveGroup.Disconnect(_viewport);
                    _binding.SetDisconnected();
                    // With KeepTimestamp set, the monitor keeps this viewport's last rendered
                    // time, so a later refresh can resume from it.
                    if (!KeepTimestamp)
                    {
                        _monitorContainer.FreeLastRenderedSampleTime(_viewport);
                    }
                }
            }
            catch (Exception e)
            {
                // Disconnect errors are only logged; the endpoint is cleared either way.
                Log.Error(e);
            }
            _endpoint = null;
        }

        public bool IsConnected
        {
            get { return _endpoint != null; }
        }

        public static bool CalcReverse(int velocityMultiplier, bool isRevers)
        {
            // Negative means reverse and positive means forward, while zero keeps the previous
            // direction: (-1, false) gives true, (0, true) gives true, and (1, true) gives false.
            return velocityMultiplier < 0 || (velocityMultiplier <= 0 && isRevers);
        }

        private bool isNeedToCorrectCurrentPosition()
        {
            // A range with a MinValue begin or a MaxValue-year end counts as open, and nothing is
            // corrected. Otherwise a position outside the range needs correcting; with range
            // 10:00–11:00, a position of 11:05 returns true.
            if (DateTime.MinValue != _range.Begin)
            {
                var timeMax = DateTime.MaxValue;
                if(timeMax.Year != _range.End.Year)
                {
                    return _sourceReaderBeginTime < _range.Begin || _range.End < _sourceReaderBeginTime;
                }
            }
            return false;
        }

        private void updateLastRenderedTime(bool tryFindAnyLastRT = false)
        {
            // Asks the container for any viewport's last rendered time instead of this viewport's.
            if (tryFindAnyLastRT)
            {
                updateAnyLastRenderedTime();
                return;
            }

            var time = getLastRenderedTime();
            // MinValue means nothing has been rendered; the stored position is then kept.
            if (time != DateTime.MaxValue && time != DateTime.MinValue)
            {
                _sourceReaderBeginTime = time;
            }
        }

        private void updateAnyLastRenderedTime()
        {
            var anyTime = _monitorContainer.AnyLastRenderedSampleTime();
            // Zero means no sample has been rendered anywhere.
            if (anyTime == 0)
            {
                return;
            }
            var time = TimestampQword.Convert(anyTime);

            if (time != DateTime.MaxValue && time != DateTime.MinValue)
            {
                _sourceReaderBeginTime = time;
            }
        }

        private DateTime getLastRenderedTime()
        {
            // The Key of the returned pair is the raw timestamp; zero means nothing has been
            // rendered.
            ulong timestamp = _monitorContainer.LastRenderedSampleTime(_viewport).Key;
            if (timestamp == 0)
            {
                return DateTime.MinValue;
            }
            return TimestampQword.Convert(timestamp);
        }

        private void createConnection(EndpointParams endpointParams)
        {
            updateLastRenderedTime();
            Log.Trace("Create endpoint: Viewport<{0}> LiveAddress<{1}> BeginTime<{2}>, Reverse<{3}>, FrameStartPosition<{4}>",
                                 _viewport, _binding.LiveAddress,
                                 endpointParams.BeginTime.ToString("dd.MM.yyyy HH:mm:ss:ffff"),
                                 endpointParams.Reverse, endpointParams.FrameStartPosition);

            // With no sources nothing is merged, the endpoint stays null and the reset flag stays
            // set.
            if (_sources.Count > 0)
            {
                _endpoint = _monitorContainer.Merge(_sources,
                                                   endpointParams.BeginTime,
                                                   convertStartPosition(endpointParams.FrameStartPosition),
                                                   endpointParams.Reverse);
            }

            if (_endpoint != null)
            {
                // Connects the viewport to the merged storage endpoint, tagged with the cookie.
                var frameSettings = new ConnectByStorageEP(_viewport, _endpoint.Value, _cookie);
                _archiveGroup.AddByStorageEP(new[] { frameSettings });

                _needToResetPlayback = false;
            }
        }

        private void resetPlayback(EndpointParams endpointParams)
        {
            Log.Trace("BeginTime<{0}>, Reverse<{1}>, FrameStartPosition<{2}>, SourcesCount<{3}>",
                                 endpointParams.BeginTime.ToString("dd.MM.yyyy HH:mm:ss:ffff"),
                                 endpointParams.Reverse, endpointParams.FrameStartPosition, _sources.Count);

            // Without an endpoint nothing is sent and the reset flag stays set.
            if (_endpoint != null)
            {
                var frameSettings = new[]
                {
                    new PortEndpointSetting
                    {
                        startTime = endpointParams.BeginTime.ToPosixString(),
                        startPos = convertStartPosition(endpointParams.FrameStartPosition),
                        portIndex = _viewport, 
                        cookie = _cookie
                    }
                };

                _archiveGroup.ResetPlayback(endpointParams.Reverse ? EPlayModeFlags.Reverse : EPlayModeFlags.Forward, frameSettings);

                _needToResetPlayback = false;
            }
        }

        private bool isCurrentVelocityReverse()
        {
            return _velocityMul < 0;
        }

        private void checkConnection(bool isRevers, FrameStartPosition frameStartPosition)
        {
            var needToCorrectCurrentPosition = isNeedToCorrectCurrentPosition();
            // Either an out-of-range position or a direction different from the archive group's
            // current one forces a reset.
            if (needToCorrectCurrentPosition || isRevers != _archiveGroup.IsReverse)
            {
                _isRevers = isRevers;
                _needToResetPlayback = true;
            }

            if (needToCorrectCurrentPosition)
            {
                // Snaps to the edge matching the velocity sign, not to the requested direction.
                _sourceReaderBeginTime = isCurrentVelocityReverse() ? _range.End : _range.Begin;
            }

            // A pending seek wins over the refreshed or snapped position and is consumed here, so
            // it applies once.
            if (_seekPositionTime != _sourceReaderBeginTime && _seekPositionTime != DateTime.MinValue)
            {
                _sourceReaderBeginTime = _seekPositionTime;
            }
            _seekPositionTime = DateTime.MinValue;

            var frameSettings = new EndpointParams {BeginTime = _sourceReaderBeginTime, Reverse = _isRevers, FrameStartPosition = frameStartPosition };

            Log.Trace("BeginTime<{0}> EndpointIsNull<{1}> NeedToResetPlayback<{2}>", _sourceReaderBeginTime, _endpoint == null, _needToResetPlayback);

            // The first call connects; later calls only reset, and only when a reset is flagged.
            if (_endpoint == null)
            {
                createConnection(frameSettings);
                return;
            }

            if (_needToResetPlayback)
            {
                resetPlayback(frameSettings);
            }
        }

        private void checkDisposed()
        {
            if (_disposed) throw new ObjectDisposedException("ArchiveIterator");
        }


        private bool checkControllerNotNull(SeekPosition seekPosition, TimeSpan timeSpan)
        {
            if (_controller != null)
            {
                return true;
            }

            // The failed check has a side effect: it stores the seek for replay on Bind.
            _autoSeekOnConnect = new AutoSeekOnConnect(seekPosition, timeSpan);
            return false;
        }

        private EStartPosition convertStartPosition(FrameStartPosition frameStartPosition)
        {
            switch (frameStartPosition)
            {
                case FrameStartPosition.UserPts:
                    return EStartPosition.ForcedTimestampIndex;
                case FrameStartPosition.Default:
                    return EStartPosition.ExactTimestampIndex;
                case FrameStartPosition.Last:
                    return EStartPosition.LastTimestampIndex;
                default:
                    // Any value outside the three handled ones throws.
                    throw new NotSupportedException(
                        $@"FrameStartPosition <{frameStartPosition}> are not supported");
            }
        }

        private DateTime getSourceReaderBeginTime(SeekPosition seekPosition, TimeSpan timeSpan)
        {
            // Begin and End anchor the offset to the range edges; any other seek position anchors
            // it to the current position.
            var time = _sourceReaderBeginTime;
            switch (seekPosition)
            {
                case SeekPosition.Begin:
                    time = _range.Begin;
                    break;
                case SeekPosition.End:
                    time = _range.End;
                    break;
            }
            // If the sum leaves DateTime's range, this addition throws
            // ArgumentOutOfRangeException.
            time += timeSpan;

            // Clamps into the range: with 10:00–11:00, End plus 5 minutes gives 11:00, and Begin
            // minus 1 minute gives 10:00.
            if (time < _range.Begin)
            {
                time = _range.Begin;
            }

            if (time > _range.End)
            {
                time = _range.End;
            }

            return time;
        }

    }
}
