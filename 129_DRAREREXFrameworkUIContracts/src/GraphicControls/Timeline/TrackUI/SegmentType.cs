namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI
{
    /// <summary>
    /// Kinds of segment a track can hold; SegmentTypeUI below is a separate, smaller set of six
    /// values.
    /// </summary>
    public enum SegmentType
    {
        WithoutArchiveRecord,
        WithArchiveRecord,
        CreatedByOperator,
        CreatedByVideoDetector,
        CreatedByAudioDetector,
        CreatedBySensor,
        CreatedByExtendedSearch,
        Bookmark,
        BookmarkWithProtection,
        // older contract's names, for their callers (083 TimelineTrackDetectorTriggeringData, TimeSliceTrackData)
        None,
        Time
    }

    /// <summary>
    /// Display categories for segments, kept apart from SegmentType.
    /// </summary>
    public enum SegmentTypeUI
    {
        WithoutArchive,
        Archive,
        DetectorTriggering,
        Alert,
        Bookmark,
        BookmarkWithProtection,
        // Names of the same kinds in the timeline renderers (003's BaseTimelineRenderer).
        WithoutRecord = WithoutArchive,
        DetectorTriggered = DetectorTriggering,
        NormalBookmark = Bookmark
    }
}
