/*
 * Turns each timeline track's data into drawable UI pieces for a visible time range mapped onto a
 * pixel rectangle. Execute walks every track in the dictionary, and getSegmentsUiForTrack produces
 * three things per track: a full segment list, a merged segment list for drawing, and flags
 * grouped by vertical proximity. Archive segments are sorted and merged first, because flags and
 * later segment filtering depend on them. Alert segments are built only when no
 * extended-collection event carries a flag. All per-track results are then raised together through
 * TrackUiUpdated, marshalled toward the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Track;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.TrackBuilder
{
	/// <summary>
	/// Keeps the scale range, pixel bounds and flag heights fixed for one run; the base class
	/// supplies OptimizeSegmentsToDraw and RemoveSegmentsWithoutArchive, which call back into
	/// CreateSegment and CreateCombinedSegment.
	/// </summary>
	public class UpdateTrackUiCommand : BaseTrackUiUpdater<ISegmentUI>, ICommand
	{
		public event DataEventHandler<IList<UpdateTrackUiCommandResult>> TrackUiUpdated;

		/// <summary>
		/// Each track's collection mixes Archive-type segments, which get sorted and merged, with
		/// other types that pass through unchanged.
		/// </summary>
		private readonly IDictionary<ITimelineTrackData, SynchronizedCollection<ISegmentUI>> _trackData;
		private readonly TimeRange _scaleRange;
		private readonly Rectangle _scaleBounds;
		private readonly int _flagHeightGroup;
		private readonly int _flagHeightNormal;

		public UpdateTrackUiCommand(
			IDictionary<ITimelineTrackData, SynchronizedCollection<ISegmentUI>> trackData,
			TimeRange scaleRange,
			Rectangle scaleBounds,
			int flagHeightGroup,
			int flagHeightNormal)
		{
			_trackData = trackData;
			_flagHeightNormal = flagHeightNormal;
			_flagHeightGroup = flagHeightGroup;
			_scaleBounds = scaleBounds;
			_scaleRange = scaleRange;
		}

		/// <summary>
		/// Does all its work synchronously before returning an already completed task; the token is
		/// not consulted.
		/// </summary>
		public global::System.Threading.Tasks.Task ExecuteAsync(global::System.Threading.CancellationToken token = default) { Execute(); return global::System.Threading.Tasks.Task.CompletedTask; }

		public void Execute()
		{
			IList<UpdateTrackUiCommandResult> results = new List<UpdateTrackUiCommandResult>();

			// Produces one result per dictionary entry, tagged with that key's TrackId, in the
			// dictionary's enumeration order.
			foreach (var trackData in _trackData)
			{
				List<IFlagUI> trackFlagsUi;
				SynchronizedCollection<ISegmentUI> segmentsOptimizedForDrawing;
				SynchronizedCollection<ISegmentUI> trackSegmentsUi = getSegmentsUiForTrack(trackData.Key, trackData.Value,
				                                                                           out trackFlagsUi,
				                                                                           out segmentsOptimizedForDrawing);

				results.Add(new UpdateTrackUiCommandResult(trackData.Key.TrackId, trackFlagsUi, trackSegmentsUi, segmentsOptimizedForDrawing));
			}

			onTrackUiUpdated(results);
		}

		private void onTrackUiUpdated(IList<UpdateTrackUiCommandResult> results)
		{
			// The event fires once, after every track is processed, and the handler call is handed
			// to the located ISynchronizeInvoke so it can run on the UI thread when required.
			var syncInvoke = ServiceLocator.GetInstance<ISynchronizeInvoke>();

			syncInvoke.AsyncMarshalToUIThreadIfRequired(() => CallHelper.Call(TrackUiUpdated, this, results));
		}

		private SynchronizedCollection<ISegmentUI> getSegmentsUiForTrack(
			ITimelineTrackData data,
			IEnumerable<ISegmentUI> segmentsWithArchiveRecords,
			out List<IFlagUI> flagsUi,
			out SynchronizedCollection<ISegmentUI> segmentsOptimizedForDrawing)
		{
			SynchronizedCollection<ISegmentUI> result = new SynchronizedCollection<ISegmentUI>();

			// Holds the Archive-type segments taken from the input.
			List<ISegmentUI> alertSegments = segmentsWithArchiveRecords
				.Where(segment => segment.Type == SegmentTypeUI.Archive).ToList();

			segmentsOptimizedForDrawing = new SynchronizedCollection<ISegmentUI>();

			// Non-archive input segments go unchanged into both outputs.
			result.AddRange(segmentsWithArchiveRecords.Where(segment => segment.Type != SegmentTypeUI.Archive));
			segmentsOptimizedForDrawing.AddRange(result);

			// Archive segments must be sorted, and are merged, before getFlagsUiForTrack runs,
			// because hasArchive binary-searches the list by Bottom.
			alertSegments.Sort(new SegmentComparer());

			// This merged list is also what getFlagsUiForTrack searches, so it must stay sorted.
			var archiveSegments = OptimizeSegmentsToDraw(alertSegments);
			segmentsOptimizedForDrawing.AddRange(archiveSegments);

			IEnumerable<ISegmentUI> signalLostSegments = createSignalLostSegments(data.SignalLostCollection);
			IList<ISegmentUI> detectorSegments = createDetectorSegments(data.DetectorTriggeringCollection);

			// The full detector list goes into the result, while only the merged copy, filtered by
			// RemoveSegmentsWithoutArchive against what is queued for drawing so far, is drawn.
			IEnumerable<ISegmentUI> optimizedDetectorSegments = OptimizeSegmentsToDraw(detectorSegments);
			optimizedDetectorSegments = RemoveSegmentsWithoutArchive(optimizedDetectorSegments, segmentsOptimizedForDrawing);

			result.AddRange(signalLostSegments);
			result.AddRange(detectorSegments);
			segmentsOptimizedForDrawing.AddRange(signalLostSegments);
			segmentsOptimizedForDrawing.AddRange(optimizedDetectorSegments);

			bool isSearchResult;
			// isSearchResult comes back true when the extended collection supplied the flags, and
			// that skips the alert segments below.
			flagsUi = getFlagsUiForTrack(data, archiveSegments, out isSearchResult);

			if (!isSearchResult)
			{
				// Events arrive sorted by range begin, which convertSortedEventsToRanges needs for
				// its early break; CreateSegments returns segments keyed by event Guid, and each
				// kept flag becomes one segment.
				IEnumerable<ITimelineTrackBaseEventData> events = mergeAlertsAndExtendedEvents(data);
				List<ISegmentUI> alertFlagsSegments = concatAlertFragmentsForFlagGroups(
					BaseTimelineTrackBuilder<IArchiveTimeScale>.CreateSegments(convertSortedEventsToRanges(events), SegmentTypeUI.Alert, _scaleRange, _scaleBounds),
					flagsUi);

				// Sorting before OptimizeSegmentsToDraw, as for the archive and detector lists.
				alertFlagsSegments.Sort(new SegmentComparer());

				IEnumerable<ISegmentUI> optimizedAlertFlagSegments = OptimizeSegmentsToDraw(alertFlagsSegments);
				optimizedAlertFlagSegments = RemoveSegmentsWithoutArchive(optimizedAlertFlagSegments, segmentsOptimizedForDrawing);

				result.AddRange(alertFlagsSegments);
				segmentsOptimizedForDrawing.AddRange(optimizedAlertFlagSegments);
			}

			return result;
		}

		/// <summary>
		/// Combines alerts, minus DetectorZoneTriggering ones, with all extended events into one
		/// list sorted by range begin.
		/// </summary>
		private static IEnumerable<ITimelineTrackBaseEventData> mergeAlertsAndExtendedEvents(ITimelineTrackData trackData)
		{
			List<ITimelineTrackBaseEventData> eventList = new List<ITimelineTrackBaseEventData>();

			eventList.AddRange(from alert in trackData.AlertCollection where alert.SegmentType != SegmentType.DetectorZoneTriggering select alert);
			eventList.AddRange(trackData.ExtendedCollection);

			eventList.Sort(compareAlertsByRangeBegin);

			return eventList;
		}

		/// <summary>
		/// Copies identity, type and tooltip from the source segment and takes the new vertical
		/// bounds.
		/// </summary>
		protected override ISegmentUI CreateSegment(ISegmentUI segment, float top, float bottom)
		{
			return new SegmentUi(segment.EventGuid, segment.Type, top, bottom, segment.ToolTipTitle, segment.ToolTipText);
		}

		/// <summary>
		/// Keeps the top segment's identity and spans the union of both: 10–20 and 15–30 give
		/// 10–30.
		/// </summary>
		protected override ISegmentUI CreateCombinedSegment(ISegmentUI topSegment, ISegmentUI bottomSegment)
		{
			return new SegmentUi(topSegment.EventGuid, topSegment.Type,
				Math.Min(topSegment.Top, bottomSegment.Top),
				Math.Max(topSegment.Bottom, bottomSegment.Bottom),
				topSegment.ToolTipTitle, topSegment.ToolTipText);
		}

		/// <summary>
		/// Signal-lost segments carry Guid.Empty and localized tooltip text, and come back sorted.
		/// </summary>
		private IEnumerable<ISegmentUI> createSignalLostSegments(IEnumerable<TimeRange> srcRanges)
		{
			List<ISegmentUI> result = new List<ISegmentUI>();

			foreach (TimeRange range in srcRanges)
			{
				result.Add(BaseTimelineTrackBuilder<IArchiveTimeScale>.CreateSegmentUi(Guid.Empty, SegmentTypeUI.SignalLost,
					range.Begin, range.End, StringResources.ArchiveTimeline_Segments_SignalLost_TooltipTitle,
					StringResources.ArchiveTimeline_Segments_SignalLost_TooltipText, _scaleRange, _scaleBounds));
			}

			result.Sort(new SegmentComparer());

			return result;
		}

		/// <summary>
		/// Converts each detector triggering range to a pixel segment with its own Guid and
		/// tooltips, then sorts the list.
		/// </summary>
		private IList<ISegmentUI> createDetectorSegments(IEnumerable<ITimelineTrackDetectorTriggeringData> detectors)
		{
			List<ISegmentUI> result = new List<ISegmentUI>();

			foreach (ITimelineTrackDetectorTriggeringData detector in detectors)
			{
				result.Add(BaseTimelineTrackBuilder<IArchiveTimeScale>.CreateSegmentUi(detector.EventGuid, SegmentTypeUI.DetectorTriggering, detector.Range.Begin,
					detector.Range.End, detector.TooltipTitle, detector.TooltipText, _scaleRange, _scaleBounds));
			}

			result.Sort(new SegmentComparer());

			return result;
		}

		/// <summary>
		/// For each flag, looks up its alert segment and stretches it over its child flags'
		/// segments. A flag at 50–60 with a child at 70–80 gives 50–80. Flags whose own segment is
		/// missing are dropped, and missing children are ignored.
		/// </summary>
		private static List<ISegmentUI> concatAlertFragmentsForFlagGroups(IDictionary<Guid, ISegmentUI> segments, IEnumerable<IFlagUI> flagsUi)
		{
			List<ISegmentUI> result = new List<ISegmentUI>();

			foreach (IFlagUI mainFlagUi in flagsUi)
			{
				ISegmentUI segment;
				if (!segments.TryGetValue(mainFlagUi.AlertGuid, out segment))
					continue;

				foreach (ITimelineTrackFlagData childFlag in mainFlagUi.ChildFlagDatas)
				{
					ISegmentUI childSegment;
					if (!segments.TryGetValue(childFlag.AlertGuid, out childSegment))
						continue;

					segment = new SegmentUi(segment.EventGuid, segment.Type,
						Math.Min(segment.Top, childSegment.Top),
						Math.Max(segment.Bottom, childSegment.Bottom),
						segment.ToolTipTitle, segment.ToolTipText);
				}

				result.Add(segment);
			}

			return result;
		}

		/// <summary>
		/// Clips sorted events to the scale. It stops at the first event beginning after the scale
		/// end and skips events ending before the scale begin. Begin is clamped up to the scale
		/// begin. End becomes the scale end when it lies past it or the event has not ended. With
		/// the scale starting at 10:00, an event from 9:50 to 10:05 yields 10:00–10:05.
		/// </summary>
		private IEnumerable<Pair<Guid, TimeRange>> convertSortedEventsToRanges(IEnumerable<ITimelineTrackBaseEventData> eventList)
		{
			IList<Pair<Guid, TimeRange>> result = new List<Pair<Guid, TimeRange>>();
			
			DateTime scaleBegin = _scaleRange.Begin;
			DateTime scaleEnd = BaseTimelineTrackBuilder<IArchiveTimeScale>.GetEndTimePoint(_scaleRange);

			foreach (var alert in eventList)
			{
				if (alert.Range.Begin > scaleEnd)
					break;

				if (alert.Range.End < scaleBegin)
					continue;
				
				DateTime begin = alert.Range.Begin < scaleBegin ? scaleBegin : alert.Range.Begin;
				DateTime end = alert.Range.End;

				if (end >= scaleEnd || !alert.IsEnded)
					end = scaleEnd;

				result.Add(new Pair<Guid, TimeRange>(alert.EventGuid, new TimeRange(begin, end)));
			}

			return result;
		}

		/// <summary>
		/// Lower-bound search on Bottom over the sorted, merged archive list. The flag counts as
		/// covered when that segment's Top is within delta below it. For example, segment 100–200,
		/// flag at 95 and delta 10 give 100 &lt;= 105, which is true.
		/// </summary>
		private static bool hasArchive(List<ISegmentUI> archiveSegments, float flagPos, float delta)
		{
			int index = archiveSegments.LowerBound(segment => segment.Bottom, flagPos);

			return index < archiveSegments.Count && archiveSegments[index].Top <= flagPos + delta;
		}

		/// <summary>
		/// Flags come from the extended collection when any exist, otherwise from alerts. They are
		/// ordered by date, cut off past the scale end, and dropped without nearby archive, where
		/// delta is ALERT_ARCHIVE_DELAY in pixels. A flag joins the current group when its distance
		/// from the group's Offset is below half the group's height + half the normal height + 1.
		/// With normal height 10 and a non-group flag at 100, 108 joins it (8 &lt; 11) while 111
		/// starts a new flag.
		/// </summary>
		private List<IFlagUI> getFlagsUiForTrack(ITimelineTrackData track, List<ISegmentUI> archiveSegments, out bool hasSearchResult)
		{
			List<ITimelineTrackFlagData> flagsData = new List<ITimelineTrackFlagData>();
			flagsData.AddRange(track.ExtendedCollection.Where(alert => alert.AlertFlag != null).Select(alert => alert.AlertFlag));

			hasSearchResult = flagsData.Any();

			if (!hasSearchResult)
				flagsData.AddRange(track.AlertCollection.Where(alert => alert.AlertFlag != null).Select(alert => alert.AlertFlag));

			var sortedFlagsData = flagsData.OrderBy(alertFlag => alertFlag.Date);

			List<IFlagUI> result = new List<IFlagUI>();
			float delta = AbstractTimeScale.GetScaleDistanceForDuration(Constants.ALERT_ARCHIVE_DELAY, _scaleRange, _scaleBounds);

			FlagUi grouppedFlag = null;
			foreach (ITimelineTrackFlagData alertFlag in sortedFlagsData)
			{
				if (alertFlag.Date > _scaleRange.End)
					break;

				float top = AbstractTimeScale.GetScaleOffsetForTime(alertFlag.Date, _scaleRange, _scaleBounds);
				float height = AbstractTimeScale.GetScaleOffsetForTime(alertFlag.DateEnd, _scaleRange, _scaleBounds) - top;

				if (!hasArchive(archiveSegments, top, delta))
					continue;

				if (grouppedFlag == null || Math.Abs(top - grouppedFlag.Offset) >=
				    flagHeight(grouppedFlag)/2f + _flagHeightNormal/2f + 1f)
				{
					grouppedFlag = new FlagUi(alertFlag, top, height);

					result.Add(grouppedFlag);
				}
				else
				{
					grouppedFlag.AddFlag(alertFlag);
				}
			}

			// Each flag sorts its own contents once grouping is finished.
			result.ForEach(f => f.Sort());

			return result;
		}

		/// <summary>
		/// Grouped flags use the group height, single ones the normal height.
		/// </summary>
		private float flagHeight(FlagUi flag)
		{
			return flag.IsGroup ? _flagHeightGroup : _flagHeightNormal;
		}

		/// <summary>
		/// An empty group logs and returns an empty title. One item yields its own title, and more
		/// than one yields the shared group title.
		/// </summary>
		private static string getToolTipTitle(IEnumerable<ITimelineTrackFlagData> group)
		{
			if (!group.Any())
			{
				Log.Debug("[ArchiveTrackBuilder] Track flag data collection is empty");

				return string.Empty;
			}

			return group.Count() == 1
				? group.First().ToolTipTitle
				: StringResources.TimelineFlag_EventGroup_ToolTip_Title;
		}

		/// <summary>
		/// Orders events by range begin, rejecting null arguments through Guard.
		/// </summary>
		private static int compareAlertsByRangeBegin(ITimelineTrackBaseEventData x, ITimelineTrackBaseEventData y)
		{
			Guard.ArgumentNotNull(x, "first");
			Guard.ArgumentNotNull(y, "second");

			return x.Range.Begin.CompareTo(y.Range.Begin);
		}
	}
}
