/*
 * Drives the overlay controls drawn over one video channel in a monitor frame: the camera state
 * button, time box, server time, export controls, PTZ switcher, bookmark, equipment container and
 * alert button. The constructor builds the view through the controls factory, creates the alert
 * button and perimeter navigation controllers, subscribes to view and zoom events and starts in
 * the RealTime state. Callers push state through properties and methods such as
 * IsConnectionBroken, SetAppearanceForChannelState and SwitchToSelectedMode. Each stores a flag in
 * a field and recomputes visibility, mostly through SetTopControlsVisibility, which refreshes PTZ
 * and export visibility before sizing the camera button. Skin, size and visibility events from the
 * view re-enter that same layout path, and Dispose detaches handlers and disposes the owned parts.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    using global::System;
    using global::System.Drawing;
    using Norvivio.Bl.Security;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.TimeBox;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using DRAREREX.System.Video.Contracts.Controllers.Monitor;

    /// <summary>
    /// Visual representation and functionality of channel elements.
    /// </summary>
    public class VideoChannelElementsPresenter : IVideoChannelElementsPresenter
    {
        #region Constants and Fields

        /// <summary>
        /// Skin for widget graphic control.
        /// </summary>
        public const string ELEMENTS_SKIN_ID = "{2F27CF2E-6DC2-4080-93BB-54C6730D72D6}";

        /// <summary>
        /// Skin for equipment monitoring container widget graphic control.
        /// </summary>
        public const string EQUIPMENT_MONITORING_CONTAINER = "{CAF42011-E499-43ef-8661-899EDFC814CF}";

        /// <summary>
        /// Created by the factory in the constructor and disposed in Dispose, so the presenter owns
        /// the view for its whole life.
        /// </summary>
        private readonly IVideoChannelElementsView _view;
        private readonly IAlertButtonVisibilityController _alertButtonController;
        private readonly IPerimeterNavigationController _perimeterNavigationController;
        /// <summary>
        /// The three recording fields are only read together by updateArchiveRecordingStatus, which
        /// turns them into one RecordingStatus on the time box.
        /// </summary>
        private bool _isRecordingActive;
        private bool _isRecordingAvailable;
        private bool _hasAccessToArchiveBindings;
        private bool _isConnectionBroken;
        private bool _isDisposed;
        /// <summary>
        /// Passed to the alert button controller in the constructor and dropped on Dispose.
        /// </summary>
        private IAlertPreviewFiller _alertPreviewFiller;
        /// <summary>
        /// Changed only through updateVideoChannelState and read by every visibility rule below;
        /// starts as RealTime.
        /// </summary>
        private VideoChannelStateType _videoChannelState;
        private readonly bool _allowButtonMenuCamera;
        private readonly IMonitorVideoFrame _videoFrame;
        private bool _showTimeWithMilliseconds;
        private bool _showToolbar;
        private bool _isExportAvailable;
        private bool _isReplicationMaskAvailable;
        /// <summary>
        /// Set by SetTimeBoxIcon; while true the time box never enters live text play mode.
        /// </summary>
        private bool _isFrozen;
        /// <summary>
        /// Read once from UIOptions in the constructor (true when buttons dock Inside), so later
        /// option changes do not update it.
        /// </summary>
        private readonly bool _isOnScreen;
        private readonly bool _showTimeInLiveMode;

        #endregion
        #region Constructors

        /// <summary>
        /// The factory call, the controllers and the event subscriptions all happen here, so the
        /// view exists before any member below is used.
        /// </summary>
        public VideoChannelElementsPresenter(IMonitorVideoFrame videoFrame,
                                             IGraphicControlsFactory controlsFactory,
                                             IAlertPreviewFiller alertPreviewFiller,
                                             bool allowButtonMenuCamera,
                                             bool isFavoriteButtonVisible,
                                             bool isFavoriteButtonToggleOn)
        {
            _videoFrame = videoFrame;
            _allowButtonMenuCamera = allowButtonMenuCamera;
            _view = controlsFactory.CreateVideoChannelElements(ELEMENTS_SKIN_ID, allowButtonMenuCamera, isFavoriteButtonVisible, isFavoriteButtonToggleOn);

            _alertPreviewFiller = alertPreviewFiller;
            // The controller gets this presenter as well as the filler, so the two refer to each
            // other until Dispose.
            _alertButtonController = new AlertButtonVisibilityController(this, _alertPreviewFiller);
            _perimeterNavigationController = new PerimeterNavigationController(_view);

            // The container widget is attached before the event subscriptions, so adding it does
            // not start a layout pass through the handlers.
            initializeEquipmentMonitoringContainer(controlsFactory);
            subscribeOnViewEvents();
            // Sets the state field and the export tooltip only; layout waits for a later call or a
            // view event.
            this.updateVideoChannelState(VideoChannelStateType.RealTime);
            // With the local zone as server zone, the layout check nowTime != ConvertTime(nowTime,
            // zone) is false, so ServerTime stays hidden until a different zone is assigned.
            ServerTimeZoneInfo = TimeZoneInfo.Local;

            var options = ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions;
            _isOnScreen = options.VideoFrameButtonDock == VideoFrameButtonDockStyle.Inside;
            _showTimeInLiveMode = options.ShowTimeInLiveMode;
        }

        #endregion
        #region IVideoChannelElementsPresenter Members

        /// <summary>
        /// When true the time box is never allowed to be visible in SetTopControlsVisibility.
        /// </summary>
        public bool IsOnlyView { get; set; }

        /// <summary>
        /// When true the bookmark button is hidden on layout, and together with Alignment it
        /// decides whether the camera button, time box and export start button may show.
        /// </summary>
        public bool IsAnyAround { get; set; }

        /// <summary>
        /// Gets alignment of whole camera's control.
        /// It is used for display of TopPanel or TimeBox.
        /// </summary>
        public LinkedAlignment Alignment { get; set; }

        /// <summary>
        /// Gets the visual view representation of the <see cref="IVideoChannelElementsPresenter">elements</see> inside the selected <see cref="IMonitorVideoFrame">video frame</see>.
        /// </summary>
        public IVideoChannelElementsView View
        {
            get { return _view; }
        }

        /// <summary>
        /// Assigned once in initializeEquipmentMonitoringContainer from the
        /// EQUIPMENT_MONITORING_CONTAINER skin.
        /// </summary>
        public IWidget EquipmentMonitoringContainer { get; private set; }

        /// <summary>
        /// Gets the alert button visibility controller.
        /// </summary>
        public IAlertButtonVisibilityController AlertButtonController
        {
            get { return _alertButtonController; }
        }

        public IPerimeterNavigationController PerimeterNavigationController
        {
            get { return _perimeterNavigationController; }
        }

        /// <summary>
        /// Can be called more than once; the flag makes later calls return, and
        /// SetTopControlsVisibility also checks it so late events do no layout.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            // Handlers are detached before the view and controllers are disposed, so view events
            // raised during teardown do not reach the layout code.
            unsubscribeOnViewEvents();
            _perimeterNavigationController.Dispose();
            _alertButtonController.Dispose();
            _alertPreviewFiller = null;
            _view.Dispose();
            _isDisposed = true;
        }

        /// <summary>
        /// Handles click on CameraStateButton.
        /// </summary>
        public event EventHandler StateButtonClick
        {
            // Handlers are attached straight to the camera button's Click event; the presenter
            // keeps no list of its own.
            add { _view.CameraButton.Click += value; }
            remove { _view.CameraButton.Click -= value; }
        }

        /// <summary>
        /// Gets or sets the camera display name label text.
        /// </summary>
        /// <value>
        /// The camera name label display text.
        /// </value>
        public string CameraDisplayNameText
        {
            get { return _view.CameraButton.Text; }
            // Setting the name also sets the tooltip title to it and the tooltip text to a fixed
            // resource, then relays out because the button text, and so its width, has changed.
            set
            {
                _view.CameraButton.Text = value;
                _view.CameraButton.ToolTipInfo.Title = value;
                _view.CameraButton.ToolTipInfo.Text = StringResources.VideoChannelElements_CameraStateBox_ToolTipTitle;
                SetTopControlsVisibility();
            }
        }

        /// <summary>
        /// Gets or sets value which indicates if video channel is currently recording to archive.
        /// </summary>
        public bool IsRecordingActive
        {
            get { return _isRecordingActive; }
            // The recording setters have no equality check; every assignment rewrites the time box
            // status.
            set
            {
                _isRecordingActive = value;
                updateArchiveRecordingStatus();
            }
        }

        /// <summary>
        /// Gets or sets value which indicates if user has access right to archive bindings.
        /// </summary>
        public bool HasAccessToArchiveBindings
        {
            get { return _hasAccessToArchiveBindings; }
            set
            {
                _hasAccessToArchiveBindings = value;
                updateArchiveRecordingStatus();
            }
        }

        /// <summary>
        /// Gets or sets value which indicates if video channel can record to archive.
        /// </summary>
        public bool IsRecordingAvailable
        {
            get { return _isRecordingAvailable; }
            set
            {
                _isRecordingAvailable = value;
                updateArchiveRecordingStatus();
            }
        }

        public bool IsReplicationMaskAvailable
        {
            get { return _isReplicationMaskAvailable; }
            set
            {
                // Returns when unchanged, so repeated assignments do not recompute export
                // visibility.
                if (_isReplicationMaskAvailable == value)
                {
                    return;
                }

                _isReplicationMaskAvailable = value;
                UpdateExportButtonsVisibility();
            }
        }

        /// <summary>
        /// Gets or sets value which indicates if connection to DVR is broken.
        /// </summary>
        public bool IsConnectionBroken
        {
            get { return _isConnectionBroken; }
            set
            {
                // Returns when unchanged, so a repeat assignment does not reset the time box or
                // redo layout.
                if (_isConnectionBroken == value)
                {
                    return;
                }

                _isConnectionBroken = value;
                ((IGraphicControl)_view.EquipmentView).IsEnabled = !_isConnectionBroken;

                setSoundLevelEnabled();

                // Read-only if the camera menu is not allowed, or if the connection is fine but
                // there is no video data or camera adapter; with the menu allowed and the
                // connection broken the button stays clickable.
                _view.CameraButton.IsReadOnly =
                    !_allowButtonMenuCamera ||
                    (!_isConnectionBroken && (_videoFrame.VideoData == null || _videoFrame.VideoData.CameraAdapter == null));

                if (_isConnectionBroken)
                {
                    // DateTime.MinValue is also the value ShowTimeWithMilliseconds checks before
                    // reformatting, so after a break a format change leaves the box alone.
                    _view.TimeBox.SetTime(DateTime.MinValue, ShowTimeWithMilliseconds);
                }
                else if (_videoFrame.VideoData != null)
                {
                    // On reconnect the box shows the last rendered frame time converted to local
                    // time; nothing is set when there is no video data.
                    _view.TimeBox.SetTime(_videoFrame.VideoData.LastRenderedFrameTime.ToLocalTime(), ShowTimeWithMilliseconds);
                }

                // PTZ, export and top layout all read _isConnectionBroken, so they are rerun after
                // the flag is stored.
                updatePTZSwitcherVisibility();
                UpdateExportButtonsVisibility();
                SetTopControlsVisibility();

                _view.EquipmentView.SetSensorsAvailability(!_isConnectionBroken);
                _view.EquipmentView.SetRelaysAvailability(!_isConnectionBroken);
            }
        }

        public TimeZoneInfo ServerTimeZoneInfo { get; set; }

        /// <summary>
        /// Sound level stays enabled while connected, and also in Alert or Archive state even when
        /// the connection is broken.
        /// </summary>
        private void setSoundLevelEnabled()
        {
            _view.SoundLevel.IsEnabled = !_isConnectionBroken ||
                _videoChannelState == VideoChannelStateType.Alert ||
                _videoChannelState == VideoChannelStateType.Archive;
        }

        public bool ShowTimeWithMilliseconds
        {
            get { return _showTimeWithMilliseconds; }
            set
            {
                _showTimeWithMilliseconds = value;
                // Reformats only a time that was already set; SetTimeToTimeBox also skips the
                // update while the view is hidden.
                if (_view.TimeBox.Time != DateTime.MinValue)
                {
                    SetTimeToTimeBox(_view.TimeBox.Time);
                }
            }
        }

        /// <summary>
        /// Both flags are stored before the recompute; the export toolbar parts need showToolbar as
        /// well as a visible export start button.
        /// </summary>
        public void ShowExportControls(bool isExportAvailable, bool showToolbar)
        {
            _isExportAvailable = isExportAvailable;
            _showToolbar = showToolbar;
            UpdateExportButtonsVisibility();
        }

        /// <summary>
        /// Tooltip title: a null icon gives the freeze command text, a frozen icon the unfreeze
        /// text, and any other icon the plain time text.
        /// </summary>
        public void SetTimeBoxIcon(string icon, bool isFrozen)
        {
            _isFrozen = isFrozen;
            _view.TimeBox.PlayDirectionIcon = icon;
            _view.TimeBox.ToolTipInfo.Title = icon is null
                                              ? StringResources.MenuItem_FreezeCommandText
                                              : isFrozen ? StringResources.MenuItem_UnfreezeCommandText : StringResources.Time;
            SetTopControlsVisibility();
        }

        /// <summary>
        /// Calls while the view is hidden are dropped, not queued; the next visible update sets the
        /// time.
        /// </summary>
        public void SetTimeToTimeBox(DateTime time)
        {
            if (_view.IsVisible)
            {
                _view.TimeBox.SetTime(time, ShowTimeWithMilliseconds);
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets value, indicated if view currently in selected state.
        /// </summary>
        public bool IsSelected { get; private set; }

        #endregion
        #region Methods

        /// <summary>
        /// Invokes when channel is selected.
        /// </summary>
        public void SwitchToSelectedMode(VideoChannelStateType state)
        {
            // The state is stored before IsSelected and the layout pass, because the layout reads
            // both.
            this.updateVideoChannelState(state);
            IsSelected = true;
            this.SetTopControlsVisibility();
        }

        /// <summary>
        /// Invokes when channel is deselected.
        /// </summary>
        public void SwitchToDeselectedMode()
        {
            IsSelected = false;
            this.SetTopControlsVisibility();
        }

        /// <summary>
        /// The alert control may show only for an unstitched channel in RealTime state whose user
        /// has AlertManage access; the sound level is rechecked for the new state first.
        /// </summary>
        public void SetAppearanceForChannelState(VideoChannelStateType state)
        {
            updateVideoChannelState(state);
            setSoundLevelEnabled();
            AlertButtonController.CanAlertControlBeVisible(
                _videoFrame.StitchingModel.VideoStitching is null &&
                _videoChannelState == VideoChannelStateType.RealTime &&
                SecurityPermissionChecker.CheckAlertAccess(EAlertAccess.AlertManage));
            SetTopControlsVisibility();
        }

        /// <summary>
        /// Shows only the background that matches the status, so None hides all five, then sets the
        /// button text colour to match.
        /// </summary>
        public void UpdateBorderStatus(StatusBorder statusBorder)
        {
            // Returns when the view has no play background; the other four are not checked here.
            if (View.TopPanelPlayBackground == null)
            {
                return;
            }

            View.TopPanelPlayBackground.IsVisible = statusBorder == StatusBorder.Play;
            View.TopPanelArmBackground.IsVisible = statusBorder == StatusBorder.Arm;
            View.TopPanelDisarmBackground.IsVisible = statusBorder == StatusBorder.Disarm;
            View.TopPanelAlertBackground.IsVisible = statusBorder == StatusBorder.Alert;
            View.TopPanelFreezeBackground.IsVisible = statusBorder == StatusBorder.Freeze;

            View.SetButtonsTextColor(statusBorder);
        }

        public Rectangle StateButtonBounds
        {
            get { return _view.CameraButton.Bounds; }
        }

        public ISimpleButton ZoomInButton
        {
            get { return _view.ZoomInButton; }
        }

        public ISimpleButton ZoomOutButton
        {
            get { return _view.ZoomOutButton; }
        }

        public ISimpleButton ImmersionButton
        {
            get { return _view.ImmersionButton; }
        }

        #endregion
        #region Private Methods

        private void initializeEquipmentMonitoringContainer(IGraphicControlsFactory controlsFactory)
        {
            EquipmentMonitoringContainer = controlsFactory.CreateWidget(EQUIPMENT_MONITORING_CONTAINER);
            _view.AddEquipmentMonitoringContainer(EquipmentMonitoringContainer);
        }

        /// <summary>
        /// Picks the text colour from the first visible background in the order Freeze, Alert,
        /// Disarm, Arm, Play, and falls back to None.
        /// </summary>
        private void updateButtonsTextColor()
        {
            if (View.TopPanelPlayBackground == null)
            {
                return;
            }

            if (View.TopPanelFreezeBackground?.IsVisible ?? false)
            {
                View.SetButtonsTextColor(StatusBorder.Freeze);
            }
            else if (View.TopPanelAlertBackground?.IsVisible ?? false)
            {
                View.SetButtonsTextColor(StatusBorder.Alert);
            }
            else if (View.TopPanelDisarmBackground?.IsVisible ?? false)
            {
                View.SetButtonsTextColor(StatusBorder.Disarm);
            }
            else if (View.TopPanelArmBackground?.IsVisible ?? false)
            {
                View.SetButtonsTextColor(StatusBorder.Arm);
            }
            else if (View.TopPanelPlayBackground?.IsVisible ?? false)
            {
                View.SetButtonsTextColor(StatusBorder.Play);
            }
            else
            {
                View.SetButtonsTextColor(StatusBorder.None);
            }
        }

        #region Events handlers

        /// <summary>
        /// Every handler except the zoom one leads back to layout or PTZ and export visibility, so
        /// view changes keep the overlay in step.
        /// </summary>
        private void subscribeOnViewEvents()
        {
            if (_view == null)
            {
                return;
            }

            _view.SkinApplied += view_SkinApplied;
            _view.ControlSkinAppliedCompleted += view_controlSkinApplied;
            _view.SizeChanged += view_SizeChanged;
            _view.BookmarkButton.VisibleChanged += bookmarkButton_VisibleChanged;
            _view.TimeBox.VisibleChanged += timeBox_VisibleChanged;
            _view.TimeBox.TextChanged += timeBox_TextChanged;
            _view.CameraButton.VisibleChanged += cameraButton_VisibleChanged;
            _view.VideoFramePtzControlsSwitcher.EnabledChanged += videoFramePTZControlsSwitcher_EnabledChanged;
            // Zoom changes only re-evaluate export visibility, not the full layout.
            _videoFrame.ZoomStrategy.CurrentZoomChanged += videoFrame_CurrentZoomChanged;
        }

        private void unsubscribeOnViewEvents()
        {
            if (_view == null)
            {
                return;
            }

            _view.SkinApplied -= view_SkinApplied;
            _view.ControlSkinAppliedCompleted -= view_controlSkinApplied;
            _view.SizeChanged -= view_SizeChanged;
            _view.BookmarkButton.VisibleChanged -= bookmarkButton_VisibleChanged;
            _view.TimeBox.VisibleChanged -= timeBox_VisibleChanged;
            _view.CameraButton.VisibleChanged -= cameraButton_VisibleChanged;
            _view.VideoFramePtzControlsSwitcher.EnabledChanged -= videoFramePTZControlsSwitcher_EnabledChanged;
            _videoFrame.ZoomStrategy.CurrentZoomChanged -= videoFrame_CurrentZoomChanged;
        }

        private void videoFramePTZControlsSwitcher_EnabledChanged(object sender, EventArgs e)
        {
            updatePTZSwitcherVisibility();
        }

        private void bookmarkButton_VisibleChanged(object sender, EventArgs e)
        {
            SetTopControlsVisibility();
        }

        private void timeBox_VisibleChanged(object sender, EventArgs e)
        {
            SetTopControlsVisibility();
        }

        /// <summary>
        /// Mirrors the time box into ServerTime, converted to ServerTimeZoneInfo, with the same
        /// millisecond setting; ignored while the view is hidden.
        /// </summary>
        private void timeBox_TextChanged(object sender, EventArgs e)
        {
            if (_view.IsVisible)
            {
                _view.ServerTime.SetTime(TimeZoneInfo.ConvertTime(_view.TimeBox.Time, ServerTimeZoneInfo), ShowTimeWithMilliseconds);
            }
        }

        private void cameraButton_VisibleChanged(object sender, EventArgs e)
        {
            SetTopControlsVisibility();
        }

        private void view_SizeChanged(object sender, EventArgs e)
        {
            SetTopControlsVisibility();
        }

        private void videoFrame_CurrentZoomChanged(object sender, EventArgs e)
        {
            UpdateExportButtonsVisibility();
        }

        /// <summary>
        /// After a skin change the layout is redone as deselected, the camera button's minimum size
        /// is taken from the style width and the time box height, and the recording status is
        /// written back to the time box.
        /// </summary>
        private void view_SkinApplied(object sender, EventArgs e)
        {
            SwitchToDeselectedMode();
            _view.CameraButton.MinimumSize = new Size(_view.Style.CameraNameLabelMinWidth,
                                                      _view.TimeBox.Height);
            updateArchiveRecordingStatus();
        }

        private void view_controlSkinApplied(object sender, EventArgs e)
        {
            SwitchToDeselectedMode();
        }

        #endregion
        #region Layout

        /// <summary>
        /// Main layout pass: measures the free top row, decides camera button and time box
        /// visibility, then caps the camera button width to what is left.
        /// </summary>
        public void SetTopControlsVisibility()
        {
            // Returns when the view has zero width, is hidden or the presenter is disposed.
            if (_view.ClientSize.Width == 0 || !_view.IsVisible || _isDisposed)
            {
                return;
            }

            // Run first because the width subtraction below reads the PTZ switcher's and the
            // export start button's IsVisible.
            updatePTZSwitcherVisibility();
            UpdateExportButtonsVisibility();

            if (IsAnyAround)
            {
                _view.BookmarkButton.IsVisible = false;
            }

            // Example: client width 400 with bookmark 30, export 30 and PTZ switcher 40 visible
            // leaves 300.
            int maximumViewWidth = _view.ClientSize.Width;

            if (_view.BookmarkButton.IsVisible)
            {
                maximumViewWidth -= _view.BookmarkButton.Width;
            }

            if (_view.ExportStart.IsVisible)
            {
                maximumViewWidth -= _view.ExportStart.Width;
            }

            if (_view.FastSearchButton.IsVisible)
            {
                maximumViewWidth -= _view.FastSearchButton.Width;
            }

            if (_view.FavoriteButton.IsVisible)
            {
                maximumViewWidth -= _view.FavoriteButton.Width;
            }

            if (_view.VideoFramePtzControlsSwitcher.IsVisible)
            {
                maximumViewWidth -= _view.VideoFramePtzControlsSwitcher.Width;
            }

            var options = ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions;

            // The camera button is handled here when IsAnyAround is false or Alignment has neither
            // Top nor Bottom; otherwise it is hidden.
            if (!IsAnyAround || ((Alignment & LinkedAlignment.Top) != LinkedAlignment.Top && (Alignment & LinkedAlignment.Bottom) != LinkedAlignment.Bottom))
            {
                if (options.ShowOnScreenControlsIfChannelSelected)
                {
                    // The handler is detached around the change so the button's own VisibleChanged
                    // does not call this method again.
                    _view.CameraButton.VisibleChanged -= cameraButton_VisibleChanged;
                    _view.CameraButton.IsVisible = !_isOnScreen || IsSelected;
                    _view.CameraButton.VisibleChanged += cameraButton_VisibleChanged;
                }
            }
            else
            {
                _view.CameraButton.IsVisible = false;
            }

            // With bottom alignment the five background controls are taken out of View.Controls so
            // the time box width is measured without them; the properties still refer to them.
            if ((Alignment & LinkedAlignment.Bottom) == LinkedAlignment.Bottom && View.TopPanelPlayBackground != null)
            {
                // Remove all TopPanel_***Background controls for TimeBox current width calculation
                View.Controls.Remove(View.TopPanelPlayBackground);
                View.Controls.Remove(View.TopPanelArmBackground);
                View.Controls.Remove(View.TopPanelDisarmBackground);
                View.Controls.Remove(View.TopPanelAlertBackground);
                View.Controls.Remove(View.TopPanelFreezeBackground);
            }

            // Live text mode needs RealTime state, the ShowTimeInLiveMode option off and no
            // freeze.
            bool playMode = _videoChannelState == VideoChannelStateType.RealTime &&
                            !_showTimeInLiveMode &&
                            !_isFrozen;

            // Time box may show only when the view is not IsOnlyView, the frame is not in time
            // compressor mode, the state is not Export, the alignment or camera button rule passes
            // and, for inside docking with on-screen controls, the channel is selected.
            bool isTimeBoxCanBeVisible =
                !IsOnlyView &&
                !_videoFrame.VideoData.TimeCompressorMode &&
                (_videoChannelState != VideoChannelStateType.Export) &&
                ((!IsAnyAround && _view.CameraButton.IsVisible) || ((Alignment & LinkedAlignment.Right) != LinkedAlignment.Right && (Alignment & LinkedAlignment.Bottom) != LinkedAlignment.Bottom)) &&
                (options.VideoFrameButtonDock == VideoFrameButtonDockStyle.Inside && options.ShowOnScreenControlsIfChannelSelected ? IsSelected : true);

            // Example: maximumViewWidth 300 and camera button 200 give max(150, 100) = 150; with a
            // time box maximum of 160, live text and server time stay off and the box is set
            // short.
            int availableWidth = maximumViewWidth / 2;
            int timeBoxMaxWidth = _view.TimeBox.GetMaximumWidth(true);
            int availableWidthForCaemraNameWithTimeBox = Math.Max(availableWidth, maximumViewWidth - _view.CameraButton.Width);
            DateTime nowTime = DateTime.Now;

            _view.TimeBox.ShowLiveText = playMode && isTimeBoxCanBeVisible && availableWidthForCaemraNameWithTimeBox > timeBoxMaxWidth;

            _view.ServerTime.CanBeVisible = isTimeBoxCanBeVisible && availableWidthForCaemraNameWithTimeBox > timeBoxMaxWidth &&
                _view.ButtonDockStyle == VideoFrameButtonDockStyle.Inside &&
                nowTime != TimeZoneInfo.ConvertTime(nowTime, ServerTimeZoneInfo);

            // The time box handler is detached while its properties change so this method is not
            // re-entered.
            _view.TimeBox.VisibleChanged -= timeBox_VisibleChanged;
            _view.TimeBox.CanBeVisible = isTimeBoxCanBeVisible;
            _view.TimeBox.IsShort = availableWidthForCaemraNameWithTimeBox < timeBoxMaxWidth;
            _view.TimeBox.VisibleChanged += timeBox_VisibleChanged;

            // The measurement is repeated with false and 5 pixels added; this is the width
            // reserved beside the camera button.
            timeBoxMaxWidth = _view.TimeBox.GetMaximumWidth(false) + 5;

            int maxWidthByEdges = maximumViewWidth;
            // Only for a selected channel with side docking are the immersion and zoom buttons
            // taken from the width; zoom in takes 5 pixels more than its width.
            if (IsSelected && options.VideoFrameButtonDock == VideoFrameButtonDockStyle.OnSide)
            {
                if (_view.ImmersionButton.IsVisible)
                {
                    maxWidthByEdges -= _view.ImmersionButton.Width;
                }
                if (_view.ZoomOutButton.IsVisible)
                {
                    maxWidthByEdges -= _view.ZoomOutButton.Width;
                }
                if (_view.ZoomInButton.IsVisible)
                {
                    maxWidthByEdges -= _view.ZoomInButton.Width + 5;
                }
            }

            // Example: 300 minus left margin 4 minus (timeBoxMaxWidth 120 + 3) gives 173; without
            // a time box the right margin is subtracted instead.
            int buttonWidthWithTimeBoxControl = maxWidthByEdges - _view.Style.CameraStateButtonMargin.Left -
                (isTimeBoxCanBeVisible
                     ? timeBoxMaxWidth + 3
                     : _view.Style.CameraStateButtonMargin.Right);

            if (_view.CameraButton.IsVisible)
            {
                // Uses the time box's actual IsVisible, not isTimeBoxCanBeVisible, to decide
                // whether to leave room for it.
                _view.CameraButton.MaximumSize = new Size(_view.TimeBox.IsVisible ? buttonWidthWithTimeBoxControl : maxWidthByEdges, _view.CameraButton.Size.Height);
            }

            // Alert button alpha follows selection using the two style values.
            _alertButtonController.SetAlpha(IsSelected ? _view.Style.AlphaInSelectedMode : _view.Style.AlertButtonAlphaInDeselectedMode);

            // Text colour, bottom springs and corner constraints come last so they see the
            // visibility set above; InvalidateLayout then applies it.
            updateButtonsTextColor();
            updateBottomButtons();
            _view.UpdateNorthEastCornerConstraints();
            _view.InvalidateLayout();
        }

        #endregion
        #region Buttons visibility

        private void updateBottomButtons()
        {
            // Offset is 22 for a selected channel with inside docking, plus 20 when selected in
            // Alert or Archive, so at most 42 pixels upward.
            int offsetMultiplier = _isOnScreen && IsSelected ? 22 : 0;
            if (IsSelected && _videoChannelState.In(VideoChannelStateType.Alert, VideoChannelStateType.Archive))
            {
                offsetMultiplier += 20;
            }

            // The springs exist only on the concrete view type; any other view keeps its offsets.
            var elementsView = _view as VideoChannelElementsView;
            if (elementsView != null)
            {
                elementsView.AlertButtonSpringY.SetPreferredValue(_view.Style.AlertButtonOffsetY - offsetMultiplier);
                elementsView.AlertPreviewSpringY.SetPreferredValue(_view.Style.AlertPreviewOffsetY - offsetMultiplier);
                elementsView.QueryViewSpringY.SetPreferredValue(-1 - offsetMultiplier);
            }
        }

        /// <summary>
        /// Export start needs export available, a non-Export state, a working connection in
        /// RealTime, the alignment rule and, with on-screen controls, a selected channel.
        /// </summary>
        public void UpdateExportButtonsVisibility()
        {
            var options = ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions;

            bool isVisible =
                _isExportAvailable &&
                _videoChannelState != VideoChannelStateType.Export &&
                (_videoChannelState != VideoChannelStateType.RealTime || !_isConnectionBroken) &&
                (!IsAnyAround || ((Alignment & LinkedAlignment.Right) != LinkedAlignment.Right && (Alignment & LinkedAlignment.Bottom) != LinkedAlignment.Bottom)) &&
                (options.ShowOnScreenControlsIfChannelSelected ? IsSelected : true);

            _view.ExportStart.IsVisible = isVisible;

            // Cancel and area appear only in Alert or Archive when the toolbar is on and export
            // start is visible.
            bool isToolbarVisible =
                _showToolbar && isVisible &&
                (_videoChannelState == VideoChannelStateType.Alert || _videoChannelState == VideoChannelStateType.Archive);

            _view.ExportCancel.IsVisible = isToolbarVisible;
            _view.ExportArea.IsVisible = isToolbarVisible;

            if (!isToolbarVisible)
            {
                // ExportVisibly is only forced off here; when the toolbar shows its visibility is
                // left unchanged.
                _view.ExportVisibly.IsVisible = false;
            }

            // The mask shows with the toolbar, or for a selected, connected channel with
            // replication mask available outside Export state.
            _view.ExportMask.IsVisible = isToolbarVisible ||
                                          (IsReplicationMaskAvailable &&
                                           IsSelected &&
                                           _videoChannelState != VideoChannelStateType.Export &&
                                           !_isConnectionBroken);

            // The area editor accepts input only while the channel is selected.
            View.ExportAreaEditor.IsEnabled = IsSelected;
        }

        private void updatePTZSwitcherVisibility()
        {
            // Example: view 400, camera button 150, margins 8, time box 120 gives 400-150-8-120-8
            // = 114; a 30 pixel bookmark then takes 27, leaving 87.
            int availableWidth = _view.Width -
                                 _view.CameraButton.Width -
                                 _view.Style.CameraStateButtonMargin.Horizontal -
                                 _view.TimeBox.Width -
                                 5 - 3;

            if (_view.BookmarkButton.IsVisible)
            {
                availableWidth -= _view.BookmarkButton.Width - 3;
            }

            // The switcher shows only if it fits and the channel is selected, in RealTime, enabled
            // and connected.
            _view.VideoFramePtzControlsSwitcher.IsVisible =
                _view.VideoFramePtzControlsSwitcher.Width <= availableWidth &&
                _videoChannelState == VideoChannelStateType.RealTime &&
                IsSelected &&
                _view.VideoFramePtzControlsSwitcher.IsEnabled &&
                !_isConnectionBroken;
        }

        /// <summary>
        /// Priority order: no binding access gives Disabled, then no recording gives Unavailable,
        /// then Active or Inactive.
        /// </summary>
        private void updateArchiveRecordingStatus()
        {
            if (!_hasAccessToArchiveBindings)
            {
                _view.TimeBox.RecordingStatus = RecordingStatus.Disabled;
                return;
            }

            if (!_isRecordingAvailable)
            {
                _view.TimeBox.RecordingStatus = RecordingStatus.Unavailable;
                return;
            }

            if (_isRecordingActive)
            {
                _view.TimeBox.RecordingStatus = RecordingStatus.Active;
                return;
            }

            _view.TimeBox.RecordingStatus = RecordingStatus.Inactive;
        }

        #endregion
        #region Update animation

        /// <summary>
        /// Shows the camera state button. Set button caption for specified state of the channel.
        /// </summary>
        /// <param name="state">The state of the channel which should be displayed.</param>
        private void updateVideoChannelState(VideoChannelStateType state)
        {
            // Only the field and the export tooltip change here; callers run layout or visibility
            // updates themselves.
            _videoChannelState = state;

            _view.ExportStart.ToolTipInfo.Title = _videoChannelState == VideoChannelStateType.RealTime
                ? StringResources.HorizontalTimelinePanel_ExportButton_ToolTipTitle_Live
                : StringResources.HorizontalTimelinePanel_ExportButton_ToolTipTitle;
        }

        #endregion

        #endregion
    }
}
