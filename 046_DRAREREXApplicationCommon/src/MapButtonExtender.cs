/*
 * Adds a hidden map slide button to a template form and keeps the video monitor's map padding and
 * the button's position in step with the monitor's state. Extend creates the button, finds the
 * video monitor view in the form's root pane and routes button visibility, monitoring mode, view
 * mode, channel selection and zoom-start events to updateMapPadding, which recomputes the padding
 * and then moves the button. Assigning MapController also moves the button whenever the
 * controller's change-bar position changes. Placing the button reads both the monitor view and the
 * map controller, so both must be set before any of these events fire.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Application.Common
{
    public partial class MapButtonExtender : IFormExtender
    {
        /// <summary>
        /// Set only by Extend; a non-null value marks the extender as already applied.
        /// </summary>
        private TemplateForm _form = null;
        private readonly IGraphicControlsFactory _controlsFactory;
        /// <summary>
        /// Assigned only through the MapController setter and read each time the button is placed.
        /// </summary>
        private IMapViewController _mapController;

        /// <summary>
        /// Passed to CreateSlideButtonContainer after the three MAP_VIEW_BUTTON skins, in max,
        /// normal, min order.
        /// </summary>
        public const string MAP_VIEW_TOP_BUTTON_MAX_SKIN_ID = "{38CD768C-120F-494B-B9FD-04A289073808}";
        public const string MAP_VIEW_TOP_BUTTON_SKIN_ID = "{45C634AF-5339-4EFD-825D-E56258B7C4CC}";
        public const string MAP_VIEW_TOP_BUTTON_MIN_SKIN_ID = "{89DAF782-8242-43F0-8D90-1FEBF6ED40D9}";

        public const string MAP_VIEW_BUTTON_MAX_SKIN_ID = "{92FDC7BB-243E-49FF-96EF-687C6F413528}";
        public const string MAP_VIEW_BUTTON_SKIN_ID = "{9C846843-7301-4A5B-A8F1-E1579C572A18}";
        public const string MAP_VIEW_BUTTON_MIN_SKIN_ID = "{62D8C79D-ED6A-4197-B2D4-C4CDFA2B336F}";

        public const string LAYOUT_VIEW_BUTTON_SKIN_ID = "{D27FACEE-CA56-45AE-B2B3-BA514BCCC954}";

        /// <summary>
        /// Found by Extend; its position, size, modes and zoom step drive both the padding and the
        /// button location.
        /// </summary>
        private IVideoMonitorView _videoMonitorView;

        public MapButtonExtender(IGraphicControlsFactory controlsFactory)
        {
            _controlsFactory = controlsFactory;
        }

        public ISlideButtonContainer MapButton { get; private set; }

        /// <summary>
        /// Write-only; each assignment subscribes the new controller's ChangeBarYPositionChanged,
        /// so moving the change bar repositions the button.
        /// </summary>
        public IMapViewController MapController
        {
            set
            {
                _mapController = value;
                _mapController.ChangeBarYPositionChanged += mapController_ChangeBarYPositionChanged;
            }
        }

        /// <summary>
        /// Both accessors ignore the handler, so subscribers are never called.
        /// </summary>
        public event EventHandler SkinApplied
        {
            add { }
            remove { }
        }

        public TemplateForm Extend(TemplateForm form)
        {
            // A second call logs a failure and returns the given form unchanged, without creating
            // another button.
            if (_form != null)
            {
                Guard.LogAndFail("[SlideButtonsExtender] Attempt to call the Extend method for the second time.");
                return form;
            }

            _form = Guard.ArgumentNotNull(form, nameof(form));

            MapButton = _controlsFactory.CreateSlideButtonContainer(MAP_VIEW_BUTTON_MAX_SKIN_ID, MAP_VIEW_BUTTON_SKIN_ID, MAP_VIEW_BUTTON_MIN_SKIN_ID,
                MAP_VIEW_TOP_BUTTON_MAX_SKIN_ID, MAP_VIEW_TOP_BUTTON_SKIN_ID, MAP_VIEW_TOP_BUTTON_MIN_SKIN_ID);
            MapButton.ButtonText = StringResources.SlideButton_Map_Title_Text;
            // Starts hidden; the VisibleChanged handler below recomputes padding whenever this
            // changes.
            MapButton.IsVisible = false;

            MapButton.VisibleChanged += updateMapPadding;
               
            // The `as` cast in getVideoMonitorView yields null when the found control is not an
            // IVideoMonitorView.
            _videoMonitorView = getVideoMonitorView();
            _videoMonitorView.MonitoringModeChanged += updateMapPadding;
            _videoMonitorView.ViewModeChanged += updateMapPadding;
            _videoMonitorView.ChannelContainer.SelectedControlChanged += updateMapPadding;
            _videoMonitorView.MonitorZoomController.ZoomProcessStarted += updateMapPadding;

            Guard.LogAndAssert(_videoMonitorView != null,
                 "[SlideButtonsExtender] Can not find VideoMonitorView in rootPane controls");

            _form.AddControls(MapButton);
            return _form;
        }

        private IVideoMonitorView getVideoMonitorView()
        {
            return _form.RootPane.Controls.FindControl(ctrl => ctrl is IVideoMonitorView) as IVideoMonitorView;
        }

        private void updateMapPadding(object sender, EventArgs args) 
        {
            // The 18-pixel bottom padding is kept only while the map is neither alone nor closed,
            // with a selected channel, no search or layout editing, default zoom and a visible
            // button; any other state clears it.
            if (_videoMonitorView.ViewMode.MapViewMode != MapViewMode.FullscreenMap && 
                _videoMonitorView.ViewMode.MapViewMode != MapViewMode.CloseMapScreen && 
                _videoMonitorView.ChannelContainer.SelectedControl != null &&
                !_videoMonitorView.IsSearchingOn &&
                !_videoMonitorView.IsLayoutOrImmersionEditingMode &&
                _videoMonitorView.MonitorZoomController.Step == ZoomStep.ZoomZero &&
                MapButton.IsVisible)
            {
                // Compares first so MapPadding is assigned only on a real change; repeated events
                // in the same state leave it untouched.
                if (_videoMonitorView.MapPadding != new Padding(0, 0, 0, 18))
                {
                    _videoMonitorView.MapPadding = new Padding(0, 0, 0, 18);
                }
            }
            else if (_videoMonitorView.MapPadding != Padding.Empty)
            {
                // Padding(0) equals Padding.Empty, so this clears all four sides.
                _videoMonitorView.MapPadding = new Padding(0);
            }

            // Runs after either branch, so every padding-related event also repositions the
            // button.
            updateMapButtonLocation();
        }

        private void mapController_ChangeBarYPositionChanged(object sender, EventArgs args)
        {
            updateMapButtonLocation();
        }

        private void updateMapButtonLocation()
        {
            // Right-aligns the button with the monitor and sets its bottom on the change bar,
            // clamped to the monitor top. Example: monitor at (100, 50), width 800, button 120x30,
            // bar at 200 gives (780, 220); bar at 10 gives Y = 50.
            MapButton.Location = new Point(_videoMonitorView.Location.X + _videoMonitorView.Width - MapButton.Width,
                _videoMonitorView.Location.Y + Math.Max(0, _mapController.ChangeBarYPosition - MapButton.Height));
        }

        /// <summary>
        /// Adds no constraints; this extender positions its button directly rather than through the
        /// layout.
        /// </summary>
        public void SetWidgetConstraints(SpringLayout layout, IWidget widget)
        {
        }

        /// <summary>
        /// Returns the size unchanged, so the button reserves no monitor space.
        /// </summary>
        public Size UpdateVideoMonitorMinSize(Size minSize)
        {
            return minSize;
        }

        public void Dispose()
        {
        }
    }
}
