using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.PositionSearchStrategies
{
    /// <summary>
    /// Base of the fragment-step searches over one track of the archive model's collection (declared
    /// nowhere, written from AlertsPositionSearchStrategy): the derived class picks among the
    /// nearest alert, detector trigger, extended alert and archive record strictly after (or before)
    /// the searched range's start (or end), which this class finds in the track's loaded data.
    /// </summary>
    public abstract class PositionSearchStrategyBase : IPositionSearchStrategy
    {
        // The same write-behind allowance the rollback model gives the archive's loaded data.
        private const int ARCHIVE_LAZY_WRITE_BUFFER = 10000;

        protected static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<PositionSearchStrategyBase>();

        private readonly TrackData.ITrackCollection _collection;
        private readonly bool _checkCacheAtStart;

        protected PositionSearchStrategyBase(ArchiveModel archiveModel, TrackData.ITrackCollection collection, ITrackDataFilter filter, bool checkCacheAtStart)
        {
            ArchiveModel = archiveModel;
            _collection = collection;
            SearchFragmentDataFilter = filter;
            _checkCacheAtStart = checkCacheAtStart;
        }

        public event DataEventHandler<DateTime> NextPortionOfDataRequested;
        public event DataEventHandler<DateTime> PreviousPortionOfDataRequested;

        protected ArchiveModel ArchiveModel { get; }
        protected ITrackDataFilter SearchFragmentDataFilter { get; }
        /// <summary>The track of the search running now.</summary>
        protected ITrack Track { get; private set; }

        protected abstract bool GetNextPositionInternal(TimeRange range, out SearchFragment newFragmentPosition);
        protected abstract bool GetPreviousPositionInternal(TimeRange range, out SearchFragment newFragmentPosition);

        public bool GetNextPosition(Guid trackId, TimeRange range, out SearchFragment newFragment)
        {
            newFragment = null;
            return selectTrack(trackId) && GetNextPositionInternal(range, out newFragment);
        }

        public bool GetNextPosition(Guid trackId, TimeRange range, out DateTime position)
        {
            var found = GetNextPosition(trackId, range, out SearchFragment fragment);
            position = found ? fragment.FragmentPosition.Position : DateTime.MinValue;
            return found;
        }

        public bool GetPreviousPosition(Guid trackId, TimeRange range, out SearchFragment newFragment)
        {
            newFragment = null;
            return selectTrack(trackId) && GetPreviousPositionInternal(range, out newFragment);
        }

        public bool GetPreviousPosition(Guid trackId, TimeRange range, out DateTime position)
        {
            var found = GetPreviousPosition(trackId, range, out SearchFragment fragment);
            position = found ? fragment.FragmentPosition.Position : DateTime.MinValue;
            return found;
        }

        /// <summary>
        /// Nothing is kept between searches: each one reads the track's loaded data afresh.
        /// </summary>
        public void ResetCache()
        {
        }

        protected void OnNextPortionOfDataRequested(DateTime time)
        {
            CallHelper.Call(NextPortionOfDataRequested, this, time);
        }

        protected void OnPreviousPortionOfDataRequested(DateTime time)
        {
            CallHelper.Call(PreviousPortionOfDataRequested, this, time);
        }

        /// <summary>True while part of the range has not been loaded from the archive yet.</summary>
        protected bool HasHolesInRange(TimeRange range)
        {
            return Track.ArchiveFragments.HasHolesInRange(range, ARCHIVE_LAZY_WRITE_BUFFER);
        }

        protected SearchFragment GetNextAlertFragmentPosition(DateTime startTime, DateTime endTime)
        {
            var range = new TimeRange(startTime, endTime);
            using (var cache = new AlertsCache(true, range, getRecords(range), Track, SearchFragmentDataFilter, _checkCacheAtStart))
                return toFragment(first(cache, a => a.Range.Begin > startTime));
        }

        protected SearchFragment GetPreviousAlertFragmentPosition(DateTime startTime, DateTime endTime)
        {
            var range = new TimeRange(startTime, endTime);
            using (var cache = new AlertsCache(false, range, getRecords(range), Track, SearchFragmentDataFilter, _checkCacheAtStart))
                return toFragment(first(cache, a => a.Range.Begin < endTime));
        }

        protected SearchFragment GetNextDetectorTriggeringFragmentPosition(DateTime startTime, DateTime endTime)
        {
            var range = new TimeRange(startTime, endTime);
            using (var cache = new DetectorEventsCache(true, range, getRecords(range), Track, SearchFragmentDataFilter, _checkCacheAtStart))
                return toFragment(first(cache, d => d.Range.Begin > startTime));
        }

        protected SearchFragment GetPreviousDetectorTriggeringFragmentPosition(DateTime startTime, DateTime endTime)
        {
            var range = new TimeRange(startTime, endTime);
            using (var cache = new DetectorEventsCache(false, range, getRecords(range), Track, SearchFragmentDataFilter, _checkCacheAtStart))
                return toFragment(first(cache, d => d.Range.Begin < endTime));
        }

        protected SearchFragment GetNextExtendedAlertFragmentPosition(DateTime startTime, DateTime endTime)
        {
            return toFragment(Track.ExtendedAlertEventFragments.ExtractDataFor(new TimeRange(startTime, endTime), SearchFragmentDataFilter)
                .Where(a => a.Range.Begin > startTime).OrderBy(a => a.Range.Begin).FirstOrDefault());
        }

        protected SearchFragment GetPreviousExtendedAlertFragmentPosition(DateTime startTime, DateTime endTime)
        {
            return toFragment(Track.ExtendedAlertEventFragments.ExtractDataFor(new TimeRange(startTime, endTime), SearchFragmentDataFilter)
                .Where(a => a.Range.Begin < endTime).OrderByDescending(a => a.Range.Begin).FirstOrDefault());
        }

        /// <summary>The beginning of the first record starting after the start, or null.</summary>
        protected FragmentPosition GetNextArchiveFragmentPosition(DateTime startTime, DateTime endTime)
        {
            var record = getRecords(new TimeRange(startTime, endTime)).Where(r => r.Begin > startTime).OrderBy(r => r.Begin).FirstOrDefault();
            return record == null ? null : new FragmentPosition(record, SeekPosition.Begin);
        }

        /// <summary>The beginning of the last record starting before the end, or null; also null while the time just
        /// before that beginning is not loaded (the record is cut at the loaded data's edge, its beginning unknown), so
        /// that the earlier data is asked for.</summary>
        protected FragmentPosition GetPreviousArchiveFragmentPosition(DateTime startTime, DateTime endTime)
        {
            var record = getRecords(new TimeRange(startTime, endTime)).Where(r => r.Begin < endTime).OrderByDescending(r => r.Begin).FirstOrDefault();
            return record == default(TimeRange) || HasHolesInRange(new TimeRange(record.Begin.AddMilliseconds(-1), record.Begin)) ? null : new FragmentPosition(record, SeekPosition.Begin);
        }

        private bool selectTrack(Guid trackId)
        {
            Track = _collection.TryGetValue(trackId, out var track) ? track : null;
            return Track != null;
        }

        private IList<TimeRange> getRecords(TimeRange range)
        {
            return Track.ArchiveFragments.ExtractDataFor(range, SearchFragmentDataFilter);
        }

        private static T first<T>(IEnumerator<T> items, Func<T, bool> predicate) where T : class
        {
            while (items.MoveNext())
            {
                if (items.Current != null && predicate(items.Current))
                    return items.Current;
            }
            return null;
        }

        private static SearchFragment toFragment(ITimelineTrackAlertEventData data)
        {
            if (data == null)
                return null;
            var fragment = new SearchFragment(new FragmentPosition(data.Range, SeekPosition.Begin), data.EventGuid) { Bookmark = data.Bookmark };
            if (data is ITimelineTrackDetectorTriggeringData trigger)
            {
                fragment.DetectorEventArgs = trigger.DetectorEventArgs;
            }
            return fragment;
        }
    }
}
