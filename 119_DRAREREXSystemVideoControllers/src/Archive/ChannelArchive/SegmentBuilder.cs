/*
 * Lays out one timeline track of archive, no-archive gap, detector and alert segments around the
 * cursor, converting record times to horizontal pixel offsets. Archive ranges are walked outward
 * from the cursor, first to the left and then to the right, and the walk stops once segments leave
 * the visible area. Gaps too wide to draw to scale are replaced by fixed-width fragments and
 * collected in a shared WithoutArchiveSegments object. Every later time-to-offset conversion is
 * passed that collection, so gaps must be collected before detector and alert segments are
 * positioned. The combining and filtering steps come from BaseTrackUiUpdater through the two
 * overrides and the inherited helpers.
 */
namespace DRAREREX.System.Video.Controllers.Archive.ChannelArchive
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using Framework.UI.Contracts.Archive.Data;
    using Framework.UI.Contracts.GraphicControls.Timeline;
    using Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
    using Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
    using Framework.UI.GraphicControls.Timeline;
    using Framework.Utility;

    public class SegmentBuilder : BaseTrackUiUpdater<ISegmentWithRange>
    {
        private readonly IHorizontalTimeline _timeline;
        private readonly ITimelineTrackData _trackData;

        /// <summary>
        /// A gap narrower than this fraction of the timeline width is drawn to scale; a wider one
        /// is replaced by a fixed-width fragment image.
        /// </summary>
        private const float WIDTH_FACTOR = 0.4f;
        /// <summary>
        /// Captured once at construction, e.g. a 1000 px timeline gives 400 px.
        /// </summary>
        private readonly float _shortWithoutArchiveSegmentWidth;
        private readonly int _precision;

        public SegmentBuilder(IHorizontalTimeline timeline, ITimelineTrackData trackData)
        {
            _timeline = timeline;
            _trackData = trackData;
            _shortWithoutArchiveSegmentWidth = WIDTH_FACTOR * _timeline.Width;
            // The cast applies before the multiplication, so 2.7 seconds per pixel becomes 2 and
            // then 2000; this value is the tolerance passed to IsIntersectWith when filtering
            // detector and alert ranges.
            _precision = (int)_timeline.SecondsInOnePixel * 1000;
        }

        public IEnumerable<ISegmentWithRange> Build(out IEnumerable<ISegmentWithRange> withoutArchiveSegments)
        {
            var collectedWithoutArchiveSegments = new WithoutArchiveSegments(_timeline.CursorTime);
            var result = new List<ISegmentWithRange>();

            ISegmentWithRange centerWithoutArchiveSegment;
            // This runs first because it may add the compressed gap around the cursor to the
            // collection that all later offset conversions read.
            if (findCentralWithoutArchiveSegment(_trackData.ArchiveRecordCollection, collectedWithoutArchiveSegments, out centerWithoutArchiveSegment))
            {
                result.Add(centerWithoutArchiveSegment);
            }

            var archiveSegments = OptimizeSegmentsToDraw(createArchiveSegments(_trackData.ArchiveRecordCollection, collectedWithoutArchiveSegments));
            result.AddRange(archiveSegments);

            // Sorting here only serves getLimits, which reads the first and last entries; the list
            // is cleared and refilled in drawing order afterwards.
            result.Sort(new SegmentComparer());
            var limits = getLimits(result); //limits are archive borders narrowed to the first and last segment in result

            var detectorTriggeringSegments = createDetectorTriggeringSegments(_trackData.DetectorTriggeringCollection, limits, collectedWithoutArchiveSegments);
            // Detector and alert segments are built after the archive segments so their offsets
            // account for every collected gap.
            var detectorTriggerSegmentsToDraw = RemoveSegmentsWithoutArchive(detectorTriggeringSegments, archiveSegments);

            var alertSegments = createAlertSegments(_trackData.AlertCollection.Where(alert => alert.AlertFlag != null), limits, collectedWithoutArchiveSegments);
            var alertSegmentsToDraw = RemoveSegmentsWithoutArchive(alertSegments, archiveSegments);

            detectorTriggerSegmentsToDraw = RemoveOverlappingSegments(detectorTriggerSegmentsToDraw, alertSegmentsToDraw);

            // The list is rebuilt in layer order: no-archive centre, archive records, detector
            // triggers, then alerts.
            result.Clear();

            // foundSegment starts as a default segment rather than null, so the empty-range check
            // below is what keeps that default out of the output.
            if (centerWithoutArchiveSegment != null)
            {
                if (!centerWithoutArchiveSegment.Range.IsEmpty())
                {
                    result.Add(centerWithoutArchiveSegment); //no archive
                }
            }
            result.AddRange(archiveSegments); //record
            result.AddRange(detectorTriggerSegmentsToDraw);
            result.AddRange(alertSegmentsToDraw);
            withoutArchiveSegments = collectedWithoutArchiveSegments.AsList();
            return result;
        }

        private TimeRange getLimits(List<ISegmentWithRange> segments)
        {
            // Example: borders 08:00–20:00, first sorted segment beginning 09:00 and last ending
            // 18:00 give limits 09:00–18:00; with no segments the borders are returned unchanged.
            var scaleLimits = _trackData.ArchiveBorders;
            if (segments.Count > 0)
            {
                scaleLimits.Begin = MathHelper.Max(scaleLimits.Begin, segments.First().Range.Begin);
                scaleLimits.End = MathHelper.Min(scaleLimits.End, segments.Last().Range.End);
            }
            return scaleLimits;
        }

        /// <summary>
        /// Called by the base class to re-place a segment vertically while keeping its time range
        /// and type.
        /// </summary>
        protected override ISegmentWithRange CreateSegment(ISegmentWithRange segment, float top, float bottom)
        {
            return new SegmentWithRange(top, bottom, segment.Range, segment.Type);
        }

        /// <summary>
        /// Union of both segments: the smaller Top, larger Bottom and widest time span, with the
        /// type taken from topSegment; e.g. 10:00–10:05 and 10:03–10:09 combine to 10:00–10:09.
        /// </summary>
        protected override ISegmentWithRange CreateCombinedSegment(ISegmentWithRange topSegment, ISegmentWithRange bottomSegment)
        {
            return new SegmentWithRange(Math.Min(topSegment.Top, bottomSegment.Top), Math.Max(topSegment.Bottom, bottomSegment.Bottom), new TimeRange(
                                            MathHelper.Min(topSegment.Range.Begin, bottomSegment.Range.Begin),
                                            MathHelper.Max(topSegment.Range.End, bottomSegment.Range.End)), topSegment.Type);
        }

        /// <summary>
        /// Returns true only when the cursor sits in a gap narrow enough to draw to scale, handing
        /// that gap back in absolute offsets; a wider gap is recorded in withoutArchiveSegments,
        /// centred on the cursor, and false is returned.
        /// </summary>
        private bool findCentralWithoutArchiveSegment(IEnumerable<TimeRange> archiveRanges, WithoutArchiveSegments withoutArchiveSegments, out ISegmentWithRange foundSegment)
        {
            var leftEndTime = DateTime.MinValue;
            var rightBeginTime = DateTime.MinValue;
            foundSegment = default(SegmentWithRange);

            Func<TimeRange, bool> containsCursor = range => range.IsInRange(_timeline.CursorTime);
            // A cursor inside any archived range leaves no central gap to draw.
            if (archiveRanges.Any(containsCursor))
            {
                return
                    false; //cursor is inside an archived range
            }

            // The loop takes the latest end at or before the cursor, then stops at the first range
            // beginning at or after it, so the ranges are expected in ascending time order.
            foreach (var currentRange in archiveRanges)
            {
                if (currentRange.End <= _timeline.CursorTime && currentRange.End > leftEndTime)
                {
                    leftEndTime = currentRange.End;
                }

                if (currentRange.Begin >= _timeline.CursorTime)
                {
                    rightBeginTime = currentRange.Begin;
                    break;
                }
            }

            // If no range ends before the cursor or none begins after it, the matching time stays
            // at MinValue and no central gap is produced.
            if (leftEndTime != DateTime.MinValue && rightBeginTime != DateTime.MinValue && leftEndTime < rightBeginTime)
            {
                //width in scaleUnits calculated from zero graph point
                float begin = _timeline.GetOffsetForTime(leftEndTime, 0);
                float end = _timeline.GetOffsetForTime(rightBeginTime, 0);

                if (end - begin < _shortWithoutArchiveSegmentWidth && !MathHelper.FloatEqual(end, begin))
                {
                    //if segment without any archive are too small to show don't include it in segmentFrame
                    foundSegment = new SegmentWithRange(begin, end, new TimeRange(leftEndTime, rightBeginTime),
                                                        SegmentTypeUI.NoArchive);
                    return true;
                }

                // The wide gap is drawn at a width chosen by the timeline from its duration rather
                // than at scale.
                var localIntervalWidthToDraw = _timeline.GetWithoutArchiveFragmentImageWidth(rightBeginTime - leftEndTime);

                // Fraction of the gap already passed at the cursor, used to keep the cursor at the
                // same relative point inside the fragment.
                double intervalDurationRatio = (_timeline.CursorTime - leftEndTime).TotalMilliseconds / (rightBeginTime - leftEndTime).TotalMilliseconds;

                // Example: gap 10:00–12:00 with the cursor at 10:30 gives ratio 0.25; with a 200
                // px fragment it spans from cursor − 50 to cursor + 150.
                float localBegin = (float)(_timeline.CursorXOffset - localIntervalWidthToDraw * intervalDurationRatio);
                float localEnd = localBegin + localIntervalWidthToDraw;

                addWithoutArchiveSegment(withoutArchiveSegments, leftEndTime, rightBeginTime, localBegin, localEnd);
            }

            return false;
        }

        private List<ISegmentWithRange> createArchiveSegments(IEnumerable<TimeRange> archiveRanges, WithoutArchiveSegments withoutArchiveSegments)
        {
            var result = new List<ISegmentWithRange>();
            buildLeftHalfArchiveSegments(archiveRanges, withoutArchiveSegments, result);
            buildRightHalfArchiveSegments(archiveRanges, withoutArchiveSegments, result);
            // Sorting keeps the collected gaps in order for the offset conversions that follow.
            withoutArchiveSegments.Sort(new SegmentComparer());

            return result;
        }

        /// <summary>
        /// Walks the ranges that begin at or before the cursor from the nearest back to the
        /// earliest, inserting at index 0 so the list stays in time order.
        /// previousArchiveRangeBegin and leftSegmentEnd hold the time and pixel start of the range
        /// placed just to the right, and the gap between the two ranges is handled before each new
        /// range is placed.
        /// </summary>
        private void buildLeftHalfArchiveSegments(IEnumerable<TimeRange> archiveRanges, WithoutArchiveSegments withoutArchiveSegments, IList<ISegmentWithRange> result)
        {
            var previousArchiveRangeBegin = DateTime.MinValue;
            var leftSegmentEnd = 0f;
            var nextCenterSegmentBegin = _timeline.CursorXOffset;

            Func<TimeRange, bool> beginsBeforeCursor = range => range.Begin <= _timeline.CursorTime;

            foreach (var currentArchiveRange in archiveRanges.Where(beginsBeforeCursor).Reverse()) //from center of archive to the left
            {
                float begin, end;
                var range = currentArchiveRange;
                if (previousArchiveRangeBegin != DateTime.MinValue)
                {
                    // Overlapping ranges are clipped to end where the right-hand neighbour begins,
                    // and a range lying entirely inside that neighbour is skipped.
                    if (previousArchiveRangeBegin < range.End)
                    {
                        if (range.Begin >= previousArchiveRangeBegin)
                        {
                            continue;
                        }
                        range = new TimeRange(range.Begin, previousArchiveRangeBegin);
                    }
                    begin = _timeline.GetOffsetForTime(range.End, withoutArchiveSegments.BeforeCursorTimeSegments, withoutArchiveSegments.AfterCursorTimeSegments);
                    end = leftSegmentEnd;
                    // A short gap is drawn at its scaled offsets; a long one gets a fragment width
                    // ending at leftSegmentEnd and joins the collection, which shifts later
                    // conversions.
                    if (end - begin < WIDTH_FACTOR * _timeline.Width)
                    {
                        result.Insert(0, new SegmentWithRange(begin, correctEnd(begin, end), new TimeRange(range.End, previousArchiveRangeBegin), SegmentTypeUI.NoArchive));
                    }
                    else
                    {
                        begin = leftSegmentEnd - _timeline.GetWithoutArchiveFragmentImageWidth(previousArchiveRangeBegin - range.End);
                        addWithoutArchiveSegment(withoutArchiveSegments, range.End, previousArchiveRangeBegin, begin, end);
                    }
                }

                end = nextCenterSegmentBegin;
                // A range still running at the cursor is cut at the cursor time and ends at the
                // cursor's pixel offset.
                if (range.End < _timeline.CursorTime)
                {
                    end = _timeline.GetOffsetForTime(range.End, withoutArchiveSegments.BeforeCursorTimeSegments, withoutArchiveSegments.AfterCursorTimeSegments);
                }
                else
                {
                    range = new TimeRange(range.Begin, _timeline.CursorTime);
                }
                begin = _timeline.GetOffsetForTime(range.Begin, withoutArchiveSegments.BeforeCursorTimeSegments, withoutArchiveSegments.AfterCursorTimeSegments);

                result.Insert(0, new SegmentWithRange(begin, correctEnd(begin, end), range, SegmentTypeUI.Archive));
                // Once a segment starts left of offset 0, anything earlier would be off screen, so
                // the walk stops.
                if (begin < 0)
                {
                    return;
                }
                previousArchiveRangeBegin = range.Begin;
                leftSegmentEnd = begin;
            }
        }

        /// <summary>
        /// Mirrors the left half for ranges ending at or after the cursor, walking forward in time
        /// and appending. A range containing the cursor is visited by both halves: the left part
        /// ends at the cursor and this part starts there.
        /// </summary>
        private void buildRightHalfArchiveSegments(IEnumerable<TimeRange> archiveRanges, WithoutArchiveSegments withoutArchiveSegments, IList<ISegmentWithRange> result)
        {
            var previousArchiveRangeEnd = DateTime.MinValue;
            var previousSegmentBegin = 0f;
            var nextSegmentEnd = _timeline.CursorXOffset;
            // Segments are built until one ends past twice the cursor offset.
            var maxOffset = 2 * nextSegmentEnd;

            Func<TimeRange, bool> endsAfterCursor = range => range.End >= _timeline.CursorTime;

            foreach (var currentArchiveRange in archiveRanges.Where(endsAfterCursor))//from center of archive to the right
            {
                float begin, end;
                var range = currentArchiveRange;
                if (previousArchiveRangeEnd != DateTime.MinValue)
                {
                    // A range overlapping the previous one is trimmed to start at its end; one
                    // contained inside it is skipped.
                    if (previousArchiveRangeEnd > range.Begin)
                    {
                        if (range.End <= previousArchiveRangeEnd)
                        {
                            continue;
                        }
                        range = new TimeRange(previousArchiveRangeEnd, range.End);
                    }
                    begin = previousSegmentBegin;
                    end = _timeline.GetOffsetForTime(range.Begin, withoutArchiveSegments.BeforeCursorTimeSegments, withoutArchiveSegments.AfterCursorTimeSegments);
                    // Same short-versus-fragment choice as the left half, but the fragment grows
                    // rightward from previousSegmentBegin.
                    if (end - begin < _shortWithoutArchiveSegmentWidth)
                    {
                        result.Add(new SegmentWithRange(begin, correctEnd(begin, end), new TimeRange(previousArchiveRangeEnd, range.Begin), SegmentTypeUI.NoArchive));
                    }
                    else
                    {
                        end = previousSegmentBegin + _timeline.GetWithoutArchiveFragmentImageWidth(range.Begin - previousArchiveRangeEnd);
                        addWithoutArchiveSegment(withoutArchiveSegments, previousArchiveRangeEnd, range.Begin, begin, end);
                    }
                }

                begin = nextSegmentEnd;
                // Ranges beginning at or before the cursor start at the cursor's pixel offset,
                // while their time range is left whole.
                if (range.Begin > _timeline.CursorTime)
                {
                    begin = _timeline.GetOffsetForTime(range.Begin, withoutArchiveSegments.BeforeCursorTimeSegments, withoutArchiveSegments.AfterCursorTimeSegments);
                }

                end = _timeline.GetOffsetForTime(range.End, withoutArchiveSegments.BeforeCursorTimeSegments, withoutArchiveSegments.AfterCursorTimeSegments);
                result.Add(new SegmentWithRange(begin, correctEnd(begin, end), range, SegmentTypeUI.Archive));
                if (end > maxOffset)
                {
                    return;
                }

                previousArchiveRangeEnd = range.End;
                previousSegmentBegin = end;
            }
        }

        /// <summary>
        /// Gaps with no pixel width are dropped, so zero-width fragments never reach the offset
        /// conversions.
        /// </summary>
        private static void addWithoutArchiveSegment(WithoutArchiveSegments withoutArchiveSegments, DateTime beginTime, DateTime endTime, float begin, float end)
        {
            if (!MathHelper.FloatEqual(begin, end))
            {
                withoutArchiveSegments.Add(new SegmentWithRange(begin, end, new TimeRange(beginTime, endTime), SegmentTypeUI.NoArchive));
            }
        }

        private List<ISegmentWithRange> createDetectorTriggeringSegments(IEnumerable<ITimelineTrackDetectorTriggeringData> detectorData, TimeRange scaleLimits, WithoutArchiveSegments withoutArchiveSegments)
        {
            return detectorData
                .Select(data => data.Range)
                .Where(range => range.IsIntersectWith(scaleLimits, _precision))
                .Select(range =>
                    {
                        var begin = _timeline.GetOffsetForTime(range.Begin, withoutArchiveSegments.BeforeCursorTimeSegments, withoutArchiveSegments.AfterCursorTimeSegments);
                        var end = _timeline.GetOffsetForTime(range.End, withoutArchiveSegments.BeforeCursorTimeSegments, withoutArchiveSegments.AfterCursorTimeSegments);
                        return new SegmentWithRange(begin, end, range, SegmentTypeUI.DetectorTrigger);
                    })
                .Select(segment => (ISegmentWithRange)segment)
                .ToList();
        }

        private List<ISegmentWithRange> createAlertSegments(IEnumerable<ITimelineTrackAlertEventData> alerts, TimeRange scaleLimits, WithoutArchiveSegments withoutArchiveSegments)
        {
            return alerts
                .Where(alert => alert.Range.Begin != alert.Range.End || alert.AlertFlag.Type.In(FlagType.ArchiveStart, FlagType.ArchiveStop) && alert.Range.IsIntersectWith(scaleLimits, _precision))
                .Select(alert =>
                    {
                        var alertRange = alert.Range;
                        var begin = _timeline.GetOffsetForTime(alertRange.Begin, withoutArchiveSegments.BeforeCursorTimeSegments, withoutArchiveSegments.AfterCursorTimeSegments);
                        var end = _timeline.GetOffsetForTime(alertRange.End, withoutArchiveSegments.BeforeCursorTimeSegments, withoutArchiveSegments.AfterCursorTimeSegments);
                        var isArchiveStartFlag = alert.AlertFlag?.Type == FlagType.ArchiveStart;
                        var isArchiveStopFlag = alert.AlertFlag?.Type == FlagType.ArchiveStop;


                        // Zero-width alerts are dropped unless they are archive start or stop
                        // markers, which stay visible even at a single point.
                        if (MathHelper.FloatEqual(begin, end) && !isArchiveStartFlag && !isArchiveStopFlag)
                        {
                            return (SegmentWithRange?)null;
                        }

                        // Start and stop flags get their own segment types; every other alert is
                        // typed Alert.
                        return new SegmentWithRange(begin, end, alertRange, isArchiveStartFlag ? SegmentTypeUI.ArchiveStart
                            : (isArchiveStopFlag ? SegmentTypeUI.ArchiveStop : SegmentTypeUI.Alert));
                    })
                .Where(segment => segment != null)
                .Select(segment => (ISegmentWithRange)segment.Value)
                .ToList();
        }

        /// <summary>
        /// Keeps a segment at least one pixel wide, e.g. begin 120 and end 120 become 120–121.
        /// </summary>
        private static float correctEnd(float begin, float end)
        {
            return MathHelper.FloatEqual(begin, end) ? end + 1 : end;
        }

    }
}
