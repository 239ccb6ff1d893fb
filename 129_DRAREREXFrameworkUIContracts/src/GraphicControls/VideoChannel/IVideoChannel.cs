using System;
using System.Collections.Generic;
using System.Drawing;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

using Norvivio.Bl.Events;
using Norvivio.Bl.Security;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents visual areas which display images got from source (video/audio device).
    /// </summary>
    public interface IVideoChannel : IDisposable
    {
        /// <summary>
        /// Gets zoom controller.
        /// </summary>
        IZoomController VideoZoomController { get; }

        /// <summary>
        /// Gets archive event watcher.
        /// </summary>
        IArchiveEventsWatcher ArchiveWatcher { get; }

        /// <summary>
        /// Gets bookmark controller.
        /// </summary>
        IBookmarkController BookmarkController { get; }

        /// <summary>
        /// Gets the comment controller (the older generation of the bookmark controller; null where
        /// the channel makes none).
        /// </summary>
        ICommentController CommentController { get; }

        /// <summary>
        /// Gets search controller.
        /// </summary>
        IFastSearchController SearchController { get; }

        /// <summary>
        /// Gets channel unique id.
        /// </summary>
        int ChannelId { get; }

        /// <summary>
        /// Gets or sets a value indicating whether AVI export is available.
        /// </summary>
        bool IsExportToAviAvailable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether snapshot export is available.
        /// </summary>
		bool IsExportToSnapshotAvailable { get; set; }

        /// <summary>
        /// Updates video archive record status (is absent or not).
        /// </summary>
        void UpdateArchiveRecordStatus(bool isAbsent, bool isAccessRestricted = false);

        /// <summary>
        /// Gets or sets video channel title.
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether alert should be raised or not.
        /// </summary>
        bool IsArmed { get; set; }

        /// <summary>
        /// Gets a value indicating whether video is frozen or not.
        /// </summary>
        bool IsVideoFrozen { get; set; }

        /// <summary>
        /// Gets a value indicating whether connection with video archive is broken or not.
        /// </summary>
        bool IsConnectionBroken { get; }

        /// <summary>
        /// Gets a value indicating whether video can be dragged to another space or not.
        /// </summary>
        bool IsDragDropEnabled { get; set; }

        /// <summary>
        /// Gets vmda sources.
        /// </summary>
        IEnumerable<IVmdaSource> VmdaSources { get; }

        /// <summary>
        /// Gets text sources.
        /// </summary>
        IEnumerable<ITextSource> TextSources { get; }

        /// <summary>
        /// Gets a value indicating whether archive is available or not.
        /// </summary>
        bool IsArchiveAvailable { get; }

        /// <summary>
        /// Gets a value indicating whether archive data source is available or not.
        /// </summary>
        bool IsArchiveDataSourceAvailable { get; }

        /// <summary>
        /// Sets a value indicating whether video quality information will be shown or not.
        /// </summary>
        /// <param name="value">Value indicating whether video quality information will be shown or not.</param>
        void SetIsVideoRenderingStatisticsEnabled(bool value);

        /// <summary>
        /// Gets or sets current channel time.
        /// </summary>
        DateTime ChannelTime { get; set; }

        /// <summary>
        /// Gets current time of freezed channel playback.
        /// </summary>
        DateTime ChannelFreezeTime { get; set; }

        /// <summary>
        /// Gets channel state.
        /// </summary>
        VideoChannelStateType State { get; }

        /// <summary>
        /// Gets or sets a value indicating whether channel is visible or not.
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Tells whether channel is in monitoring state or not.
        /// </summary>
        /// <returns>Whether channel is in monitoring state or not.</returns>
        bool IsMonitoringState();

        /// <summary>
        /// Gets channel parameters.
        /// </summary>
        /// <returns>Channel parameters.</returns>
        CellVideoParameters GetParameters();

        /// <summary>
        /// Sets channel parameters.
        /// </summary>
        /// <param name="parameters">Channel parameters.</param>
        /// <param name="archivePosition">Video archive position.</param>
        void SetParameters(CellVideoParameters parameters, DateTime? archivePosition = null);

        /// <summary>
        /// Gets or sets current play speed.
        /// </summary>
        PlaySpeed CurrentPlaySpeed { get; set; }

        /// <summary>
        /// Gets a value indicating whether video is received or not.
        /// </summary>
        bool IsVideoSourceLinked { get; }

        /// <summary>
        /// Gets a value indicating whether at least one frame from video source is received or not.
        /// </summary>
        bool IsContentReceived { get; }

        /// <summary>
        /// Gets or sets a value indicating whether tracked objects are drawn on the channel. The
        /// per-track switches below refine which tracks are shown.
        /// </summary>
        bool IsShowTrackingEnabled { get; set; }

        /// <summary>
        /// Gets tracked objects types.
        /// </summary>
        /// <returns>Data sources.</returns>
        IEnumerable<string> GetDetectorDataSources();

        /// <summary>
        /// Gets the list of vmda sources (tracks) of the current video channel.
        /// </summary>
        IEnumerable<IVmdaSource> GetVmdaTracks();

        /// <summary>
        /// Shows if the specified track should be shown or hidden..
        /// </summary>
        bool GetShowTrackEnabled(string trackKey);

        /// <summary>
        /// Sets if the specified track should be shown or hidden..
        /// </summary>
        void SetShowTrackEnabled(string trackKey, bool enabled);

        /// <summary>
        /// Sets if the specified tracks should be shown or hidden..
        /// </summary>
        void SetShowTracksEnabled(string[] trackKeys, bool enabled);

        /// <summary>
        /// Updates tracking.
        /// </summary>
        void UpdateTagAndTrackParams();

        /// <summary>
        /// Gets queries in channel.
        /// </summary>
        /// <returns>Queries.</returns>
        IEnumerable<IQuery> GetSearchPatterns();

        /// <summary>
        /// Gets enabled value for search pattern query.
        /// </summary>
        /// <param name="patternKey">Pattern key.</param>
        /// <returns>Current state.</returns>
        bool GetSearchPatternEnabled(string patternKey);

        /// <summary>
        /// Gets the search pattern queries whose enabled state is currently on. It is the filtered
        /// view of GetSearchPatterns by GetSearchPatternEnabled.
        /// </summary>
        IEnumerable<IQuery> GetSearchPatternsEnabled();

        /// <summary>
        /// Sets enabled value for search pattern query.
        /// </summary>
        /// <param name="patternKey">Pattern key.</param>
        /// <param name="enabled">New state.</param>
        void SetSearchPatternEnabled(string patternKey, bool enabled);

        /// <summary>
        /// Sets enabled value for search pattern query.
        /// </summary>
        /// <param name="patternKeys">Pattern keys.</param>
        /// <param name="enabled">New state.</param>
        void SetSearchPatternsEnabled(string[] patternKeys, bool enabled);

        /// <summary>
        /// Occurs when search patterns were changed.
        /// </summary>
        event EventHandler SearchPatternsChanged;

        /// <summary>
        /// Gets or sets a value indicating whether video masking is allowed (i.e. mask should be displayed if area is selected in it to be masked).
        /// </summary>
		bool IsShowMaskingEnabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether overlay text is enabled.
		/// </summary>
		bool IsOverlayTextEnabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether tracking objects are frames or images.
		/// </summary>
		bool ShowOnlyFaces { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether automatic tracking is turned on. It is paired
        /// with IsAutoTrackingAvailable below, which tells whether the feature can be used at all
        /// on this channel.
        /// </summary>
        bool IsAutoTrackingEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether automatic tracking can be offered for this
        /// channel. Both this and IsAutoTrackingEnabled have setters, so each caller must keep the
        /// two consistent.
        /// </summary>
        bool IsAutoTrackingAvailable { get; set; }

        /// <summary>
        /// Gets the camera adapter.
        /// </summary>
        ICameraAdapter Camera { get; }

        /// <summary>
        /// Gets the graphical controls facotory.
        /// </summary>
        IGraphicControlsFactory ControlsFactory { get; }

        /// <summary>
        /// Gets monitor mode type - full screen or not.
        /// </summary>
        MonitoringModeType MonitoringModeType { get; set; }

        /// <summary>
        /// Gets camera / object naming service.
        /// </summary>
        IObjectNamingService NamingService { get; }

        /// <summary>
        /// Gets available video data source types list.
        /// </summary>
        IEnumerable<IVideoFilter> AvailableFilterList { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the mode is Idle.
        /// </summary>
        bool IsIdleMode { get; set; }

        /// <summary>
        /// Gets or sets the selected range.
        /// </summary>
        TimeRange SelectedRange { get; set; }

        /// <summary>
        /// Event is fired when the selected range is changed.
        /// </summary>
        event EventHandler SelectedRangeChanged;

        /// <summary>
        /// Gets zone status appearance.
        /// </summary>
        ZoneStatusAppearance ZoneStatusAppearance { get; }

        /// <summary>
        /// Gets channel's access to control.
        /// </summary>
        VideoChannelControlAccess VideoChannelControlAccess { get; }

        /// <summary>
        /// Gets equipment monitoring controller.
        /// </summary>
        IEquipmentMonitorController EquipmentMonitorController { get; }

        /// <summary>
        /// Gets state controller.
        /// </summary>
        IStateController StateController { get; }

        /// <summary>
        /// Gets view.
        /// </summary>
        IVideoChannelView View { get; }

        /// <summary>
        /// Gets selected archives.
        /// </summary>
        IEnumerable<IArchiveDataSource> SelectedArchives { get; set; }

        /// <summary>
        /// Gets view port size.
        /// </summary>
        Size ViewportSize { get; }

        /// <summary>
        /// Gets video source size.
        /// </summary>
        Size VideoSourceSize { get; }

        /// <summary>
        /// Gets or sets a value indicating whether map should be visible or not.
        /// </summary>
        bool IsMapVisible { get; set; }

        /// <summary>
        /// Gets a value indicating whether a camera from current channel is on map or not.
        /// </summary>
        bool IsCameraOnMap { get; }

        /// <summary>
        /// Gets or sets the list of allocated cameras on map.
        /// </summary>
        IEnumerable<string> AllocatedOnMapCameraAdapterList { get; set; }

        /// <summary>
        /// Gets or sets whether channel can specify immersion video points or unable.
        /// </summary>
        bool CanSpecifyImmersionVideoPoint { get; set; }

        /// <summary>
        /// Gets or sets channel video quality.
        /// </summary>
        CameraStreamResolution StreamResolution { get; set; }

        /// <summary>
        /// Gets or sets manually selected channel video quality.
        /// </summary>
        CameraStreamResolution ManualStreamResolution { get; set; }

        /// <summary>
        /// Gets or sets manually selected channel video source.
        /// </summary>
        string ManualStreamAccessPoint { get; set; }

        /// <summary>
        /// Gets time picker controller.
        /// </summary>
        ITimePickerController TimePickerController { get; }

        /// <summary>
        /// Gets search mode state.
        /// </summary>
        bool IsSearchMode { get; }

        /// <summary>
        /// Gets a value indicating whether the channel is in fast search mode. It is read only,
        /// unlike IsSearchMode which is changed through SetSearchMode, so this value follows other
        /// channel state.
        /// </summary>
        bool IsFastSearchMode { get; }

        /// <summary>
        /// Gets sound controller.
        /// </summary>
        ISoundController SoundController { get; }

        /// <summary>
        /// Gets or sets channel image rotation(0, 90, 180, 270).
        /// Zero by default.
        /// </summary>
        int RotationAngle { get; set; }

        /// <summary>
        /// Indicates that should be connected to archive().
        /// </summary>
        bool ShouldConnectToArchive { get; set; }

        /// <summary>
        /// Sets camera adapter.
        /// </summary>
        /// <param name="value">CameraAdapter.</param>
        /// <param name="mode">Operation mode - preview or monitoring </param>
        void SetCameraAdapter(ICameraAdapter value, MonitorViewMode mode);

        /// <summary>
        /// Updates connection status and archive recording status on monitor panel.
        /// </summary>
        void UpdateViewConnectionBrokenAndArchiveRecordingStatus();

        /// <summary>
        /// Gets visibility for specified text source on video channel.
        /// </summary>
        /// <param name="textSource">Text source for which visibiliy is requested.</param>
        /// <returns>Whether specified text source visible on video channel or not.</returns>
        bool IsTextSourceVisible(ITextSource textSource);

        /// <summary>
        /// Sets visibility for specified text source on video channel.
        /// </summary>
        /// <param name="textSource">Text source for which visibiliy is updated.</param>
        /// <param name="visible">Whether specified text source should be visible on video channel or not.</param>
        void SetTextSourceVisibility(ITextSource textSource, bool visible);

        /// <summary>
        /// Represents video data connection object which digital zoom is applied to.
        /// </summary>
        IVideoData VideoData { get; set; }

        /// <summary>
        /// Sets the text used to search titles. It has no getter, so callers must keep their own
        /// copy if they need the current value.
        /// </summary>
        string TitlesSearchText { set; }

        /// <summary>
        /// Gets or sets a value indicating whether video metadata is displayed on the channel.
        /// </summary>
        bool ShowVideoMetadata { get; set; }

        /// <summary>
        /// Gets or sets visualization filter of video channel.
        /// </summary>
        IVideoFilter VisualizationFilter { get; set; }

        /// <summary>
        /// Gets or sets video channel default state.
        /// </summary>
        VideoChannelStateType DefaultState { get; set; }

        /// <summary>
        /// Gets or sets default video speed.
        /// </summary>
        PlaySpeed DefaultPlaySpeed { get; set; }

        /// <summary>
        /// Gets or sets default alert time.
        /// </summary>
        DateTime GoToAlertTime { get; set; }

        // Monitoring state events
        event EventHandler MonitoringModeTypeChanged;
        /// <summary>
        /// Raised when VideoChannelControlAccess changes. Handlers should read the property again,
        /// because no data is passed.
        /// </summary>
        event EventHandler VideoChannelControlAccessChanged;
        /// <summary>
        /// Raised when IsVideoFrozen changes; the new value is not carried by the event and must be
        /// read from the property.
        /// </summary>
        event EventHandler VideoFrozenChanged;
        /// <summary>
        /// Raised when IsConnectionBroken changes; read the property for the new value.
        /// </summary>
        event EventHandler ConnectionBrokenChanged;
        /// <summary>
        /// Raised when vmda sources are asked to connect; it carries no list, so handlers read
        /// VmdaSources.
        /// </summary>
        event EventHandler VmdaSourcesConnectRequested;
        /// <summary>
        /// Raised when turning on automatic tracking is requested.
        /// </summary>
        event EventHandler AutoTrackingEnableRequested;

        /// <summary>
        /// Raised when an alert is asked to be raised on this channel.
        /// </summary>
        event EventHandler AlertRaiseRequested;
        /// <summary>
        /// Raised when ChannelTime changes; read ChannelTime for the new value.
        /// </summary>
        event EventHandler ChannelTimeChanged;

        /// <summary>
        /// Occurs when request for changing mode is requested.
        /// </summary>
        event DataEventHandler<bool> SearchModeChangeRequested;
        /// <summary>
        /// Raised when the digital zoom changes, including after DigitalZoomResetValue.
        /// </summary>
        event EventHandler DigitalZoomChanged;

        /// <summary>
        /// Event is fired when video source is changed.
        /// </summary>
        event EventHandler VideoSourceChanged;

        /// <summary>
        /// Event is fired when selected archive is changed.
        /// </summary>
        event DataEventHandler<IEnumerable<IArchiveDataSource>> SelectedArchiveChanged;

        /// <summary>
        /// Event is fired when video data connection object is changed.
        /// </summary>
        event EventHandler VideoDataChanged;

        /// <summary>
        /// Event is fired when camera adapter was selected (example: for stitched video).
        /// </summary>
        event DataEventHandler<ICameraAdapter> VideoSourceSelected;

        // Preview state action events
        event EventHandler FavoriteButtonClicked;
        /// <summary>
        /// Raised with the new viewport size; NotifyViewportSizeChanged lets callers fire it on
        /// demand.
        /// </summary>
        event DataEventHandler<Size> ViewportSizeChanged;
        /// <summary>
        /// Raised with the requested arm state; the change itself is reported later through
        /// ArmedChanged.
        /// </summary>
        event DataEventHandler<ArmStateChangeRequest> ArmedChangeRequested;
        /// <summary>
        /// Raised when ZoneStatusAppearance changes.
        /// </summary>
        event EventHandler ZoneStatusAppearanceChanged;
        /// <summary>
        /// Raised when the visibility of the view changes.
        /// </summary>
        event EventHandler ViewVisibleChanged;
        /// <summary>
        /// Raised when CurrentPlaySpeed changes.
        /// </summary>
        event EventHandler CurrentPlaySpeedChanged;
        /// <summary>
        /// Raised when IsArmed changes, as opposed to ArmedChangeRequested which only carries a
        /// request.
        /// </summary>
        event EventHandler ArmedChanged;
        /// <summary>
        /// Raised when adding this channel to the map is requested; AddToMap performs the action.
        /// </summary>
        event EventHandler AddToMapRequest;
        /// <summary>
        /// Raised with the tracked object the user clicked.
        /// </summary>
        event DataEventHandler<IDetectorTrackingObject> TrackingObjectClicked;
        /// <summary>
        /// Raised with the tracked object that became selected; TrackingObjectDeselected reports
        /// the reverse.
        /// </summary>
        event DataEventHandler<IDetectorTrackingObject> TrackingObjectSelected;
        /// <summary>
        /// Raised when no tracked object is selected any more; it carries no object.
        /// </summary>
        event EventHandler TrackingObjectDeselected;
        /// <summary>
        /// Raised when CanSpecifyImmersionVideoPoint changes.
        /// </summary>
        event EventHandler CanSpecifyImmersionVideoPointChanged;
        /// <summary>
        /// Raised when StreamResolution changes.
        /// </summary>
        event EventHandler StreamResolutionChanged;
        /// <summary>
        /// Raised when connecting to the archive by default is requested; a null time carries no
        /// position.
        /// </summary>
        event DataEventHandler<DateTime?> ConnectToArchiveByDefaultRequested;
        /// <summary>
        /// Raised on mouse clicks in the elements view, with chained mouse event arguments.
        /// </summary>
        event EventHandler<ChainedMouseEventArgs> ElementsViewMouseClick;
        /// <summary>
        /// Raised when the archive recording status changes;
        /// UpdateViewConnectionBrokenAndArchiveRecordingStatus refreshes the panel.
        /// </summary>
        event EventHandler ArchiveRecordingStatusChanged;

        /// <summary>
        /// Proceed to alert processing.
        /// </summary>
        void ProceedToAlertProcessing();

        /// <summary>
        /// Switches the state to armed or disarmed.
        /// </summary>
        void SwitchArmedState(CameraArmStateEvent.Types.ECameraArmState state);

        /// <summary>
        /// Defines approach to update content of video channel.
        /// </summary>
        /// <param name="renderedFrameTime">Timestamp of video source frame to be rendered.</param>
        void ProcessContentUpdate(DateTime renderedFrameTime);
        /// <summary>
        /// Resets the video content shown by the channel; ProcessContentUpdate is the matching call
        /// that updates it for a frame time.
        /// </summary>
        void ResetVideoContent();

        /// <summary>
        /// Tells whether channel has sufficient control access or not.
        /// </summary>
        /// <param name="channelControlAccess">Channel control requirements.</param>
        /// <returns>Whether channel has sufficient control access or not.</returns>
        bool CheckControlAccess(VideoChannelControlAccess channelControlAccess);

        /// <summary>
        /// Resets digital zoom value for current video channel.
        /// </summary>
        /// <param name="resetDefaultInfo">Also reset digital zoom data to default values or not.</param>
        void DigitalZoomResetValue(bool resetDefaultInfo = false);

        /// <summary>
        /// Sets search mode for the video channel.
        /// </summary>
        /// <param name="isSearchModeRequested">Mode to be set.</param>
        void SetSearchMode(bool isSearchModeRequested);

        /// <summary>
        /// Gets level of access required for microphone.
        /// </summary>
        /// <returns>Level of access level.</returns>
        EMicrophoneAccess GetRequiredMicrophoneAccess();

        /// <summary>
        /// Updates all channel previews.
        /// </summary>
        void UpdateVideoChannelAppearance();

        /// <summary>
        /// Adds to map current channel.
        /// </summary>
        void AddToMap();

        /// <summary>
        /// Emulates click on PZ field.
        /// </summary>
        /// <param name="point">Point.</param>
        void ExecuteMoveToPoint(PointF point);

        /// <summary>
        /// Tells whether all states except editing ones are disabled or not.
        /// </summary>
        /// <returns>Whether all states except editing ones are disabled or not.</returns>
        bool AllNonEditingStatesDisabled();

        /// <summary>
        /// Tells whether rolling back to the previous live state is enabled. SuspendRollback and
        /// ResumeRollback change this.
        /// </summary>
        bool IsRollbackEnabled();

        /// <summary>
        /// Connects the channel to the archive. Both arguments are optional; with null values no
        /// track parameters or archive position are passed.
        /// </summary>
        void ConnectToArchive(ITrackParams trackParams = null, DateTime? archivePosition = null);
        /// <summary>
        /// Cancels tracking of the tagged object.
        /// </summary>
        void CancelTagTrackObjectTracking();
        /// <summary>
        /// Suspends rollback until ResumeRollback is called, so calls should come in pairs.
        /// </summary>
        void SuspendRollback();
        /// <summary>
        /// Resumes rollback after SuspendRollback.
        /// </summary>
        void ResumeRollback();
        /// <summary>
        /// Raises ViewportSizeChanged with the current viewport size.
        /// </summary>
        void NotifyViewportSizeChanged();

        /// <summary>
        /// Switches the channel to a new state. The state type id defaults to an empty string, and
        /// track parameters and archive position are optional, for states that need no archive
        /// data.
        /// </summary>
        void SetState(VideoChannelStateType newState, string stateTypeId = "", ITrackParams trackParams = null,
            DateTime? archivePosition = null);

        /// <summary>
        /// Connects the text event sources of the channel, whose list is given by TextSources.
        /// </summary>
        void ConnectTextEventSources();
    }
}
