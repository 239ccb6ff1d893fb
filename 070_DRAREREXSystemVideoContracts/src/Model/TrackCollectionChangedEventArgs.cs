/*
 * Event data for a change in timeline track data: the full track array, the changed time range,
 * the track parameters and, optionally, the id of a changed track. Only the array is checked for
 * null, the rest are stored as given, and ChangedTrackId defaults to null.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.Archive.Data;

namespace DRAREREX.System.Video.Contracts.Model
{
	public class TrackCollectionChangedEventArgs : EventArgs
	{
		public ITimelineTrackData[] TrackCollection { get; }
		public TimeRange ChangedRange { get; }
		public ITrackParams TrackParams { get; }
		public Guid? ChangedTrackId { get; }

		public TrackCollectionChangedEventArgs(ITimelineTrackData[] trackCollection, TimeRange changedRange,
			ITrackParams trackParams, Guid? changedTrackId = null)
		{
			TrackCollection = Guard.ArgumentNotNull(trackCollection, nameof(trackCollection));
			ChangedRange = changedRange;
			TrackParams = trackParams;
			ChangedTrackId = changedTrackId;
		}	
	}
}
