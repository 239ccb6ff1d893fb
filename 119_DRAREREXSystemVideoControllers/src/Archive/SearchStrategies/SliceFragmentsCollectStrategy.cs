/*
 * Collects time slices of a track. The count and interval go to a slice updater part, which is
 * injected into the model for a range clipped to the track borders and the current time. Each
 * downloaded range's TimeSlice data is reported as fragments as it arrives, and the search
 * finishes only after the updater signals request completion. Paging is disabled, and stopping
 * cancels the updater request before the base token.
 */
namespace DRAREREX.System.Video.Controllers.Archive.SearchStrategies
{
    using global::System;
    using global::System.Linq;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.Contracts.Controllers.Archive;
    using DRAREREX.System.Video.Contracts.Model;
    using DRAREREX.System.Video.OpenGL;
    using DRAREREX.System.Video.OpenGL.Archive;
    using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;
    using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

    internal class SliceFragmentsCollectStrategy : FragmentsCollectStrategyBase
    {
        private readonly int _count;

        private readonly TimeSpan _interval;

        private readonly TrackDataUpdaterFragmentsSlicePart _dataUpdaterPart;

        private int _obtainedEventsCount;

        private bool _isRequestCompleted;

        private bool _isSearchFinished;

        public SliceFragmentsCollectStrategy(
            IArchiveModel model,
            IArchiveController archiveController,
            Guid trackId,
            int count,
            TimeSpan interval,
            TimeRange range)
            : base(model, archiveController, trackId, range, new SearchFragmentEventFilter())
        {
            _count = count;
            _interval = interval;
            _dataUpdaterPart = CreateUpdater<TrackDataUpdaterFragmentsSlicePart>();
        }

        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            // The updater may be null when the model created none.
            if (_dataUpdaterPart != null)
            {
                _dataUpdaterPart.FragmentDownloaded -= dataUpdaterPart_FragmentDownloaded;
                _dataUpdaterPart.RequestCompleted -= dataUpdaterPart_RequestCompleted;
            }

            base.Dispose();
        }

        protected override void StopSearch()
        {
            // The pending slice request is cancelled before the base cancels its token.
            _dataUpdaterPart?.CancelRequest();
            base.StopSearch();
        }

        protected override void OnSearchFinished(TimeRange range)
        {
            // Reached both from the base search run right after SearchAction and from
            // RequestCompleted. It proceeds only after the request has completed and only once per
            // search, so the base call is ignored while the updater is still working.
            if (!_isRequestCompleted || _isSearchFinished)
            {
                return;
            }

            _isSearchFinished = true;

            removeUpdater();
            base.OnSearchFinished(range);
        }

        public override void GetNextResultPortion()
        {
            // All slices arrive through FragmentDownloaded, so there are no further portions to
            // request.
            return;
        }

        protected override void SearchAction()
        {
            // The flags are reset for each search run.
            _isRequestCompleted = false;
            _isSearchFinished = false;
            _obtainedEventsCount = 0;

            // Without an updater the request counts as completed, so the base run's finish call
            // goes through at once.
            if (_dataUpdaterPart == null)
            {
                _isRequestCompleted = true;
                return;
            }

            var correctQueryRange = getCorrectedQueryRange();
            _dataUpdaterPart.SetCountAndInterval(_count, _interval, correctQueryRange);

            _dataUpdaterPart.FragmentDownloaded += dataUpdaterPart_FragmentDownloaded;
            _dataUpdaterPart.RequestCompleted += dataUpdaterPart_RequestCompleted;
            Model.InjectUpdater(TrackId, _dataUpdaterPart, correctQueryRange);
        }

        protected override void RequestTrackUpdate()
        {
            // The update covers the fixed Range rather than the moving base range, with the alert
            // flag false.
            Model.SendTrackDataUpdateRequest(TrackId, Range, false);
        }

        /// <summary>
        /// Clips the query to the track's archive start and the current time. For example, Range
        /// 08:00–20:00 with borders from 09:00 and a current time of 15:00 gives 09:00–15:00.
        /// </summary>
        private TimeRange getCorrectedQueryRange()
        {
            var trackBorders = _dataUpdaterPart.Track.ArchiveFragments.ArchiveBorders;

            return new TimeRange(
                MathHelper.Max(Range.Begin, trackBorders.Begin),
                MathHelper.Min(Range.End, DateTime.Now));
        }

        private void dataUpdaterPart_RequestCompleted(object sender, EventArgs e)
        {
            _isRequestCompleted = true;
            OnSearchFinished(Range);
        }

        /// <summary>
        /// Each downloaded range is reported on its own with SeekPosition.None. A range with no
        /// slices sends nothing.
        /// </summary>
        private void dataUpdaterPart_FragmentDownloaded(object sender, KeyValueDataEventArgs<TimeRange, ITrackParams> e)
        {
            // Only the slices (the slice part's TimeSlice flags) inside the downloaded range are taken.
            var alertEvents = Model.ExtractExtendedTrackData(
                TrackId,
                e.Key,
                alertFragment => alertFragment.AlertFlag.Type == FlagType.TimeSlice);

            if (!alertEvents.Any())
            {
                return;
            }

            OnFragmentsFound(alertEvents.Select(trackData => FragmentSkippingCalculator.CreateAlertFragmentPosition(
                trackData,
                SeekPosition.None)));
        }

        private void removeUpdater()
        {
            // Called once per search when it finishes, detaching the slice updater from the model.
            Model.RemoveUpdater<TrackDataUpdaterFragmentsSlicePart>(TrackId);
        }
    }
}
