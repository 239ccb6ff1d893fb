/*
 * Moves archive playback forward to the next recorded fragment, between the current archive
 * position and the time the command was created. The search strategy does the lookup. When the
 * strategy asks for more data, the command requests the next time range after _leftEdge through
 * TrackUpdateRequired. Each downloaded range for the selected track pushes _leftEdge forward and
 * retries the search. The event subscription made in the constructor is dropped when the move
 * succeeds, when the command is reset, or when no range is left to request.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand
{
    public class MoveToNextFragmentCommand : UncompletedCommand
    {
        /// <summary>
        /// Right end of the data downloaded so far; the next download request is measured from this
        /// point.
        /// </summary>
        private DateTime _leftEdge;
        private RangeForDownloadingStrategy _rangeForDownloadingStrategy;
        private TimeRange _uncompletedDownloadingDataRange;
        private bool _callMoveToNextAfterDownloading = true;
        /// <summary>
        /// Fixed when the command is created, so the forward search never goes past that moment
        /// even if the archive keeps growing.
        /// </summary>
        private readonly DateTime _endTime = DateTime.Now;
        private readonly IPositionSearchStrategy _searchStrategy;

        public MoveToNextFragmentCommand(ArchiveModel model, IPositionSearchStrategy searchStrategy) : base(model)
        {
            // The starting edge is the earlier of the archive range end and the creation time, so
            // requests never begin in the future.
            initializeCommand(MathHelper.Min(ArchiveModel.ArchiveParams.Range.End, _endTime), TimeRange.Empty);

            _searchStrategy = Guard.ArgumentNotNull(searchStrategy, "search strategy");

            if (_searchStrategy != null)
            {
                searchStrategy.NextPortionOfDataRequested += new DataEventHandler<DateTime>(searchStrategy_NextPortionOfDataRequested);
            }
        }

        /// <summary>
        /// Ranges for other tracks are ignored, because the command only follows the track that is
        /// selected now.
        /// </summary>
        public override void ProcessDownloadedRange(Guid trackId, TimeRange downloadDataRange)
        {
            Log.Debug($"ProcessDownloadedRange - downloadedDataRange = {downloadDataRange}");

            if (ArchiveModel.SelectedTrackId != trackId)
            {
                return;
            }
            // The edge only moves forward, so a range that arrives late or overlaps cannot move
            // the next request backward.
            if (downloadDataRange.End > _leftEdge)
            {
                _leftEdge = downloadDataRange.End;
            }

            if (_callMoveToNextAfterDownloading)
            {
                // The cache is reset so the retry sees the data that just arrived; the result is
                // discarded because a successful move already applies the position and completes
                // the command.
                _searchStrategy.ResetCache();
                DateTime newPosition;
                tryMoveToNextFragmentInternal(ArchiveModel.SelectedTrackId, out newPosition);
            }
            else
            {
                Reset();
                unsubscribeFromSearchStrategy();
            }
        }

        /// <summary>
        /// Removing a new delegate works because delegates compare equal by target and method.
        /// </summary>
        private void unsubscribeFromSearchStrategy()
        {
            if (_searchStrategy != null)
            {
                _searchStrategy.NextPortionOfDataRequested -= new DataEventHandler<DateTime>(searchStrategy_NextPortionOfDataRequested);
            }
        }

        /// <summary>
        /// On success the command also unsubscribes, so it reacts to no more data requests from the
        /// strategy.
        /// </summary>
        protected override void ApplyActionForCompletedCommand(FragmentPosition newFragmentPosition, DateTime newPosition)
        {
            base.ApplyActionForCompletedCommand(newFragmentPosition, newPosition);
            unsubscribeFromSearchStrategy();
        }

        /// <summary>
        /// Sets the flag so that later downloads retry the move.
        /// </summary>
        public override bool Move(Guid trackId, out DateTime newPosition)
        {
            _callMoveToNextAfterDownloading = true;
            return tryMoveToNextFragmentInternal(trackId, out newPosition);
        }

        private bool tryGetNextFragmentInternal(Guid trackId, out SearchFragment newFragment)
        {
            DateTime startArchivePosition = ArchiveModel.ArchivePosition;

            DateTime endTime = _endTime;

            bool searchResult = false;
            // If playback is already past the end time there is nothing ahead to search, and the
            // move fails.
            if (startArchivePosition > endTime)
            {
                newFragment = null;
            }
            else
            {
                searchResult = _searchStrategy.GetNextPosition(trackId, new TimeRange(startArchivePosition, endTime), out newFragment);
            }
            return searchResult;
        }

        private bool tryMoveToNextFragmentInternal(Guid trackId, out DateTime newPosition)
        {
            newPosition = DateTime.MinValue;
            SearchFragment fragment;
            bool tryMoveToNextFragment = tryGetNextFragmentInternal(trackId, out fragment);
            if (tryMoveToNextFragment)
            {
                newPosition = fragment.FragmentPosition.Position;
                ApplyActionForCompletedCommand(fragment.FragmentPosition, newPosition);
            }
            return tryMoveToNextFragment;
        }

        private void searchStrategy_NextPortionOfDataRequested(object sender, EventArgs e)
        {
            downloadNextPortionOfData();
        }

        private void downloadNextPortionOfData()
        {
            // The event's date is ignored; the range is always computed from _leftEdge.
            _uncompletedDownloadingDataRange = _rangeForDownloadingStrategy.GetNextRange(_leftEdge);
            Log.Debug(string.Format("DownloadNextPortionOfData - _uncompletedDownloadingDataRange={0}, should send update request={1}", _uncompletedDownloadingDataRange.ToShortString(), (_uncompletedDownloadingDataRange != TimeRange.Empty)));
            // An empty range means no time remains to request, so the command completes without
            // moving and stops listening.
            if (_uncompletedDownloadingDataRange != TimeRange.Empty)
            {
                OnTrackUpdateRequired(ArchiveModel.SelectedTrackId, _uncompletedDownloadingDataRange);
            }
            else
            {
                Reset();
                unsubscribeFromSearchStrategy();
            }
        }

        public override void ResetUncompletedCommand()
        {
            base.ResetUncompletedCommand();
            unsubscribeFromSearchStrategy();
        }

        private void initializeCommand(DateTime leftEdge, TimeRange uncompletedDownloadingDataRange)
        {
            _rangeForDownloadingStrategy = new RangeForDownloadingStrategy();
            _rangeForDownloadingStrategy.InitTimeIntervalsForSearchingFragments();
            _leftEdge = leftEdge;
            _uncompletedDownloadingDataRange = uncompletedDownloadingDataRange;
        }
    }
}
