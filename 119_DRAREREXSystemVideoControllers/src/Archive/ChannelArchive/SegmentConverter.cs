/*
 * Turns a channel's archive ranges and its detector, alert and signal-lost events into horizontal
 * segments for a timeline track, laying the archive out outward from the cursor. A gap between
 * recordings whose on-screen width stays under WIDTH_FACTOR of the timeline width is drawn to
 * scale as a WithoutArchive segment. A wider gap goes into a separate list as a fixed-width
 * fragment, and that list is passed to every GetOffsetForTime call, so each lookup sees the
 * fragments added before it. The gap under the cursor is handled first, then the ranges left of
 * the cursor (walked backwards) and right of it (walked forwards). Event segments are built last,
 * against the finished fragment list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.GraphicControls.Timeline;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Archive.ChannelArchive
{
    /// <summary>
    /// Supplies the CreateSegment and CreateCombinedSegment overrides for BaseTrackUiUpdater over
    /// ISegmentWithRange.
    /// </summary>
    public class SegmentConverter : BaseTrackUiUpdater<ISegmentWithRange>
    {
        /// <summary>
        /// Share of timeline.Width below which a gap is drawn to scale; with Width 1000 a gap stays
        /// to scale only while it spans less than 800 units.
        /// </summary>
        public const float WIDTH_FACTOR = 0.8f;

        /// <summary>
        /// The out list starts empty and every step below adds to it, so the order of the steps
        /// decides which fragments each offset lookup can see.
        /// </summary>
        public IList<ISegmentWithRange> ConvertTrackDataToSegments
            (
            IHorizontalTimeline timeline,
            ITimelineTrackData trackData,
            out List<ISegmentWithRange> withoutArchiveSegments
            )
        {
            withoutArchiveSegments = new List<ISegmentWithRange>();
            // The cursor gap is worked out before the archive passes, so a wide gap under the
            // cursor is already in the fragment list when archive offsets are computed; a narrow
            // one comes back here instead and joins the result later.
            List<ISegmentWithRange> withoutArchiveCentralSegmentCollection = findCentralWithoutArchiveSegment(timeline, trackData.ArchiveRecordCollection, withoutArchiveSegments);

            // Only archive and to-scale gap segments go through OptimizeSegmentsToDraw; event
            // segments are never passed to it.
            var result = OptimizeSegmentsToDraw(convertRangesToSegments(timeline, trackData.ArchiveRecordCollection, withoutArchiveSegments));
            var detectorSegmentCollection = convertToSegments(timeline, trackData.DetectorTriggeringCollection, withoutArchiveSegments);
            // Each event list is filtered against the archive result through
            // RemoveSegmentsWithoutArchive before it is appended.
            detectorSegmentCollection = RemoveSegmentsWithoutArchive(detectorSegmentCollection, result);
            var alertSegmentCollection = convertToSegments(timeline, trackData.AlertCollection, withoutArchiveSegments);
            alertSegmentCollection = RemoveSegmentsWithoutArchive(alertSegmentCollection, result);
            var signalLostSegmentCollection = convertSignalLostToSegments(timeline, trackData.SignalLostCollection, withoutArchiveSegments);
            signalLostSegmentCollection = RemoveSegmentsWithoutArchive(signalLostSegmentCollection, result);

            // The narrow cursor gap joins after optimization, and the sort with
            // WithoutArchiveSegmentComparer covers archive and gap segments only.
            result.AddRange(withoutArchiveCentralSegmentCollection);
            result.Sort(new WithoutArchiveSegmentComparer());
            // Event segments are appended after the sort, so they follow all archive and gap
            // segments, in detector, alert, signal-lost order.
            result.AddRange(detectorSegmentCollection);
            result.AddRange(alertSegmentCollection);
            result.AddRange(signalLostSegmentCollection);
            return result;
        }
        /// <summary>
        /// Copies a segment with a new vertical extent, keeping its time range and type.
        /// </summary>
        protected override ISegmentWithRange CreateSegment(ISegmentWithRange segment, float top, float bottom)
        {
            return new SegmentWithRange(top, bottom, segment.Range, segment.Type);
        }

        /// <summary>
        /// Merges two segments into one that covers both vertical extents and both time spans and
        /// takes the type of topSegment; tops 10 and 20 with bottoms 30 and 40 give 10 to 40.
        /// </summary>
        protected override ISegmentWithRange CreateCombinedSegment(ISegmentWithRange topSegment, ISegmentWithRange bottomSegment)
        {
            return new SegmentWithRange(Math.Min(topSegment.Top, bottomSegment.Top),
                Math.Max(topSegment.Bottom, bottomSegment.Bottom),
                new TimeRange(MathHelper.Min(topSegment.Range.Begin, bottomSegment.Range.Begin), MathHelper.Max(topSegment.Range.End, bottomSegment.Range.End)),
                topSegment.Type);
        }
        /// <summary>
        /// Returns an empty list when the cursor lies in any archive range; otherwise it looks for
        /// the nearest end at or before the cursor and the first begin at or after it.
        /// </summary>
        private static List<ISegmentWithRange> findCentralWithoutArchiveSegment(IHorizontalTimeline timeline, IEnumerable<TimeRange> archiveRanges, IList<ISegmentWithRange> withoutArchiveSegments)
        {
            DateTime leftEnd = DateTime.MinValue;
            DateTime rightBegin = DateTime.MinValue;
            List<ISegmentWithRange> result = new List<ISegmentWithRange>();

            //Если курсор находится на записях, то нет участка записи без записи
            if (archiveRanges.Any(range => range.IsInRange(timeline.CursorTime)))
            {
                return result;
            }

            //Выбор участка записи без записи в центре
            foreach (TimeRange range in archiveRanges)
            {
                // leftEnd keeps the latest end before the cursor seen so far; because the loop
                // stops at the first range beginning at or after the cursor, later ranges are
                // never checked, so the result relies on archiveRanges being in time order.
                if (range.End <= timeline.CursorTime && range.End > leftEnd)
                {
                    leftEnd = range.End;
                }

                // rightBegin is set only just before the break, so the first range that qualifies
                // ends the search.
                if (rightBegin == DateTime.MinValue && range.Begin >= timeline.CursorTime)
                {
                    rightBegin = range.Begin;
                    break;
                }
            }

            // поиск участка записи без записи, в котором лежит курсор
            if (leftEnd != DateTime.MinValue && rightBegin != DateTime.MinValue && leftEnd < rightBegin)
            {
                // Reached only when recordings lie on both sides of the cursor; if either side is
                // empty its edge stays at DateTime.MinValue and no gap is produced.
                float begin = timeline.GetOffsetForTime(leftEnd, withoutArchiveSegments);
                float end = timeline.GetOffsetForTime(rightBegin, withoutArchiveSegments);

                //по просьбе менеджеров участки без записей отображается фиксированными размерами
                if (end - begin < WIDTH_FACTOR * timeline.Width && !MathHelper.FloatEqual(end, begin))
                {
                    // A narrow gap of nonzero width goes to the returned list, drawn to scale.
                    result.Add(new SegmentWithRange(begin, end, new TimeRange(leftEnd, rightBegin), SegmentTypeUI.WithoutArchive));
                }
                else
                {
                    //расчет относительной позиции курсора на участке без записи
                    int imageWidth = timeline.GetWithoutArchiveFragmentImageWidth(rightBegin - leftEnd);
                    // Fraction of the gap already passed at the cursor; a gap from 10:00 to 12:00
                    // with the cursor at 10:30 gives 0.25.
                    double pos = (timeline.CursorTime - leftEnd).TotalMilliseconds / (rightBegin - leftEnd).TotalMilliseconds;

                    // The fixed-width fragment is shifted so the cursor keeps that same fraction
                    // inside it: CursorXOffset 500 and imageWidth 200 give 450 to 650.
                    float realBegin = (float)(timeline.CursorXOffset - imageWidth * pos);
                    float realEnd = realBegin+imageWidth;

                    addWithoutArchiveSegment(withoutArchiveSegments, leftEnd, rightBegin, realBegin, realEnd);
                }
            }
            return result;
        }

        /// <summary>
        /// Alerts whose range ends after the current local time are skipped, and an alert whose
        /// edges map to the same offset is dropped, so no zero-width alert segment is produced.
        /// </summary>
        private static List<ISegmentWithRange> convertToSegments(IHorizontalTimeline timeline, IEnumerable<ITimelineTrackAlertEventData> alerts, IList<ISegmentWithRange> withoutArchiveSegments)
        {
            List<ISegmentWithRange> result = new List<ISegmentWithRange>();
            foreach (ITimelineTrackAlertEventData alert in alerts)
            {
                float left = timeline.GetOffsetForTime(alert.Range.Begin, withoutArchiveSegments);
                DateTime endTime = alert.Range.End;
                if (endTime > DateTime.Now)
                {
                    continue;
                }
                float right = timeline.GetOffsetForTime(endTime, withoutArchiveSegments);

                if (!MathHelper.FloatEqual(left, right))
                {
                    result.Add(new SegmentWithRange(left, right, alert.Range, SegmentTypeUI.Alert));
                }
            }
            return result;
        }
        /// <summary>
        /// Same mapping for detector triggerings, without the check against the current time.
        /// </summary>
        private static List<ISegmentWithRange> convertToSegments(IHorizontalTimeline timeline, IEnumerable<ITimelineTrackDetectorTriggeringData> detectorData, IList<ISegmentWithRange> withoutArchiveSegments)
        {
            List<ISegmentWithRange> result = new List<ISegmentWithRange>();
            foreach (ITimelineTrackDetectorTriggeringData data in detectorData)
            {
                float left = timeline.GetOffsetForTime(data.Range.Begin, withoutArchiveSegments);
                float right = timeline.GetOffsetForTime(data.Range.End, withoutArchiveSegments);

                if (!MathHelper.FloatEqual(left, right))
                {
                    result.Add(new SegmentWithRange(left, right, data.Range, SegmentTypeUI.DetectorTriggering));
                }
            }
            return result;
        }
        /// <summary>
        /// Same mapping for plain signal-lost ranges.
        /// </summary>
        private static List<ISegmentWithRange> convertSignalLostToSegments(IHorizontalTimeline timeline, IEnumerable<TimeRange> eventData, IList<ISegmentWithRange> withoutArchiveSegments)
        {
            List<ISegmentWithRange> result = new List<ISegmentWithRange>();
            foreach (TimeRange data in eventData)
            {
                float left = timeline.GetOffsetForTime(data.Begin, withoutArchiveSegments);
                float right = timeline.GetOffsetForTime(data.End, withoutArchiveSegments);

                if (!MathHelper.FloatEqual(left, right))
                {
                    result.Add(new SegmentWithRange(left, right, data, SegmentTypeUI.SignalLost));
                }
            }
            return result;
        }
        /// <summary>
        /// The left pass inserts at index 0 and the right pass appends, so the result runs left to
        /// right; the fragment list is sorted only after both passes.
        /// </summary>
        private static List<ISegmentWithRange> convertRangesToSegments(IHorizontalTimeline timeline, IEnumerable<TimeRange> archiveRanges, List<ISegmentWithRange> withoutArchiveSegments)
        {
            List<ISegmentWithRange> result = new List<ISegmentWithRange>();

            convertLeftHalfOfRangesSegments(timeline, archiveRanges, withoutArchiveSegments, result);
            convertRightHalfOfRangesSegments(timeline, archiveRanges, withoutArchiveSegments, result);
            withoutArchiveSegments.Sort(new WithoutArchiveSegmentComparer());
            return result;
        }

        /// <summary>
        /// Walks the ranges ending at or after the cursor, forwards. previousRangeBegin holds the
        /// end time of the previous archive range and position holds its right offset;
        /// DateTime.MinValue marks the first pass, which adds no gap.
        /// </summary>
        private static void convertRightHalfOfRangesSegments(IHorizontalTimeline timeline, IEnumerable<TimeRange> archiveRanges, IList<ISegmentWithRange> withoutArchiveSegments, IList<ISegmentWithRange> result)
        {
            DateTime previousRangeBegin = DateTime.MinValue;
            float left;
            float previousRangeRightOffset = 0;
            float position = 0;
            //для corrected записей
            foreach (TimeRange correctedRange in archiveRanges.Where(range => range.End >= timeline.CursorTime))
            {
                TimeRange range = correctedRange;
                if (previousRangeBegin != DateTime.MinValue)
                {
                    // An overlapping range is skipped when the previous one covers it; otherwise
                    // it is trimmed to start at the previous end, so after 10:00–10:30,
                    // 10:20–10:40 becomes 10:30–10:40.
                    if (previousRangeBegin > range.Begin)
                    {
                        if (range.End <= previousRangeBegin)
                        {
                            continue;
                        }
                        range = new TimeRange(previousRangeBegin, range.End);
                    }
                    previousRangeRightOffset = position;
                    left = timeline.GetOffsetForTime(range.Begin, withoutArchiveSegments);
                    // A wide gap becomes a fixed fragment that starts at the previous right edge
                    // and is one image width long.
                    if (left - previousRangeRightOffset < WIDTH_FACTOR * timeline.Width)
                    {
                        result.Add(new SegmentWithRange(previousRangeRightOffset, correctEnd(previousRangeRightOffset, left),
                            new TimeRange(previousRangeBegin, range.Begin), SegmentTypeUI.WithoutArchive));
                    }
                    else
                    {
                        left = position + timeline.GetWithoutArchiveFragmentImageWidth(range.Begin - previousRangeBegin);
                        addWithoutArchiveSegment(withoutArchiveSegments, previousRangeBegin, range.Begin, previousRangeRightOffset, left);
                    }
                }
                // A range that begins at or before the cursor starts at CursorXOffset, so a range
                // covering the cursor is drawn from the cursor rightwards and meets the left
                // pass's part there; later ranges start at their own offset.
                previousRangeRightOffset = timeline.CursorXOffset;
                //если найдена запись справа от курсора, то ее начало соответствует правому краю множества записей
                //если запись найдена в пределах от начала до курсора, то мы ее будем искать снова, чтобы продлить
                //позицию конца до курсора
                if (range.Begin > timeline.CursorTime)
                {
                    previousRangeRightOffset = timeline.GetOffsetForTime(range.Begin, withoutArchiveSegments);
                }
                left = timeline.GetOffsetForTime(range.End, withoutArchiveSegments);
                result.Add(new SegmentWithRange(previousRangeRightOffset, correctEnd(previousRangeRightOffset, left),
                    range, SegmentTypeUI.Archive));
                // Stores this range's end time and right offset as the left side of the next gap.
                previousRangeBegin = range.End;
                position = left;
            }
        }

        /// <summary>
        /// A fragment is added only when its edges differ, so no zero-width fragment enters the
        /// list.
        /// </summary>
        private static void addWithoutArchiveSegment(IList<ISegmentWithRange> withoutArchiveSegments, DateTime beginTime, DateTime endTime, float begin, float end)
        {
            if (!MathHelper.FloatEqual(begin, end))
            {
                withoutArchiveSegments.Add(new SegmentWithRange(begin, end, new TimeRange(beginTime, endTime), SegmentTypeUI.WithoutArchive));
            }
        }

        /// <summary>
        /// Mirror of the right pass: ranges beginning at or before the cursor, in reverse, each
        /// inserted at index 0. previousRangeEnd holds the begin time of the range to the right and
        /// position holds its left offset.
        /// </summary>
        private static void convertLeftHalfOfRangesSegments(IHorizontalTimeline timeline, IEnumerable<TimeRange> archiveRanges, IList<ISegmentWithRange> withoutArchiveSegments, IList<ISegmentWithRange> result)
        {
            DateTime previousRangeEnd = DateTime.MinValue;
            float left;
            float previousRangeLeftOffset = 0;
            float position = 0;
            //для corrected записей
            foreach (var correctedRange in archiveRanges.Where(range => range.Begin <= timeline.CursorTime).ToList().CreateReverseIterator())
            {
                TimeRange range = correctedRange;
                if (previousRangeEnd != DateTime.MinValue)
                {
                    // An overlapping range is trimmed to end where the range to its right begins,
                    // or skipped if it lies entirely inside it.
                    if (previousRangeEnd < range.End)
                    {
                        if (range.Begin >= previousRangeEnd)
                        {
                            continue;
                        }
                        range = new TimeRange(range.Begin, previousRangeEnd);
                    }
                    left = timeline.GetOffsetForTime(range.End, withoutArchiveSegments);
                    previousRangeLeftOffset = position;

                    if (previousRangeLeftOffset - left < WIDTH_FACTOR * timeline.Width)
                    {
                        result.Insert(0, new SegmentWithRange(left, correctEnd(left, previousRangeLeftOffset),
                            new TimeRange(range.End, previousRangeEnd), SegmentTypeUI.WithoutArchive));
                    }
                    else
                    {
                        // A wide gap becomes a fragment that ends at the left edge of the range to
                        // its right and reaches one image width leftwards.
                        left = previousRangeLeftOffset - timeline.GetWithoutArchiveFragmentImageWidth(previousRangeEnd - range.End);
                        addWithoutArchiveSegment(withoutArchiveSegments, range.End, previousRangeEnd, left, previousRangeLeftOffset);
                    }
                }
                // A range ending before the cursor ends at its own offset; one that reaches the
                // cursor is clipped to CursorTime and ends at CursorXOffset.
                previousRangeLeftOffset = timeline.CursorXOffset;
                //если запись заканчивается после курсора, то отрисовываем ее до курсора
                if (range.End < timeline.CursorTime)
                {
                    previousRangeLeftOffset = timeline.GetOffsetForTime(range.End, withoutArchiveSegments);
                }
                else
                {
                    range = new TimeRange(range.Begin, timeline.CursorTime);
                }
                left = timeline.GetOffsetForTime(range.Begin, withoutArchiveSegments);
                result.Insert(0, new SegmentWithRange(left, correctEnd(left, previousRangeLeftOffset),
                    range, SegmentTypeUI.Archive));
                previousRangeEnd = range.Begin;
                position = left;
            }
        }
        /// <summary>
        /// An equal pair becomes a segment one unit wide: begin 120 and end 120 give end 121; any
        /// other end passes unchanged.
        /// </summary>
        private static float correctEnd(float begin, float end)
        {
            return MathHelper.FloatEqual(begin, end) ? end + 1 : end;
        }
    }
}
