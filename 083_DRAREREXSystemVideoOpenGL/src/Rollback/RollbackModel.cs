/*
 * Keeps per-track state for rollback playback of archived video around alerts and passes it to an
 * archive iterator. AddTrack registers a track with its ArchiveParams, connects the track to its
 * archive, seeks, and queries asynchronously for the parts of the range not yet known. Results
 * come back through RequestPartiallyCompleted, are merged into the track's fragments and are
 * republished through TrackCollectionChanged. A Windows Forms timer runs while tracks are
 * registered. On every tick it copies the last rendered frame time into each track's position, and
 * every three seconds it re-queries missing data. Position, speed and range changes update the
 * same params and go through the same adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.UI.Contracts.Archive;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;
using DRAREREX.System.Video.OpenGL.TrackData;
using DRAREREX.System.Video.OpenGL.ArchiveIterator;
using DRAREREX.System.Video.OpenGL.TrackData.Data;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;
using garvito.ngp.BusinessLayer;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;
using TimeRange = DRAREREX.Framework.Utility.TimeRange;
using DRAREREX.System.Video.OpenGL.Model;

namespace DRAREREX.System.Video.OpenGL.Rollback
{
    /// <summary>
    /// Two dictionaries keyed by the same short track id hold the track data and its playback
    /// params. Both are filled in AddTrack and emptied in RemoveTrack, and the public change
    /// methods return early for an id that has no params.
    /// </summary>
    public class RollbackModel : IRollbackModel
    {
        /// <summary>
        /// Tick period of the time-update timer in milliseconds; positions are refreshed on every
        /// tick.
        /// </summary>
        private const int ROLLBACK_TIME_UPDATE_INTERVAL = 250; 

        /// <summary>
        /// Minimum number of milliseconds between two rounds of missing-data queries started by the
        /// timer.
        /// </summary>
        private const int FRESH_DATA_REQUEST_INTERVAL   = 3 * 1000;

        /// <summary>
        /// In milliseconds, this is the tolerance passed to hole detection, and also how far back a
        /// hole that ends at the current time is widened before it is queried.
        /// </summary>
        private const int ARCHIVE_LAZY_WRITE_BUFFER = 10000;

        /// <summary>
        /// Limit handed to every archive query of a track through its ArchiveParams.
        /// </summary>
        private const int DEFAULT_ROLLBACK_LIMIT = 500;

        private readonly IVideoMonitorModel                      _videoModel;
        private readonly ArchiveIteratorAdapter                  _archiveIteratorAdapter;
        private readonly TrackData.ITrackCollection              _trackCollection;
        /// <summary>
        /// ArchiveParams is a class, since the timer assigns Position through a dictionary entry's
        /// Value, so changes made through a looked-up value persist in the dictionary.
        /// </summary>
        private readonly IDictionary<short, ArchiveParams>       _trackArchiveParamsCollection;
        private readonly Timer                                   _timeUpdateTimer;

        private readonly TrackDataFilter                   _rollbackDataFilter;

        private readonly IQueryArchiveAsyncProcessor              _asyncProcessor;
        /// <summary>
        /// Shared with the iterator adapter, which sends its commands through it; it is disposed in
        /// Dispose.
        /// </summary>
        private readonly AsyncCommandProcessor                    _asyncCommandProcessor;
        /// <summary>
        /// MinValue makes the very first timer tick request fresh data at once.
        /// </summary>
        private DateTime _lastFreshDataRequest = DateTime.MinValue;

        public RollbackModel(IVideoMonitorModel videoModel, IQueryArchiveAsyncProcessor asyncProcessor)
        {
            _videoModel                     = Guard.ArgumentNotNull(videoModel, "videoModel");
            _asyncProcessor                 = Guard.ArgumentNotNull(asyncProcessor, "asyncProcessor");

            _trackCollection                = new TrackCollection();
            _trackArchiveParamsCollection   = new Dictionary<short, ArchiveParams>();
            _timeUpdateTimer                = new Timer
                                              {
                                                  Interval           = ROLLBACK_TIME_UPDATE_INTERVAL
                                              };
            _timeUpdateTimer.Tick          += timeUpdateTimer_Tick;

            _asyncCommandProcessor          = new AsyncCommandProcessor();
            _rollbackDataFilter             = new TrackDataFilter(false);

            _archiveIteratorAdapter         = new ArchiveIteratorAdapter(_videoModel, _asyncCommandProcessor);
        }

        /// <summary>
        /// The handler is detached here too, because it stays attached while any track remains.
        /// </summary>
        public void Dispose()
        {
            _timeUpdateTimer.Stop();
            _timeUpdateTimer.Tick -= timeUpdateTimer_Tick;
            _timeUpdateTimer.Dispose();
            _asyncProcessor.RequestPartiallyCompleted -= asyncProcessor_RequestPartiallyCompleted;
            _asyncCommandProcessor.Dispose();
        }

        #region Implementation of IRollbackModel

        /// <summary>
        /// Raised from raiseTrackDataChanged, carrying a single track per event.
        /// </summary>
        public event EventHandler<TrackCollectionChangedEventArgs> TrackCollectionChanged;

        public void AddTrack(short trackId, IArchive archive, IAlert alert)
        {
            var alertTime   = alert.GetAlertTime();
            var alertRange  = alert.GetAlertRange();

            var cameraAdapter        = _videoModel.GetSource(trackId);
            var preBufferTimeSeconds = cameraAdapter.GetBufferingTimeForArchive(archive);

            // The alert time and the start of the alert range both move back by the camera's
            // pre-record buffer. For an alert at T with a 5 second buffer, playback starts at T −
            // 5 s and the range starts 5 s before the alert range begins.
            var position    = alertTime.AddSeconds(-preBufferTimeSeconds);
            var range       = new TimeRange(alertRange.Begin.AddSeconds(-preBufferTimeSeconds), alertRange.End);

            Log.Debug("[RollbackModel]: AddTrack, trackId - {0}, archive - '{1}', position - {2}, range - {3}, pre-record buffer - {4} seconds, enter",
                trackId, archive.Name, alertTime, alertRange, preBufferTimeSeconds);

            var cameraId = getCameraId(trackId);

            var newTrack = new TrackData.Track(trackId, cameraId, archive, cameraAdapter,
                new TrackParams(updateTrackDataWhenAddFragment: true));
            // If the collection does not accept the track, the method returns before any params,
            // handler, seek or timer change is made.
            if (!_trackCollection.AddTrack(newTrack))
            {
                Log.Debug("[RollbackModel]: AddTrack, trackId - {0}, leave", trackId);
                return;
            }
            // The handler is attached once, however many tracks are added, and detached when the
            // last track is removed.
            _asyncProcessor.RequestPartiallyCompleted -= asyncProcessor_RequestPartiallyCompleted;
            _asyncProcessor.RequestPartiallyCompleted += asyncProcessor_RequestPartiallyCompleted;

            // New tracks start paused at the default forward speed.
            var playSpeed = PlaySpeed.DefaultPositivePlaySpeed.ToPause();

            var selection = getSelection(position, range, playSpeed);

            var archiveParams = new ArchiveParams(position, range, selection, playSpeed, DEFAULT_ROLLBACK_LIMIT, new TimeSpan(0, 0, 1));
            // Dictionary.Add throws if params for this id already exist.
            _trackArchiveParamsCollection.Add(trackId, archiveParams);

            //
            // tell to engine -- proceed with this archive
            //
            _archiveIteratorAdapter.ConnectViewportToSingleArchive(trackId, archive);
            // The selection is sent first and the seek after it; only the seek is forced.
            _archiveIteratorAdapter.ChangeArchiveRange(trackId, archiveParams.Selection, forceExecution: false);

            short realSeekPosition;
            _archiveIteratorAdapter.ChangeArchivePosition(trackId, archiveParams.Position, SeekPosition.Exact, forceExecution: true, realStreamPosition: out realSeekPosition);
            // Starts asynchronous queries for the holes in the track's range. The data arrives
            // later through asyncProcessor_RequestPartiallyCompleted.
            fillTrack(trackId, archiveParams.Range);

            // One timer serves all tracks, so it is started only when it is not already running.
            if (!_timeUpdateTimer.Enabled)
            {
                _timeUpdateTimer.Start();
            }

            Log.Debug("[RollbackModel]: AddTrack, trackId - {0}, leave", trackId);
        }

        public void RemoveTrack(short trackId)
        {
            Log.Debug("[RollbackModel]: RemoveTrack, trackId - {0}", trackId);

            _trackCollection.Remove(trackId);
            _trackArchiveParamsCollection.Remove(trackId);

            // Cancels the removed track's pending archive queries.
            _asyncProcessor.CancelAllRequestsForViewportId(trackId);

            // The shared handler and the timer are released only when the last track is removed.
            if (_trackCollection.Count == 0 && _timeUpdateTimer.Enabled)
            {
                _asyncProcessor.RequestPartiallyCompleted -= asyncProcessor_RequestPartiallyCompleted;
                _timeUpdateTimer.Stop();
            }
        }

        public bool ContainsTrack(short trackId)
        {
            return _trackCollection.ContainsKey(trackId);
        }

        public void ChangeRollbackPosition(short trackId, DateTime cursorPosition, bool useNearestPosition)
        {
            ArchiveParams archiveParams;
            if (!_trackArchiveParamsCollection.TryGetValue(trackId, out archiveParams))
            {
                return;
            }
            // These assignments change the stored params object itself, before any command is
            // sent.
            archiveParams.Position  = cursorPosition;
            archiveParams.Selection = getSelection(archiveParams.Position, archiveParams.Range, archiveParams.PlaySpeed);

            _archiveIteratorAdapter.ChangeArchiveRange(trackId, archiveParams.Selection, forceExecution: false);

            short playDirlimit;

            // A zero-width range at the cursor tests whether the cursor falls in a gap of the
            // recorded fragments, using the lazy-write tolerance.
            var hasHoleInRange = _trackCollection[trackId].ArchiveFragments
                .HasHolesInRange(new TimeRange(cursorPosition, cursorPosition), ARCHIVE_LAZY_WRITE_BUFFER);

            // While playing, or when the cursor lands in a gap, the seek follows the play
            // direction: Exact for forward or zero speed, Backward for reverse.
            if (!archiveParams.PlaySpeed.IsPause || hasHoleInRange)
            {
                // don't change play state
                _archiveIteratorAdapter.ChangeArchivePosition(trackId, archiveParams.Position,
                    archiveParams.PlaySpeed.IsPositiveOrZero ? SeekPosition.Exact : SeekPosition.Backward, 
                    forceExecution: true, realStreamPosition: out playDirlimit);
            }
            else
            {
                // Paused on recorded data, the seek is BackwardExact by default. With
                // useNearestPosition, the nearest recorded position picks the direction: nearest
                // at cursor + 0.4 s gives Exact, at cursor − 0.4 s gives Backward.
                var seekPosition = SeekPosition.BackwardExact;
                if (useNearestPosition)
                {
                    var nearestPosition = _trackCollection[trackId].ArchiveFragments.GetNearestArchivePosition(cursorPosition, archiveParams.Precision);
                    seekPosition = nearestPosition >= cursorPosition ? SeekPosition.Exact : SeekPosition.Backward;
                }
                _archiveIteratorAdapter.ChangeArchivePosition(trackId, cursorPosition, 
                                                              seekPosition, 
                                                              forceExecution: true, realStreamPosition: out playDirlimit);
            }
        }

        public void ChangeRollbackPlaySpeed(short trackId, PlaySpeed playSpeed)
        {
            ArchiveParams archiveParams;
            if (!_trackArchiveParamsCollection.TryGetValue(trackId, out archiveParams))
            {
                return;
            }
            // Nothing is sent when neither the speed nor the pause state changes.
            if (archiveParams.PlaySpeed == playSpeed && archiveParams.PlaySpeed.IsPause == playSpeed.IsPause)
            {
                return;
            }
            // Only a change of direction recomputes and resends the selection.
            if (archiveParams.PlaySpeed.IsPositiveOrZero != playSpeed.IsPositiveOrZero)
            {
                archiveParams.Selection = getSelection(archiveParams.Position, archiveParams.Range, playSpeed);
                _archiveIteratorAdapter.ChangeArchiveRange(trackId, archiveParams.Selection, forceExecution: false);
            }
            _archiveIteratorAdapter.ChangeArchivePlaySpeed(trackId, playSpeed, forceExecution: false);
            // Stored after the command is queued, so the params hold the last requested speed.
            archiveParams.PlaySpeed = playSpeed;
        }

        public void ChangeRollbackRange(short trackId, TimeRange range)
        {
            ArchiveParams archiveParams;
            if (!_trackArchiveParamsCollection.TryGetValue(trackId, out archiveParams))
            {
                return;
            }
            // Only the range is replaced; position and selection keep their values.
            archiveParams.Range     = range;
            
            fillTrack(trackId, range);

            // Listeners get the data already known for the new range right away, and the queried
            // parts arrive with later events.
            raiseTrackDataChanged(trackId);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the unbounded MinValue–MaxValue range whatever its arguments, so every selection
        /// sent to the iterator spans all time.
        /// </summary>
        private static TimeRange getSelection(DateTime position, TimeRange range, PlaySpeed playSpeed)
        {
            return new TimeRange(DateTime.MinValue, DateTime.MaxValue);
        }

        private void fillTrack(short trackId, TimeRange range)
        {
            var cameraId = getCameraId(trackId);
            // A track whose source is missing or has an empty DisplayId is not filled.
            if (string.IsNullOrEmpty(cameraId))
            {
                return;
            }

            var archive = _trackCollection[trackId].Archive;

            if (archive == null)
            {
                Guard.LogAndFail("[RollbackModel] Attempt to fill track without archive.");
                return;
            }

            // The indexer throws for an id without params. Every caller here passes an id that
            // already has params.
            var archiveParams = _trackArchiveParamsCollection[trackId];

            var now         = DateTime.Now;

            // limit range with current time
            if (range.IsInRange(now))
            {
                // A range that contains the current time is cut at now, so no query reaches into
                // the future.
                range = new TimeRange(range.Begin, now);
            }

            // Only gaps in the fragments already known are queried, and each gap gets its own
            // request.
            var missingParts        = _trackCollection[trackId].ArchiveFragments.GetHoleCollectionInRange(range, ARCHIVE_LAZY_WRITE_BUFFER);

            foreach (var missingPart in missingParts)
            {
                range = missingPart;

                // A gap ending exactly at now is widened 10 s back: a gap of [now − 2 s, now] is
                // queried as [now − 12 s, now].
                if (missingPart.End == now)
                {
                    range = new TimeRange(range.Begin.AddMilliseconds(-ARCHIVE_LAZY_WRITE_BUFFER), range.End);
                }

                _asyncProcessor.QueryArchiveAsync(trackId, archive, range, 
                    archiveParams.Limit, archiveParams.Precision,
                    beepOnEveryRangeStart: false, generateSparseData: false);
            }
        }

        private void asyncProcessor_RequestPartiallyCompleted(object sender, KeyValueDataEventArgs<IQueryArchiveRequest, IList<TimeRange>> e)
        {
            // The fragment covers the whole requested range and carries the recorded sub-ranges
            // that the query returned.
            var fragment = new ArchiveFragment(e.Key.Range, e.Value);
            
            Track track;

            // Results for a track that was removed in the meantime are dropped.
            if (_trackCollection.TryGetValue(e.Key.ViewportId, out track) && track != null)
            {
                track.ArchiveFragments.AddFragment(fragment, e.Key.MinimalGap);
                raiseTrackDataChanged(e.Key.ViewportId);
            }
        }

        private string getCameraId(short trackId)
        {
            var camera = _videoModel.GetSource(trackId);
            // Returns an empty string when there is no source, which fillTrack treats as having no
            // camera.
            return camera != null ? camera.DisplayId : string.Empty;
        }

        private void timeUpdateTimer_Tick(object sender, EventArgs e)
        {
            // disable interval timer 
            // when it is disabled from other thread
            if (!_timeUpdateTimer.Enabled)
            {
                return;
            }

            var now = DateTime.Now;
            var checkInterval = now - _lastFreshDataRequest;
            // A refresh is due after more than 3000 ms, or when the difference is negative because
            // the clock was set back.
            var isTimeToUpdateArchiveBuffering 
                    = checkInterval.TotalMilliseconds > FRESH_DATA_REQUEST_INTERVAL || checkInterval.TotalMilliseconds < 0;

            foreach (var trackArchiveParam in _trackArchiveParamsCollection)
            {
                //--------------------------
                // update time
                //--------------------------
                var time = _videoModel.GetLastRenderedFrameTimeForViewport(trackArchiveParam.Key).ToLocalTime();
                
                // protect against DateTime.MinValue
                if (time.Year > DateTime.MinValue.Year && time.Year < DateTime.MaxValue.Year && time != trackArchiveParam.Value.Position)
                {
                    trackArchiveParam.Value.Position = time;
                }

                //--------------------------
                // check for data lost
                // request data if necessary
                //--------------------------
                if (!isTimeToUpdateArchiveBuffering)
                {
                    continue;
                }
                // Tracks whose range starts in the future have nothing to query yet.
                if (now < trackArchiveParam.Value.Range.Begin)
                {
                    continue;
                }

                fillTrack(trackArchiveParam.Key, trackArchiveParam.Value.Range);
            }

            if (isTimeToUpdateArchiveBuffering)
            {
                // The timestamp is taken after the loop, so the next refresh waits three seconds
                // from the end of this round.
                _lastFreshDataRequest = DateTime.Now;
            }
        }

        #endregion

        #region Private Methods

        private void raiseTrackDataChanged(short trackId)
        {
            // The indexer throws for an id without params, before the null-track check below is
            // reached.
            var archiveParams = _trackArchiveParamsCollection[trackId];
            Track track;

            _trackCollection.TryGetValue(trackId, out track);

            if (track == null)
            {
                Guard.LogAndFail("[RollbackModel]: collection of tracks does not contain a track id= '{0}' ", trackId);
                return;
            }

            // Every fragment set is clipped to the track's current range through the shared
            // filter, and the last list is passed empty.
            var trackData = new TimelineTrackData(track.Id, track.Camera, track.Archive,
                                 track.ArchiveFragments.ExtractDataFor(archiveParams.Range, _rollbackDataFilter),
                                 track.AlertEventFragments.ExtractDataFor(archiveParams.Range, _rollbackDataFilter),
                                 track.DetectorTriggeringFragments.ExtractDataFor(archiveParams.Range, _rollbackDataFilter),
                                 track.ExtendedAlertEventFragments.ExtractDataFor(archiveParams.Range, _rollbackDataFilter),
                                 new List<TimeRange>());
            var tracks      = new Dictionary<short, ITimelineTrackData>();
            tracks.Add(trackId, trackData);
            OnTrackDataChanged(tracks);
        }

        private void OnTrackDataChanged(IDictionary<short, ITimelineTrackData> tracks)
        {
            // Copying the handler first keeps a concurrent unsubscribe from making it null between
            // the check and the call.
            var handler = this.TrackCollectionChanged;
            if (handler != null)
            {
                handler(this, new TrackCollectionChangedEventArgs(tracks, TimeRange.Empty));
            }
        }        

        #endregion
    }
}
