/*
 * Defines the contracts that UI controls for telemetry presets and tours, camera thumbnails, a
 * time box and several timelines offer to the code that drives them, along with the enums they
 * share. The timeline contracts build on each other. ITimeline<T> is bound to an ITimeScale,
 * IArchiveTimeline fixes that scale to IArchiveTimeScale, and each renderer takes the control it
 * draws as an argument. IArchiveTimeline is given an ISelectionChangeStrategyBuilder whose Build
 * takes an IArchiveTimeline and a controls factory. The archive and horizontal timelines share a
 * Selection through ISelectionHolder. RecordingStatus and FlagType give several names to one
 * value, so those aliases compare equal.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel {
    /// <summary>
    /// SetPresetTourMode switches the panel between presets and tours, and
    /// LoadPresetsFromCollection and LoadTours fill each list. The events report user actions in
    /// three shapes: an int preset number for recall and removal, a whole TelemetryPreset for edit
    /// and add, and strings for tours.
    /// </summary>
    public interface ITelemetryPresetPanel : DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget, IGraphicControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutItem, DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport, IMouseSupport, IMouseEvents, System.IDisposable, DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeable, DRAREREX.Framework.UI.Utility.ITraversable, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableContainer {
        DRAREREX.Framework.UI.Contracts.GraphicControls.PresetListView.PresetListViewMode ViewMode { get; }
        string SelectedTour { get; }
        /// <summary>
        /// ViewMode is read-only, so this bool is the only member shown that changes the panel's
        /// mode.
        /// </summary>
        void SetPresetTourMode(bool isPresets);
        DRAREREX.BusinessLayer.Contracts.TelemetryPreset SelectedPreset { get; }
        /// <summary>
        /// Both selection methods take a preset number, the same kind of int that PresetRecalled
        /// and PresetRemoved carry, and both return a bool to the caller.
        /// </summary>
        bool SelectAndRecallPreset(int presetNumber);
        bool SelectPreset(int presetNumber);
        bool IsWaitingLogoVisible { get; set; }
        int PresetCount { get; }
        bool PresetPanelEnabled { get; set; }
        event DRAREREX.Framework.Utility.DataEventHandler<int> PresetRecalled;
        event DRAREREX.Framework.Utility.DataEventHandler<int> PresetRemoved;
        event DRAREREX.Framework.Utility.DataEventHandler<DRAREREX.BusinessLayer.Contracts.TelemetryPreset> PresetEdited;
        event DRAREREX.Framework.Utility.DataEventHandler<DRAREREX.BusinessLayer.Contracts.TelemetryPreset> PresetAdded;
        event DRAREREX.Framework.Utility.DataEventHandler<string> TourRemoved;
        event DRAREREX.Framework.Utility.DataEventHandler<string> TourRecalled;
        /// <summary>
        /// Unlike TourRemoved and TourRecalled, which carry only a string, this payload pairs a
        /// string with a list of string arrays.
        /// </summary>
        event DRAREREX.Framework.Utility.DataEventHandler<DRAREREX.Framework.Utility.Pair<string, System.Collections.Generic.IList<string[]>>> TourAdded;
        /// <summary>
        /// selectedPresetNumber is Nullable&lt;int&gt;, so passing null loads the presets without
        /// naming one to select. A non-null value is a preset number of the kind SelectPreset
        /// takes.
        /// </summary>
        void LoadPresetsFromCollection(System.Collections.Generic.IEnumerable<DRAREREX.BusinessLayer.Contracts.TelemetryPreset> presetCollection, System.Nullable<int> selectedPresetNumber);
        void LoadTours(System.Collections.Generic.IEnumerable<string> tours);
        /// <summary>
        /// The upper bound is a plain int that is set here. PresetCount is a separate read-only
        /// count, so the bound and the number of loaded presets are two different values.
        /// </summary>
        void SetMaxAllowedPresetNumber(int maxAllowedPresetNumber);
    }
    /// <summary>
    /// Add, edit and remove each pair a settable enabled flag with a click event. The OK button has
    /// a visibility flag instead of an enabled flag, and all four click events are plain
    /// EventHandler events with no payload.
    /// </summary>
    public interface ITelemetryPresetToolbar : DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget, IGraphicControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutItem, DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport, IMouseSupport, IMouseEvents, System.IDisposable, DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeable, DRAREREX.Framework.UI.Utility.ITraversable, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableContainer {
        bool IsAddButtonEnabled { get; set; }
        bool IsEditButtonEnabled { get; set; }
        bool IsRemoveButtonEnabled { get; set; }
        event System.EventHandler AddButtonClicked;
        event System.EventHandler RemoveButtonClicked;
        event System.EventHandler EditButtonClicked;
        event System.EventHandler OkButtonClicked;
        bool IsOkButtonVisible { get; set; }
    }
}
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail {
    /// <summary>
    /// CameraIdentity and Caption are read-only. Both viewport ids, the video data and the camera
    /// adapter can be reassigned after the object exists.
    /// </summary>
    public interface ICameraInfo {
        DRAREREX.BusinessLayer.Contracts.Domain.Component.IComponentIdentity CameraIdentity { get; }
        int ViewportId { get; set; }
        int NgpViewportId { get; set; }
        string Caption { get; }
        DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.IVideoData Data { get; set; }
        DRAREREX.BusinessLayer.Contracts.LogicalObjects.ICameraAdapter Camera { get; set; }
    }
    /// <summary>
    /// Adds a CameraInfo and a settable VideoData to a button-like thumbnail. VideoData has the
    /// same IVideoData type as CameraInfo.Data, but the contract keeps them as two separate
    /// members. SetConnectionBrokenState takes a bool, so the broken state can be both set and
    /// cleared.
    /// </summary>
    public interface ICameraThumbnail : DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail.IThumbnail, DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton.ICompositeBackgroundButton, DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton.IImageButton, DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ISimpleButton, DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget, IGraphicControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutItem, DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport, IMouseSupport, IMouseEvents, System.IDisposable, DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeable, DRAREREX.Framework.UI.Utility.ITraversable, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableContainer, ISelectableItem {
        ICameraInfo CameraInfo { get; }
        DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.IVideoData VideoData { get; set; }
        System.Drawing.Size ViewportSize { get; }
        void SetConnectionBrokenState(bool isConnectionBroken);
        void ProcessContentUpdate();
    }
}
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.TimeBox {
    /// <summary>
    /// Time is read-only, so SetTime is the only member shown that changes it. Its withMilliseconds
    /// flag is passed with each call rather than stored as a property.
    /// </summary>
    public interface ITimeBox : DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ISimpleButton, DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget, IGraphicControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutItem, DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport, IMouseSupport, IMouseEvents, System.IDisposable, DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeable, DRAREREX.Framework.UI.Utility.ITraversable, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableContainer {
        System.DateTime Time { get; }
        string PlayDirectionIcon { get; set; }
        RecordingStatus RecordingStatus { get; set; }
        bool CanBeVisible { get; set; }
        bool IsShort { get; set; }
        bool IsTimeEmpty { get; }
        bool ShowLiveText { get; set; }
        bool IsPlayDirectionIconVisible { get; set; }
        event System.EventHandler TextChanged;
        /// <summary>
        /// C# binds an optional parameter's default at the call site, from the static type used
        /// there. A call through this interface with no argument therefore passes false, whatever
        /// default an implementing class declares.
        /// </summary>
        int GetMaximumWidth(bool max = false);
        void SetTime(System.DateTime time, bool withMilliseconds);
    }
    /// <summary>
    /// Three composite backgrounds cover the normal, hovered and pressed states. The four icon
    /// strings match by name the On, Off, NotAvailable and NoAccess values of RecordingStatus, and
    /// no member is named for Disabled.
    /// </summary>
    public interface ITimeBoxStyle {
        ICompositeBackgroundImage HoveredBackgroundImage { get; set; }
        ICompositeBackgroundImage NormalBackgroundImage { get; set; }
        ICompositeBackgroundImage PressedBackgroundImage { get; set; }
        int RecordIconOffset { get; set; }
        System.Drawing.ContentAlignment ImageAlign { get; set; }
        string RecordStatusOnIcon { get; set; }
        string RecordStatusOffIcon { get; set; }
        string RecordStatusNotAvailableIcon { get; set; }
        string RecordStatusNoAccessToArchiveIcon { get; set; }
    }
    /// <summary>
    /// Only five distinct values exist, 0 through 4, and every other name is an alias. For example,
    /// Record, On and Active are all 1, so RecordingStatus.Record == RecordingStatus.Active holds.
    /// A switch cannot list two aliases of one value as separate case labels, and ToString or
    /// Enum.GetName on a shared value may return any of its names. A new, separate status needs 5,
    /// the next unused number.
    /// </summary>
    public enum RecordingStatus {
        Disabled = 0,
        On = 1,
        Off = 2,
        NoAccess = 3,
        // The configuration preview's names (111 PreviewController): recording, archive bound but not recording, no archive.
        Record = On,
        ArchiveOnly = Off,
        NotSet = Disabled,
        // older contract's name, for its callers (111 PreviewController, 133 TimeBox): no access to the archive bindings
        NotAvailable = 4,
        // The video channel's names (133 VideoChannelElementsPresenter, TimeBox): recording on, off, not
        // available, and no access to the archive
        Active = On,
        Inactive = Off,
        /// <summary>
        /// Unavailable is 4 through NotAvailable, while NoAccessToArchive is 3 through NoAccess, so
        /// the two are different statuses.
        /// </summary>
        Unavailable = NotAvailable,
        NoAccessToArchive = NoAccess,
    }
}
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline {
    /// <summary>
    /// The archive time scale renderer and the archive timeline renderer both derive from this
    /// base, which adds InvalidateTrackCache to IGraphicControlRenderer. A caller holding either
    /// renderer can invalidate its track cache without knowing which kind it has.
    /// IHorizontalTimelineRenderer does not derive from it.
    /// </summary>
    public interface IBaseTimelineRenderer : IGraphicControlRenderer, System.IDisposable {
        void InvalidateTrackCache();
    }
    /// <summary>
    /// Gives only a segment's type and its vertical extent as floats. Horizontal width and a time
    /// range come in ISegmentWithRange.
    /// </summary>
    public interface ISegmentBase {
        DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.SegmentTypeUI Type { get; }
        float Top { get; }
        float Bottom { get; }
    }
    /// <summary>
    /// IArchiveTimeline and IHorizontalTimeline both implement this, so code that reads or sets a
    /// selection can take either timeline through this one interface.
    /// </summary>
    public interface ISelectionHolder {
        DRAREREX.Framework.Utility.TimeRange Selection { get; set; }
    }
    /// <summary>
    /// Range is a TimeRange and ScaleBounds is an int Rectangle. GetTimeForOffset and
    /// GetScaleOffsetForTime convert in opposite directions between a float offset and a DateTime.
    /// RangeChanged carries the new TimeRange, while ScaleBoundsChanged carries no data.
    /// </summary>
    public interface ITimeScale : DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget, IGraphicControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutItem, DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport, IMouseSupport, IMouseEvents, System.IDisposable, DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeable, DRAREREX.Framework.UI.Utility.ITraversable, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableContainer {
        System.DateTime CursorTime { get; set; }
        DRAREREX.BusinessLayer.Contracts.Configuration.ShiftRotation ShiftRotation { get; set; }
        DRAREREX.Framework.Utility.TimeRange Range { get; set; }
        System.Drawing.Rectangle ScaleBounds { get; set; }
        bool IsItFinal { get; set; }
        System.TimeSpan PointIntervalTime { get; set; }
        int MaxPointCount { get; }
        event DRAREREX.Framework.Utility.DataEventHandler<DRAREREX.Framework.Utility.TimeRange> RangeChanged;
        event System.EventHandler ScaleBoundsChanged;
        /// <summary>
        /// Returns a DateTime for any float offset, with no found flag.
        /// IHorizontalTimeline.GetTimeForOffset differs: it reports through an out bool whether a
        /// time was found.
        /// </summary>
        System.DateTime GetTimeForOffset(float offset);
        float GetScaleOffsetForTime(System.DateTime time);
        void ChangeRangeScale(int shiftY, int changeByPointY);
        void ShiftScale(int delta);
    }
    /// <summary>
    /// Scale is typed by T, so IArchiveTimeline exposes its scale as an IArchiveTimeScale without a
    /// cast. The constraint T : ITimeScale keeps every Scale usable as a plain ITimeScale.
    /// </summary>
    public interface ITimeline<T> : DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget, IGraphicControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutItem, DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport, IMouseSupport, IMouseEvents, System.IDisposable, DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeable, DRAREREX.Framework.UI.Utility.ITraversable, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableContainer where T : ITimeScale {
        /// <summary>
        /// Its type matches the second parameter of ISelectionChangeStrategyBuilder.Build, so a
        /// timeline can hand a builder both itself and this factory.
        /// </summary>
        DRAREREX.Framework.UI.Contracts.Factories.IGraphicControlsFactory Factory { get; }
        System.DateTime CursorTime { get; }
        float CursorOffset { get; }
        DRAREREX.Framework.Utility.TimeRange Range { get; set; }
        System.Drawing.Rectangle TracksAreaBounds { get; }
        System.TimeSpan TimeScalePrecision { get; }
        float CurrentDateTimeOffset { get; }
        System.DateTime ScrollingTime { get; set; }
        System.Drawing.Point CurrentMouseLocation { get; set; }
        T Scale { get; }
        /// <summary>
        /// isItFinal defaults to false at the call site. CursorTimeChangeRequested carries the same
        /// pair of a DateTime and a bool, so a handler can pass both values straight on to this
        /// method.
        /// </summary>
        void SetCursorTime(System.DateTime cursorTime, bool isItFinal = false);
        bool IsPointAssociateWithTime(System.DateTime time, int point);
        event DRAREREX.Framework.Utility.KeyValueDataEventHandler<System.DateTime, bool> CursorTimeChangeRequested;
        /// <summary>
        /// Unlike ITimeScale.RangeChanged, this event carries no data, so a handler has to read
        /// Range to learn the new value.
        /// </summary>
        event System.EventHandler RangeChanged;
        event System.EventHandler TracksAreaBoundsChanged;
        event System.EventHandler SliderLocationChanged;
    }
}
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive {
    // Archive Timeline
    public interface IArchiveTimeScale : ITimeScale, DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget, IGraphicControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutItem, DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport, IMouseSupport, IMouseEvents, System.IDisposable, DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeable, DRAREREX.Framework.UI.Utility.ITraversable, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableContainer {
        /// <summary>
        /// The base list repeats interfaces that ITimeScale already brings. C# merges repeated
        /// bases, so each member is present once. The collection is an IList, so callers can add or
        /// remove background segments in place.
        /// </summary>
        System.Collections.Generic.IList<ScaleBackgroundSegment> BackgroundSegmentCollection { get; }
        IArchiveTimeScaleStyle Style { get; set; }
        /// <summary>
        /// The keys are floats, and dictionary lookup uses exact equality, so a key computed in a
        /// different way, such as 10.0f versus 9.999999f, finds no entry.
        /// </summary>
        System.Collections.Generic.IDictionary<float, string> TimePoints { get; }
        ITimelineRangeCorrector RangeCorrector { get; set; }
    }
    /// <summary>
    /// Draw and DrawBackground each take the scale to draw as an argument, so one renderer instance
    /// can serve any IArchiveTimeScale passed to it.
    /// </summary>
    public interface IArchiveTimeScaleRenderer : IBaseTimelineRenderer, IGraphicControlRenderer, System.IDisposable {
        void Draw(IArchiveTimeScale timeScale);
        void DrawBackground(IArchiveTimeScale timeScale);
    }
    /// <summary>
    /// Holds a day pair and a night pair, each made of a background bitmap and an icon, plus title
    /// offsets, a font and a color. Every member here is settable, unlike IArchiveTimelineStyle.
    /// </summary>
    public interface IArchiveTimeScaleStyle {
        DRAREREX.Framework.UI.Utility.Theme.ThemeColoredFont TimePointFontParams { get; set; }
        System.Drawing.Bitmap DayBackgroundImage { get; set; }
        System.Drawing.Bitmap DayIcon { get; set; }
        System.Drawing.Bitmap NightBackgroundImage { get; set; }
        System.Drawing.Bitmap NightIcon { get; set; }
        int ScaleTitleTopOffset { get; set; }
        int ScaleTitleHeight { get; set; }
        System.Drawing.Color TimePointsColor { get; set; }
    }
    /// <summary>
    /// Combines ITimeline over an IArchiveTimeScale with the shared selection from
    /// ISelectionHolder. Initialize takes an ISelectionChangeStrategyBuilder whose Build needs an
    /// IArchiveTimeline and a controls factory, and the timeline has both.
    /// </summary>
    public interface IArchiveTimeline : ITimeline<IArchiveTimeScale>, DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget, IGraphicControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutItem, DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport, IMouseSupport, IMouseEvents, System.IDisposable, DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeable, DRAREREX.Framework.UI.Utility.ITraversable, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableContainer, ISelectionHolder {
        void Initialize(ISelectionChangeStrategyBuilder strategyBuilder);
        /// <summary>
        /// Get-only here, while IArchiveTimeScale.Style can be set, so the timeline's style and its
        /// scale's style are changed through different members.
        /// </summary>
        IArchiveTimelineStyle Style { get; }
        System.Guid SelectedTrackId { get; set; }
        /// <summary>
        /// ITimeScale also declares a settable ShiftRotation, so Scale.ShiftRotation and this
        /// property are two separate members.
        /// </summary>
        DRAREREX.BusinessLayer.Contracts.Configuration.ShiftRotation ShiftRotation { get; set; }
        System.Drawing.Rectangle SelectionBounds { get; }
        System.Collections.Generic.IEnumerable<DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.IArchiveTrackUi> Tracks { get; }
        int DefaultPanelWidth { get; set; }
        event System.EventHandler ExportToFileRequest;
        event System.EventHandler SwitchToSearchMode;
        event System.EventHandler AddBookmarkRequest;
        /// <summary>
        /// RemoveRequest and ReplicateRequest carry a Point. The other requests in this group are
        /// plain EventHandler events with no payload.
        /// </summary>
        event DRAREREX.Framework.Utility.DataEventHandler<System.Drawing.Point> RemoveRequest;
        event DRAREREX.Framework.Utility.DataEventHandler<System.Drawing.Point> ReplicateRequest;
        event System.EventHandler CursorPositioningRequested;
        /// <summary>
        /// Separate from the inherited CursorTimeChangeRequested. This event carries only a bool,
        /// with no DateTime.
        /// </summary>
        event DRAREREX.Framework.Utility.DataEventHandler<bool> CursorTimeChanged;

        int GetWidth();
        void UpdateRangeToMakeCursorVisible();
        /// <summary>
        /// Takes the cursor time, range and selection together. Otherwise these go through
        /// SetCursorTime, Range and Selection one at a time.
        /// </summary>
        void SetCursorPositionParameters(System.DateTime cursorTime, DRAREREX.Framework.Utility.TimeRange range, DRAREREX.Framework.Utility.TimeRange selection);
        void SetTrackUICollection(System.Collections.Generic.IEnumerable<DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.IArchiveTrackUi> update);
        void UpdateTrackUICollection(System.Collections.Generic.IEnumerable<DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.IArchiveTrackUi> tracks);
        void BringToFrontMoreActionButton();
        void UpdateMonitoringMode(DRAREREX.Framework.UI.Contracts.LayoutManager.MonitorViewMode mode);
        DRAREREX.Framework.UI.Contracts.LayoutManager.MonitorViewMode ViewMode { get; }

        /// <summary>
        /// Set-only, so callers cannot read back whether the selection is shown on the slider.
        /// </summary>
        bool ShowSelectionOnSlider { set; }
    }
    /// <summary>
    /// Like the scale renderer, both methods take the timeline to draw as an argument.
    /// </summary>
    public interface IArchiveTimelineRenderer : IBaseTimelineRenderer, IGraphicControlRenderer, System.IDisposable {
        void Draw(IArchiveTimeline timeline);
        void DrawBackground(IArchiveTimeline timeline);
    }
    /// <summary>
    /// Most members are get-only. The settable ones are CursorColor, BookmarkTrackStyle,
    /// FlagComment, FlagBookmark, FlagBookmarkProtected and GroupFlagTopOffset.
    /// </summary>
    public interface IArchiveTimelineStyle {
        System.Drawing.Bitmap SelectedTrackWithoutRecord { get; }
        System.Drawing.Bitmap SelectedTrackAlert { get; }
        System.Drawing.Bitmap SelectedTrackDetectorTriggering { get; }
        System.Drawing.Bitmap SelectedTrackArchive { get; }
        System.Drawing.Bitmap WithoutRecord { get; }
        System.Drawing.Bitmap DetectorTriggering { get; }
        System.Drawing.Bitmap Archive { get; }
        System.Drawing.Bitmap Alert { get; }
        int SliderYOffset { get; }
        System.Drawing.Color SelectionColor { get; }
        System.Drawing.Color SelectionBorderColor { get; }
        System.Drawing.Color CursorColor { get; set; }
        DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.IPrimitiveStyle BookmarkTrackStyle { get; set; }
        /// <summary>
        /// Each of the nine single flag bitmaps has a Group counterpart, for example FlagAlarm and
        /// FlagAlarmGroup. FlagTopOffset and GroupFlagTopOffset follow the same split.
        /// </summary>
        System.Drawing.Bitmap FlagAlarm { get; }
        System.Drawing.Bitmap FlagWarning { get; }
        System.Drawing.Bitmap FlagFalse { get; }
        System.Drawing.Bitmap FlagUnclassified { get; }
        System.Drawing.Bitmap FlagComment { get; set; }
        System.Drawing.Bitmap FlagBookmark { get; set; }
        System.Drawing.Bitmap FlagBookmarkProtected { get; set; }
        System.Drawing.Bitmap FlagMqEvent { get; }
        System.Drawing.Bitmap FlagSliceEvent { get; }
        System.Drawing.Bitmap FlagAlarmGroup { get; }
        System.Drawing.Bitmap FlagWarningGroup { get; }
        System.Drawing.Bitmap FlagFalseGroup { get; }
        System.Drawing.Bitmap FlagCommentGroup { get; }
        System.Drawing.Bitmap FlagUnclassifiedGroup { get; }
        System.Drawing.Bitmap FlagBookmarkGroup { get; }
        System.Drawing.Bitmap FlagBookmarkProtectedGroup { get; }
        System.Drawing.Bitmap FlagMqEventGroup { get; }
        System.Drawing.Bitmap FlagSliceEventGroup { get; }
        /// <summary>
        /// Selected-background bitmaps exist only for Alarm, Comment, Bookmark and MqEvent, each in
        /// a single form and a Group form, which makes eight members.
        /// </summary>
        System.Drawing.Bitmap SelectedBackgroundFlagAlarm { get; }
        System.Drawing.Bitmap SelectedBackgroundFlagComment { get; }
        System.Drawing.Bitmap SelectedBackgroundFlagBookmark { get; }
        System.Drawing.Bitmap SelectedBackgroundFlagMqEvent { get; }
        System.Drawing.Bitmap SelectedBackgroundFlagAlarmGroup { get; }
        System.Drawing.Bitmap SelectedBackgroundFlagCommentGroup { get; }
        System.Drawing.Bitmap SelectedBackgroundFlagBookmarkGroup { get; }
        System.Drawing.Bitmap SelectedBackgroundFlagMqEventGroup { get; }
        int FlagTopOffset { get; }
        int GroupFlagTopOffset { get; set; }
        System.Drawing.Size TrackTitleSize { get; }
        int InitialToolTipDelay { get; }
        int HideToolTipDelay { get; }
    }
    /// <summary>
    /// The strategy raises Activated itself, while Deactivate is called from outside. Each Process
    /// method returns a bool for the mouse or key event it was handed, so its caller can act on the
    /// result.
    /// </summary>
    public interface ISelectionChangeStrategy : System.IDisposable {
        bool HasPermissionToSelectRange { get; }
        event System.EventHandler Activated;
        void Deactivate();
        bool ProcessMouseDown(System.Windows.Forms.MouseEventArgs e);
        bool ProcessMouseUp(System.Windows.Forms.MouseEventArgs e);
        bool ProcessMouseMove(System.Windows.Forms.MouseEventArgs e);
        bool ProcessKeyDown(System.Windows.Forms.KeyEventArgs e);
        void PrepareScene();
    }
    public interface ISelectionChangeStrategyBuilder {
        /// <summary>
        /// Build receives the timeline and a controls factory and returns a new strategy. Because
        /// the strategy is IDisposable, the returned object has a lifetime that someone has to end.
        /// </summary>
        ISelectionChangeStrategy Build(IArchiveTimeline timeline, DRAREREX.Framework.UI.Contracts.Factories.IGraphicControlsFactory controlsFactory);
    }
    /// <summary>
    /// Both setters take values in: a single DateTime and a TimeRange. This contract gives no way
    /// to read them back.
    /// </summary>
    public interface ISlider : DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ISimpleButton, DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget, IGraphicControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutItem, DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport, IMouseSupport, IMouseEvents, System.IDisposable, DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeable, DRAREREX.Framework.UI.Utility.ITraversable, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableContainer {
        void SetDateTime(System.DateTime dateTime);
        void SetTimeRange(DRAREREX.Framework.Utility.TimeRange timeRange);
    }
    /// <summary>
    /// CorrectRange and CorrectPosition return corrected values rather than taking them by ref.
    /// CorrectionRangeRequest is an event with no payload, and MinDate is a method, so it is
    /// computed on each call.
    /// </summary>
    public interface ITimelineRangeCorrector : System.IDisposable {
        event System.EventHandler CorrectionRangeRequest;
        DRAREREX.Framework.Utility.TimeRange CorrectRange(DRAREREX.Framework.Utility.TimeRange range);
        System.DateTime CorrectPosition(System.DateTime cursorTime);
        System.DateTime MinDate();
    }
    /// <summary>
    /// Light is 0 and Dark is 1, and there is no named value for anything else.
    /// </summary>
    public enum ScaleBackgroundType {
        Light = 0,
        Dark = 1,
    }

}
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal {
    /// <summary>
    /// A horizontal timeline that raises playback and navigation requests as events, mostly without
    /// payload. It maps between time and x offset, holds normal segments and segments without
    /// archive, fills an archive combo box and shows preview thumbnails. It shares Selection
    /// through ISelectionHolder.
    /// </summary>
    public interface IHorizontalTimeline : DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget, IGraphicControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutItem, DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport, IMouseSupport, IMouseEvents, System.IDisposable, DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeable, DRAREREX.Framework.UI.Utility.ITraversable, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableContainer, ISelectionHolder {
        event DRAREREX.Framework.Utility.KeyValueDataEventHandler<System.DateTime, bool> CursorTimeChangeRequested;
        event System.EventHandler PlayRequested;
        event System.EventHandler IncreaseSpeedRequested;
        event System.EventHandler DecreaseSpeedRequested;
        event DRAREREX.Framework.Utility.DataEventHandler<float> PlayRequestedWithSpeed;
        event System.EventHandler PauseRequested;
        event System.EventHandler MoveToBeginRequested;
        event System.EventHandler MoveToEndRequested;
        event System.EventHandler MoveToLeftRequested;
        event System.EventHandler MoveToRightRequested;
        event System.EventHandler MoveToNextFragmentRequested;
        event System.EventHandler MoveToPreviousFragmentRequested;
        event System.EventHandler SelectionBorderChanged;
        event System.EventHandler ArchiveComboItemSelected;
        event System.EventHandler ArchiveComboItemCheckedChanged;
        event System.EventHandler MoveForwardTimeSpanRequested;
        event System.EventHandler MoveBackwardTimeSpanRequested;
        /// <summary>
        /// The only event in this group that uses EventHandler&lt;ChainedMouseEventArgs&gt;, so its
        /// handlers receive mouse data.
        /// </summary>
        event System.EventHandler<DRAREREX.Framework.Utility.ChainedMouseEventArgs> ChangeMoveTimeSpanRequested;
        System.DateTime MouseTimePosition { get; }
        event System.EventHandler MouseTimePositionChanged;
        void UpdateMoveButtonsToolTips(System.TimeSpan moveTomeSpan);
        bool PlayRequestAvailable { get; set; }
        bool LiveMode { get; set; }
        DRAREREX.Framework.Utility.Pair<float, float> SelectionBorder { get; }
        float ArchiveBorder { get; }
        DRAREREX.BusinessLayer.Contracts.LogicalObjects.ISecuredZoneProxy SecuredZone { get; set; }
        float CurrentAlertTimeOffset { get; }
        void SetCurrentAlertTime(System.DateTime time, DRAREREX.BusinessLayer.Contracts.LogicalObjects.ISecuredZoneProxy zone);
        IHorizontalTimelineStyle Style { get; }
        System.Collections.Generic.IDictionary<float, string> TimePoints { get; }
        System.DateTime CursorTime { get; }
        /// <summary>
        /// ArchiveRange can only be set and Range can only be read, so the two are separate values
        /// rather than one property.
        /// </summary>
        DRAREREX.Framework.Utility.TimeRange ArchiveRange { set; }
        DRAREREX.Framework.Utility.TimeRange Range { get; }
        float CursorXOffset { get; }
        System.Collections.Generic.IEnumerable<ISegmentWithRange> Segments { get; }
        System.Collections.Generic.IEnumerable<ISegmentWithRange> WithoutArchiveSegments { get; }
        float SecondsInOnePixel { get; }
        /// <summary>
        /// Sets both collections in one call. Segments and WithoutArchiveSegments read them back.
        /// </summary>
        void SetSegments(System.Collections.Generic.IEnumerable<ISegmentWithRange> segments, System.Collections.Generic.IEnumerable<ISegmentWithRange> withoutArchiveSegments);
        void FillArchiveCombo(System.Collections.Generic.IEnumerable<DRAREREX.Framework.Utility.Pair<DRAREREX.Framework.Utility.Pair<string, object>, System.Drawing.Color>> items, System.Collections.Generic.IEnumerable<DRAREREX.BusinessLayer.Contracts.Domain.Archive.IArchiveDataSource> selectedItems);
        object SelectedArchiveComboItem { get; set; }
        System.Collections.Generic.IEnumerable<DRAREREX.BusinessLayer.Contracts.Domain.Archive.IArchiveDataSource> CheckedArchiveComboItems { get; set; }
        /// <summary>
        /// Together with GetSegmentsAfterCursorTime, this yields the two collections that the third
        /// GetOffsetForTime overload takes.
        /// </summary>
        System.Collections.Generic.IEnumerable<ISegmentWithRange> GetSegmentsBeforeCursorTime(System.Collections.Generic.IEnumerable<ISegmentWithRange> segments);
        System.Collections.Generic.IEnumerable<ISegmentWithRange> GetSegmentsAfterCursorTime(System.Collections.Generic.IEnumerable<ISegmentWithRange> segments);
        float GetOffsetForTime(System.DateTime time);
        float GetOffsetForTime(System.DateTime time, float offsetCorrection);
        float GetOffsetForTime(System.DateTime time, System.Collections.Generic.IEnumerable<ISegmentWithRange> beforeCursorTimeSegments, System.Collections.Generic.IEnumerable<ISegmentWithRange> afterCursorTimeSegments);
        /// <summary>
        /// Callers should check timeFound before using the returned DateTime, because the contract
        /// does not say what the value is when nothing is found.
        /// </summary>
        System.DateTime GetTimeForOffset(float offset, out bool timeFound);
        /// <summary>
        /// withoutArchiveSegments defaults to null at the call site, so a call through this
        /// interface with two arguments passes null.
        /// </summary>
        void UpdateCursorTime(System.DateTime newCursorTime, System.Collections.Generic.IEnumerable<ISegmentWithRange> segments, System.Collections.Generic.IEnumerable<ISegmentWithRange> withoutArchiveSegments = null);
        void FrameReceived();
        string GetWithoutArchiveFragmentImage(System.TimeSpan span);
        int GetWithoutArchiveFragmentImageWidth(System.TimeSpan span);
        float GetTimelineLengthInSeconds();
        /// <summary>
        /// Takes the two selection buttons as plain IGraphicControl instances, together with a bool
        /// for whether export is allowed.
        /// </summary>
        void AddChangeSelectionButtons(IGraphicControl leftButton, IGraphicControl rightButton, bool isExportAllowed);
        event DRAREREX.Framework.Utility.DataEventHandler<bool> ThumbnailVisibleChanged;
        /// <summary>
        /// UpdateThumbnail, HideThumbnail and ShowThumbnailLoading drive the preview.
        /// ThumbnailVisibleChanged reports its visibility as a bool.
        /// </summary>
        void UpdateThumbnail(System.DateTime position, IVideoTexture texture, System.Collections.Generic.IEnumerable<DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.IDetectorTrackingObject> trackingObjects, DRAREREX.BusinessLayer.Contracts.Configuration.Camera.IPrivacyMaskSettings privacyMaskSettings, string watermark);
        void HideThumbnail();
        void ShowThumbnailLoading(System.DateTime position);
        bool ShowArchiveTimelineThumbnail { get; set; }
    }
    public interface IHorizontalTimelineRenderer : IGraphicControlRenderer, System.IDisposable {
        void Draw(IHorizontalTimeline timeline);
    }
    /// <summary>
    /// Its images are strings, unlike the Bitmaps in IArchiveTimelineStyle.
    /// GetWithoutArchiveFragmentImage on the timeline also returns a string.
    /// </summary>
    public interface IHorizontalTimelineStyle {
        int SelectionChangeButtonBottomOffset { get; }
        int SegmentYOffset { get; set; }
        int SegmentHeight { get; set; }
        System.Drawing.Color SelectionBorderColor { get; }
        System.Drawing.Color SelectionColor { get; }
        DRAREREX.Framework.UI.Utility.Theme.ThemeColoredFont FontParams { get; }
        string AlertSegmentImage { get; }
        DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.IPrimitiveStyle BookmarkTrackStyle { get; set; }
        string DetectorSegmentImage { get; }
        string OutOfBorderSegmentImage { get; }
        string ArchiveSegmentImage { get; }
        string TimePointImage { get; }
        string AdditionalTimePointImage { get; }
        /// <summary>
        /// There are three hole images, one each for minutes, hours and days, and HoleImagePadding
        /// is a single value shared by all three.
        /// </summary>
        string ArchiveHoleInMinutesImage { get; }
        string ArchiveHoleInHoursImage { get; }
        string ArchiveHoleInDaysImage { get; }
        System.Windows.Forms.Padding HoleImagePadding { get; }
        System.Drawing.Color TrackBeginTimeTextColor { get; }
        System.Drawing.Color HorizontalTimelineBreakTextColor { get; }
    }
    /// <summary>
    /// Adds a float Width and a TimeRange to ISegmentBase's type and vertical extent. The UIA bases
    /// give each segment an object guid and help text.
    /// </summary>
    public interface ISegmentWithRange : ISegmentBase, DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport {
        float Width { get; }
        DRAREREX.Framework.Utility.TimeRange Range { get; }
    }
}
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI {
    /// <summary>
    /// Values 0 through 49 are distinct, and every other name is an alias for one of them. Aliases
    /// compare equal, so a switch cannot list two aliases as separate labels, a dictionary keyed by
    /// FlagType treats them as one key, and ToString may return any name of a shared value. A new,
    /// separate flag needs 50.
    /// </summary>
    public enum FlagType {
        Alarm = 0,
        Warning = 1,
        False = 2,
        Unclassified = 3,
        MqEvent = 4,
        TimeSlice = 5,
        Title = 6,
        LPR = 7,
        Vehicle = 8,
        Face = 9,
        Temperature = 10,
        Barcode = 11,
        PAR = 12,
        Bookmark = 13,
        BookmarkWithProtection = 14,
        Tampering = 15,
        Blip = 16,
        // The archive events list's name (119 EventsController) for a tampering flag
        TamperingDetector = Tampering,
        // older contract's names, for their callers (119 EventsController.cs)
        Forward = 17,
        Backward = 18,
        Info = 19,
        Photo = 20,
        StatusChanged = 21,
        MotionDetector = 22,
        // The name 083's moment-search part gives its flag
        DetectorEvent = MqEvent,
        // The name the external (title) events' search gives its flag (119 ExternalEventsCollectStrategy, 083 TrackDataUpdaterExternalEventsPart)
        ExternalEvent = Title,
        // older contract's names, for their callers (119 SegmentBuilder): where an archive starts and stops
        ArchiveStart = 23,
        ArchiveStop = 24,
        // The fragment searches' names (119 MqFragmentsCollectStrategy, PARCollectStrategy, VehicleCollectStrategy) for the
        // flags their updater parts give: a moment-search hit, a person's attributes, a vehicle entering or leaving
        Mq = MqEvent,
        Par = PAR,
        EntryVehicle = Vehicle,
        /// <summary>
        /// EntryVehicle and ExitVehicle are both 8, the value of Vehicle, so a flag value alone
        /// cannot tell them apart.
        /// </summary>
        ExitVehicle = Vehicle,
        // The archive timeline renderer's names (003 ArchiveTimelineRenderer)
        FLAG_UI_ALERT = Alarm,
        FLAG_UI_WARNING = Warning,
        FLAG_UI_FALSE = False,
        FLAG_UI_UNCLASSIFIED = Unclassified,
        FLAG_UI_BOOKMARK = Bookmark,
        FLAG_UI_BOOKMARK_PROTECTED = BookmarkWithProtection,
        FLAG_UI_SLICE_EVENT = TimeSlice,
        /// <summary>
        /// MqEvent, DetectorEvent, Mq and FLAG_UI_MQ_EVENT are all 4.
        /// </summary>
        FLAG_UI_MQ_EVENT = MqEvent,
        // older contract's names, for their callers (003 ArchiveTimelineRenderer): comments and their sources
        FLAG_UI_COMMENT = 25,
        FLAG_UI_COMMENT_FROM_CONTROLLER = 26,
        FLAG_UI_COMMENT_FROM_MARKSMEN = 27,
        FLAG_UI_COMMENT_FROM_OBJECT_CONTROLLER = 28,
        FLAG_UI_COMMENT_FROM_PERIMETER = 29,
        FLAG_UI_COMMENT_FROM_SERVER = 30,
        FLAG_UI_COMMENT_FROM_VIDEO_ANALYTICS_OPKS = 31,
        FLAG_UI_COMMENT_FROM_VIDEO_ANALYTICS_VA2 = 32,
        FLAG_UI_COMMENT_FROM_VIDEO_ANALYTICS_VCA = 33,
        // older contract's names with no current counterpart, for their callers (133 AlertFlagTypeComparer, the older
        // track builder's flag order); nothing in the running client makes a flag of these
        ArchiveGap = 34,
        SynchronousRetryLive = 35,
        UserInteraction = 36,
        AlertSopBreach = 37,
        NoVideoData = 38,
        AlertCompleted = 39,
        AlertP1AcceptedByMe = 40,
        AlertP1AcceptedByOther = 41,
        AlertP2AcceptedByMe = 42,
        AlertP2AcceptedByOther = 43,
        AlertP3AcceptedByMe = 44,
        AlertP3AcceptedByOther = 45,
        AuxFlag1 = 46,
        AuxFlag2 = 47,
        AuxFlag3 = 48,
        CameraStartStop = 49,
    }
}
