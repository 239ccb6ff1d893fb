/*
 * Holds the client's user-interface preferences as one serializable object and maps each setting
 * to a named entry in a SerializationInfo stream. A new instance takes built-in defaults in the
 * parameterless constructor, while the protected constructor rebuilds one from a stream, passing a
 * fallback for each entry and using the stored Version to translate older layouts of the logout
 * time and the video frame button placement. GetObjectData writes the entries back under the same
 * keys and then pushes the UseAsShell preference to ShellManager. The layout number written comes
 * from GetSerializationVersion, so key names, that number and the read code have to change
 * together.
 */
using System;
using System.Configuration;
using System.Runtime.Serialization;
using System.Security;

using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using System.Globalization;

namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    /// <summary>
    /// Implements IUIOptions on top of SerializableObject, which supplies the Version of the data
    /// being read and takes part in both the reading and the writing of the stream.
    /// </summary>
    [Serializable]
    public class UIOptions : SerializableObject, IUIOptions
    {
        /// <summary>
        /// Name of the process environment variable that getGreenStreamDefaultValue reads to obtain
        /// the default for GreenStreamScaleRatio.
        /// </summary>
        const string GREEN_STREAM_SCALE_RATIO_ENVIRONMENT = "GREEN_STREAM_SCALE_RATIO";

        #region Default Values

        public const bool DEFAULT_SHOW_HINTS = true;

        public const bool DEFAULT_SMOOTH_MOTION_FLAG = true;

        /// <summary>
        /// Shared default shift rotation, built once in the static constructor and used both for
        /// new instances and as the fallback when a stream has no shift rotation entry.
        /// </summary>
        public static ShiftRotation DEFAULT_SHIFT_ROTATION;

        /// <summary>
        /// Default value of PagingTime, used by the parameterless constructor and as the fallback
        /// when the entry is missing.
        /// </summary>
        const int DEFAULT_PAGING_TIME = 3;

        /// <summary>
        /// Default value of ArchiveModeSwitchLimit, used for new instances and as the fallback when
        /// reading a stream.
        /// </summary>
        const int DEFAULT_ARCHIVE_MODE_SWITCH_LIMIT = 256;

        /// <summary>
        /// Lower bound given to FitToInterval when MaxEventsCount is read back from a stream.
        /// </summary>
        const int EVENTS_COUNT_MIN = 1;

        /// <summary>
        /// Upper bound given to FitToInterval together with EVENTS_COUNT_MIN when reading
        /// MaxEventsCount.
        /// </summary>
        const int EVENTS_COUNT_MAX = 1500;

        /// <summary>
        /// Lower bound given to FitToInterval when SearchTimeRangeSeparatorMinutes is read from a
        /// stream.
        /// </summary>
        public const int SEARCH_SEPARATOR_MINUTES_MIN = 1;

        /// <summary>
        /// Upper bound paired with SEARCH_SEPARATOR_MINUTES_MIN when
        /// SearchTimeRangeSeparatorMinutes is read.
        /// </summary>
        public const int SEARCH_SEPARATOR_MINUTES_MAX = 1440;

        public const bool DEFAULT_SHOW_VIDEO_RENDERING_STATISTICS = false;

        public const bool DEFAULT_MAP_AUTO_ZOOM_ON_ALERT = true;

        #endregion

        #region Constants

        /// <summary>
        /// Layout number returned by GetSerializationVersion; the read helpers compare the stored
        /// Version against 3 and 4, so older layouts keep loading after this number grows.
        /// </summary>
        const int SERIALIZATION_VERSION = 7;

        #region Serialization entries

        /// <summary>
        /// The entry strings below are the keys in the stream, so renaming one stops existing saved
        /// data from being found under it.
        /// </summary>
        const string ENTRY_THEME_NAME = "theme_name";

        const string ENTRY_SHOW_HINTS = "show_hints";

        const string ENTRY_SHIFT_ROTATION = "shiftRotation";

        const string ENTRY_IS_SMOOTH_MOTION_ALLOWED = "is_smooth_motion_allowed";

        /// <summary>
        /// Key under which PagingTime is stored; the string keeps its own name and differs from the
        /// property name.
        /// </summary>
        const string ENTRY_PAGING_TIME = "listening_time_for_layouts";

        /// <summary>
        /// Since layout 3 this entry holds the logout time as a tick count (long), which is what
        /// GetObjectData writes.
        /// </summary>
        const string ENTRY_LOGOUT_TIME = "logout_time";

        /// <summary>
        /// Stored as a tick count (long), which tryGetLockAppTime turns back into a TimeSpan.
        /// </summary>
        const string ENTRY_LOCK_APP_TIME = "lock_app_time";

        const string ENTRY_SHOW_VIDEO_RENDERING_STATISTICS = "show_video_rendering_statistics";

        const string NO_DATE_ONSCREEN = "nodate_onscreen";

        const string ACTIVATE_IMAGE_DECIMATION = "ACTIVATE_IMAGE_DECIMATION";

        const string ENABLE_HW_DECODING = "ENABLE_HW_DECODING";

        const string ADJUST_VIDEO_FRAME_BORDER = "ADJUST_VIDEO_FRAME_BORDER";

        const string KEEP_ASPECT_RATIO = "KEEP_ASPECT_RATIO";

        const string SHOW_CAMERA_ID = "SHOW_CAMERA_ID";

        const string MAP_AUTO_ZOOM_ON_ALERT = "map_auto_zoom_on_alert";

        const string MAP_THUMBNAIL_MODE = "MAP_THUMBNAIL_MODE";

        const string DISABLE_ALERT_PREVIEW = "DisableAlertPreview";

        /// <summary>
        /// Built with nameof, so the key is the property name itself, and renaming
        /// ShowTimeInLiveMode would change the stored key as well.
        /// </summary>
        const string SHOW_TIME_IN_LIVE_MODE = nameof(ShowTimeInLiveMode);

        const string VIDEO_FRAME_BUTTON_DOCK_STYLE = "VideoFrameButtonDockStyle";

        // ----------- VERSION 4 and lower -------------
        const string ALLOW_ONSCREEN_CONTROLS = "AllowOnScreenControls";

        /// <summary>
        /// This key and ALLOW_ONSCREEN_CONTROLS are only read, inside tryGetVideoFrameButtonDock,
        /// to derive VideoFrameButtonDock; GetObjectData never writes them.
        /// </summary>
        const string ALLOW_OUTSIDE_SCREEN_CONTROLS = "AllowOutsideScreenControls";

        #endregion

        /// <summary>
        /// The keys from here on sit outside the entries region but are read and written in the
        /// same way as the entries above.
        /// </summary>
        const string FULL_SCREEN_ON_MAIN = "FullScreenOnMain";

        const string FULL_SCREEN_ON_ADDITION = "FullScreenOnAddition";

        const string VIDEO_WALL_MODE_ON_MAIN = "VideoWallModeOnMain";

        const string VIDEO_WALL_MODE_ON_ADDITION = "VideoWallModeOnAddition";

        const string SHOW_ONSCREEN_CONTROLS_IF_CHANNEL_SELECTED = "ShowOnScreenControlsIfChannelSelected";

        const string SORT_DEVICE_TREE_BY_NAME = "SortDeviceTreeByName";

        const string LAYOUT_SORT_MODE = "LayoutSortMode";

        const string HIDE_SIDE_PANELS_WHILE_VIDEO_DISPLAY_TILE_MAXIMIZED = "HideSidePanelsWhileVideoDisplayTileMaximized";

        const string MAX_CELL_ON_DOUBLE_CLICK = "MaximizeCellOnDoubleClick";

        const string ARCHIVE_MODE_SWITCH_LIMIT = "ArchiveModeSwitchLimit";

        const string SHOW_INSUFFICIENT_BANDWIDTH_WARNING = "ShowInsufficientBandwidthWarning";

        const string SHOW_ARCHIVE_TIMELINE_THUMBNAIL = "ShowArchiveTimelineThumbnail";

        const string SHOW_SELECTED_CAMERAS_TREE_NODE = "ShowSelectedCamerasTreeNode";

        const string SHOW_SELECTED_LAYOUT_CELL_HIGHLIGHT = "ShowSelectedLayoutCellHighlight";

        const string MONITOR_MAIN_THREAD = "MonitorMainThread";

        const string SEARCH_TIME_RANGE_SEPARATOR_MINUTES = "SearchTimeRangeSeparatorMinutes";

        const string GREEN_STREAM_SCALE_RATIO = "GreenStreamScaleRatio";

        const string MAX_EVENTS_COUNT = "MaxEventsCount";

        const string SHOW_PAR_SEARCH = "ShowPARSearch";

        const string PRESERVE_TIMELINE_RANGE_AFTER_ACTIONS = "PreserveTimelineRangeAfterActions";

        const string LIVE_SNAPSHOT_EXPORT_FROM_ARCHIVE = "LiveSnapshotExportFromArchive";

        const string SHOW_ONLY_ACTIVE_DEVICES = "ShowOnlyActiveDevices";
        #endregion

        #region Constructors

        /// <summary>
        /// The static constructor runs before any instance is created, so DEFAULT_SHIFT_ROTATION is
        /// set before either instance constructor reads it.
        /// </summary>
        static UIOptions()
        {

            // The default rotation starts 6 hours after DateTime.MinValue, i.e. at 06:00, and
            // lasts 12 hours, with ShiftType.Rotation.
            DEFAULT_SHIFT_ROTATION = new ShiftRotation(DateTime.MinValue.AddHours(6), new TimeSpan(12, 00, 0), ShiftType.Rotation);
        }

        /// <summary>
        /// Sets the default value of every persisted setting; the stream constructor does not chain
        /// to this one, so it must set each value itself.
        /// </summary>
        public UIOptions()
        {
            ThemeName = "Default";
            ShowHints = DEFAULT_SHOW_HINTS;
            IsSmoothMotionAllowed = DEFAULT_SMOOTH_MOTION_FLAG;
            ShiftRotation = DEFAULT_SHIFT_ROTATION;
            PagingTime = DEFAULT_PAGING_TIME;
            LogoutTime = OemUiOptions.LogoutTime.WhereDefaultValue(TimeSpan.Zero);
            LockAppTime = OemUiOptions.LockAppTime.WhereDefaultValue(TimeSpan.Zero);
            ShowVideoRenderingStatistics = DEFAULT_SHOW_VIDEO_RENDERING_STATISTICS;
            MapAutoZoomOnAlert = DEFAULT_MAP_AUTO_ZOOM_ON_ALERT;
            MapThumbnailMode = MapThumbnailModes.MapImage;
            // UseAsShell is not taken from a stream; it always reflects the current ShellManager
            // state when an instance is built.
            UseAsShell = ShellManager.UseAsShell;
            NoDateOnScreenControls = true;
            ActivateImageDecimation = true;
            EnableHWDecoding = true;
            KeepAspectRatio = true;
            AdjustVideoFrameBorder = false;
            VideoFrameButtonDock = VideoFrameButtonDockStyle.Outside;
            UseFullScreenOnMainMonitor = true;
            UseFullScreenOnAdditionMonitor = true;
            UseVideoWallModeOnMainMonitor = false;
            UseVideoWallModeOnAdditionMonitor = false;
            DisableAlertPreview = true;
            ShowCameraId = true;
            ShowOnScreenControlsIfChannelSelected = false;
            SortDeviceTreeByName = false;
            LayoutSortMode = LayoutSortMode.Custom;
            HideSidePanelsWhileVideoDisplayTileMaximized = false;
            MaximizeCellOnDoubleClick = false;
            ArchiveModeSwitchLimit = DEFAULT_ARCHIVE_MODE_SWITCH_LIMIT;
            SearchTimeRangeSeparatorMinutes = 60;
            ShowInsufficientBandwidthWarning = false;
            ShowArchiveTimelineThumbnail = false;
            ShowSelectedCamerasTreeNode = true;
            ShowSelectedLayoutCellHighlight = true;
            MonitorMainThread = false;
            // With no usable environment variable this evaluates to 0.
            GreenStreamScaleRatio = getGreenStreamDefaultValue();
            MaxEventsCount = 100;
            ShowPARSearch = false;
            PreserveTimelineRangeAfterActions = false;
            ShowTimeInLiveMode = false;
            LiveSnapshotExportFromArchive = true;
            ShowOnlyActiveDevices = false;
        }

        /// <summary>
        /// Rebuilds the settings from a stream. Each read passes a fallback value, mostly the same
        /// as the parameterless constructor default but not in every case (ShowTimeInLiveMode falls
        /// back to true here and starts as false there).
        /// </summary>
        protected UIOptions(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.FixedVersion)
        {
            // One shared try block covers all the reads. If any read throws, the error is logged
            // and every property not yet assigned keeps its type default (false, 0, null), not the
            // value the parameterless constructor would give.
            try
            {
                ThemeName = info.TryGetValue(ENTRY_THEME_NAME, "Default");
                ShowHints = info.TryGetValue(ENTRY_SHOW_HINTS, DEFAULT_SHOW_HINTS);
                IsSmoothMotionAllowed = info.TryGetValue(ENTRY_IS_SMOOTH_MOTION_ALLOWED, DEFAULT_SMOOTH_MOTION_FLAG);
                ShiftRotation = info.TryGetValue(ENTRY_SHIFT_ROTATION, DEFAULT_SHIFT_ROTATION);
                PagingTime = info.TryGetValue(ENTRY_PAGING_TIME, DEFAULT_PAGING_TIME);
                ShowVideoRenderingStatistics = info.TryGetValue(ENTRY_SHOW_VIDEO_RENDERING_STATISTICS, DEFAULT_SHOW_VIDEO_RENDERING_STATISTICS);
                // The logout time, lock time and button placement go through helpers because their
                // stored form depends on the stored Version or on tick conversion.
                tryGetLogoutTime(info);
                tryGetLockAppTime(info);
                tryGetVideoFrameButtonDock(info);
                // The stored minutes are passed through FitToInterval with the 1 and 1440 bounds
                // before being assigned.
                SearchTimeRangeSeparatorMinutes = info.TryGetValue(SEARCH_TIME_RANGE_SEPARATOR_MINUTES, 60).FitToInterval(SEARCH_SEPARATOR_MINUTES_MIN, SEARCH_SEPARATOR_MINUTES_MAX);
                NoDateOnScreenControls = info.TryGetValue(NO_DATE_ONSCREEN, true);
                ActivateImageDecimation = info.TryGetValue(ACTIVATE_IMAGE_DECIMATION, true);
                EnableHWDecoding = info.TryGetValue(ENABLE_HW_DECODING, true);
                AdjustVideoFrameBorder = info.TryGetValue(ADJUST_VIDEO_FRAME_BORDER, false);
                KeepAspectRatio = info.TryGetValue(KEEP_ASPECT_RATIO, true);
                ShowCameraId = info.TryGetValue(SHOW_CAMERA_ID, true);
                MapAutoZoomOnAlert = info.TryGetValue(MAP_AUTO_ZOOM_ON_ALERT, DEFAULT_MAP_AUTO_ZOOM_ON_ALERT);
                MapThumbnailMode = info.TryGetValue(MAP_THUMBNAIL_MODE, MapThumbnailModes.MapImage);
                UseFullScreenOnMainMonitor = info.TryGetValue(FULL_SCREEN_ON_MAIN, true);
                UseFullScreenOnAdditionMonitor = info.TryGetValue(FULL_SCREEN_ON_ADDITION, true);
                UseVideoWallModeOnMainMonitor = info.TryGetValue(VIDEO_WALL_MODE_ON_MAIN, false);
                UseVideoWallModeOnAdditionMonitor = info.TryGetValue(VIDEO_WALL_MODE_ON_ADDITION, false);
                DisableAlertPreview = info.TryGetValue(DISABLE_ALERT_PREVIEW, true);
                ShowOnScreenControlsIfChannelSelected = info.TryGetValue(SHOW_ONSCREEN_CONTROLS_IF_CHANNEL_SELECTED, false);
                SortDeviceTreeByName = info.TryGetValue(SORT_DEVICE_TREE_BY_NAME, false);
                LayoutSortMode = info.TryGetValue(LAYOUT_SORT_MODE, LayoutSortMode.Custom);
                HideSidePanelsWhileVideoDisplayTileMaximized = info.TryGetValue(HIDE_SIDE_PANELS_WHILE_VIDEO_DISPLAY_TILE_MAXIMIZED, false);
                MaximizeCellOnDoubleClick = info.TryGetValue(MAX_CELL_ON_DOUBLE_CLICK, false);
                ArchiveModeSwitchLimit = info.TryGetValue(ARCHIVE_MODE_SWITCH_LIMIT, DEFAULT_ARCHIVE_MODE_SWITCH_LIMIT);
                ShowInsufficientBandwidthWarning = info.TryGetValue(SHOW_INSUFFICIENT_BANDWIDTH_WARNING, false);
                ShowArchiveTimelineThumbnail = info.TryGetValue(SHOW_ARCHIVE_TIMELINE_THUMBNAIL, false);
                ShowSelectedCamerasTreeNode = info.TryGetValue(SHOW_SELECTED_CAMERAS_TREE_NODE, true);
                ShowSelectedLayoutCellHighlight = info.TryGetValue(SHOW_SELECTED_LAYOUT_CELL_HIGHLIGHT, true);
                MonitorMainThread = info.TryGetValue(MONITOR_MAIN_THREAD, false);
                // MaxEventsCount is passed through FitToInterval with EVENTS_COUNT_MIN and
                // EVENTS_COUNT_MAX, so a stored value outside 1 to 1500 is not assigned as it
                // stands.
                MaxEventsCount = info.TryGetValue(MAX_EVENTS_COUNT, 100).FitToInterval(EVENTS_COUNT_MIN, EVENTS_COUNT_MAX);
                // Passes the method group rather than its result, so the fallback is supplied as a
                // delegate instead of a value.
                GreenStreamScaleRatio = info.TryGetValue(GREEN_STREAM_SCALE_RATIO, getGreenStreamDefaultValue);
                ShowPARSearch = info.TryGetValue(SHOW_PAR_SEARCH, false);
                // The fallback delegate reads the entry stored under
                // "PreserveTimelineRangeOnExport" and ends at false when that entry is absent as
                // well.
                PreserveTimelineRangeAfterActions = info.TryGetValue(PRESERVE_TIMELINE_RANGE_AFTER_ACTIONS, () => info.TryGetValue("PreserveTimelineRangeOnExport", false));
                ShowTimeInLiveMode = info.TryGetValue(SHOW_TIME_IN_LIVE_MODE, true);
                LiveSnapshotExportFromArchive = info.TryGetValue(LIVE_SNAPSHOT_EXPORT_FROM_ARCHIVE, true);
                ShowOnlyActiveDevices = info.TryGetValue(SHOW_ONLY_ACTIVE_DEVICES, false);
            }
            catch (Exception e)
            {
                Log.Error(e, "Cannot load UI options.");
            }

            // Set after the try block so UseAsShell follows ShellManager even when loading the
            // stream failed part way.
            UseAsShell = ShellManager.UseAsShell;
        }

        /// <summary>
        /// Layout 4 and lower had two booleans instead of a dock style. Outside wins when
        /// AllowOutsideScreenControls is true or missing; otherwise AllowOnScreenControls true
        /// gives Inside, and both false gives None.
        /// </summary>
        void tryGetVideoFrameButtonDock(SerializationInfo info)
        {
            // Version comes from the base class and holds the layout number of the data being
            // read, not SERIALIZATION_VERSION.
            if (Version <= 4)
            {
                // Read first because the outside check can return early, and this value is only
                // needed when that check fails.
                var allowOnScreen = info.TryGetValue(ALLOW_ONSCREEN_CONTROLS, false);

                if (info.TryGetValue(ALLOW_OUTSIDE_SCREEN_CONTROLS, true))
                {
                    VideoFrameButtonDock = VideoFrameButtonDockStyle.Outside;
                    return;
                }
                if (allowOnScreen)
                {
                    VideoFrameButtonDock = VideoFrameButtonDockStyle.Inside;
                    return;
                }

                VideoFrameButtonDock = VideoFrameButtonDockStyle.None;
            }
            else
            {
                // Layout 5 and later store the enum directly, with Outside as the fallback,
                // matching the parameterless constructor default.
                VideoFrameButtonDock = info.TryGetValue(VIDEO_FRAME_BUTTON_DOCK_STYLE, VideoFrameButtonDockStyle.Outside);
            }
        }

        /// <summary>
        /// Layout 3 and later store the logout time as a long tick count; older layouts stored a
        /// TimeSpan value under the same key.
        /// </summary>
        void tryGetLogoutTime(SerializationInfo info)
        {
            if (Version >= 3)
            {
                try
                {
                    // GetInt64 throws when the entry is missing or cannot be converted to a long,
                    // which sends control to the catch below.
                    LogoutTime = new TimeSpan(info.GetInt64(ENTRY_LOGOUT_TIME));
                }
                catch
                {
                    // Any failure sets TimeSpan.MinValue rather than zero, so readers of
                    // LogoutTime can meet this negative value.
                    LogoutTime = TimeSpan.MinValue;
                }
            }
            else
            {
                LogoutTime = info.TryGetValue(ENTRY_LOGOUT_TIME, TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Reads the lock delay as ticks on every layout, with no Version check.
        /// </summary>
        void tryGetLockAppTime(SerializationInfo info)
        {
            try
            {
                var value = info.TryGetValue<long>(ENTRY_LOCK_APP_TIME);
                // Only a positive tick count becomes a TimeSpan; zero or a negative count gives
                // TimeSpan.Zero. For example 600000000 ticks become 60 seconds, since one second
                // is 10000000 ticks.
                LockAppTime = value > 0
                    ? new TimeSpan(value)
                    : TimeSpan.Zero;
            }
            catch
            {
                // Any failure of the read also leaves a zero delay.
                LockAppTime = TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Reports the layout number of this class to the base class, which handles it alongside
        /// GetObjectData and the stream constructor.
        /// </summary>
        protected override int GetSerializationVersion()
        {
            return SERIALIZATION_VERSION;
        }

        /// <summary>
        /// Parses the environment variable with NumberStyles.Float and the invariant culture, so
        /// "0.5" gives 0.5, while "0,5", an unset variable (null) or any other unparsable text
        /// gives 0.
        /// </summary>
        double getGreenStreamDefaultValue()
        {
            return double.TryParse(Environment.GetEnvironmentVariable(GREEN_STREAM_SCALE_RATIO_ENVIRONMENT), NumberStyles.Float, CultureInfo.InvariantCulture, out var greenStreamScaleRatio)
               ? greenStreamScaleRatio
               : 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The base class writes its own data first, then each setting is added under the same key
        /// the stream constructor reads.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(ENTRY_THEME_NAME, ThemeName);
            info.AddValue(ENTRY_SHOW_HINTS, ShowHints);
            info.AddValue(ENTRY_SHIFT_ROTATION, ShiftRotation);
            info.AddValue(ENTRY_IS_SMOOTH_MOTION_ALLOWED, IsSmoothMotionAllowed);
            info.AddValue(ENTRY_PAGING_TIME, PagingTime);
            // Both times are written as ticks, matching the GetInt64 read for layout 3 and later
            // and the long read in tryGetLockAppTime.
            info.AddValue(ENTRY_LOGOUT_TIME, LogoutTime.Ticks);
            info.AddValue(ENTRY_LOCK_APP_TIME, LockAppTime.Ticks);
            info.AddValue(ENTRY_SHOW_VIDEO_RENDERING_STATISTICS, ShowVideoRenderingStatistics);
            info.AddValue(MAP_AUTO_ZOOM_ON_ALERT, MapAutoZoomOnAlert);
            info.AddValue(MAP_THUMBNAIL_MODE, MapThumbnailMode);
            info.AddValue(NO_DATE_ONSCREEN, NoDateOnScreenControls);
            info.AddValue(ACTIVATE_IMAGE_DECIMATION, ActivateImageDecimation);
            info.AddValue(ENABLE_HW_DECODING, EnableHWDecoding);
            info.AddValue(ADJUST_VIDEO_FRAME_BORDER, AdjustVideoFrameBorder);
            info.AddValue(KEEP_ASPECT_RATIO, KeepAspectRatio);
            info.AddValue(SHOW_CAMERA_ID, ShowCameraId);
            info.AddValue(VIDEO_FRAME_BUTTON_DOCK_STYLE, VideoFrameButtonDock);
            info.AddValue(FULL_SCREEN_ON_MAIN, UseFullScreenOnMainMonitor);
            info.AddValue(FULL_SCREEN_ON_ADDITION, UseFullScreenOnAdditionMonitor);
            info.AddValue(VIDEO_WALL_MODE_ON_MAIN, UseVideoWallModeOnMainMonitor);
            info.AddValue(VIDEO_WALL_MODE_ON_ADDITION, UseVideoWallModeOnAdditionMonitor);
            info.AddValue(DISABLE_ALERT_PREVIEW, DisableAlertPreview);
            info.AddValue(SHOW_ONSCREEN_CONTROLS_IF_CHANNEL_SELECTED, ShowOnScreenControlsIfChannelSelected);
            info.AddValue(SORT_DEVICE_TREE_BY_NAME, SortDeviceTreeByName);
            info.AddValue(LAYOUT_SORT_MODE, LayoutSortMode);
            info.AddValue(HIDE_SIDE_PANELS_WHILE_VIDEO_DISPLAY_TILE_MAXIMIZED, HideSidePanelsWhileVideoDisplayTileMaximized);
            info.AddValue(MAX_CELL_ON_DOUBLE_CLICK, MaximizeCellOnDoubleClick);
            info.AddValue(ARCHIVE_MODE_SWITCH_LIMIT, ArchiveModeSwitchLimit);
            info.AddValue(SEARCH_TIME_RANGE_SEPARATOR_MINUTES, SearchTimeRangeSeparatorMinutes);
            info.AddValue(SHOW_INSUFFICIENT_BANDWIDTH_WARNING, ShowInsufficientBandwidthWarning);
            info.AddValue(SHOW_ARCHIVE_TIMELINE_THUMBNAIL, ShowArchiveTimelineThumbnail);
            info.AddValue(SHOW_SELECTED_CAMERAS_TREE_NODE, ShowSelectedCamerasTreeNode);
            info.AddValue(SHOW_SELECTED_LAYOUT_CELL_HIGHLIGHT, ShowSelectedLayoutCellHighlight);
            info.AddValue(MONITOR_MAIN_THREAD, MonitorMainThread);
            info.AddValue(GREEN_STREAM_SCALE_RATIO, GreenStreamScaleRatio);
            info.AddValue(MAX_EVENTS_COUNT, MaxEventsCount);
            info.AddValue(SHOW_PAR_SEARCH, ShowPARSearch);
            info.AddValue(PRESERVE_TIMELINE_RANGE_AFTER_ACTIONS, PreserveTimelineRangeAfterActions);
            info.AddValue(SHOW_TIME_IN_LIVE_MODE, ShowTimeInLiveMode);
            info.AddValue(LIVE_SNAPSHOT_EXPORT_FROM_ARCHIVE, LiveSnapshotExportFromArchive);
            info.AddValue(SHOW_ONLY_ACTIVE_DEVICES, ShowOnlyActiveDevices);
            
            // UseAsShell is not written to the stream; saving applies it to ShellManager, and only
            // when it differs from the current value.
            var useAsShell = ShellManager.UseAsShell;

            if (useAsShell != UseAsShell)
            {
                try
                {
                    // Changing the shell setting can need rights the process lacks, which surfaces
                    // as a SecurityException.
                    ShellManager.UseAsShell = UseAsShell;
                }
                catch (SecurityException)
                {
                    // A SecurityException shows the save-shell-options error through
                    // ShowSilentError; any other exception is caught and dropped, so GetObjectData
                    // still completes after the entries above are written.
                    ExtendedMessageBox.ShowSilentError(StringResources.UIOptionsEditor_SaveShellOptionsError);
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to "Default" for new instances and when the entry is missing from a stream.
        /// </summary>
        public string ThemeName { get; set; }

        public bool ShowHints { get; set; }

        /// <summary>
        /// Starts as the shared DEFAULT_SHIFT_ROTATION for new instances and as the fallback on
        /// read.
        /// </summary>
        public ShiftRotation ShiftRotation { get; set; }

        public bool IsSmoothMotionAllowed { get; set; }

        /// <summary>
        /// Время просмотра одной страницы в представлении автоматического просмотра.
        /// </summary>
        public int PagingTime { get; set; }

        /// <summary>
        /// After a failed read on layout 3 or later this holds TimeSpan.MinValue, not zero.
        /// </summary>
        public TimeSpan LogoutTime { get; set; }

        /// <summary>
        /// Через сколько времени необходимо блокировать приложение при отсутствии активности
        /// </summary>
        public TimeSpan LockAppTime { get; set; }

        public bool ShowVideoRenderingStatistics { get; set; }

        /// <summary>
        /// Not stored in the stream; it is loaded from ShellManager in both constructors and
        /// written back to ShellManager by GetObjectData.
        /// </summary>
        public bool UseAsShell { get; set; }

        /// <summary>
        /// установка настройки отображения миникарты либо получение информации об установленой в данный момент настройки
        /// </summary>
        public MapThumbnailModes MapThumbnailMode { get; set; }

        /// <summary>
        /// установка настройки слежения карты за местоположением алерта либо получение информации об установленой в данный момент настройки
        /// </summary>
        public bool MapAutoZoomOnAlert { get; set; }

        public bool KeepAspectRatio { get; set; }

        public bool AdjustVideoFrameBorder { get; set; }

        public bool ShowCameraId { get; set; }


        public bool EnableHWDecoding { get; set; }

        public bool ActivateImageDecimation { get; set; }

        public bool NoDateOnScreenControls { get; set; }

        /// <summary>
        /// For data of layout 4 and lower this is derived from the two older boolean entries, not
        /// read directly.
        /// </summary>
        public VideoFrameButtonDockStyle VideoFrameButtonDock { get; set; }

        /// <summary>
        /// Разворот главного монитора по умолчанию
        /// </summary>
        public bool UseFullScreenOnMainMonitor { get; set; }

        /// <summary>
        /// Разворот узкого окна по умолчанию
        /// </summary>
        public bool UseFullScreenOnAdditionMonitor { get; set; }

        /// <summary>
        /// Отображение главного окна в FullScreen mode, но поверх всех окон
        /// </summary>
        public bool UseVideoWallModeOnMainMonitor { get; set; }

        /// <summary>
        /// Отображение уского окна в FullScreen mode, но поверх всех окон
        /// </summary>
        public bool UseVideoWallModeOnAdditionMonitor { get; set; }

        /// <summary>
        /// Не отображать алерты в режиме предпросмотра
        /// </summary>
        public bool DisableAlertPreview { get; set; }

        /// <summary>
        /// Отображать только активные камеры в дереве устройств
        /// </summary>
        public bool ShowOnlyActiveDevices { get; set; }

        /// <summary>
        /// Starts as false for a new instance, but falls back to true when read from a stream that
        /// lacks the entry.
        /// </summary>
        public bool ShowTimeInLiveMode { get; set; }

        /// <summary>
        /// Отображение контроллов при выборе канала либо только при наведении курсора мыши
        /// </summary>
        public bool ShowOnScreenControlsIfChannelSelected { get; set; }

        /// <summary>
        /// Сортировка дерева устройств. По умолчанию - по Id
        /// </summary>
        public bool SortDeviceTreeByName { get; set; }

        /// <summary>
        /// Сортировка лаяутов. По умолчанию - по положению
        /// </summary>
        public LayoutSortMode LayoutSortMode { get; set; }

        /// <summary>
        /// Прятать бок панель со списком Алертов 
        /// </summary>
        public bool HideAlertPanel { get; set; }

        /// <summary>
        /// Прятать бок панель с картой
        /// </summary>
        public bool HideMapPanel { get; set; }

        /// <summary>
        /// Прятать бок панель со списком Событий в плеере
        /// </summary>
        public bool HideEventPanel { get; set; }

        /// <summary>
        /// На время когда максимизируется один плеер прятать бок панели
        /// </summary>
        public bool HideSidePanelsWhileVideoDisplayTileMaximized { get; set; }

        /// <summary>
        /// разворачивать выбранную ячейку лаяута по двойному клику мыши
        /// </summary>
        public bool MaximizeCellOnDoubleClick { get; set; }

        /// <summary>
        /// Лимит для перевода в Реальное время
        /// </summary>
        public int ArchiveModeSwitchLimit { get; set; }

        /// <summary>
        /// Промежуток для начала события и конца события в плеере
        /// </summary>
        public int SearchTimeRangeSeparatorMinutes { get; set; }

        /// <summary>
        /// Отображения объяснения мутного изображения в плеере
        /// </summary>
        public bool ShowInsufficientBandwidthWarning { get; set; }

        /// <summary>
        /// Отображения миниатюры в меню сохранения снапшота в Архиве/лайве
        /// </summary>
        public bool ShowArchiveTimelineThumbnail { get; set; }

        /// <summary>
        /// Если пользвователь выбрал камеры то отображать их в дереве
        /// </summary>
        public bool ShowSelectedCamerasTreeNode { get; set; }

        /// <summary>
        /// Отображать активную ячейку на лайоуте. Но если на ячейке отображается миниатюра то выделяить только 1 пиксел
        /// </summary>
        public bool ShowSelectedLayoutCellHighlight { get; set; }

        /// <summary>
        /// мониторинг основного коннтрола во время простоя приложения и запись его в лог, плохая  настройка!!!
        /// </summary>
        public bool MonitorMainThread { get; set; }

        /// <summary>
        /// плохая настройка
        /// </summary>
        public double GreenStreamScaleRatio { get; set; }

        /// <summary>
        /// Максимальное кол-во событий в плеере
        /// </summary>
        public int MaxEventsCount { get; set; }

        /// <summary>
        /// Использовать ли ПАР для поиска события для видео
        /// </summary>
        public bool ShowPARSearch { get; set; }

        /// <summary>
        /// Высчиытывать общий промежуток для событий и использовать для всех экспортов
        /// </summary>
        public bool PreserveTimelineRangeAfterActions { get; set; }

        /// <summary>
        /// Экспортировать снапшот в лайве из архива. Не все карты могут поддерживать в лайве создание снапшотов
        /// </summary>
        public bool LiveSnapshotExportFromArchive { get; set; }

        #endregion
    }
}
