/*
 * Plays back a media source group's archive as one unit. It keeps one ArchiveIterator per source
 * binding, passes play, pause, seek, range and cookie calls on to each of them, and then sends a
 * single reset or speed command to the group's ArchiveGroup. Most state-changing calls run under
 * _lockThis and reset the remembered last seek. When bindings are added or a binding's archive
 * changes, the iterators are rebuilt and a one-second timer later repeats the last seek, or seeks
 * to the current position, so the new iterators join at the same point. A missing storage endpoint
 * leads to one reconnect of all iterators and one retry.
 */
using garvito.ru.MMSS;
using garvito.ru.MMSS.MonitorR;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.BusinessLayer.NblServices.Domain.Archive;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    /// <summary>
    /// Iterator of archive records for MediaSourceGroup
    /// </summary>
    internal class GroupArchiveIterator : INblArchiveIterator
    {
        private readonly MediaSourceGroup _sourceGroup;
        /// <summary>
        /// Guards the iterator map, the playback fields and the last-seek record; every lock
        /// statement in this class except the two timer locks uses it.
        /// </summary>
        private readonly object _lockThis = new ();
        private readonly CycleHandler _cycleHandler;

        /// <summary>
        /// One iterator per binding. createIterator adds an entry only after the iterator has
        /// bound, and removeIterator disposes the iterator it takes out.
        /// </summary>
        private readonly ConcurrentDictionary<MediaSourceGroupBinding, ArchiveIterator> _iterators;
        /// <summary>
        /// The Position value captured just before iterators are removed, so Position still has an
        /// answer when no video iterator reports a usable time.
        /// </summary>
        private TimeRange _removedIteratorPosition = TimeRange.VoidRange;
        private TimeRange _range;
        /// <summary>
        /// Stored so that iterators created later get the same cookie as the existing ones.
        /// </summary>
        private int _cookie;
        private ArchiveIteratorState _state = ArchiveIteratorState.Paused;
        private bool _disposed;
        /// <summary>
        /// Its sign gives the direction (negative means reverse), and zero means paused; together
        /// with _velocityDiv it forms the speed ratio.
        /// </summary>
        private int _velocityMul;
        private uint _velocityDiv = 1;
        /// <summary>
        /// The last mode sent to the group; setMode compares against it so playback is reset only
        /// when the mode actually changes.
        /// </summary>
        private EPlayModeFlags _mode;

        /// <summary>
        /// Interval is 1000 ms; its handler stops the timer on the first tick, so each start leads
        /// to at most one deferred seek.
        /// </summary>
        private readonly global::System.Timers.Timer _seekLastPositionTimer;
        /// <summary>
        /// Volatile so the timer thread and the calling threads see the flag without taking the
        /// timer lock just to read it.
        /// </summary>
        private volatile bool _seekLastPositionCommandScheduled;

        /// <summary>
        /// Snapshot of the last requested seek that the timer handler may replay; Iterators records
        /// which iterators existed at seek time.
        /// </summary>
        private class LastSeekParam
        {
            public SeekPosition SeekPosition;
            public TimeSpan Position;
            public FrameStartPosition StartPosition;
            public bool NoAdvance;
            /// <summary>
            /// True in the default record from resetLastSeekToDefault, meaning replay from the
            /// group's current position instead of a stored seek.
            /// </summary>
            public bool UseCurrentPosition;
            public IEnumerable<ArchiveIterator> Iterators = Enumerable.Empty<ArchiveIterator>();
        }
        private LastSeekParam _lastSeek;

        public MediaSourceGroup SourceGroup
        {
            get
            {
                checkDisposed();
                return _sourceGroup;
            }
        }

        public bool IsEmbedded
        {
            // Not locked or disposal-checked; it enumerates the concurrent map directly.
            get { return getIterators().Any(iterator => iterator.IsEmbedded); }
        }

        public GroupArchiveIterator(MediaSourceGroup sourceGroup, TimeRange range)
        {
            _sourceGroup = sourceGroup.ArgumentNotNull(nameof(sourceGroup));
            _iterators = new();
            _cycleHandler = new CycleHandler(this, _range);

            _range = range;
            _seekLastPositionTimer = new (1000);
            _seekLastPositionTimer.Elapsed += seekLastPosition;
            _seekLastPositionCommandScheduled = false;

            // Passes false so building the initial set of iterators does not schedule a deferred
            // seek.
            createIterators(_sourceGroup.Sources, false);
            _sourceGroup.SourceListChanged += sourceGroup_SourceListChanged;
            // Sets _lastSeek to the default current-position record, so the timer handler never
            // sees a null before the first seek.
            resetLastSeekToDefault();
        }

        public bool IsDisposed => _disposed;

        public TimeRange Position
        {
            get
            {
                var result = TimeRange.VoidRange;

                lock (_lockThis)
                {
                    checkDisposed();

                    // Latest current position among video iterators, with MinValue/MaxValue
                    // sentinels excluded; e.g. 10:00:05, 10:00:07 and MaxValue give 10:00:07.
                    // ToList materializes the positions once before filtering.
                    var maxPosition = getIterators()
                        .Where(itr => itr.IsVideo())
                        .Select(itr => itr.CurrentPosition)
                        .ToList()
                        .Where(position => position != DateTime.MaxValue && position != DateTime.MinValue)
                        .DefaultIfEmpty(DateTime.MinValue)
                        .Max();

                    if (maxPosition != DateTime.MaxValue && maxPosition != DateTime.MinValue)
                        result = new TimeRange(maxPosition, maxPosition);

                    // If no usable position is found, result stays VoidRange and the position
                    // saved at the last removal is returned instead.
                    return TimeRange.IsFinite(result) ? result : _removedIteratorPosition;
                }
            }
        }

        public void SetCookie(int cookie)
        {
            lock (_lockThis)
            {
                checkDisposed();
                _cookie = cookie;
                // Applied to every live iterator; createIterator applies the same cookie to
                // iterators added later.
                getIterators().ForEach(itr => itr.SetCookie(cookie));
            }
        }

        public void Play(int velocityMul, uint velocityDiv)
        {
            lock (_lockThis)
            {
                checkDisposed();
                Log.Trace("velocityMul<{0}> velocityDiv<{1}>", velocityMul, velocityDiv);
                // An explicit play or pause cancels any pending replay of an earlier seek.
                resetLastSeekToDefault();

                _velocityMul = velocityMul;
                _velocityDiv = velocityDiv;

                doPlay(true);
            }
        }

        public void doPlay(bool retryOnFail)
        {
            // Pause (mul 0) skips setMode, so the play mode and breakpoint stay as they were. On
            // the retry pass retryOnFail is false, so setMode is told to search for any last start
            // time.
            if (_velocityMul != 0)
                setMode(_velocityMul < 0, _velocityMul, _velocityDiv, !retryOnFail);

            getIterators().ForEach(itr => itr.Play(_velocityMul, _velocityDiv));
            _state = _velocityMul != 0 ? ArchiveIteratorState.Playing : ArchiveIteratorState.Paused;

            try
            {
                SourceGroup.ArchiveGroup.SetPlaybackSpeed(
                    (short)Math.Abs(_velocityMul),
                    (short)Math.Abs(_velocityDiv)
                );
            }
            catch (XStorageEndpointNotExist)
            {
                if (retryOnFail)
                {
                    reconnectIterators();
                    // Retried once with retryOnFail false, so a second endpoint failure is
                    // swallowed rather than looping.
                    doPlay(false);
                }
            }
        }

        private void setMode(bool reverse, int velocityMul, uint velocityDiv, bool tryFindAnyLastRT = false)
        {
            var mode = reverse ? EPlayModeFlags.Reverse : EPlayModeFlags.Normal;
            // Fast is set when the speed ratio is at least 16, e.g. 32/2 = 16 gives Fast while 8/1
            // does not; the double cast keeps the ratio fractional.
            if (Math.Abs((double)velocityMul / velocityDiv) >= 16)
                mode |= EPlayModeFlags.Fast;

            if (mode != _mode || tryFindAnyLastRT)
            {
                var previousReverse = (_mode & EPlayModeFlags.Reverse) > 0;

                _mode = mode;
                // Re-seeks at the current position with the new mode so the group switches
                // direction or speed without jumping.
                resetPlayback(_mode, SeekPosition.Current, TimeSpan.Zero, FrameStartPosition.Next, true, tryFindAnyLastRT);
                // When the direction flips, Advance is called once to push a frame in the new
                // direction.
                if (previousReverse != reverse)
                    SourceGroup.ArchiveGroup.Advance();
            }

            // The breakpoint is refreshed on every call, even when the mode is unchanged.
            _cycleHandler.ResetBreakpoint(reverse, _range, SourceGroup.ArchiveGroup);
        }

        public void Pause()
        {
            // Speed 0/1 makes doPlay set state to Paused and send a zero playback speed.
            Play(0, 1);
        }

        public void AdvanceFrame(FrameStartPosition frameStartPosition)
        {
            lock (_lockThis)
            {
                checkDisposed();
                resetLastSeekToDefault();
                Log.Trace("frameStartPosition<{0}>", frameStartPosition);

                // Pause re-enters Play, which takes _lockThis again; this works because Monitor
                // locks are reentrant for the same thread.
                if (ArchiveIteratorState.Paused != _state)
                    Pause();

                // Velocity 0/1 never sets Fast, so the mode is just Normal or Reverse, chosen by
                // the step direction.
                setMode(/*rev*/ frameStartPosition == FrameStartPosition.Previous, 0, 1, false);
                SourceGroup.ArchiveGroup.Advance();
            }
        }

        /// <summary>
        /// Takes no lock and does not check disposal; it only clears the last seek and steps the
        /// group one frame.
        /// </summary>
        public void AdvanceOne()
        {
            resetLastSeekToDefault();
            SourceGroup.ArchiveGroup.Advance();
        }

        public void Seek(SeekPosition seekPosition, TimeSpan timeSpan, FrameStartPosition frameStartPosition, bool noAdvance)
        {
            seek(seekPosition, timeSpan, frameStartPosition, noAdvance);
        }

        void seek(SeekPosition seekPosition, TimeSpan timeSpan, FrameStartPosition frameStartPosition, bool noAdvance, bool saveLastSeek = true)
        {
            lock (_lockThis)
            {
                // Returns quietly after disposal instead of throwing, which lets the timer handler
                // call it without guarding against a race with Dispose.
                if (_disposed)
                    return;

                // Cancels any pending deferred seek; with no restart flag this also resets
                // _lastSeek, which the following line overwrites when saveLastSeek is true.
                seekLastPositionStop();
                if (saveLastSeek)
                    _lastSeek = new() { Iterators = getIterators().ToList(), SeekPosition = seekPosition, Position = timeSpan, StartPosition = frameStartPosition, NoAdvance = noAdvance };

                Log.Trace("seekPosition<{0}> timeSpan<{1}>", seekPosition, timeSpan);

                resetPlayback(_mode, seekPosition, timeSpan, frameStartPosition);

                // When paused, one Advance shows the frame at the new position unless the caller
                // asked for noAdvance; when playing, the current speed is sent again so playback
                // resumes.
                if (_state == ArchiveIteratorState.Paused)
                {
                    if (!noAdvance)
                        SourceGroup.ArchiveGroup.Advance();

                    return;
                }

                SourceGroup.ArchiveGroup.SetPlaybackSpeed(
                    (short)Math.Abs(_velocityMul),
                    (short)Math.Abs(_velocityDiv)
                );
            }
        }

        public void Seek(SeekPosition seekPosition, TimeSpan timeSpan, FrameStartPosition frameStartPosition)
        {
            Seek(seekPosition, timeSpan, frameStartPosition, false);
        }

        public void Seek(SeekPosition seekPosition, TimeSpan timeSpan)
        {
            Seek(seekPosition, timeSpan, FrameStartPosition.Next);
        }

        public TimeRange Range
        {
            get
            {
                checkDisposed();
                return _range;
            }
            set
            {
                lock (_lockThis)
                {
                    checkDisposed();
                    resetLastSeekToDefault();
                    _range = value;
                    // Uses the group's live direction, not _mode, to place the cycle breakpoint
                    // for the new range.
                    _cycleHandler.ResetBreakpoint(SourceGroup.ArchiveGroup.IsReverse, _range, SourceGroup.ArchiveGroup);
                    getIterators().ForEach(itr => itr.Range = _range);
                }
            }
        }

        public ArchiveIteratorState State
        {
            get
            {
                checkDisposed();
                return _state;
            }
        }

        public void Dispose()
        {
            // Stopped outside _lockThis; the timer handler checks _disposed afterwards in case a
            // tick was already running.
            seekLastPositionStop();
            _seekLastPositionTimer.Elapsed -= seekLastPosition;

            lock (_lockThis)
            {
                if (!_disposed)
                {
                    _sourceGroup.SourceListChanged -= sourceGroup_SourceListChanged;

                    foreach (var binding in _iterators.Keys.ToArray())
                    {
                        // keepTimestamp false on disposal; the keys are copied because
                        // removeIterator changes the map.
                        removeIterator(binding, false);
                    }

                    _cycleHandler.Dispose();

                    // Set last, so a second Dispose skips the teardown entirely.
                    _disposed = true;
                }
            }
        }

        void checkDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException("GroupArchiveIterator");
        }

        IEnumerable<ArchiveIterator> getIterators()
        {
            // Lazy: each enumeration reads the concurrent map again, so callers outside the lock
            // may see iterators being added or removed.
            return _iterators.Values.Where(iter => iter != null);
        }

        void resetPlayback(EPlayModeFlags mode, SeekPosition seekPosition, TimeSpan timeSpan, FrameStartPosition frameStartPosition, bool tryOneMoreTime = true, bool tryFindAnyLastRT = false)
        {
            var settings = new List<PortEndpointSetting>();

            var reverse = (mode & EPlayModeFlags.Reverse) > 0;

            var iterators = getIterators();
            // True when there are at least two iterators; in that case disconnected iterators also
            // contribute settings.
            var hasMoreThanTwoIterators = iterators.Count() > 1;
            var last = new List<(DateTime time, string posixRT, EStartPosition startPosition)>();
            foreach (var iter in iterators)
            {
                var isConnected = iter.IsConnected;

                // Disconnected iterators reset themselves directly, in addition to any group-level
                // setting added below.
                if (!isConnected)
                    iter.ResetPlayback(reverse, seekPosition, timeSpan, frameStartPosition);

                if (isConnected || hasMoreThanTwoIterators || tryFindAnyLastRT)
                {
                    var setting = iter.CalcPlaybackSettings(seekPosition, timeSpan, frameStartPosition, tryFindAnyLastRT);
                    if (iter.IsVideo())
                        last.Add((time: Utils.ParsePosixTime(setting.startTime), posixRT: setting.startTime, startPosition: setting.startPos));

                    settings.Add(setting);
                }
            }

            if (settings.Count > 0)
            {
                var posixRT = String.Empty;
                var startPosition = EStartPosition.asFoundOnPosition;
                // All ports are aligned to the latest video start time. For example, if video A
                // starts at 10:00:05 and video B at 10:00:09, every setting gets B's time string
                // and start position. With no video, MinValue is used.
                if (last.Any())
                {
                    (_, posixRT, startPosition) = last.OrderByDescending(p => p.time).First();
                }
                else
                {
                    posixRT = Utils.ToPosixString(DateTime.MinValue);
                }

                for (var i = 0; i < settings.Count; ++i)
                {
                    settings[i] = new PortEndpointSetting(
                        settings[i].portIndex,
                        settings[i].cookie,
                        posixRT,
                        startPosition
                    );
                }

                try
                {
                    // One call resets every port together with the same mode and start point.
                    SourceGroup.ArchiveGroup.ResetPlayback(mode, settings.ToArray());
                }
                catch (XStorageEndpointNotExist)
                {
                    if (tryOneMoreTime)
                    {
                        reconnectIterators();
                        // Second attempt passes tryOneMoreTime false and drops tryFindAnyLastRT.
                        resetPlayback(mode, seekPosition, timeSpan, frameStartPosition, false);
                    }
                }
            }
            else
            {
                // With no settings to send, only the breakpoint is reset, using a range built from
                // MinValue.
                _cycleHandler.ResetBreakpoint(reverse, new(DateTime.MinValue), SourceGroup.ArchiveGroup);
            }
        }

        bool createIterator(MediaSourceGroupBinding binding)
        {
            lock (_lockThis)
            {
                // A binding already in the map is never replaced; false also means nothing new was
                // added.
                if (_iterators.TryGetValue(binding, out var iterator))
                    return false;

                // The as-cast makes a provider result that is not an ArchiveIterator behave like a
                // null result.
                iterator = binding.ArchiveProvider.CreateArchiveIterator(new List<IArchiveDataSource>(binding.Archives), _range) as ArchiveIterator;
                Log.Trace(
                    "Try create iterator for channel<{0}> viewPort<{1}> and archives <{2}> result: iteratorIsNull<{3}>",
                    binding.LiveAddress,
                    binding.ViewPort,
                    binding.Archives
                        .Aggregate(
                            "",
                            (res, arch) => res + "@" + arch.Name
                        ),
                    iterator == null
                );

                if (iterator == null)
                    return false;

                iterator.IsGroupwise = true;
                iterator.SetCookie(_cookie);
                if (!binding.IsConnected)
                {
                    // A binding that is not connected yet binds through TryCustomConnect; if
                    // binding still fails, the IsBinded check below rejects the iterator.
                    binding.TryCustomConnect(() => iterator.Bind(binding, binding.ViewPort));
                }
                else
                {
                    iterator.Bind(binding, binding.ViewPort);
                }

                if (!iterator.IsBinded)
                    return false;

                // A new iterator joins a paused group in the paused state, keeping every
                // iterator's state the same.
                if (_state == ArchiveIteratorState.Paused)
                    iterator.Pause();

                _iterators.TryAdd(binding, iterator);
                // The subscription happens only once the iterator is in the map; removeIterator
                // undoes it.
                binding.ArchiveChanged += binding_ArchiveChanged;

                return true;
            }
        }

        void removeIterator(MediaSourceGroupBinding binding, bool keepTimestamp)
        {
            lock (_lockThis)
            {
                if (_iterators.TryRemove(binding, out ArchiveIterator iterator))
                {
                    Log.Trace("Remove iterator for channel<{0}>", binding.LiveAddress);

                    if (iterator != null)
                    {
                        // Set before Dispose so the iterator can act on it during teardown;
                        // reconnects pass true, while disposal and removal from the group pass
                        // false.
                        iterator.KeepTimestamp = keepTimestamp;
                        iterator.Dispose();
                    }

                    binding.ArchiveChanged -= binding_ArchiveChanged;
                }
            }
        }

        void binding_ArchiveChanged(object sender, EventArgs e)
        {
            var binding = sender as MediaSourceGroupBinding;
            if (binding == null)
            {
                Log.Warn("Can't cast sender to MediaSourceGroupBinding");
                return;
            }

            // Any archive change rebuilds all iterators and schedules a replay of the last seek.
            reconnectIterators(true);
        }

        void sourceGroup_SourceListChanged(object sender, SourceListChangedArgs e)
        {
            lock (_lockThis)
            {
                if (_disposed)
                    return;

                switch (e.ChangeAction)
                {
                    case ChangeAction.Add:
                        // needToSeekLastPosition defaults to true, so added sources trigger a
                        // deferred seek to realign them.
                        createIterators(e.Bindings);
                        break;

                    case ChangeAction.Remove:
                        // Removed sources are not kept in the group, so their timestamps are not
                        // preserved.
                        removeIterators(e.Bindings, false);
                        break;

                    default:
                        throw new NotSupportedException(string.Format("ChangeAction <{0}> not supported", e.ChangeAction));
                }
            }
        }

        /// <summary>
        /// Runs on a timer thread about one second after seekLastPositionStart; the record is read
        /// before the stop call resets it.
        /// </summary>
        private void seekLastPosition(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            var lastSeek = _lastSeek;
            seekLastPositionStop();

            if (_disposed || lastSeek == null)
                return;

            var isRestartSeekNeeded = false;

            if (lastSeek.UseCurrentPosition)
            {
                // Pauses the group before reading Position so the seek target does not drift.
                SourceGroup.ArchiveGroup.SetPlaybackSpeed(0, 1);
                var reverse = SourceGroup.ArchiveGroup.IsReverse;
                var rng = Position;
                if (TimeRange.VoidRange != rng)
                {
                    // Rebuilt relative to the range start, using End when reverse and Begin
                    // otherwise; e.g. a range from 10:00:00 and a position at 10:00:07 become a
                    // seek to Begin + 7 s.
                    lastSeek = new () {
                        SeekPosition = SeekPosition.Begin,
                        StartPosition = FrameStartPosition.Next,
                        Position = (reverse ? rng.End : rng.Begin) - _range.Begin
                    };
                    isRestartSeekNeeded = true;
                }
            }
            else
            {
                lock (_lockThis)
                {
                    var iterators = getIterators().ToList();
                    // A stored seek is replayed only if the set of iterators differs from the
                    // snapshot taken when the seek was made.
                    isRestartSeekNeeded = !lastSeek.Iterators.CollectionEqualsWithoutOrder(iterators);
                }
            }

            if (!isRestartSeekNeeded)
                return;

            Log.Trace("Iterators was changed. Repeat seek");
            // saveLastSeek false keeps this replay from saving itself as the next one to repeat.
            seek(lastSeek.SeekPosition, lastSeek.Position, lastSeek.StartPosition, lastSeek.NoAdvance, false);
        }

        void removeIterators(IEnumerable<MediaSourceGroupBinding> bindings, bool keepTimestamp)
        {
            // Captured before removal, while the iterators can still report where they are.
            _removedIteratorPosition = Position;
            var keptBindings = keepTimestamp ? _sourceGroup.Sources : null;
            foreach (var binding in bindings)
            {
                // A timestamp is kept only when the caller asks for it and the binding is still
                // one of the group's sources.
                removeIterator(binding, keepTimestamp && keptBindings.Contains(binding));
            }
        }

        void reconnectIterators(bool needToSeekLastPosition = false)
        {
            resetLastSeekToDefault();
            // Every iterator is dropped with its timestamp kept, then rebuilt from the group's
            // current sources.
            removeIterators(_iterators.Keys.ToArray(), true);
            createIterators(_sourceGroup.Sources, needToSeekLastPosition);
        }

        void createIterators(IEnumerable<MediaSourceGroupBinding> bindings, bool needToSeekLastPosition = true)
        {
            var anyIteratorCreated = false;
            foreach (var b in bindings)
            {
                // Uses the non-short-circuit OR so every binding is tried, even after one
                // succeeds.
                anyIteratorCreated |= createIterator(b);
            }

            if (anyIteratorCreated && needToSeekLastPosition)
            {
                // restart true keeps _lastSeek, so the restarted timer replays the saved seek
                // instead of the default.
                seekLastPositionStop(true);
                seekLastPositionStart();
            }
        }

        private void resetLastSeekToDefault()
        {
            _lastSeek = new() { UseCurrentPosition = true };
        }

        private void seekLastPositionStop(bool restart = false)
        {
            // A plain stop also throws away the remembered seek; only a restart keeps it.
            if (!restart)
                resetLastSeekToDefault();

            // The volatile flag lets a stop return early, without locking, when nothing is
            // scheduled.
            if (!_seekLastPositionCommandScheduled)
                return;

            lock (_seekLastPositionTimer)
            {
                _seekLastPositionCommandScheduled = false;
                _seekLastPositionTimer.Stop();
            }
        }

        private void seekLastPositionStart()
        {
            // Returns early if already scheduled, so a pending tick keeps its original deadline.
            if (_seekLastPositionCommandScheduled) return;

            lock (_seekLastPositionTimer)
            {
                _seekLastPositionCommandScheduled = true;
                _seekLastPositionTimer.Start();
            }
        }
    }
}
