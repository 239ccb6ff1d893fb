/*
 * Builds and refreshes the segment and flag models an archive timeline draws for each track, using
 * the data last passed to SetData. Start hooks the timeline size and scale events, and SetData,
 * size changes and scale-bounds changes each push a track id into a subject. Guid.Empty in that
 * subject stands for all tracks. The subject is buffered for 500 ms, deduplicated, passed through
 * ObserveOnMain and handled by updateTrackUiCollection, which turns each track's time ranges into
 * scale offsets and groups nearby flags. A pan of the visible range shifts existing offsets
 * instead of rebuilding, and Stop releases the subscriptions and removes all tracks from the
 * timeline.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Track;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using Constants = DRAREREX.System.Video.Contracts.Controllers.Archive.Constants;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.TrackBuilder
{
    public class ArchiveTrackBuilder
    {
        /// <summary>
        /// Length of the buffer window: update requests that arrive within this many milliseconds
        /// are handled as one batch.
        /// </summary>
        private const int WAIT_MILLISECONDS = 500;
        private bool _isStarted;
        private readonly BaseTrackUiUpdater<ISegmentUI> _trackUiUpdater;
        /// <summary>
        /// Carries ids of tracks to rebuild, with Guid.Empty meaning every track; a Subject does
        /// not replay, so ids pushed before Start or after Stop trigger nothing.
        /// </summary>
        private readonly Subject<Guid> _onTrackUiCollectionUpdated;
        /// <summary>
        /// Created anew on every Start and disposed in Stop; holds the event unsubscriptions and
        /// the buffered subscription.
        /// </summary>
        private CompositeDisposable _cleanup;

        private readonly IGraphicControlsFactory _factory;
        private readonly IArchiveTimeline _timeline;
        /// <summary>
        /// Track models keyed by track id: updated in place when the id is still in _data, added
        /// for new ids, removed once their id leaves _data.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IArchiveTrackUi> _tracks;

        /// <summary>
        /// Pixel heights that decide whether neighbouring flags merge; read from the timeline style
        /// on Start and on each skin change.
        /// </summary>
        private int _flagHeightNormal;
        private int _flagHeightGroup;
        private readonly ITimeScale _scale;
        /// <summary>
        /// Latest data from SetData, enumerated on every rebuild and by removeObsoleteTracks.
        /// </summary>
        private IEnumerable<ITimelineTrackData> _data;

        public ArchiveTrackBuilder(IArchiveTimeline timeline)
        {
            _timeline = timeline.ArgumentNotNull(nameof(timeline));
            _factory = _timeline.Factory;

            _tracks = new ConcurrentDictionary<Guid, IArchiveTrackUi>();
            _scale = _timeline.Scale;
            _data = new List<ITimelineTrackData>();
            _trackUiUpdater = new TrackUiUpdater();
            _onTrackUiCollectionUpdated = new Subject<Guid>();
        }

        public void Start()
        {
            // A second Start without Stop does nothing, so handlers are never attached twice.
            if (_isStarted)
                return;
            _isStarted = true;

            _timeline.ClientSizeChanged += timeline_ClientSizeChanged;
            _scale.ScaleBoundsChanged += scale_ScaleBoundsChanged;
            _scale.RangeChanged += scale_RangeChanged;
            _cleanup = new CompositeDisposable();
            _cleanup.Add(Disposable.Create(() =>
            {
                _timeline.ClientSizeChanged -= timeline_ClientSizeChanged;
                _scale.ScaleBoundsChanged -= scale_ScaleBoundsChanged;
                _scale.RangeChanged -= scale_RangeChanged;
            }));

            // Coalesces requests, e.g. ids A, B, A within 500 ms give one call with [A, B]; empty
            // windows are skipped.
            _cleanup.Add(_onTrackUiCollectionUpdated
                .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .Where(items => items.Count > 0)
                .ObserveOnMain()
                .Subscribe(changedTracks => updateTrackUiCollection(changedTracks.Distinct().ToList())));

            // Heights are read once here; later skin changes reach setFlagHeight through
            // SkinApplied, which is detached separately in Stop because it is not in _cleanup.
            setFlagHeight();
            _timeline.SkinApplied += timeline_SkinApplied;
        }

        public void Stop()
        {
            if (!_isStarted)
                return;
            _cleanup.Dispose();
            _isStarted = false;

            _timeline.SkinApplied -= timeline_SkinApplied;
            // Clearing first and then handing over the empty value collection removes every track
            // UI from the timeline; _data is kept.
            _tracks.Clear();
            _timeline.SetTrackUICollection(_tracks.Values);
        }

        public void SetData(IEnumerable<ITimelineTrackData> data, Guid? changedTrackId)
        {
            // A null changedTrackId becomes Guid.Empty, so all tracks rebuild; the rebuild waits
            // for the buffer and happens only while started.
            _data = data.ArgumentNotNull(nameof(data));
            onTrackUiCollectionUpdated(changedTrackId);
        }

        private void onScaleRangeChanged(TimeRange oldTimeRange)
        {
            // Equal spans mean the range was only panned, so the difference between the old
            // begin's offset and the new begin's offset in the new scale is applied to every flag
            // and segment instead of rebuilding them.
            if (oldTimeRange.Span == _scale.Range.Span)
            {
                var oldBeginTimePointInNewScale = AbstractTimeScale
                    .GetScaleOffsetForTime(oldTimeRange.Begin, _scale.Range, _scale.ScaleBounds);
                var newBeginTimePointInNewScale = AbstractTimeScale
                    .GetScaleOffsetForTime(_scale.Range.Begin, _scale.Range, _scale.ScaleBounds);
                moveTrackOffsets(oldBeginTimePointInNewScale - newBeginTimePointInNewScale);
                _timeline.UpdateTrackUICollection(_tracks.Values);
                return;
            }
            // A zoom changes every offset, so all tracks rebuild at once here rather than through
            // the buffered subject.
            updateTrackUiCollection(new List<Guid> {Guid.Empty});
        }

        /// <summary>
        /// Segment Top and Bottom are begin and end offsets along the scale, so both move by the
        /// same delta as the flag offsets.
        /// </summary>
        private void moveTrackOffsets(float offsetDelta)
        {
            foreach (var trackUi in _tracks)
            {
                trackUi.Value.Flags
                    .ForEach(flagUi =>
                    {
                        flagUi.UpdateOffset(flagUi.Offset + offsetDelta);
                    });
                trackUi.Value.Segments
                    .ForEach(segmentUi =>
                    {
                        segmentUi.UpdateBounds(
                            segmentUi.Top + offsetDelta,
                            segmentUi.Bottom + offsetDelta);
                    });
            }
        }

        private (IEnumerable<ISegmentUI> segments, IList<IFlagUI> flags) getArchiveSegmentsUiForTrack(
            ITimelineTrackData data)
        {
            var resultSegments = new List<ISegmentUI>();
            // Background segment from the later of the scale begin and the archive border begin to
            // the end point; it is the first entry of the result list.
            var whiteSegment = createSegmentUi(
                Guid.NewGuid(),
                SegmentTypeUI.WithoutArchive,
                MathHelper.Max(_scale.Range.Begin, data.ArchiveBorders.Begin),
                getEndTimePoint(_scale.Range),
                string.Empty,
                string.Empty,
                _scale.Range,
                _scale.ScaleBounds);

            var listAllSegment = data.ArchiveRecordCollection
                .Select(range => createSegmentUi(
                    Guid.NewGuid(),
                    SegmentTypeUI.Archive,
                    range.Begin,
                    range.End,
                    string.Empty,
                    string.Empty,
                    _scale.Range,
                    _scale.ScaleBounds))
                .ToList();
            listAllSegment.Sort(new SegmentComparer());

            resultSegments.Add(whiteSegment);
            // OptimizeSegmentsToDraw receives the list sorted by SegmentComparer. Flag placement
            // binary-searches the merged list it returns.
            var archiveSegments = _trackUiUpdater.OptimizeSegmentsToDraw(listAllSegment);

            // Detector segments keep their event id and tooltip, unlike the archive and alert
            // segments.
            var sortedDetectors = createDetectorSegments(data.DetectorTriggeringCollection);

            var detectorSegments = _trackUiUpdater.OptimizeSegmentsToDraw(sortedDetectors);
            // Detector segments are reduced to the parts that the archive segments cover.
            detectorSegments =
                _trackUiUpdater.RemoveSegmentsWithoutArchive(detectorSegments, archiveSegments);
            // hasSearchResult is true when any extended event carries a flag; in that case only
            // archive and detector segments are returned, with no alert or event segments.
            var flags = getFlagsUiForTrack(data, archiveSegments, out var hasSearchResult);
            if (hasSearchResult)
            {
                resultSegments.AddRange(archiveSegments);
                resultSegments.AddRange(detectorSegments);
                return (resultSegments, flags);
            }
            // Otherwise, alerts and extended events sorted by begin are clipped to the visible
            // range and widened to cover grouped flags. They are then limited to archive, and
            // detector segments overlapping them are dropped.
            var eventList = mergeAlertsAndExtendedEvents(data);
            var ranges = convertSortedEventsToRanges(eventList);
            var alertAndEventSegments = createSegments(ranges, _scale.Range, _scale.Bounds);
            var concatedAlertSegmentUi = concatAlertFragmentsForFlagGroups(alertAndEventSegments, flags);

            var segmentsToDraw = _trackUiUpdater.OptimizeSegmentsToDraw(concatedAlertSegmentUi);
            segmentsToDraw = _trackUiUpdater.RemoveSegmentsWithoutArchive(segmentsToDraw, archiveSegments);

            detectorSegments = _trackUiUpdater.RemoveOverlappingSegments(detectorSegments, segmentsToDraw);

            resultSegments.AddRange(archiveSegments);
            resultSegments.AddRange(detectorSegments);
            resultSegments.AddRange(segmentsToDraw);

            return (resultSegments, flags);
        }

        /// <summary>
        /// Builds one segment per detector triggering, sorted by SegmentComparer as
        /// OptimizeSegmentsToDraw expects.
        /// </summary>
        private IList<ISegmentUI> createDetectorSegments(
            IEnumerable<ITimelineTrackDetectorTriggeringData> detectors)
        {
            var result = detectors
                .Select(data => createSegmentUi(
                    data.EventGuid,
                    SegmentTypeUI.DetectorTriggering,
                    data.Range.Begin,
                    data.Range.End,
                    data.TooltipTitle,
                    data.TooltipText,
                    _scale.Range,
                    _scale.Bounds))
                .ToList();
            result.Sort(new SegmentComparer());
            return result;
        }

        /// <summary>
        /// Each flag whose alert has a segment yields one segment, widened over its child flags'
        /// alert segments, e.g. 100–120 with a child at 90–105 gives 90–120. Flags whose alert has
        /// no segment yield nothing.
        /// </summary>
        private static List<ISegmentUI> concatAlertFragmentsForFlagGroups(
            IDictionary<Guid, ISegmentUI> segments,
            IEnumerable<IFlagUI> flagsUi)
        {
            var res = new List<ISegmentUI>();

            foreach (var flagUi in flagsUi
                .Where(flagUi => segments.TryGetValue(flagUi.AlertGuid, out _)))
            {
                var segmentUi = segments[flagUi.AlertGuid];
                var childFlagDatas = flagUi.ChildFlagDatas;
                foreach (var flag in childFlagDatas
                    .Where(flag => segments.TryGetValue(flag.AlertGuid, out _)))
                {
                    var fragmentSegment = segments[flag.AlertGuid];
                    segmentUi = new SegmentUi(segmentUi.EventGuid, segmentUi.Type,
                        Math.Min(segmentUi.Top, fragmentSegment.Top),
                        Math.Max(segmentUi.Bottom, fragmentSegment.Bottom),
                        segmentUi.ToolTipTitle, segmentUi.ToolTipText);
                }
                res.Add(segmentUi);
            }
            res.Sort(new SegmentComparer());
            return res;
        }

        private IEnumerable<(Guid id, TimeRange range, SegmentTypeUI typeUi)> convertSortedEventsToRanges(
            IEnumerable<ITimelineTrackBaseEventData> eventList)
        {
            //here we change Archive to Green 
            var result = new List<(Guid, TimeRange, SegmentTypeUI typeUi)>();
            var scaleBeginTimePoint = _scale.Range.Begin;
            var scaleEndTimePoint = getEndTimePoint(_scale.Range);
            foreach (var archiveEvent in eventList)
            {
                // Input is sorted by range begin, so the first event starting after the end point
                // ends the loop; with an end point of DateTime.MaxValue it never breaks.
                if (archiveEvent.Range.Begin > scaleEndTimePoint)
                    break;
                if (archiveEvent.Range.End < scaleBeginTimePoint)
                    continue;
                var renderBeginSegment = archiveEvent.Range.Begin < scaleBeginTimePoint
                    ? scaleBeginTimePoint
                    : archiveEvent.Range.Begin;
                var renderEndSegment = archiveEvent.Range.End;
                // Events still running, or reaching past the end point, are drawn to the end
                // point, which is DateTime.MaxValue while now is inside the range.
                if (renderEndSegment >= scaleEndTimePoint || !archiveEvent.IsEnded)
                    renderEndSegment = scaleEndTimePoint;
                // Alert data maps tuning warnings and alarms to their own colours; every other
                // case, extended events included, is drawn as Alert.
                var renderSegmentType =
                    archiveEvent is ITimelineTrackAlertEventData alert
                        ? alert.SegmentType switch
                        {
                            SegmentType.TuningWarning => SegmentTypeUI.WarningColor,
                            SegmentType.TuningAlarm => SegmentTypeUI.AlarmColor,
                            _ => SegmentTypeUI.Alert
                        }
                        : SegmentTypeUI.Alert;
                result.Add((
                    archiveEvent.EventGuid,
                    new TimeRange(renderBeginSegment, renderEndSegment),
                    renderSegmentType));
            }
            return result;
        }

        /// <summary>
        /// Binary-searches the segments by Bottom for the first one not ending before the flag, and
        /// accepts the flag if that segment starts within delta after it. Example: segment 50–80,
        /// flag 45, delta 10 gives Top 50 ≤ 55, so true.
        /// </summary>
        private bool hasArchive(List<ISegmentUI> archiveSegments, float flagPos, float delta)
        {
            var segmentIndex = archiveSegments.LowerBound(segment => segment.Bottom, flagPos);
            return segmentIndex < archiveSegments.Count
                && archiveSegments[segmentIndex].Top <= flagPos + delta;
        }

        /// <summary>
        /// Same search from start; the strict comparison means a segment that begins exactly at end
        /// does not count as an intersection.
        /// </summary>
        private bool hasArchiveIntersection(List<ISegmentUI> archiveSegments, float start, float end)
        {
            var segmentIndex = archiveSegments.LowerBound(segment => segment.Bottom, start);
            return segmentIndex < archiveSegments.Count
                && archiveSegments[segmentIndex].Top < end;
        }

        /// <summary>
        /// Flags come from extended events when any exist, otherwise from alerts. Each is placed at
        /// its date's offset and kept only near archive, and a flag too close to the previous one
        /// is merged into it.
        /// </summary>
        private List<IFlagUI> getFlagsUiForTrack(
            ITimelineTrackData track,
            List<ISegmentUI> archiveSegments,
            out bool hasSearchResult)
        {
            var flagsTotal = new List<(ITimelineTrackFlagData alert, TimeRange range)>();
            flagsTotal.AddRange(track.ExtendedCollection
                .Where(alert => alert.AlertFlag != null)
                .Select(alert => (alert.AlertFlag, alert.Range)));
            hasSearchResult = flagsTotal.Any();
            if (!hasSearchResult)
                flagsTotal.AddRange(track.AlertCollection
                        .Where(alert => alert.AlertFlag != null)
                        .Select(alert => (alert.AlertFlag, alert.Range)));

            // OrderBy is stable, so flags with equal dates keep their collection order.
            var flagsCollection = flagsTotal.OrderBy(x => x.alert.Date).ToList();
            var resultFlags = new List<IFlagUI>();

            // ALERT_ARCHIVE_DELAY as a scale distance: a flag up to this far before an archive
            // segment still counts as having archive.
            var delta =
                AbstractTimeScale.GetScaleDistanceForDuration(
                    Constants.ALERT_ARCHIVE_DELAY,
                    _scale.Range,
                    _scale.Bounds);

            FlagUi lastFlagUi = null;

            foreach (var (alert, range) in flagsCollection)
            {
                // Relies on the date order: every later flag is also past the range end.
                if (alert.Date > _scale.Range.End)
                    break;
                var position = AbstractTimeScale.GetScaleOffsetForTime(alert.Date, _scale.Range, _scale.Bounds);
                var hasArchiveToDraw = hasArchive(archiveSegments, position, delta);
                // Tampering and camera start/stop flags also qualify when archive overlaps any
                // part of their event range, not only at their date.
                if (!hasArchiveToDraw &&
                    alert.Type.In(FlagType.Tampering, FlagType.CameraStartStop))
                {
                    var endPosition =
                        AbstractTimeScale.GetScaleOffsetForTime(range.End, _scale.Range, _scale.Bounds);
                    hasArchiveToDraw = hasArchiveIntersection(archiveSegments, position, endPosition);
                }

                if (hasArchiveToDraw)
                {
                    // A new flag starts when there is no previous one, when the gap reaches half
                    // the previous flag's height plus half the normal height, or when the type
                    // ranks higher. Example: heights of 20 and a previous single flag at 100 give
                    // 115 a gap of 15 < 20, so it merges unless its type ranks higher. With
                    // heights of 0, no flags ever merge.
                    if (lastFlagUi == null ||
                        Math.Abs(position - lastFlagUi.Offset) >=
                        flagHeight(lastFlagUi) / 2 + _flagHeightNormal / 2
                        || lastFlagUi.Type < alert.Type)
                    {
                        lastFlagUi = new FlagUi(alert, position);
                        resultFlags.Add(lastFlagUi);
                    }
                    else
                    {
                        lastFlagUi.AddFlag(alert);
                    }
                }
            }

            // Each flag orders the alerts merged into it.
            resultFlags.ForEach(f => f.Sort());

            return resultFlags;
        }

        private float flagHeight(FlagUi flag)
        {
            return flag.IsGroup ? _flagHeightGroup : _flagHeightNormal;
        }

        private static int compareAlertsByRangeBegin(ITimelineTrackBaseEventData x, ITimelineTrackBaseEventData y)
        {
            return x.Range.Begin.CompareTo(y.Range.Begin);
        }

        /// <summary>
        /// List.Sort is not stable, so alerts and extended events with equal begins may come out in
        /// either order.
        /// </summary>
        private IEnumerable<ITimelineTrackBaseEventData> mergeAlertsAndExtendedEvents(ITimelineTrackData trackData)
        {
            var resultCollection = new List<ITimelineTrackBaseEventData>();
            resultCollection.AddRange(trackData.AlertCollection);
            resultCollection.AddRange(trackData.ExtendedCollection);
            resultCollection.Sort(compareAlertsByRangeBegin);
            return resultCollection;
        }

        private void updateTrackUiCollection(ICollection<Guid> changedTracks)
        {
            // A zero-length visible range skips the rebuild entirely.
            if (_scale.Range.Span.TotalSeconds == 0)
                return;
            var isUpdateAll = changedTracks.Contains(Guid.Empty);
            var isAddingTracksToView = false;
            foreach (var track in _data)
            {
                if (_tracks.TryGetValue(track.TrackId, out var trackUi))
                {
                    // Existing tracks rebuild only when named in the batch or when Guid.Empty asks
                    // for all; new tracks are always built.
                    if (!isUpdateAll && !changedTracks.Contains(track.TrackId))
                        continue;
                    var (updatedTrackUiSegments, updatedTrackUiFlags) = getArchiveSegmentsUiForTrack(track);
                    trackUi.Archives = track.Archives;
                    trackUi.UpdateFlags(updatedTrackUiFlags);
                    trackUi.UpdateSegments(updatedTrackUiSegments);
                }
                else
                {
                    var (newTrackUiSegments, newTrackUiFlags) = getArchiveSegmentsUiForTrack(track);
                    _tracks.TryAdd(track.TrackId,
                        new ArchiveTrackUI(newTrackUiSegments, newTrackUiFlags, track.TrackId, track.Camera,
                            track.Archives, _factory));
                    isAddingTracksToView = true;
                }
            }
            // removeObsoleteTracks sits left of || so it runs even when tracks were added; the
            // full collection is reset only when membership changed.
            if (removeObsoleteTracks() || isAddingTracksToView)
                _timeline.SetTrackUICollection(_tracks.Values); // Adds or Removes all of Tracks
            // Every rebuild with remaining tracks tells the timeline to refresh them.
            if (_tracks.Values.Count > 0)
                _timeline.UpdateTrackUICollection(_tracks.Values);
        }

        private DateTime getEndTimePoint(TimeRange scaleRange)
        {
            // While now is not past the range end, the view is treated as open-ended and the end
            // point becomes DateTime.MaxValue.
            return DateTime.Now <= scaleRange.End ? DateTime.MaxValue : scaleRange.End;
        }

        private void scale_RangeChanged(object sender, DataEventArgs<TimeRange> e)
        {
            onScaleRangeChanged(e.Data);
        }

        private void scale_ScaleBoundsChanged(object sender, EventArgs e)
        {
            onTrackUiCollectionUpdated();
        }

        private void timeline_ClientSizeChanged(object sender, EventArgs e)
        {
            onTrackUiCollectionUpdated();
        }

        private void onTrackUiCollectionUpdated(Guid? changedTrackId = null)
        {
            // A missing id becomes Guid.Empty, so size and bounds changes rebuild all tracks.
            _onTrackUiCollectionUpdated.OnNext(changedTrackId ?? Guid.Empty);
        }

        private bool removeObsoleteTracks()
        {
            if (!_tracks.Any())
                return false;
            var obsoleteRemoved = false;
            // ToDictionary throws if _data holds two entries with the same TrackId.
            var actualTracks = _data.ToDictionary(key => key.TrackId, value => true);
            var obsoleteTrackKeys = _tracks.Keys.Where(trackUiKey => !actualTracks.ContainsKey(trackUiKey)).ToList();
            obsoleteTrackKeys.ForEach(trackUiKey =>
            {
                if (_tracks.TryRemove(trackUiKey, out var track) && track != null)
                    obsoleteRemoved = true;
            });
            return obsoleteRemoved;
        }

        private void setFlagHeight()
        {
            // Without a style both heights are 0, so the merge test in getFlagsUiForTrack always
            // starts a new flag.
            _flagHeightNormal = _timeline.Style?.FlagAlarm.Height ?? 0;
            _flagHeightGroup = _timeline.Style?.FlagAlarmGroup.Height ?? 0;
        }

        private void timeline_SkinApplied(object sender, EventArgs e)
        {
            setFlagHeight();
        }

        private IDictionary<Guid, ISegmentUI> createSegments(
            IEnumerable<(Guid, TimeRange, SegmentTypeUI)> ranges, TimeRange scaleRange, Rectangle scaleBounds)
        {
            var totalSegments = new Dictionary<Guid, ISegmentUI>();
            foreach (var (id, timeLiveArchive, typeUi) in ranges)
            {
                var segmentUi = createSegmentUi(
                    id,
                    typeUi,
                    timeLiveArchive.Begin,
                    timeLiveArchive.End,
                    string.Empty,
                    string.Empty,
                    scaleRange,
                    scaleBounds);
                // When ids repeat, the first segment for each id is kept and later ones are
                // ignored.
                if (!totalSegments.ContainsKey(id))
                    totalSegments.Add(id, segmentUi);
            }
            return totalSegments;
        }

        private ISegmentUI createSegmentUi(
            Guid eventGuid,
            SegmentTypeUI type,
            DateTime beginTime,
            DateTime endTime,
            string tooltipTitle,
            string tooltipText,
            TimeRange scaleRange,
            Rectangle scaleBounds)
        {
            // Top is the begin time's offset and Bottom the end time's offset in the given range
            // and bounds.
            var position = AbstractTimeScale.GetScaleOffsetForTime(beginTime, scaleRange, scaleBounds);
            var endPosition = AbstractTimeScale.GetScaleOffsetForTime(endTime, scaleRange, scaleBounds);

            return new SegmentUi(eventGuid, type, position, endPosition, tooltipTitle, tooltipText);
        }
    }
}
