/*
 * Keeps per-track bookmark caches and pushes the bookmarks that fall within ±1000 ms of the play
 * position into a viewport's IVideoDataBookmarks. UpdateTrackMetadata drives the flow. When the
 * cache's CheckFragmentsRange returns true, it prunes bookmarks outside the loaded range and
 * merges the track's alert events. It then rebuilds the visible set for the window and writes it
 * to the view when something changed or the view's ids differ. RangeWasUpdated and
 * TrackDataFilterWasUpdated reset CurrentLoadedRange to Empty and raise IsUpdateRequired. Bookmark
 * observer events replace cached bookmark objects by Id until Dispose detaches them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using Norvivio.Bl.Bookmarks;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Video.OpenGL.Archive
{
	public class UpdateTrackMetadataStrategy : IDisposable
    {
		/// <summary>
		/// Makes Dispose run only once and stops observer callbacks from touching the caches after
		/// disposal.
		/// </summary>
		private bool _isDisposed;
        private readonly IVideoMonitorModelProxy _videoModel;
        /// <summary>
        /// CurrentBookmarks in each cache maps an event Guid to its (range, bookmark) pair, and
        /// ShowBookmarks maps the Guids in the display window to their range.
        /// </summary>
        private readonly ConcurrentDictionary<ITrack, TrackShowEventCache> _trackShowEventCache;
        private readonly ITrackDataFilter _extractDataFilter;
        private readonly IBookmarkObserver _bookmarkObserver;
        
        public UpdateTrackMetadataStrategy(IVideoMonitorModelProxy videoModel, ITrackDataFilter extractDataFilter)
        {
            _videoModel = Guard.ArgumentNotNull(videoModel, "videoModel");
            _extractDataFilter = Guard.ArgumentNotNull(extractDataFilter, "extractDataFilter");
            _trackShowEventCache = new ConcurrentDictionary<ITrack, TrackShowEventCache>();
            // The event subscriptions below keep this instance referenced by the observer until
            // Dispose removes them.
            _bookmarkObserver = Guard.ArgumentNotNull(DependencyInjector.ServiceLocator.GetInstance<IBookmarkObserver>(), "BookmarkObserver");
			_bookmarkObserver.BookmarkAdded += bookmarkObserver_BookmarkAdded;
			_bookmarkObserver.BookmarkUpdated += bookmarkObserver_BookmarkUpdated;
        }

        /// <summary>
        /// Raised by RangeWasUpdated and TrackDataFilterWasUpdated; cleared only in
        /// UpdateTrackMetadata on the CheckFragmentsRange path.
        /// </summary>
        public bool IsUpdateRequired { get; private set; }

        public void RemoveTrackCache(ITrack track)
        {
            TrackShowEventCache trackCache;
            _trackShowEventCache.TryRemove(track, out trackCache);
        }

        public void UpdateTrackMetadata(ITrack track, int viewportId, DateTime position)
        {
            // A MinValue position means no time to show, so no cache is created and the view is
            // left as it is.
            if (track == null || position == DateTime.MinValue)
            {
                return;
            }
            TrackShowEventCache trackCache;
            if (!_trackShowEventCache.TryGetValue(track, out trackCache))
            {
                trackCache = new TrackShowEventCache();
                _trackShowEventCache.TryAdd(track, trackCache);
            }
            var viewModelIsNotUpToDated = false;

            // Pruning must come before merging: removeEventsNotInRange drops entries outside the
            // new loaded range, and checkNewCommentData then reconciles the entries inside it with
            // the track's events.
            if (trackCache.CheckFragmentsRange(position))
            {
                if (IsUpdateRequired)
                {
                    IsUpdateRequired = false;
                }
                var requestRange = trackCache.CurrentLoadedRange;

                viewModelIsNotUpToDated |= removeEventsNotInRange(trackCache.CurrentBookmarks, trackCache.ShowBookmarks, requestRange);
                viewModelIsNotUpToDated |= checkNewCommentData(track, trackCache, requestRange);
            }
            // The window is centred on the cache's CurrentPosition, not on the position argument.
            // For example, 12:00:05 gives 12:00:04 to 12:00:06.
            var showRange = getShowRangeForPosition(trackCache.CurrentPosition, 1000);
            viewModelIsNotUpToDated |= updateShowEvents(trackCache.CurrentBookmarks, trackCache.ShowBookmarks, showRange);

            IVideoDataBookmarks bookData = null;
            // Even when the cache did not change, the view may hold other ids, so it is compared.
            // The fetched object is reused below to avoid a second lookup.
            if (!viewModelIsNotUpToDated)
            {
                bookData = getVideoDataBookmarks(viewportId);
                if (!isBookmarkViewUpToDate(bookData, trackCache))
                {
                    viewModelIsNotUpToDated = true;
                }
            }

            if (viewModelIsNotUpToDated)
            {
                if (bookData == null)
                {
                    bookData = getVideoDataBookmarks(viewportId);
                }
                updateVideoDataBookmarks(bookData, trackCache);
            }
        }

        public void RangeWasUpdated(ITrack track, TimeRange range) //Use for forse update when time interval changed or track isn't loaded.
        {
            // An empty range could not intersect anything, so it is ignored.
            if (range == TimeRange.Empty)
            {
                return;
            }
            TrackShowEventCache trackCache;

            // Nothing is flagged for a track with no cache, or when the change lies outside the
            // loaded range.
            if (_trackShowEventCache.TryGetValue(track, out trackCache) 
                && trackCache.CurrentLoadedRange.IsIntersectWith(range))
            {
                trackCache.CurrentLoadedRange = TimeRange.Empty;
                IsUpdateRequired = true;
            }
        }

        /// <summary>
        /// Resets every cache and raises the flag even when no track is cached.
        /// </summary>
        public void TrackDataFilterWasUpdated()
        {
            foreach (var trackCache in _trackShowEventCache)
            {
                trackCache.Value.CurrentLoadedRange = TimeRange.Empty;
            }
            IsUpdateRequired = true;
        }

		public void HideObsoleteBookmarks(ITrack track, int viewportId, DateTime position)
        {
            TrackShowEventCache trackCache;
            if (track == null || !_trackShowEventCache.TryGetValue(track, out trackCache))
            {
                return;
            }
            
            // Unlike UpdateTrackMetadata, this window is centred on the position argument. Entries
            // are only removed here, never added, and CurrentBookmarks is not touched.
            var requestRange = getShowRangeForPosition(position, 1000);

            var updated = false;
            // The ToList snapshot lets entries be removed from the dictionary while iterating.
            trackCache.ShowBookmarks.ToList().ForEach(b =>            
            {
                if (!requestRange.IsIntersectWith(b.Value) 
                    && trackCache.ShowBookmarks.TryRemove(b.Key, out var range))
                {
                    updated = true;
                }
            });

            if (updated)
            {
                updateVideoDataBookmarks(getVideoDataBookmarks(viewportId), trackCache);
            }
        }

        public void Dispose()
        {
            // Disposal only detaches the observer handlers and leaves the caches in place.
            if (_isDisposed)
            {
                return;
            }

			_bookmarkObserver.BookmarkAdded -= bookmarkObserver_BookmarkAdded;
			_bookmarkObserver.BookmarkUpdated -= bookmarkObserver_BookmarkUpdated;
            _isDisposed = true;
        }
                
        /// <summary>
        /// Returns true only if a removed bookmark was visible. New bookmarks are added silently,
        /// because updateShowEvents later decides whether they enter the show set.
        /// </summary>
        private bool checkNewCommentData(ITrack track, TrackShowEventCache trackCache, TimeRange requestRange)
        {
            var alertEvents = track.AlertEventFragments.ExtractDataFor(requestRange, _extractDataFilter);

            var viewNotUpToDated = false;
            //Remove
            foreach (var curEvent in trackCache.CurrentBookmarks.ToList())
            {
                // Only entries overlapping the requested range are checked against the extracted
                // events; entries outside it are left to removeEventsNotInRange.
                if (requestRange.IsIntersectWith(curEvent.Value.First)
                    && !alertEvents.Any(eventData => eventData.EventGuid == curEvent.Key))
                {
                    trackCache.CurrentBookmarks.TryRemove(curEvent.Key, out var commentPair);
                    if (trackCache.ShowBookmarks.TryRemove(curEvent.Key, out var range))
                    {
                        viewNotUpToDated = true;
                    }
                }
            }
            //Add
            foreach (var eventData in alertEvents)
            {
                // TryAdd keeps an existing entry for the same Guid, so a cached bookmark keeps its
                // old range and object.
                if (!eventData.Bookmark.IsEmpty())
                {
                    trackCache.CurrentBookmarks.TryAdd(eventData.EventGuid, new Pair<TimeRange, Bookmark>(eventData.Range, eventData.Bookmark));
                }
            }
            return viewNotUpToDated;
        }

        #region Update EventShow Data

        /// <summary>
        /// Removes each event whose range misses the given range from both dictionaries. It reports
        /// a change only when the show set lost an entry.
        /// </summary>
        private bool removeEventsNotInRange<T>(IDictionary<Guid, Pair<TimeRange, T>> currentEvents, IDictionary<Guid, TimeRange> showEvents, TimeRange range)
        {
            var updated = false;
            foreach (var curEvent in currentEvents.ToList())
            {
                if (!range.IsIntersectWith(curEvent.Value.First))
                {
                    currentEvents.Remove(curEvent.Key);
                    if (showEvents.Remove(curEvent.Key))
                    {
                        updated = true;
                    }
                }
            }
            return updated;
        }

		/// <summary>
		/// First drops shown entries outside the window, then adds cached events that overlap it.
		/// TryAdd returns false for ids already shown, so re-adding them is not counted as a
		/// change.
		/// </summary>
		private bool updateShowEvents<T>(ConcurrentDictionary<Guid, Pair<TimeRange, T>> currentEvents, ConcurrentDictionary<Guid, TimeRange> showEvents, TimeRange range)
        {
            var updated = false;
            foreach (var eventData in showEvents.ToList())
            {
                if (!range.IsIntersectWith(eventData.Value))
                {
                    showEvents.TryRemove(eventData.Key, out var commentGuid);
                    updated = true;
                }
            }
            foreach (var eventData in currentEvents)
            {
                if (range.IsIntersectWith(eventData.Value.First) &&
                    showEvents.TryAdd(eventData.Key, eventData.Value.First))
                {
                    updated = true;
                }
            }
            return updated;
        }

        #endregion
        
        #region Update output VideoData
        
        private IVideoDataBookmarks getVideoDataBookmarks(int viewportId)
        {
            var videoData = _videoModel.Model.GetVideoData(viewportId);
            return videoData.BookmarkData;
        }

        private void updateVideoDataBookmarks(IVideoDataBookmarks bookmarks, TrackShowEventCache trackCache)
        {
            // A viewport without a bookmark object has nothing to write to.
            if (bookmarks == null)
            {
                return;
            }

            // The lookup by key relies on every ShowBookmarks Guid also being in CurrentBookmarks.
            // The code keeps this because entries are added to the show set only from
            // CurrentBookmarks, and every removal from CurrentBookmarks also removes them from the
            // show set.
            bookmarks.Bookmarks = trackCache.ShowBookmarks.Keys
                .Select(commentGuid => trackCache.CurrentBookmarks[commentGuid].Second)
                .ToList();
        }

        private bool isBookmarkViewUpToDate(IVideoDataBookmarks bookmarks, TrackShowEventCache trackCache)
        {
            // A null bookmark object counts as showing nothing. Cache entries missing from
            // CurrentBookmarks, or with a null bookmark or Id, are skipped. For example, a view
            // with {a, b} and a cache showing {a} returns false, which triggers a rewrite.
            var showIds = (bookmarks?.Bookmarks.Select(b => b.Id).ToHashSet()) ?? new HashSet<string>();
            var cacheValues = trackCache.ShowBookmarks.Keys
                .Select(k =>
                {
                    if (!trackCache.CurrentBookmarks.TryGetValue(k, out var bookmark))
                    {
                        return null;
                    }
                    return bookmark.Second?.Id;
                })
                .Where(id => id != null)
                .ToHashSet();

            return cacheValues.Count == showIds.Count && cacheValues.SetEquals(showIds);
        }

        #endregion

        #region Auxiliary

        private TimeRange getShowRangeForPosition(DateTime position, int showInterval)
        {
	        // The window is symmetric, so an interval of 1000 spans 2 seconds in total.
	        return new TimeRange(position.AddMilliseconds(-showInterval), position.AddMilliseconds(showInterval));
        }

		private void bookmarkObserver_BookmarkAdded(object sender, DataEventArgs<Bookmark> e)
		{
			updateBookmarkInCache(e.Data);
		}

		private void bookmarkObserver_BookmarkUpdated(object sender, DataEventArgs<Bookmark> e)
		{
			updateBookmarkInCache(e.Data);
		}

		/// <summary>
		/// Only cached bookmarks with a matching Id are replaced; a bookmark not yet in any cache
		/// is not added here.
		/// </summary>
		private void updateBookmarkInCache(Bookmark bookmark)
        {
            if (_isDisposed)
            {
                return;
            }
            // Keys is a snapshot, and TryGetValue skips a track removed by RemoveTrackCache in the
            // meantime.
            _trackShowEventCache.Keys.ForEach(key =>
            {
                if (_trackShowEventCache.TryGetValue(key, out var trackCache))
                {
                    trackCache.CurrentBookmarks.Values.ForEach(b =>
                    {
                        if (b.Second.Id == bookmark.Id)
                        {
                            b.Second = bookmark;
                        }
                    });
                }

            });
        }
        
        #endregion
    }
}
