using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AlertView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Slider;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.AlertPanel;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers;
using DRAREREX.System.Video.Controllers.AlertPanel;
using DRAREREX.System.Video.Controllers.AlertPanel.Controller;
using DRAREREX.System.Video.Factories.Contracts;
using DRAREREX.Application.Common.Alert;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.Common.FormExtenders {
    /// <summary>
    /// Contains the Alert Panel.
    /// </summary>
    public class AlertPanelExtender : BaseFormExtender {
        /// <summary> Skin ID for Center button. </summary>
        public const string CENTER_BUTTON_SKIN_ID = "{789E874C-3CCE-45F4-BF63-F8393F0DDE98}";
        /// <summary> Skin ID for Max button. </summary>
        public const string MAX_BUTTON_SKIN_ID = "{8349F3E0-8C29-4E41-836E-27DCB730887A}";
        /// <summary> Skin ID for Min button. </summary>
        public const string MIN_BUTTON_SKIN_ID = "{A64F7BCC-9037-4E41-9FC1-3BD53829EB53}";
        /// <summary> Skin ID for Zoom button. </summary>
        public const string ZOOM_ALERT_BUTTON_SKIN_ID = "{B8A56D8A-94CB-4561-9B14-8ECBF53A0C2E}";
        /// <summary> Skin ID for Full button. </summary>
        public const string FULL_SCREEN_BUTTON_SKIN_ID = "{C6C77B44-848E-4A77-AD14-210135F26BAC}";
        /// <summary> Skin ID for Size control button. </summary>
        public const string SIZE_CONTROL_SKIN_ID = "{E22BBC47-536A-4931-82A0-98E3DC5DAAD4}";
        /// <summary> Skin ID for ZoomIn thumbnail button. </summary>
        public const string ZOOM_IN_THUMBNAIL_BUTTON_SKIN_ID = "{B28B8692-2128-4259-8159-87AB19D16A0B}";
        /// <summary> Skin ID for ZoomOut thumbnail button. </summary>
        public const string ZOOM_OUT_THUMBNAIL_BUTTON_SKIN_ID = "{CE1E0DB5-1036-48F4-B8B3-42292616DF5E}";
        /// <summary> Skin ID for ALERT_VIEW_CONTAINER_SKIN_ID </summary>
        public const string ALERT_VIEW_CONTAINER_SKIN_ID = "{3D62AA41-B84F-426B-B32F-B55A4AD5C221}";
        /// <summary> Skin ID for Alert Panel </summary>
        public const string ALERT_PANEL_SKIN_ID = "{418FF64E-AFB3-499B-8EBD-AB9CCE1F54E1}";

        /// <summary> Factory of video controls. </summary>
        private readonly IVideoControlsFactory _videoControlsFactory;
        /// <summary> Business layer provider. </summary>
        private readonly IBusinessLayerProvider _businessProvider;
        /// <summary> Configuration for the controller. </summary>
        private IConfigurationManager _configurationManager;
        /// <summary> Configuration for the controller. </summary>
        private readonly IConfigurationStorage _configurationStorage;
        /// <summary> PanelController. </summary>
        private AlertPanelContainerController _alertPanelContainerController;
        /// <summary> Controller for AlertPanel. </summary>
        private IAlertPanelController _alertPanelController;
        /// <summary> Saver of configuration. </summary>
        private AlertPanelConfigurationSaver _alertPanelConfigurationSaver;
        /// <summary> Top panel for topPanel toolbar. </summary>
        private readonly IAlertPanelTopPanel _topPanelExtender;
        /// <summary> Panel for sideToolbars (left and right side toolbars). </summary>
        private readonly IAlertPanelSideToolbars _sideToolbarExtender;
        // Controls
        private IAlertPanel _alertPanel;
        /// <summary>
        /// The fields below are filled in two phases. The controls and the alert panel controller
        /// are created in ExtendForm, and _view plus the container controller only in
        /// ProcessFormLoaded. Handlers that can fire before the second phase must tolerate _view
        /// being null.
        /// </summary>
        private IAlertPanelContainer _alertPanelContainer;
        private IVideoMonitorView _view;
        /// <summary>
        /// This spring offsets other widgets' Top edge below the alert container. It starts at 0
        /// and is kept in step with the centre button height by updateTabSpring.
        /// </summary>
        private readonly ConstantSpring _tabSpring;
        /// <summary>
        /// This is non-null only while the centre button is blinking. blinkCenterButton uses null
        /// as the "not blinking" marker.
        /// </summary>
        private ChangeValueInTime _centerButtonToggle;
        private ISimpleButton _centerButton;
        private ISimpleButton _maxButton;
        private ISimpleButton _minButton;
        private IDiscreteSlider _sizeControl;
        private IToggleButton _zoomButton;
        private IToggleButton _fullButton;
        /// <summary>
        /// This is cached from the security check, and is refreshed only in the constructor and
        /// when the main root changes.
        /// </summary>
        private bool _alertReviewTabAccess;

        /// <summary>
        /// Creates new instance of AlertPanelExtender
        /// </summary>
        /// <param name="videoControlsFactory">Factory of Video Controls.</param>
        /// <param name="topPanelExtender">Panel for toolbars</param>
        /// <param name="sideToolbarExtender">Panel for sideToolbars (left and right side toolbars)</param>
        public AlertPanelExtender(IVideoControlsFactory videoControlsFactory, IAlertPanelTopPanel topPanelExtender, IAlertPanelSideToolbars sideToolbarExtender) {
            _videoControlsFactory = Guard.ArgumentNotNull(videoControlsFactory, "videoControlsFactory");
            // Configuration storage and the business provider come from the service locator, not
            // from the constructor arguments.
            _configurationStorage = ServiceLocator.GetInstance<IConfigurationStorage>();
            // The top panel extender may be null. Every use of it is guarded, and without it the
            // tab and constraint handlers are simply not attached.
            _topPanelExtender = topPanelExtender;
            _sideToolbarExtender = Guard.ArgumentNotNull(sideToolbarExtender, "sideToolbarExtender");
            _tabSpring = new ConstantSpring(0);

            _businessProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            _configurationManager = _businessProvider.MainConfigurationManager;
            // This subscription is made in the constructor, before Extend, so a root change can
            // arrive before the controls exist. updateButtonVisibility returns early while
            // _alertPanel is null.
            _businessProvider.RootCollection.MainRootChanged += rootCollection_MainRootChanged;
            setAlertReviewTabAccess();
        }

        /// <summary>
        /// Disposes instance.
        /// </summary>
        public override void Dispose() {
            // Blinking is stopped first, so the toggle no longer drives the centre button while it
            // is being torn down.
            blinkCenterButton(false);
            _businessProvider.RootCollection.MainRootChanged -= rootCollection_MainRootChanged;
            // The unsubscription targets whichever configuration manager is current.
            // rootCollection_MainRootChanged moves the subscription, so this matches the last one
            // subscribed.
            _configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
            _alertPanelConfigurationSaver?.Dispose();
            // This assumes ProcessFormLoaded has run, because the container controller is created
            // only there.
            _alertPanelContainerController.Dispose();
            _centerButton.VisibleChanged -= alertPanelContainer_CenterButton_VisibleChanged;
            _alertPanelContainer.Dispose();
            _alertPanel.Dispose();
            // The alert controller is stopped after the panel and container are disposed.
            _alertPanelController.Stop();
            if (_topPanelExtender != null) {
                _topPanelExtender.TopTabbedToolbar.TabSelected -= topTabbedToolbar_TabSelected;
                _topPanelExtender.ConstraintsChanged -= topPanelExtender_ConstraintsChanged;
            }
            base.Dispose();
        }

        /// <summary>
        /// Extends a form function.
        /// </summary>
        /// <param name="form">Form to be extended.</param>
        protected override void ExtendForm(TemplateForm form) {
            // The order matters. Buttons must exist before createPanels hands the slider and
            // toggles to the container, and both must exist before setConstraints links them. The
            // controller is built last because it needs _alertPanel.
            createButtons(form);
            createPanels(form);
            setConstraints(form);
            createsController();
            // With no top panel, there is no tab or constraint change to follow.
            if (_topPanelExtender == null) {
                return;
            }
            _topPanelExtender.TopTabbedToolbar.TabSelected += topTabbedToolbar_TabSelected;
            _topPanelExtender.ConstraintsChanged += topPanelExtender_ConstraintsChanged;
        }
        
        /// <summary>
        /// Sets the Widget constraints
        /// </summary>
        /// <param name="widget">Widget that should be constrained.</param>
        /// <param name="layout">SpringLayout where constraint will be added.</param>
        public override void SetWidgetConstraints(SpringLayout layout, IWidget widget) {
            // Any widget constrained here sits below the alert container, plus the current
            // _tabSpring value, which leaves room for the centre button when it is shown.
            layout.SetConstraint(Edge.Top, widget, _tabSpring, Edge.Bottom, _alertPanelContainer);
        }

        /// <summary>
        /// Is invoked when form is loaded
        /// </summary>
        public void ProcessFormLoaded(IVideoMonitorModelProxy model, ControllerManager controllerManager, IMonitorController monitorController,
            IVideoMonitorView videoMonitorView, DRAREREX.Framework.UI.Contracts.TopPanel.ITopPanel topPanel) {
            // After this point _view is non-null, and updateTabSpring and updateButtonVisibility
            // start doing real work.
            _view = Guard.ArgumentNotNull(videoMonitorView, "videoMonitorView");
            _alertPanelContainerController = new AlertPanelContainerController(_alertPanel, _alertPanelContainer, _centerButton, _minButton, _maxButton,
                controllerManager, videoMonitorView, model, monitorController, _alertPanelController, topPanel, Form.RootPane, _businessProvider);
            _alertPanelConfigurationSaver = new AlertPanelConfigurationSaver(_alertPanelContainer, videoMonitorView, monitorController);
            // The controller starts only once the model is available. Before this, the panel
            // receives no alerts.
            _alertPanelController.Start(model);
            _alertPanel.CountChanged += controlVideoChannelView_CountChanged;
            _alertPanelContainer.StateChanged += alertPanelContainer_StateChanged;
            // These lambdas are never unsubscribed, so they live as long as the view.
            _view.ViewModeChanged += (o, e) => updateTabSpring();
            _view.MonitoringModeChanged += (o, e) => { updateTabSpring(); updateButtonVisibility(); };
            _view.MonitorZoomController.ZoomProcessStarted += (o, e) => updateTabSpring();
            _view.ChannelContainer.SelectedControlChanged += (o, e) => updateTabSpring();
            // This sets the initial state once, because no change events have fired yet.
            updateButtonVisibility();
            _configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
        }

        private void configurationManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> e) {
            // Only the UIOptions group affects button visibility. Other groups are ignored.
            if (e.Data == ConfigurationSettingsGroup.UIOptions) {
                updateButtonVisibility();
            }
        }
        
        /// <summary>
        /// Invoked when visible value of AlertPanelContainer.CenterButton property had been changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Arguments.</param>
        private void alertPanelContainer_CenterButton_VisibleChanged(object sender, EventArgs args) {
            // A change to the button's visibility changes how much room widgets below the
            // container must leave.
            updateTabSpring();
        }

        /// <summary>
        /// Updates alert button constraints.
        /// </summary>
        private void updateTabSpring() {
            // This is reached from VisibleChanged, which can fire before ProcessFormLoaded sets
            // _view.
            if (_view == null) {
                return;
            }
            // The gap collapses to 0 in several cases: a full-screen GIS or Earth view, layout or
            // immersion editing, a zoom step active on a selected channel, or a hidden centre
            // button. The && binds tighter than ||, so the zoom condition needs both parts.
            if (_view.ViewMode.MapViewMode == MapViewMode.FullscreenGis || _view.ViewMode.MapViewMode == MapViewMode.FullscreenEarth || _view.IsLayoutOrImmersionEditingMode
                || _view.MonitorZoomController.Step != ZoomStep.None && _view.ChannelCollection.SelectedChannel != null || !_centerButton.IsVisible) {
                _tabSpring.SetPreferredValue(0);
                return;
            }
            // The gap is one pixel less than the button height, so the widgets overlap it by one
            // pixel. For example, a 24-pixel button gives a spring of 23.
            _tabSpring.SetPreferredValue(_centerButton.Height - 1);
        }
        
        /// <summary> Invoked when TopPanel constraints have been changed. </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Arguments.</param>
        private void topPanelExtender_ConstraintsChanged(object sender, EventArgs args) {
            updateConstraints();
            // Setting constraints alone does not relayout the container, so it is invalidated
            // explicitly.
            _alertPanelContainer.InvalidateLayout();
        }

        /// <summary>
        /// Updates alert container constraints.
        /// </summary>
        private void updateConstraints() {
            // The container is pinned under the story board and between the left and right side
            // toolbars, with zero margins.
            Form.RootLayout.SetConstraint(Edge.Top, _alertPanelContainer, 0, Edge.Bottom, _sideToolbarExtender.StoryBoard);
            Form.RootLayout.SetConstraint(Edge.Left, _alertPanelContainer, 0, Edge.Right, _sideToolbarExtender.LeftSideToolbar);
            Form.RootLayout.SetConstraint(Edge.Right, _alertPanelContainer, 0, Edge.Left, _sideToolbarExtender.RightSideToolbar);
        }

        /// <summary>
        /// Creates panels
        /// </summary>
        /// <param name="form">Form to be extended</param>
        private void createPanels(TemplateForm form) {
            _alertPanel = _videoControlsFactory.CreateAlertPanel(ALERT_PANEL_SKIN_ID);
            _alertPanelContainer = _videoControlsFactory.ControlsFactory.CreateAlertViewContainer(ALERT_VIEW_CONTAINER_SKIN_ID);
            // The container takes ownership of placing the slider and toggles created in
            // createButtons, so createButtons must run first.
            _alertPanelContainer.SetControls(_sizeControl, _zoomButton, _fullButton);
            form.AddControls(_alertPanelContainer);
            // The container must be added to the form before its constraints refer to it.
            updateConstraints();
        }

        /// <summary>
        /// Creates buttons
        /// </summary>
        /// <param name="form">Form to be extended</param>
        private void createButtons(TemplateForm form) {
            _centerButton = _videoControlsFactory.ControlsFactory.CreateCompositeBackgroundButton(CENTER_BUTTON_SKIN_ID);
            _centerButton.Text = StringResources.AlertViewContainer_AlertPanel;
            // All three centre buttons share the top layer. The slider and toggles use the video
            // elements layer.
            _centerButton.Layer = _videoControlsFactory.ControlsFactory.LayerFactory.GetTopLayer();
            _centerButton.MouseEnter += centerButton_MouseEnter;
            _centerButton.MouseLeave += centerButton_MouseLeave;
            // VisibleChanged is the only trigger that resizes the tab spring when visibility
            // changes outside updateButtonVisibility.
            _centerButton.VisibleChanged += alertPanelContainer_CenterButton_VisibleChanged;

            _maxButton = _videoControlsFactory.ControlsFactory.CreateSimpleButton(MAX_BUTTON_SKIN_ID);
            _maxButton.Layer = _centerButton.Layer;
            // Max and min reuse the centre button's hover handlers, so hovering any of the three
            // stops or restarts blinking.
            _maxButton.MouseEnter += centerButton_MouseEnter;
            _maxButton.MouseLeave += centerButton_MouseLeave;

            _minButton = _videoControlsFactory.ControlsFactory.CreateSimpleButton(MIN_BUTTON_SKIN_ID);
            _minButton.Layer = _centerButton.Layer;
            _minButton.MouseEnter += centerButton_MouseEnter;
            _minButton.MouseLeave += centerButton_MouseLeave;

            _sizeControl = _videoControlsFactory.ControlsFactory.CreateDiscreteSlider(SIZE_CONTROL_SKIN_ID, StringResources.SizeControl_ControlButton_ToolTipTitle,
                ZOOM_IN_THUMBNAIL_BUTTON_SKIN_ID, ZOOM_OUT_THUMBNAIL_BUTTON_SKIN_ID, 10, 1, 5, 10);
            _sizeControl.Layer = _videoControlsFactory.ControlsFactory.LayerFactory.GetVideoElementsLayer();
            // The slider starts reset and hidden. Nothing here shows it afterwards.
            _sizeControl.Reset();
            _sizeControl.IsVisible = false;

            _zoomButton = _videoControlsFactory.ControlsFactory.CreateSimpleToggleButton(ZOOM_ALERT_BUTTON_SKIN_ID);
            _zoomButton.Layer = _videoControlsFactory.ControlsFactory.LayerFactory.GetVideoElementsLayer();
            // Both toggles start switched on.
            _zoomButton.IsToggleOn = true;
            _zoomButton.ToolTipInfo.Title = StringResources.ArchiveSearchModeAlertSwitcher_UseZoomOnAlertObject_ToolTip;
            _zoomButton.AutoSize = true;

            _fullButton = _videoControlsFactory.ControlsFactory.CreateSimpleToggleButton(FULL_SCREEN_BUTTON_SKIN_ID);
            _fullButton.Layer = _videoControlsFactory.ControlsFactory.LayerFactory.GetVideoElementsLayer();
            _fullButton.IsToggleOn = true;
            _fullButton.ToolTipInfo.Title = StringResources.UIOptionsEditor_UseFullScreen;
            _fullButton.AutoSize = true;

            form.AddControls(_centerButton, _maxButton, _minButton, _sizeControl, _zoomButton, _fullButton);
        }

        /// <summary>
        /// Sets constraints for buttons
        /// </summary>
        /// <param name="form">Form to be extended</param>
        private void setConstraints(TemplateForm form) {
            // The centre button sits horizontally centred just under the container. Max is placed
            // to its left and min to its right, top-aligned with it.
            form.RootLayout.SetConstraint(Edge.HorizontalCenter, _centerButton, 0, Edge.HorizontalCenter, _alertPanelContainer);
            form.RootLayout.SetConstraint(Edge.Right, _maxButton, 0, Edge.Left, _centerButton);
            form.RootLayout.SetConstraint(Edge.Left, _minButton, 0, Edge.Right, _centerButton);
            form.RootLayout.SetConstraint(Edge.Top, _centerButton, 0, Edge.Bottom, _alertPanelContainer);
            form.RootLayout.SetConstraint(Edge.Top, _maxButton, 0, Edge.Top, _centerButton);
            form.RootLayout.SetConstraint(Edge.Top, _minButton, 0, Edge.Top, _centerButton);
            // The zoom toggle, the full-screen toggle and the slider run left to right along the
            // container's bottom edge, starting at its left edge.
            form.RootLayout.SetConstraint(Edge.Top, _zoomButton, 0, Edge.Bottom, _alertPanelContainer);
            form.RootLayout.SetConstraint(Edge.Left, _zoomButton, 0, Edge.Left, _alertPanelContainer);
            form.RootLayout.SetConstraint(Edge.Top, _fullButton, 0, Edge.Bottom, _alertPanelContainer);
            form.RootLayout.SetConstraint(Edge.Left, _fullButton, 0, Edge.Right, _zoomButton);
            form.RootLayout.SetConstraint(Edge.Left, _sizeControl, 0, Edge.Right, _fullButton);
            form.RootLayout.SetConstraint(Edge.Top, _sizeControl, 0, Edge.Top, _zoomButton);
        }

        /// <summary>
        /// Invoked when mouse entered over the CenterButton. 
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void centerButton_MouseEnter(object sender, EventArgs e) {
            // Hover affects blinking only while the panel is closed. In other states the blink set
            // by updateButtonVisibility is left alone.
            if (_alertPanelContainer.OpeningState == AlertPanelOpeningState.Closed) {
                blinkCenterButton(false);
            }
        }

        /// <summary>
        /// Invoked when mouse left over the CenterButton. 
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void centerButton_MouseLeave(object sender, EventArgs e) {
            if (_alertPanelContainer.OpeningState == AlertPanelOpeningState.Closed) {
                // Blinking resumes only when an alert is active and the container has no working
                // height, meaning alerts are waiting unseen.
                blinkCenterButton(_alertPanel.IsAnyActiveAlert && _alertPanelContainer.WorkingHeight == 0);
            }
        }

        /// <summary>
        /// Creates controller and all necessary dependencies to it
        /// </summary>
        private void createsController() {
            // The preview duration is read as seconds. Both values are read once, so later
            // configuration changes do not reach this controller.
            _alertPanelController = new AlertPanelController(_alertPanel, _videoControlsFactory.ControlsFactory,
                TimeSpan.FromSeconds(_configurationStorage.AlertPreviewDuration), _configurationStorage.MaxAlertCount);
        }

        /// <summary>
        /// Starts/Stops a timer for changing ShowToggled of CenterButton.
        /// </summary>
        /// <param name="blink">True if blink.</param>
        private void blinkCenterButton(bool blink) {
            // Repeated calls with true keep the running toggle, so only one timer ever exists.
            // Calls with false when not blinking do nothing.
            if (blink) {
                if (_centerButtonToggle == null) {
                    _centerButtonToggle = new ChangeValueInTime();
                    // The blink toggles the button's IsHovered property between true and false,
                    // with a period argument of 500.
                    _centerButtonToggle.StartToggle(_centerButton, typeof(ISimpleButton), "IsHovered", true, false, 500);
                }
            } else if (_centerButtonToggle != null) {
                _centerButtonToggle.StopToggle();
                _centerButtonToggle = null;
            }
        }

        /// <summary> Updates visible state of buttons. </summary>
        private void updateButtonVisibility() {
            if (_alertPanel == null) {
                return;
            }
            // All of these must hold: alert access, the panel not hidden, video wall mode off for
            // this monitor (main or additional), something to show (alerts present or the panel
            // open), and no layout or immersion editing.
            bool isVisible = _alertReviewTabAccess && !_configurationManager.UIOptions.HideAlertPanel
                && (Form.IsMain ? !_configurationManager.UIOptions.UseVideoWallModeOnMainMonitor : !_configurationManager.UIOptions.UseVideoWallModeOnAdditionMonitor)
                && (_alertPanel.Count > 0 || _alertPanelContainer.WorkingHeight > 0) && !_view.IsLayoutOrImmersionEditingMode;
            _maxButton.IsVisible = isVisible;
            _minButton.IsVisible = isVisible;
            _centerButton.IsVisible = isVisible;
            // Blinking is recomputed on every visibility update, even when the buttons are hidden.
            blinkCenterButton(_alertPanel.IsAnyActiveAlert && _alertPanelContainer.WorkingHeight == 0);
        }

        /// <summary>
        /// Invoked when the selected tab has changed in the 
        /// top tabbed toolbar.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void topTabbedToolbar_TabSelected(object sender, TabSelectedEventArgs e) {
            updateButtonVisibility();
        }

        /// <summary>
        /// Invoked when controlVideoChannelView's count has been changed. 
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        void controlVideoChannelView_CountChanged(object sender, global::System.EventArgs e) {
            updateButtonVisibility();
        }

        /// <summary>
        /// Invoked when AlertPanelContainer state has been changed. 
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        void alertPanelContainer_StateChanged(object sender, global::System.EventArgs e) {
            updateButtonVisibility();
        }

        /// <summary> Sets an alertReviewTabAccess field. </summary>
        private void setAlertReviewTabAccess() {
            // View-only access or higher is enough to show the panel buttons.
            _alertReviewTabAccess = (SecurityPermissionChecker.GetAlertAccess() >= Norvivio.Bl.Security.EAlertAccess.AlertAccessViewOnly);
        }

        /// <summary>
        /// Invoked when the main root of the RootCollection has changed.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event args</param>
        void rootCollection_MainRootChanged(object sender, EventArgs e) {
            // The handler is moved to the new main configuration manager, so settings changes on
            // the old root no longer update the buttons.
            _configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
            _configurationManager = _businessProvider.MainConfigurationManager;
            _configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
            updateButtonVisibility();
            setAlertReviewTabAccess();
        }
    }
}
