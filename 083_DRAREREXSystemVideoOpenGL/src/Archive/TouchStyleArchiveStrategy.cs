/*
 * Keeps two auxiliary viewports per main viewport, one for the previous and one for the next
 * archive fragment, and uses them to find where the playing fragment of the selected track begins
 * and ends. AddFragmentConnections registers both on the main viewport's camera model and connects
 * them to the archives, and RemoveFragmentConnections releases them. CheckAuxiliaryConnections
 * creates one previous-fragment and one next-fragment command, and their positions become the
 * bounds cached in _lastPlayingFragment. ProcessDownloadedRange passes downloaded ranges to those
 * pending commands until each reports completion. At most one command per direction is held, and
 * it is dropped on completion, on replacement or by Reset.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.ArchiveIterator;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.System.Video.OpenGL.Model;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand;
using DRAREREX.System.Video.OpenGL.TrackData;
using garvito.ngp.BusinessLayer.Archive;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    public class TouchStyleArchiveStrategy
    {
        #region Construction

        private readonly ArchiveModel _archiveModel;
        private readonly IVideoMonitorModelProxy _videoMonitorModel;
        private readonly ArchiveIteratorAdapter _archiveIteratorAdapter;
        private readonly ITrackCollection _trackCollection;
        private readonly TrackDataFilter _trackDataFilter;
        /// <summary>
        /// One strategy instance per direction; the constructor wires both to the same
        /// TrackUpdateRequired handler.
        /// </summary>
        private readonly UncompletedCommandStrategy _previousCommandStrategy;
        private readonly UncompletedCommandStrategy _nextCommandStrategy;
        /// <summary>
        /// At most one pending command per direction. It is replaced by setPreviousFragment or
        /// setNextFragment and cleared on completion or by Reset, with its CommandCompleted handler
        /// detached each time.
        /// </summary>
        private IUncompletedCommand _previousUncompletedCommand = null;
        private IUncompletedCommand _nextUncompletedCommand = null;
        /// <summary>
        /// Bounds found by the last full check. TimeRange.Empty forces the next
        /// CheckAuxiliaryConnections to recompute both edges.
        /// </summary>
        private TimeRange _lastPlayingFragment;
        /// <summary>
        /// Archive position stored when it sat exactly on a bound of _lastPlayingFragment;
        /// DateTime.MinValue means no edge is stored.
        /// </summary>
        private DateTime _lastEdgeTime;

        #region Constructors

        public TouchStyleArchiveStrategy(ArchiveModel archiveModel, IVideoMonitorModelProxy monitorModel, ArchiveIteratorAdapter archiveIteratorAdapter, ITrackCollection trackCollection, TrackDataFilter trackDataFilter)
        {
            _archiveModel = Guard.ArgumentNotNull(archiveModel, "archiveModel");
            _videoMonitorModel = Guard.ArgumentNotNull(monitorModel, "monitorModel");
            _archiveIteratorAdapter = Guard.ArgumentNotNull(archiveIteratorAdapter, "archiveIteratorAdapter");
            _lastPlayingFragment = TimeRange.Empty;
            _lastEdgeTime = DateTime.MinValue;
            _trackCollection = Guard.ArgumentNotNull(trackCollection, "trackCollection");
            _trackDataFilter = Guard.ArgumentNotNull(trackDataFilter, "trackDataFilter");
            _previousCommandStrategy = new UncompletedCommandStrategy();
            _nextCommandStrategy = new UncompletedCommandStrategy();

            _previousCommandStrategy.TrackUpdateRequired += uncompletedCommandStrategy_TrackUpdateRequired;
            _nextCommandStrategy.TrackUpdateRequired += uncompletedCommandStrategy_TrackUpdateRequired;
        }

        /// <summary>
        /// Key is passed as the track id and Value as the range to refresh; the third argument is
        /// always false here.
        /// </summary>
        private void uncompletedCommandStrategy_TrackUpdateRequired(object sender, DataEventArgs<KeyValuePair<int, TimeRange>> e)
        {
            _archiveModel.UpdateTrackAsync(e.Data.Key, e.Data.Value, false);
        }

        #endregion

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Only detaches and forgets the pending commands. The auxiliary viewports and
        /// _lastPlayingFragment are left as they are.
        /// </summary>
        public void Reset()
        {
            removeUncompletedCommands();
        }

        /// <summary>
        /// Creates the previous and next auxiliary sources for the viewport. A side whose
        /// registration failed stays null and is not connected. The cast needs GetVideoData to
        /// return a VideoData; any other type throws InvalidCastException.
        /// </summary>
        public void AddFragmentConnections(int viewportId, IEnumerable<IArchiveDataSource> archives)
        {
            var videoDataItr =(VideoData)_videoMonitorModel.GetVideoData(viewportId);

            int previousViewportId;
            videoDataItr.PreviousFragmentVideoData.Value = prepareNewVideoData(videoDataItr, out previousViewportId);
            if (videoDataItr.PreviousFragmentVideoData.Value != null)
            {
                // The range is set to TimeRange.Eternity, so the auxiliary viewport is not limited
                // to one window of the archive.
                _archiveIteratorAdapter.ConnectViewportToSingleArchive(previousViewportId, archives, true);
                _archiveIteratorAdapter.ChangeArchiveRange(previousViewportId, TimeRange.Eternity);
            }

            int nextViewportId;
            videoDataItr.NextFragmentVideoData.Value = prepareNewVideoData(videoDataItr, out nextViewportId);
            if (videoDataItr.NextFragmentVideoData.Value != null)
            {
                _archiveIteratorAdapter.ConnectViewportToSingleArchive(nextViewportId, archives, true);
                _archiveIteratorAdapter.ChangeArchiveRange(nextViewportId, TimeRange.Eternity);
            }

            // Keeps the auxiliary viewport sizes in step with the main source; see
            // videoData_ActualVideoSourceSizeChanged.
            videoDataItr.ActualVideoSourceSizeChanged += videoData_ActualVideoSourceSizeChanged;
            // Empty makes the next CheckAuxiliaryConnections do a full recompute.
            _lastPlayingFragment = TimeRange.Empty;
        }

        /// <summary>
        /// Reverses AddFragmentConnections. It unsubscribes the size handler, removes both
        /// auxiliary sources from their camera model and nulls the references, so later checks
        /// treat them as absent. Pending commands and _lastPlayingFragment are not touched.
        /// </summary>
        public void RemoveFragmentConnections(int viewportId)
        {
            var videoDataItr =(VideoData)_videoMonitorModel.GetVideoData(viewportId);

            videoDataItr.ActualVideoSourceSizeChanged -= videoData_ActualVideoSourceSizeChanged;
            
            removeConnection(videoDataItr.PreviousFragmentVideoData.Value);
            videoDataItr.PreviousFragmentVideoData.Value = null;
            removeConnection(videoDataItr.NextFragmentVideoData.Value);
            videoDataItr.NextFragmentVideoData.Value = null;
        }

        /// <summary>
        /// Download progress matters only for the selected track. Other tracks are ignored, and the
        /// range goes to whichever pending commands exist.
        /// </summary>
        public void ProcessDownloadedRange(int trackId, TimeRange timeRange)
        {
            if (_archiveModel.SelectedTrackId != trackId)
            {
                return;
            }
            if (_previousUncompletedCommand != null)
            {
                _previousUncompletedCommand.ProcessDownloadedRange(trackId, timeRange);
            }
            if (_nextUncompletedCommand != null)
            {
                _nextUncompletedCommand.ProcessDownloadedRange(trackId, timeRange);
            }
        }

        public void CheckAuxiliaryConnections(Track track, TimeRange updatedRange, bool forceUpdate)
        {
            Guard.ArgumentNotNull(track, "track");
            if(track.Id != _archiveModel.SelectedTrackId)
            {
                return;
            }

            // The video data is looked up with the track id used as the viewport id. A missing
            // entry is reported through Guard.LogAndFail and the check ends.
            var videoDataItr = _videoMonitorModel.GetVideoData(track.Id);
            if (videoDataItr == null)
            {
                Guard.LogAndFail("[TouchStyleArchiveStrategy]: CheckAuxiliaryConnections wrong input parameters");
                return;
            }

            // Zero means both edges are recomputed. It can only become non-zero inside the skip
            // branch below.
            int archivePositionCompare = 0;
            var archivePosition = _archiveModel.ArchivePosition;
            // Exits early only when the update is not forced, a fragment is cached, the position
            // is strictly inside it, and the updated range is empty or misses the cached fragment.
            // Example: cached 10:00–10:05, position 10:02, no stored edge, so the compare stays 0
            // and the method returns.
            if (!forceUpdate && _lastPlayingFragment != TimeRange.Empty && fragmentUnchanged(archivePosition))
            {
                if (updatedRange == TimeRange.Empty || !_lastPlayingFragment.IsIntersectWith(updatedRange, 0))
                {
                    if (_lastEdgeTime != DateTime.MinValue)
                    {
                        // With an edge stored, the position is compared to it by
                        // MathHelper.DateTimeCompare with 100L. A zero result still returns; a
                        // non-zero one falls through and keeps its sign.
                        archivePositionCompare = MathHelper.DateTimeCompare(archivePosition, _lastEdgeTime, 100L);
                    }
                    if (archivePositionCompare == 0)
                    {
                        return;
                    }
                }
            }
            // Records the position as an edge only when it equals a bound of the old cached
            // fragment exactly. The old fragment is read here before it is replaced at the end of
            // the method.
            _lastEdgeTime = archivePosition == _lastPlayingFragment.Begin || archivePosition == _lastPlayingFragment.End
                                ? archivePosition
                                : DateTime.MinValue;
            // A positive compare refreshes only the start and keeps the old end, a negative one
            // refreshes only the end, and zero refreshes both.
            var entityBegin = archivePositionCompare >= 0
                                  ? updatePreviousFragment(videoDataItr)
                                  : _lastPlayingFragment.Begin;
            var entityEnd = archivePositionCompare <= 0
                                ? updateNextFragment(videoDataItr, archivePosition)
                                : _lastPlayingFragment.End;

            _lastPlayingFragment = new TimeRange(entityBegin, entityEnd);
        }

        /// <summary>
        /// Uses strict comparison, so a position exactly on a bound counts as changed and an edge
        /// always leads to a recompute.
        /// </summary>
        private bool fragmentUnchanged(DateTime archivePosition)
        {
            return archivePosition > _lastPlayingFragment.Begin
                && archivePosition < _lastPlayingFragment.End;
        }
        
        private DateTime updatePreviousFragment(IVideoData videoData)
        {
            // With no previous auxiliary viewport, the start becomes DateTime.MinValue.
            if (videoData.PreviousFragmentVideoData.Value == null)
            {
                return DateTime.MinValue;
            }
            return setPreviousFragment(videoData);
        }

        private DateTime updateNextFragment(IVideoData videoData, DateTime archivePosition)
        {
            // With no next viewport, the end becomes DateTime.Now. A MaxValue result is replaced
            // by the archive position; for example, position 10:02 with MaxValue returned gives an
            // end of 10:02.
            var result = videoData.NextFragmentVideoData.Value != null
                            ? setNextFragment(videoData)
                            : DateTime.Now;

            return (result != DateTime.MaxValue)
                                ? result
                                : archivePosition;
        }

        /// <summary>
        /// Replaces the pending previous command with a new one bound to the auxiliary viewport,
        /// then asks the strategy for its position relative to the main viewport. If a position is
        /// found and differs from the cached start, the auxiliary frame time is reset and the
        /// command's action is applied; an equal position leaves the viewport alone. If none is
        /// found, only the frame time is reset, and the out value from GetPosition is still
        /// returned.
        /// </summary>
        private DateTime setPreviousFragment(IVideoData videoData)
        {
            var result = DateTime.MinValue;
            var prevVideoDataItr = (VideoData)videoData.PreviousFragmentVideoData.Value;
            if (prevVideoDataItr == null)
            {
                return result;
            }
            var sourceViewportId = _videoMonitorModel.GetModel(videoData.CameraAdapter).GetInternalId(videoData);
            var viewportId = _videoMonitorModel.GetModel(prevVideoDataItr.CameraAdapter).GetInternalId(prevVideoDataItr);
            
            removePreviousUncompletedCommand();

            _previousUncompletedCommand = new MoveToPreviousFragmentWithoutTimelineNotificationCommand(_archiveModel, _trackCollection,
                                                                                                       _trackDataFilter, _archiveIteratorAdapter, viewportId, prevVideoDataItr);
            // The handler detaches and nulls this command once it reports completion.
            _previousUncompletedCommand.CommandCompleted += previousUncompletedCommand_CommandCompleted;
            if (_previousCommandStrategy.GetPosition(_previousUncompletedCommand, sourceViewportId, out result))
            {
                if (_lastPlayingFragment.Begin != result)
                {
                    prevVideoDataItr.ResetFrameTime();
                    _previousUncompletedCommand.ApplyActionForGotPositionCommand();
                }
            }
            else
            {
                prevVideoDataItr.ResetFrameTime();
            }
            return result;
        }

        /// <summary>
        /// Same flow as setPreviousFragment, checked against the cached end. A failed GetPosition
        /// returns DateTime.Now instead of the out value.
        /// </summary>
        private DateTime setNextFragment(IVideoData videoData)
        {
            DateTime result = DateTime.MaxValue;
            var nextVideoDataItr = (VideoData)videoData.NextFragmentVideoData.Value;
            if (nextVideoDataItr == null)
            {
                return result;
            }
            var sourceViewportId = _videoMonitorModel.GetModel(videoData.CameraAdapter).GetInternalId(videoData);
            var viewportId = _videoMonitorModel.GetModel(nextVideoDataItr.CameraAdapter).GetInternalId(nextVideoDataItr);

            removeNextUncompletedCommand();

            _nextUncompletedCommand = new MoveToNextFragmentWithoutTimelineNotificationCommand(_archiveModel, _trackCollection,
                                                                                               _trackDataFilter, _archiveIteratorAdapter, viewportId, nextVideoDataItr);
            _nextUncompletedCommand.CommandCompleted += nextUncompletedCommand_CommandCompleted;
            var getPositionResult =_nextCommandStrategy.GetPosition(_nextUncompletedCommand, sourceViewportId, out result);
            if (getPositionResult)
            {
                if (_lastPlayingFragment.End != result)
                {
                    nextVideoDataItr.ResetFrameTime();
                    _nextUncompletedCommand.ApplyActionForGotPositionCommand();
                }
            }
            else
            {
                nextVideoDataItr.ResetFrameTime();
            }
            return !getPositionResult ? DateTime.Now : result;
        }

        #endregion

        #region Events

        /// <summary>
        /// Resizes both auxiliary viewports to the main source's current VideoSourceSize, looked up
        /// through the sender's camera model. The sender must be a VideoData.
        /// </summary>
        private void videoData_ActualVideoSourceSizeChanged(object sender, EventArgs e)
        {
            var videoData = (VideoData)sender;
            var videoMonitorModel = _videoMonitorModel.GetModel(videoData.CameraAdapter);
            if (videoData.PreviousFragmentVideoData.Value != null)
            {
                videoMonitorModel.ChangeViewportSize(videoMonitorModel.GetInternalId(videoData.PreviousFragmentVideoData.Value), videoData.Texture.VideoSourceSize);
            }
            if (videoData.NextFragmentVideoData.Value != null)
            {
                videoMonitorModel.ChangeViewportSize(videoMonitorModel.GetInternalId(videoData.NextFragmentVideoData.Value), videoData.Texture.VideoSourceSize);
            }
        }

        private void previousUncompletedCommand_CommandCompleted(object sender, EventArgs e)
        {
            removePreviousUncompletedCommand();
        }

        private void nextUncompletedCommand_CommandCompleted(object sender, EventArgs e)
        {
            removeNextUncompletedCommand();
        }

        #endregion

        #region Private

        /// <summary>
        /// The handler is detached before the field is cleared. Otherwise a late completion from an
        /// old command would null its replacement.
        /// </summary>
        private void removePreviousUncompletedCommand()
        {
            if (_previousUncompletedCommand == null)
            {
                return;
            }
            _previousUncompletedCommand.CommandCompleted -= previousUncompletedCommand_CommandCompleted;
            _previousUncompletedCommand = null;
        }

        private void removeNextUncompletedCommand()
        {
            if (_nextUncompletedCommand == null)
            {
                return;
            }
            _nextUncompletedCommand.CommandCompleted -= nextUncompletedCommand_CommandCompleted;
            _nextUncompletedCommand = null;
        }

        private void removeUncompletedCommands()
        {
            removePreviousUncompletedCommand();
            removeNextUncompletedCommand();
        }

        /// <summary>
        /// Null is ignored, and a source is removed only when its internal id is positive.
        /// </summary>
        private void removeConnection(IVideoData videoData)
        {
            if (videoData == null)
            {
                return;
            }
            var videoMonitorModel = _videoMonitorModel.GetModel(videoData.CameraAdapter);
            var id = videoMonitorModel.GetInternalId(videoData);
            if (id > 0)
            {
                videoMonitorModel.RemoveSource(id);
            }
        }

        /// <summary>
        /// Registers a new source on the parent's camera model, using the parent's camera adapter
        /// and texture size. Any exception is logged and yields null with id 0, which
        /// AddFragmentConnections treats as no connection.
        /// </summary>
        private IVideoData prepareNewVideoData(VideoData parentVideoData, out int newViewPortId)
        {
            try
            {
                IVideoData videoData;
                newViewPortId = _videoMonitorModel.GetModel(parentVideoData.CameraAdapter)
                                .RegisterSource(parentVideoData.CameraAdapter, parentVideoData.Texture.VideoSourceSize,
                                                out videoData);
                return videoData;
            }
            catch (Exception exc)
            {
                Log.Error("[TouchStyleArchiveStrategy.prepareNewVideoData]: " + exc.Message);
            }
            newViewPortId = 0;
            return null;
        }

        #endregion

        #endregion
    }
}
