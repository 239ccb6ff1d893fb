/*
 * Keeps a track's archive data in step with an asynchronous archive query processor and a bookmark
 * observer. Requests go out through the processor. Its completion events, filtered by track id,
 * either refill the track's archive fragments or clear data outside new archive borders, and each
 * change is reported through OnFragmentDownloaded. Bookmark events add, replace or remove bookmark
 * content in the track's alert event fragments. All handlers are attached in the constructor and
 * detached in Dispose, so events keep arriving until the instance is disposed.
 */
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.BaseUtils;
using Norvivio.Bl.Bookmarks;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
    public class TrackDataUpdaterArchivePart : TrackDataUpdaterPartBase<IQueryArchiveAsyncProcessor>
    {
        /// <summary>
        /// Resolved from the service locator rather than passed in; the constructor rejects a null
        /// instance through Guard.
        /// </summary>
        private readonly IBookmarkObserver _bookmarkObserver;

        /// <summary>
        /// Builds a new TrackParams on each read, with only the first of its five flags set, and is
        /// passed with every archive change notification.
        /// </summary>
        private TrackParams archiveTrackParams
        {
            get { return new TrackParams(true, false, false, false, false); }
        }

        /// <summary>
		///     Constructor.
		/// </summary>
		/// <exception cref="ArgumentNullException">Пустой аргумент.</exception>
		public TrackDataUpdaterArchivePart(ITrack track, IQueryArchiveAsyncProcessor processor)
			: base(track, processor)
		{
            // Results of the requests sent below come back only through these events, so they are
            // attached here, before any request can be made.
            Processor.RequestPartiallyCompleted += queryArchiveProcessor_RequestPartiallyCompleted;
			Processor.RequestArchiveBordersCompleted += queryArchiveProcessor_RequestArchiveBordersCompleted;

            _bookmarkObserver = Guard.ArgumentNotNull(DependencyInjector.ServiceLocator.GetInstance<IBookmarkObserver>(),
                "BookmarkObserver");
            _bookmarkObserver.BookmarkAdded += bookmarkObserver_BookmarkAdded;
            _bookmarkObserver.BookmarkUpdated += bookmarkObserver_BookmarkUpdated;
            _bookmarkObserver.BookmarkRemoved += bookmarkObserver_BookmarkRemoved;
		}

		public override void Dispose()
		{
			// Repeat calls return here, so the handlers are detached and the base is disposed only
			// once.
			if (IsDisposed) return;

			Processor.RequestPartiallyCompleted -= queryArchiveProcessor_RequestPartiallyCompleted;
			Processor.RequestArchiveBordersCompleted -= queryArchiveProcessor_RequestArchiveBordersCompleted;
			_bookmarkObserver.BookmarkAdded -= bookmarkObserver_BookmarkAdded;
			_bookmarkObserver.BookmarkUpdated -= bookmarkObserver_BookmarkUpdated;
			_bookmarkObserver.BookmarkRemoved -= bookmarkObserver_BookmarkRemoved;

			base.Dispose();
		}

		/// <summary>
		///     Отсылает запрос на получение видео-данных трека.
		/// </summary>
		/// <param name="rangeToRequest">Диапазон данных для загрузки.</param>
		/// <param name="limit">Количество загружаемых данных,</param>
		/// <param name="force">
		///     Параметры определяющие нужно ли заменить данные
		///     в треке или нет.
		/// </param>
		protected override void SendTrackDataRequest(TimeRange rangeToRequest, int limit, bool force)
		{
			// The result arrives later through RequestPartiallyCompleted; force is handed to the
			// processor unchanged.
			this.Processor.QueryArchiveAsync(Track.Id, Track.Camera, Track.Archives, rangeToRequest, limit, TimeSpan.Zero, force);
		}

		/// <summary>
		///     Отсылает запрос на получение границ архива.
		/// </summary>
		public void SendTrackBordersRequest()
		{
			// The answer comes back through RequestArchiveBordersCompleted and is applied only
			// when its key equals this track's id.
			Processor.QueryArchiveBordersAsync(Track.Id, Track.Camera, Track.Archives);
		}

        public override bool IsSupported(ITrackParams trackParams)
        {
            // Only tracks with archive data are handled by this part.
            return trackParams.HasArchive;
        }

		private void queryArchiveProcessor_RequestPartiallyCompleted(object sender,
			KeyValueDataEventArgs<IQueryArchiveRequest, IList<TimeRange>> e)
		{
			// Results for other tracks are skipped, and a null or empty list is dropped, since Min
			// and Max below would fail on an empty sequence.
			if (e.Key.TrackId != Track.Id || e.Value == null || e.Value.Count == 0)
			{
				return;
			}

			// The returned ranges span from the earliest begin to the latest end, e.g. [10:00–10:05]
			// and [10:20–10:30] give 10:00–10:30, gaps included; the fragment (the loaded data) starts
			// at the request's begin, as the archive answered for the time before the first range too.
			var rangeBegin = e.Value.Min(fragmentRange => fragmentRange.Begin);
			var rangeEnd = e.Value.Max(fragmentRange => fragmentRange.End);
			var range = new TimeRange(rangeBegin, rangeEnd);

			// The fragment can begin earlier than the cleared range, at the request's begin rather
			// than the earliest returned begin, but both end at rangeEnd.
			var fragment = new ArchiveFragment(new TimeRange(e.Key.Range.Begin, rangeEnd), e.Value);

			// Old data in the returned span is cleared before adding, so ranges that vanished from the
			// archive don't stay on the timeline.
			Track.ArchiveFragments.ClearDataInRange(range);
			Track.ArchiveFragments.AddFragment(fragment, TimeSpan.Zero);

			OnFragmentDownloaded(fragment.Range, archiveTrackParams);
		}

		private void queryArchiveProcessor_RequestArchiveBordersCompleted(object sender,
			KeyValueDataEventArgs<Guid, TimeRange> e)
		{
			// Borders equal to the stored ones change nothing, so there is no clearing and no
			// notification.
			if (e.Key != Track.Id || Track.ArchiveFragments.ArchiveBorders == e.Value)
			{
				return;
			}

			var oldBorders = Track.ArchiveFragments.ArchiveBorders;
			Track.ArchiveFragments.ArchiveBorders = e.Value;

			// Only shrinking borders clear data. For example, old 09:00–18:00 and new 10:00–17:00
			// clear and report 09:00–10:00 and 17:00–18:00, while widened borders are only stored.
			if (oldBorders.Begin < e.Value.Begin)
			{
				var range = new TimeRange(oldBorders.Begin, e.Value.Begin);
				Track.ArchiveFragments.ClearDataInRange(range);
				OnFragmentDownloaded(range, archiveTrackParams);
			}

			if (oldBorders.End > e.Value.End)
			{
				var range = new TimeRange(e.Value.End, oldBorders.End);
				Track.ArchiveFragments.ClearDataInRange(range);
				OnFragmentDownloaded(range, archiveTrackParams);
			}
		}

        private void bookmarkObserver_BookmarkAdded(object sender, DataEventArgs<Bookmark> e)
        {
            if (!IsBookmarkMatch(e.Data))
                return;

            AddBookmark(e.Data);
        }

        private void bookmarkObserver_BookmarkUpdated(object sender, DataEventArgs<Bookmark> e)
        {
            // A bookmark that no longer matches this track is removed, just as a deleted one would
            // be.
            if (!IsBookmarkMatch(e.Data))
            {
                removeBookmark(e.Data.Id);
                return;
            }

            // Existing content with this bookmark id is removed first, so the re-added bookmark
            // does not appear twice.
            Track.AlertEventFragments.RemoveContent(data => data.Bookmark?.Id == e.Data.Id);
            AddBookmark(e.Data);
        }

        private void bookmarkObserver_BookmarkRemoved(object sender, DataEventArgs<string> e)
        {
            removeBookmark(e.Data);
        }

        private void removeBookmark(string bookmarkId)
        {
            var changedRange = Track.AlertEventFragments.RemoveContent(data => data.Bookmark?.Id == bookmarkId);
            // A notification is sent only when something was removed, that is, when the returned
            // range is not Empty.
            if (changedRange != TimeRange.Empty)
            {
                OnFragmentDownloaded(changedRange, AlertTrackParams);
            }
        }
    }
}
