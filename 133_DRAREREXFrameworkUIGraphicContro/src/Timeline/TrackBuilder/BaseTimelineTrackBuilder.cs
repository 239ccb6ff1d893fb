/*
 * Holds a timeline's scale and the current track data, and turns time ranges into segment UI
 * objects placed at offsets computed by AbstractTimeScale.GetScaleOffsetForTime from the scale
 * range and bounds. Start subscribes to the timeline's client size changes and to the scale's
 * bounds and range events, and each of these calls UpdateTrackUiCollection with true; Stop removes
 * the handlers again. SetData stores data and calls CreateTrackUiCollection, while UpdateData
 * calls UpdateTrackUiCollection with false. Both of those hooks are empty here, so derived
 * builders supply the actual track building.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Timeline.TrackBuilder
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;

    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts.Archive.Data;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.UI.GraphicControls.Timeline.Track;

    using TimeRange = DRAREREX.Framework.Utility.TimeRange;

    /// <summary>
    /// Track builder is responsible for building track UI. Track UI for any type should be inherited based on this class.
    /// </summary>
    public class BaseTimelineTrackBuilder<T> where T : ITimeScale
    {
        #region Private fields

        /// <summary>
        /// Guards Start and Stop so the handlers are attached only once, and detached only if they
        /// were attached.
        /// </summary>
        private bool _isStarted;
        private readonly BaseTrackUiUpdater<ISegmentUI> _trackUiUpdater;
        private readonly ITimeline<T> _timeline;

        #endregion Private fields

        #region C'tor

        protected BaseTimelineTrackBuilder(ITimeline<T> timeline)
        {
            _timeline = Guard.ArgumentNotNull(timeline, "timeline");
            // Scale is read from the timeline only here, so Start and Stop subscribe and
            // unsubscribe on this same instance.
            Scale = _timeline.Scale;
            // Data begins as an empty list, so overrides that run before any SetData call see an
            // empty sequence, not null.
            Data = new List<ITimelineTrackData>();
            _trackUiUpdater = new TrackUiUpdater();
        }

        #endregion C'tor

        #region BaseTimelineTrackBuilder Members

        public virtual void Start()
        {
            if (!_isStarted)
            {
                _isStarted = true;
                ((ILayoutableControl)_timeline).ClientSizeChanged += timeline_ClientSizeChanged;
                Scale.ScaleBoundsChanged += scale_ScaleBoundsChanged;
                Scale.RangeChanged += scale_RangeChanged;
            }
        }

        public virtual void Stop()
        {
            if (_isStarted)
            {
                ((ILayoutableControl)_timeline).ClientSizeChanged -= timeline_ClientSizeChanged;
                Scale.ScaleBoundsChanged -= scale_ScaleBoundsChanged;
                Scale.RangeChanged -= scale_RangeChanged;
                // The flag is cleared only after every handler is detached, so a later Start
                // subscribes afresh.
                _isStarted = false;
            }
        }

        public void SetData(ITimelineTrackData data)
        {
            Guard.ArgumentNotNull(data, "data");

            // A single item is wrapped in a one-element list, so both overloads rebuild through
            // the same path.
            IList<ITimelineTrackData> dataList = new List<ITimelineTrackData> {data};
            SetData(dataList);
        }

        /// <summary>
        /// Update data and UI
        /// </summary>
        public void UpdateData()
        {
            UpdateTrackUiCollection(false);
        }

        /// <summary>
        /// Set data and update UI
        /// </summary>
        /// <param name="data"></param>
        public void SetData(IEnumerable<ITimelineTrackData> data)
        {
            // The new sequence replaces any previous data rather than adding to it, and the UI is
            // then rebuilt from scratch.
            Data = Guard.ArgumentNotNull(data, "data");
            CreateTrackUiCollection();
        }

        #region Properties

        protected ITimeScale Scale { get; private set; }

        protected IEnumerable<ITimelineTrackData> Data { get; private set; }

        protected DateTime EndTimePoint
        {
            // If the current time has not yet passed the range end, the end is open and
            // DateTime.MaxValue is returned. For example, with the range ending at 18:00 and the
            // time now 17:30, this yields MaxValue; at 19:00 it yields 18:00.
            get { return DateTime.Now <= Scale.Range.End ? DateTime.MaxValue : Scale.Range.End; }
        }

        #endregion Properties

        protected virtual void CreateTrackUiCollection()
        {
        }

        /// <summary>
        /// Recreate track UI collection
        /// </summary>
        /// <param name="resetCache"> </param>
        protected virtual void UpdateTrackUiCollection(bool resetCache)
        {
        }

        /// <summary>
        /// Create archive segments UI for archive track
        /// </summary>
        /// <param name="data"> </param>
        /// <param name="flagsUi"> </param>
        /// <param name="segmentsOptimizedForDrawing"> </param>
        /// <returns>Unoptimized list ArchiveSegmentUi</returns>
        protected SynchronizedCollection<ISegmentUI> GetArchiveSegmentsUiForTrack(ITimelineTrackData data, IList<IFlagUI> flagsUi, out SynchronizedCollection<ISegmentUI> segmentsOptimizedForDrawing)
        {
            // The returned list starts with one background segment, followed by one Archive
            // segment per archive record.
            var totalArchiveSegments = new SynchronizedCollection<ISegmentUI>();
            
            // Outer bounds.
            ISegmentUI outerBounds = CreateSegmentUi(Guid.NewGuid(), SegmentTypeUI.WithoutArchive, MathHelper.Max(Scale.Range.Begin, data.ArchiveBorders.Begin), GetEndTimePoint(Scale.Range), string.Empty, string.Empty, Scale.Range, Scale.ScaleBounds);
            // The background WithoutArchive segment starts at the later of the scale start and the
            // archive border start, and runs to GetEndTimePoint.
            totalArchiveSegments.Add(outerBounds);

            // Ordinary segments.
            IEnumerable<ISegmentUI> archiveSegments = data.ArchiveRecordCollection.Select(range => CreateSegmentUi(Guid.NewGuid(), SegmentTypeUI.Archive, range.Begin, range.End, string.Empty, string.Empty, Scale.Range, Scale.ScaleBounds));
            // Select is lazy, so the segments are created only as AddRange enumerates them, each
            // with a new Guid.
            totalArchiveSegments.AddRange(archiveSegments);

            segmentsOptimizedForDrawing = new SynchronizedCollection<ISegmentUI>();
            // The updater builds the drawing list from the full list, which is returned unchanged
            // to the caller.
            segmentsOptimizedForDrawing.AddRange(_trackUiUpdater.OptimizeSegmentsToDraw(totalArchiveSegments));
            return totalArchiveSegments;
        }

        #region Validation functions

        /// <param name="ranges">IList of segments to process. Key - guid of segment, value - time range of event.</param>
        /// <param name="type"> </param>
        /// <param name="scaleRange">Scale range.</param>
        /// <param name="scaleBounds">Scale bounds.</param>
        public static IDictionary<Guid, ISegmentUI> CreateSegments(IEnumerable<Pair<Guid, TimeRange>> ranges, SegmentTypeUI type, TimeRange scaleRange, Rectangle scaleBounds)
        {
            IDictionary<Guid, ISegmentUI> resulirg = new Dictionary<Guid, ISegmentUI>();
            foreach (var data in ranges)
            {
                var segment = CreateSegmentUi(data.First, type, data.Second.Begin, data.Second.End, string.Empty, string.Empty, scaleRange, scaleBounds);
                // When a Guid repeats, the first segment is kept; later ones are still created and
                // then dropped.
                if (!resulirg.ContainsKey(data.First))
                {
                    resulirg.Add(data.First, segment);
                }
            }
            return resulirg;
        }

        public static DateTime GetEndTimePoint(TimeRange scaleRange)
        {
            return DateTime.Now <= scaleRange.End ? DateTime.MaxValue : scaleRange.End;
        }

        #endregion

        #endregion BaseTrackBuilder Members

        #region Events

        private void scale_RangeChanged(object sender, DataEventArgs<TimeRange> e)
        {
            // The event's data is passed on. By default the override simply rebuilds with the
            // cache reset.
            OnScaleRangeChanged(e.Data);
        }

        private void scale_ScaleBoundsChanged(object sender, EventArgs e)
        {
            // Changes to the pixel bounds invalidate every computed offset, so the cache is reset.
            UpdateTrackUiCollection(true);
        }

        private void timeline_ClientSizeChanged(object sender, EventArgs e)
        {
            UpdateTrackUiCollection(true);
        }

        /// <summary>
        /// Derived builders can override this to react to a range change without a full reset.
        /// </summary>
        protected virtual void OnScaleRangeChanged(TimeRange oldTimeRange)
        {
            UpdateTrackUiCollection(true);
        }

        #endregion Events

        #region ISegmentUi factory

        public static ISegmentUI CreateSegmentUi(Guid eventGuid, SegmentTypeUI type, DateTime beginTime, DateTime endTime, string tooltipTitle, string tooltipText, TimeRange scaleRange, Rectangle scaleBounds)
        {
            float begin = AbstractTimeScale.GetScaleOffsetForTime(beginTime, scaleRange, scaleBounds);
            // When the end time is DateTime.MaxValue from GetEndTimePoint, it is mapped through
            // the same offset function as any other time.
            float end = AbstractTimeScale.GetScaleOffsetForTime(endTime, scaleRange, scaleBounds);
            return new SegmentUi(eventGuid, type, begin, end, tooltipTitle, tooltipText);
        }

        #endregion
    }
}
