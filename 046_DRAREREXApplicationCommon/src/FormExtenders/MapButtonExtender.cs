/*
 * Adds a hidden map slide button to a form and keeps the button and the video monitor's map
 * padding in step with the monitor's state. ExtendForm creates the button, finds the video monitor
 * view in the root pane, and routes the button's visibility change and the monitor's mode,
 * selection and zoom-start events to updateMapPadding. That handler sets or clears an 18-pixel
 * bottom map padding, then repositions the button. The button is also repositioned when the map
 * controller reports a new change-bar Y. MapController must be set before any of these events
 * fire, because positioning reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.Application.Common.FormExtenders
{
    public class MapButtonExtender : BaseFormExtender
    {
        #region Constants

        public const string MAP_VIEW_TOP_BUTTON_MAX_SKIN_ID = "{38CD768C-120F-494B-B9FD-04A289073808}";
        public const string MAP_VIEW_TOP_BUTTON_SKIN_ID = "{45C634AF-5339-4EFD-825D-E56258B7C4CC}";
        public const string MAP_VIEW_BUTTON_MAX_SKIN_ID = "{92FDC7BB-243E-49FF-96EF-687C6F413528}";
        public const string MAP_VIEW_BUTTON_SKIN_ID = "{9C846843-7301-4A5B-A8F1-E1579C572A18}";

        #endregion

        #region Fields

        private readonly IGraphicControlsFactory _controlsFactory;
        private IMapViewController _mapController;
        private IVideoMonitorView _videoMonitorView;

        #endregion

        #region Construction

        public MapButtonExtender(IGraphicControlsFactory controlsFactory)
        {
            _controlsFactory = controlsFactory;
        }

        #endregion

        #region Properties

        public ISlideButtonContainer MapButton { get; private set; }

        public IMapViewController MapController
        {
            set
            {
                // Write-only. Each assignment also subscribes the handler that moves the button
                // when the change bar moves.
                _mapController = value;
                _mapController.ChangeBarYPositionChanged += mapController_ChangeBarYPositionChanged;
            }
        }

        #endregion

        #region IFormExtender realization

        protected override void ExtendForm(TemplateForm form)
        {
            MapButton = _controlsFactory.CreateSlideButtonContainer(MAP_VIEW_BUTTON_MAX_SKIN_ID, MAP_VIEW_BUTTON_SKIN_ID,
                                                                    MAP_VIEW_TOP_BUTTON_MAX_SKIN_ID, MAP_VIEW_TOP_BUTTON_SKIN_ID);

            MapButton.ButtonText = StringResources.SlideButton_Map_Title_Text;

            // Hiding the button before VisibleChanged is subscribed keeps updateMapPadding from
            // running here, while _videoMonitorView is still unassigned.
            MapButton.IsVisible = false;

            MapButton.VisibleChanged += updateMapPadding;

            // Requires a control implementing IVideoMonitorView to be in the root pane already,
            // because every later handler dereferences this field.
            _videoMonitorView = getVideoMonitorView();

            _videoMonitorView.MonitoringModeChanged += updateMapPadding;
            _videoMonitorView.ViewModeChanged += updateMapPadding;
            _videoMonitorView.ChannelContainer.SelectedControlChanged += updateMapPadding;
            _videoMonitorView.MonitorZoomController.ZoomProcessStarted += updateMapPadding;

            Guard.LogAndAssert(_videoMonitorView != null, "[SlideButtonsExtender] Can not find VideoMonitorView in rootPane controls");

            Form.AddControls(MapButton);
        }

        #endregion

        private IVideoMonitorView getVideoMonitorView()
        {
            return Form.RootPane.Controls.FindControl(ctrl => ctrl is IVideoMonitorView) as IVideoMonitorView;
        }

        private void updateMapPadding(object sender, EventArgs args)
        {
            // Padding is reserved only when all of these hold: the map is neither fullscreen nor
            // closed, a channel is selected, no search or layout/immersion editing is active, zoom
            // is below Max, and the button is visible. If any condition fails, the padding is
            // cleared.
            if (_videoMonitorView.ViewMode.MapViewMode != MapViewMode.FullscreenMap
                && _videoMonitorView.ViewMode.MapViewMode != MapViewMode.CloseMapScreen
                && _videoMonitorView.ChannelContainer.SelectedControl != null
                && !_videoMonitorView.IsSearchingOn
                && !_videoMonitorView.IsLayoutOrImmersionEditingMode
                && _videoMonitorView.MonitorZoomController.Step != DRAREREX.Framework.UI.Contracts.Zoom.ZoomStep.Max
                && MapButton.IsVisible)
            {
                // Assigns only when the value differs, so repeated events leave an already correct
                // padding alone.
                if (_videoMonitorView.MapPadding != new Padding(0, 0, 0, 18))
                    _videoMonitorView.MapPadding = new Padding(0, 0, 0, 18);
            }
            else if (_videoMonitorView.MapPadding != Padding.Empty)
            {
                _videoMonitorView.MapPadding = new Padding(0);
            }

            updateMapButtonLocation();
        }

        private void mapController_ChangeBarYPositionChanged(object sender, EventArgs args)
        {
            updateMapButtonLocation();
        }

        private void updateMapButtonLocation()
        {
            // Right-aligns the button to the monitor and places it just above the change bar,
            // clamped to the monitor's top. Example: monitor X 100, width 800, button 40×50,
            // change-bar Y 30. Then X is 860, and Y is the monitor's Y plus max(0, -20), which is
            // 0.
            MapButton.Location = new Point(
                _videoMonitorView.Location.X + _videoMonitorView.Width - MapButton.Width,
                _videoMonitorView.Location.Y + Math.Max(0, _mapController.ChangeBarYPosition - MapButton.Height));
        }
    }

}
