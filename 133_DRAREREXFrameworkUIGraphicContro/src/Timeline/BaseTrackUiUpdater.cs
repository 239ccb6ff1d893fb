/*
 * Trims and merges timeline segments of a generic segment type, where each segment has a Top, a
 * Bottom and a Type. Subclasses supply the two factory methods, and the shared methods call them
 * to build clipped or merged segments. OptimizeSegmentsToDraw joins neighbours in list order,
 * RemoveSegmentsWithoutArchive keeps only the parts covered by Recording segments, and
 * RemoveOverlappingSegments cuts out the parts covered by other segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline
{
    /// <summary>
    /// BaseTrackUiUpdater class 
    /// </summary>
    public abstract class BaseTrackUiUpdater<T> where T : ISegmentBase
    {
        #region Protected Methods

        /// <summary>
        /// The removal methods call this with the source segment and new bounds, and expect a
        /// segment cut to top..bottom.
        /// </summary>
        protected abstract T CreateSegment(T segment, float top, float bottom);

        /// <summary>
        /// The first argument is the running merged segment and the second is the next one in the
        /// list; the result becomes the new running segment.
        /// </summary>
        protected abstract T CreateCombinedSegment(T topSegment, T bottomSegment);

        #endregion Protected Methods
        
        #region Common Methods

        /// <summary>
        /// Optimizes the segments to draw.
        /// </summary>
        /// <param name="segments">The segments.</param>
        public List<T> OptimizeSegmentsToDraw(IList<T> segments)
        {
            var resultSegments = new List<T>();

            if (segments.Count == 0)
            {
                return resultSegments;
            }

            // Each segment is compared only with the running merge, so segments merge only when
            // they are next to each other in the list.
            var overlappingSegment = segments[0];
            for (int i = 1; i < segments.Count; i++)
            {
                // A gap of more than 0.5 or a change of Type starts a new segment: with a Bottom
                // of 10, a Top of 10.4 merges and a Top of 10.6 does not.
                if (segments[i].Top - overlappingSegment.Bottom > 0.5f || segments[i].Type != overlappingSegment.Type)
                {
                    resultSegments.Add(overlappingSegment);
                    overlappingSegment = segments[i];
                }
                else
                {
                    overlappingSegment = CreateCombinedSegment(overlappingSegment, segments[i]);
                }
            }

            // The last running segment is still pending when the loop ends.
            resultSegments.Add(overlappingSegment);

            return resultSegments;
        }

        /// <summary>
        /// Removes segments that do not have an archive segment at the same time
        /// </summary>
        public List<T> RemoveSegmentsWithoutArchive(IEnumerable<T> segments, IEnumerable<T> archiveSegments)
        {
            return segments.SelectMany(
                currentSegment =>
                {
                    var notOverlappedSegments = new List<T>();
                    // Overlap bounds are inclusive, so a Recording segment that only touches an
                    // edge still counts; a segment with no Recording overlap yields nothing.
                    foreach (var archiveSegment in archiveSegments.Where(segment => segment.Type == SegmentTypeUI.Recording && (segment.Top <= currentSegment.Bottom && segment.Bottom >= currentSegment.Top)))
                    {
                        // A covering archive segment adds the whole segment and ends the search;
                        // pieces added by earlier partial overlaps stay in the list.
                        if (archiveSegment.Top <= currentSegment.Top && archiveSegment.Bottom >= currentSegment.Bottom)
                        {
                            notOverlappedSegments.Add(currentSegment);
                            break;
                        }

                        // A partial overlap adds only the intersection, so one segment can come
                        // out as several pieces.
                        var top = Math.Max(archiveSegment.Top, currentSegment.Top);
                        var bottom = Math.Min(archiveSegment.Bottom, currentSegment.Bottom);
                        notOverlappedSegments.Add(CreateSegment(currentSegment, top, bottom));
                    }

                    return notOverlappedSegments;
                }).ToList();
        }

        public List<T> RemoveOverlappingSegments(IEnumerable<T> segments, IEnumerable<T> overlappingSegments)
        {
            var notOverlappedSegments = new List<T>();

            // The list is built once, so the filter below runs over it for every segment instead
            // of enumerating the source again.
            var sortedOverlappingSegments = overlappingSegments.ToList();

            foreach (var currentSegment in segments)
            {
                var remainingTimeIntervals = new List<(float start, float end)>
                {
                    (currentSegment.Top, currentSegment.Bottom)
                };

                // Strict comparisons skip segments that only touch an edge.
                foreach (var overlappingSegment in sortedOverlappingSegments.Where(seg => seg.Top < currentSegment.Bottom && seg.Bottom > currentSegment.Top))
                {
                    var updatedIntervals = new List<(float start, float end)>();

                    // Each remaining interval is cut by this segment: for (0,10) cut by (3,5), the
                    // result is (0,3) and (5,10).
                    foreach (var (start, end) in remainingTimeIntervals)
                    {
                        if (overlappingSegment.Top <= start && overlappingSegment.Bottom >= end)
                        {
                            continue;
                        }
                        else if (overlappingSegment.Top > start && overlappingSegment.Bottom < end)
                        {
                            updatedIntervals.Add((start, overlappingSegment.Top));
                            updatedIntervals.Add((overlappingSegment.Bottom, end));
                        }
                        else if (overlappingSegment.Top <= start && overlappingSegment.Bottom > start)
                        {
                            updatedIntervals.Add((overlappingSegment.Bottom, end));
                        }
                        else if (overlappingSegment.Top > start && overlappingSegment.Top < end)
                        {
                            updatedIntervals.Add((start, overlappingSegment.Top));
                        }
                        else
                        {
                            updatedIntervals.Add((start, end));
                        }
                    }

                    remainingTimeIntervals = updatedIntervals;

                    // Once nothing is left, later overlapping segments cannot change the result.
                    if (remainingTimeIntervals.Count == 0)
                    {
                        break;
                    }
                }

                foreach (var (start, end) in remainingTimeIntervals)
                {
                    notOverlappedSegments.Add(CreateSegment(currentSegment, start, end));
                }
            }

            return notOverlappedSegments;
        }

        #endregion Common Methods
    }
}
