/*
 * Moves archive playback back to the previous recorded fragment, between the archive's minimum
 * date and the current position. The search strategy does the lookup. When it asks for earlier
 * data through PreviousPortionOfDataRequested, the command requests the range before the date the
 * event carries. Each downloaded range for the selected track resets the strategy cache and
 * retries the backward search. When no earlier range is left, the command unsubscribes and raises
 * CommandCompleted.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand
{
    public class MoveToPreviousFragmentCommand : UncompletedCommand
    {
        /// <summary>
        /// Left end of the data downloaded so far; it starts at the archive range end and only
        /// moves earlier.
        /// </summary>
        private DateTime _rightEdge;
        private RangeForDownloadingStrategy _rangeForDownloadingStrategy;
        private TimeRange _uncompletedDownloadingDataRange;
        private readonly IPositionSearchStrategy _searchStrategy;

        public MoveToPreviousFragmentCommand(ArchiveModel model, IPositionSearchStrategy searchStrategy) : base(model)
        {
            initializeCommand(ArchiveModel.ArchiveParams.Range.End, TimeRange.Empty);

            _searchStrategy = Guard.ArgumentNotNull(searchStrategy, "search strategy");

            if (_searchStrategy != null)
            {
              searchStrategy.PreviousPortionOfDataRequested += new DataEventHandler<DateTime>(searchStrategy_PreviousPortionOfDataRequested);
            }
        }

        public override void ProcessDownloadedRange(Guid trackId, TimeRange downloadDataRange)
        {
            Log.Debug("ProcessDownloadedRange - downloadedDataRange = " + downloadDataRange.ToShortString());

            if (ArchiveModel.SelectedTrackId != trackId)
            {
                return;
            }
            // The edge only moves backward, so a range that arrives out of order cannot raise it.
            if (downloadDataRange.Begin < _rightEdge)
            {
                _rightEdge = downloadDataRange.Begin;
            }

            // Clearing the cache lets the retry see the newly downloaded data; a successful move
            // applies the position and completes the command.
            _searchStrategy.ResetCache();
            DateTime newPosition;
            tryMoveToPreviousFragmentInternal(ArchiveModel.SelectedTrackId, out newPosition);
        }

        public override bool Move(Guid trackId, out DateTime newPosition)
        {
            return tryMoveToPreviousFragmentInternal(trackId, out newPosition);
        }

        /// <summary>
        /// The range is computed from the date carried by the event, not from _rightEdge.
        /// </summary>
        private void searchStrategy_PreviousPortionOfDataRequested(object sender, DataEventArgs<DateTime> e)
        {
            downloadNextPortionOfData(e.Data);
        }

        private bool tryGetPreviousFragmentInternal(Guid trackId, out SearchFragment newFragment)
        {
            var startTime = ArchiveModel.ArchiveParams.MinDate;
            // The window end is clamped to MinDate so it is never inverted: MinDate 10:00 and
            // position 09:30 give the window 10:00–10:00.
            var endTime = MathHelper.Max(ArchiveModel.ArchivePosition, startTime);

            return _searchStrategy.GetPreviousPosition(trackId, new TimeRange(startTime, endTime), out newFragment);
        }

        private bool tryMoveToPreviousFragmentInternal(Guid trackId, out DateTime newPosition)
        {
            newPosition = DateTime.MinValue;
            SearchFragment fragment;
            bool tryMoveToPrevFragment = tryGetPreviousFragmentInternal(trackId, out fragment);
            if (tryMoveToPrevFragment)
            {
                newPosition = fragment.FragmentPosition.Position;
                ApplyActionForCompletedCommand(fragment.FragmentPosition, newPosition);
            }
            return tryMoveToPrevFragment;
        }

        private void downloadNextPortionOfData(DateTime rightEdge)
        {
            _uncompletedDownloadingDataRange = _rangeForDownloadingStrategy.GetPreviousRange(rightEdge);
            Log.Debug(string.Format("DownloadNextPortionOfData - _uncompletedDownloadingDataRange={0}, should send update request={1}", _uncompletedDownloadingDataRange.ToShortString(), (_uncompletedDownloadingDataRange != TimeRange.Empty)));
            // An empty range means nothing earlier can be requested, so the command stops
            // listening and completes without moving.
            if (_uncompletedDownloadingDataRange != TimeRange.Empty)
            {
                OnTrackUpdateRequired(ArchiveModel.SelectedTrackId, _uncompletedDownloadingDataRange);
            }
            else
            {
                unsubscribeFromSearchStrategy();
                Reset();
            }
        }

        private void unsubscribeFromSearchStrategy()
        {
            if (_searchStrategy != null)
            {
                _searchStrategy.PreviousPortionOfDataRequested -= new DataEventHandler<DateTime>(searchStrategy_PreviousPortionOfDataRequested);
            }
        }

        public override void ResetUncompletedCommand()
        {
            base.ResetUncompletedCommand();
            unsubscribeFromSearchStrategy();
        }

        private void initializeCommand(DateTime rightEdge, TimeRange uncompletedDownloadingDataRange)
        {
            _rangeForDownloadingStrategy = new RangeForDownloadingStrategy();
            _rangeForDownloadingStrategy.InitTimeIntervalsForSearchingFragments();
            _rightEdge = rightEdge;
            _uncompletedDownloadingDataRange = uncompletedDownloadingDataRange;
        }
    }
}
