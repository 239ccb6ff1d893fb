namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Settings for user interface.
    /// </summary>
    public interface IUIOptions : ISerializable
    {
        /// <summary>
        /// Gets or sets the name of current theme.
        /// </summary>
        string ThemeName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether tool tip hints should be shown.
        /// </summary>
        bool ShowHints { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether objects should move smoothly on plan or not.
        /// </summary>
        bool IsSmoothMotionAllowed { get; set; }

        /// <summary>
        /// Gets or sets an instance of ShiftRotation.
        /// </summary>
        ShiftRotation ShiftRotation { get; set; }

        /// <summary>
        /// Gets or sets a time interval for recurrent frames paging.
        /// </summary>
        int PagingTime { get; set; }

        /// <summary>
        /// Gets or sets a time interval of user inactivity to log out from the system.
        /// </summary>
        TimeSpan LogoutTime { get; set; }

        /// <summary>
        /// Gets or sets a time interval of user inactivity to lock the system.
        /// </summary>
        TimeSpan LockAppTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether video rendering statistics visualization should be shown or not.
        /// </summary>
        bool ShowVideoRenderingStatistics { get; set; }

        /// <summary>
        /// Gets or sets a flag for an user interface window whether it is a shell one
        /// </summary>
        bool UseAsShell { get; set; }

        /// <summary>
        /// Gets or sets a flag for an user interface whether to show the alert preview tooltip
        /// </summary>
        bool DisableAlertPreview { get; set; }

        /// <summary>
        /// Gets or sets a flag for an user interface whether to focus on alert on map
        /// </summary>
        bool MapAutoZoomOnAlert { get; set; }

        /// <summary>
        /// Gets or sets a flag for an user interface whether to hide the DateTimePicker control from
        /// the OnScreenControls panel
        /// </summary>
        bool NoDateOnScreenControls { get; set; }

        /// <summary>
        /// Gets or sets whether the camera id is shown.
        /// </summary>
        bool ShowCameraId { get; set; }

        /// <summary>
        /// Gets or sets whether hardware video decoding is enabled.
        /// </summary>
        bool EnableHWDecoding { get; set; }

        /// <summary>
        /// Gets or sets whether the video frame border is adjusted.
        /// </summary>
        bool AdjustVideoFrameBorder { get; set; }

        /// <summary>
        /// Gets or sets whether video keeps its aspect ratio when scaled.
        /// </summary>
        bool KeepAspectRatio { get; set; }

        /// <summary>
        /// Gets or sets whether image decimation is activated.
        /// </summary>
        bool ActivateImageDecimation { get; set; }

        /// <summary>
        /// Gets or sets where video frame buttons are docked, as one of OnSide, Inside or Outside.
        /// </summary>
        VideoFrameButtonDockStyle VideoFrameButtonDock { get; set; }

        /// <summary>
        /// The four flags below choose full screen or video wall mode separately for the main and
        /// the additional monitor.
        /// </summary>
        bool UseFullScreenOnMainMonitor { get; set; }

        bool UseFullScreenOnAdditionMonitor { get; set; }

        bool UseVideoWallModeOnMainMonitor { get; set; }

        bool UseVideoWallModeOnAdditionMonitor { get; set; }

        /// <summary>
        /// Gets or sets which objects show thumbnails on the map: none, all cameras, or only
        /// cameras not in any layout.
        /// </summary>
        MapThumbnailModes MapThumbnailMode { get; set; }

        bool ShowOnScreenControlsIfChannelSelected { get; set; }

        /// <summary>
        /// Gets or sets whether the device tree is sorted by name.
        /// </summary>
        bool SortDeviceTreeByName { get; set; }

        /// <summary>
        /// Gets or sets whether server-based layouts keep their custom order or are sorted by name.
        /// </summary>
        LayoutSortMode LayoutSortMode { get; set; }

        /// <summary>
        /// The three flags below hide the alert, map and event panels independently.
        /// </summary>
        bool HideAlertPanel { get; set; }

        bool HideMapPanel { get; set; }

        bool HideEventPanel { get; set; }

        bool ShowTimeInLiveMode { get; set; }

        bool HideSidePanelsWhileVideoDisplayTileMaximized { get; set; }

        bool MaximizeCellOnDoubleClick { get; set; }

        /// <summary>
        /// Gets or sets the limit used when switching to archive mode.
        /// </summary>
        int ArchiveModeSwitchLimit { get; set; }

        /// <summary>
        /// Gets or sets the separator of search time ranges, in minutes.
        /// </summary>
        int SearchTimeRangeSeparatorMinutes { get; set; }

        bool ShowInsufficientBandwidthWarning { get; set; }

        bool ShowArchiveTimelineThumbnail { get; set; }

        bool ShowSelectedCamerasTreeNode { get; set; }

        bool ShowSelectedLayoutCellHighlight { get; set; }

        bool MonitorMainThread { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of events.
        /// </summary>
        int MaxEventsCount { get; set; }

        /// <summary>
        /// Gets or sets the scale ratio applied to the green stream, as a fraction rather than a
        /// percentage.
        /// </summary>
        double GreenStreamScaleRatio { get; set; }

        bool ShowPARSearch { get; set; }

        /// <summary>
        /// Gets or sets the setting whether show only active devices in configuration tree or all devices.
        /// </summary>
        bool ShowOnlyActiveDevices { get; set; }

        /// <summary>
        /// Gets or sets whether the timeline range is preserved after actions.
        /// </summary>
        bool PreserveTimelineRangeAfterActions { get; set; }

        /// <summary>
        /// Gets or sets the setting whether show snapshot button on Export screen.
        /// </summary>
        bool LiveSnapshotExportFromArchive { get; set; }
    }
}
