using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents UI elements of video channel.
    /// </summary>
    public interface IVideoChannelElementsPresenter : IDisposable
    {
        /// <summary>
        /// Specifies whether this is the only view.
        /// </summary>
        bool IsOnlyView { get; set; }

        /// <summary>
        /// Gets or sets whether any elements are displayed around the view.
        /// </summary>
        bool IsAnyAround { get; set; }

        /// <summary>
        /// Specifies linked side.
        /// </summary>
        LinkedAlignment Alignment { get; set; }

        /// <summary>
        /// Indicates whether channel is selected or not.
        /// </summary>
        bool IsSelected { get;}

        /// <summary>
        /// Occurs when alert/preview state button is clicked.
        /// </summary>
        event EventHandler StateButtonClick;

        /// <summary>
        /// Gets monitoring equipment container.
        /// </summary>
        IWidget EquipmentMonitoringContainer { get; }

        /// <summary>
        /// Gets bounds of alert / preview state button.
        /// </summary>
        Rectangle StateButtonBounds { get; }
        
        /// <summary>
        /// Gets zoom-in button.
        /// </summary>
        ISimpleButton ZoomInButton { get; }

        /// <summary>
        /// Gets zoom-out button.
        /// </summary>
        ISimpleButton ZoomOutButton { get; }

        /// <summary>
        /// Gets immersion button.
        /// </summary>
        ISimpleButton ImmersionButton { get; }

        /// <summary>
        /// Gets or sets displayed camera name.
        /// </summary>
        string CameraDisplayNameText { get; set; }

        /// <summary>
		/// Gets or sets a value indicating whether video recording is active.
		/// </summary>
        bool IsRecordingActive { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether video recording is available or not.
        /// </summary>
		bool IsRecordingAvailable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether access to archive bindings is allowed or not.
        /// </summary>
		bool HasAccessToArchiveBindings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether connection is broken or not.
        /// </summary>
        bool IsConnectionBroken { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether mask replication is available or not.
        /// </summary>
        bool IsReplicationMaskAvailable { get; set; }

        /// <summary>
        /// Gets or sets server timezone Info.
        /// Default value is local.
        /// </summary>
        TimeZoneInfo ServerTimeZoneInfo { get; set; }

        /// <summary>
        /// Updates border appearance according to passed status.
        /// </summary>
        void UpdateBorderStatus(StatusBorder statusBorder);

        /// <summary>
        /// Sets controls visibilities bached on camera availability.
        /// </summary>
        void SetTopControlsVisibility();

        /// <summary>
        /// Sets icon to time box.
        /// </summary>
        void SetTimeBoxIcon(string icon, bool isFrozen);

        /// <summary>
        /// Sets time to time box.
        /// </summary>
        void SetTimeToTimeBox(DateTime time);

        /// <summary>
        /// Shows the channel as selected, with appearance chosen for the given state.
        /// </summary>
        void SwitchToSelectedMode(VideoChannelStateType state);
        /// <summary>
        /// Shows the channel as not selected; unlike SwitchToSelectedMode it takes no state.
        /// </summary>
        void SwitchToDeselectedMode();

        /// <summary>
        /// Applies the appearance for the given channel state without changing selection.
        /// </summary>
        void SetAppearanceForChannelState(VideoChannelStateType state);

        /// <summary>
        /// Shows or hides export controls; the toolbar is controlled separately by the second flag.
        /// </summary>
        void ShowExportControls(bool isExportAvailable, bool showToolbar);

        /// <summary>
        /// Updates which export buttons are visible from the current export availability.
        /// </summary>
        void UpdateExportButtonsVisibility();

        /// <summary>
        /// Gets the controller that decides how the alert button is shown.
        /// </summary>
        IAlertButtonVisibilityController AlertButtonController { get; }

        /// <summary>
        /// Gets the perimeter navigation controller.
        /// </summary>
        IPerimeterNavigationController PerimeterNavigationController { get; }

        /// <summary>
        /// Gets the view holding the channel elements.
        /// </summary>
        IVideoChannelElementsView View { get; }

        /// <summary>
        /// Gets or sets a value indicating whether times are shown with milliseconds, as
        /// IServerTime.SetTime allows.
        /// </summary>
        bool ShowTimeWithMilliseconds { get; set; }
    }
}
