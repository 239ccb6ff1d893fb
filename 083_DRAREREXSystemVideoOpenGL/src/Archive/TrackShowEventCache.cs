/*
 * Keeps a bookmark time window around the playback position and tells the caller when that window
 * must be reloaded. The two bookmark dictionaries are exposed for callers to fill and read.
 */
using System;
using System.Collections.Concurrent;
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Archive
{
	public class TrackShowEventCache
	{
		const int UPDATE_INTERVAL = 30000;
		const int FORESTALLING_INTERVAL = 10000;

		public TimeRange CurrentLoadedRange;
		public DateTime CurrentPosition;

		public ConcurrentDictionary<Guid, Pair<TimeRange, Bookmark>> CurrentBookmarks { get; }
		public ConcurrentDictionary<Guid, TimeRange> ShowBookmarks { get; }

		public TrackShowEventCache()
		{
			CurrentLoadedRange = TimeRange.Empty;
			CurrentBookmarks = new ConcurrentDictionary<Guid, Pair<TimeRange, Bookmark>>();
			ShowBookmarks = new ConcurrentDictionary<Guid, TimeRange>();
		}

		public bool CheckFragmentsRange(DateTime position)
		{
			// DateTime.MinValue means no position; CurrentPosition is left unchanged.
			if (position == DateTime.MinValue) 
				return false;

			CurrentPosition = position;

			// Reloads when no window is loaded or the position is within 10 s of either edge. For
			// window [0, 60 s]: position 45 s gives 55 < 60, no reload; position 51 s gives 61 ≥
			// 60 and the new window is [21 s, 81 s].
			if (CurrentLoadedRange == TimeRange.Empty ||
				CurrentPosition.AddMilliseconds(-FORESTALLING_INTERVAL) <= CurrentLoadedRange.Begin ||
				CurrentPosition.AddMilliseconds(FORESTALLING_INTERVAL) >= CurrentLoadedRange.End)
			{
				CurrentLoadedRange = new TimeRange(CurrentPosition.AddMilliseconds(-UPDATE_INTERVAL), CurrentPosition.AddMilliseconds(UPDATE_INTERVAL));
				return true;
			}
			return false;
		}
	}
}
