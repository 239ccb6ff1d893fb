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
        Time,
        // older contract's name with no current counterpart, for its caller (133 UpdateTrackUiCommand): an alert of a
        // detector's zone; nothing in the running client makes one
        DetectorZoneTriggering = 11,
        // older contract's names with no current counterpart, for their caller (133 ArchiveTrackBuilder): an alert raised
        // while a detector is tuned, as a warning or an alarm; nothing in the running client makes one
        TuningWarning = 12,
        TuningAlarm = 13,
        // The name 083's temperature and moment-search parts give a detector's segment
        DetectorEvent = CreatedByVideoDetector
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
        NormalBookmark = Bookmark,
        // The horizontal timeline's names (119 SegmentBuilder, HorizontalTimelineController; 133 BaseTrackUiUpdater):
        // recorded archive, no archive, a detector trigger
        Recording = Archive,
        ArchiveRecord = Archive,
        NoArchive = WithoutArchive,
        EmptyBackground = WithoutArchive,
        DetectorTrigger = DetectorTriggering,
        // older contract's names, for their callers (119 SegmentBuilder): the flags where an archive starts and stops
        ArchiveStart = 6,
        ArchiveStop = 7,
        // The timeline renderers' names (003 ArchiveTimelineRenderer, HorizontalTimelineRenderer)
        SEGMENT_TYPE_UI_WITHOUT_RECORD = WithoutArchive,
        SEGMENT_TYPE_UI_ARCHIVE_RECORD = Archive,
        SEGMENT_TYPE_UI_ALERT = Alert,
        SEGMENT_TYPE_UI_DETECTOR_TRIGGERRING = DetectorTriggering,
        Detector = DetectorTriggering,
        // older contract's name, for its callers (003 HorizontalTimelineRenderer): a viewed area, drawn as a bookmark
        ViewArea = 8,
        // The horizontal timeline's name (133 HorizontalTimeline) for recorded footage with detected motion
        Motion = DetectorTriggering,
        // older contract's name with no current counterpart, for its caller (133 UpdateTrackUiCommand): where the
        // camera's signal was lost; nothing in the running client makes such a segment
        SignalLost = 9,
        // older contract's names with no current counterpart, for their caller (133 ArchiveTrackBuilder): the segments of
        // alerts raised while a detector is tuned; nothing in the running client makes them
        WarningColor = 10,
        AlarmColor = 11
    }
}
