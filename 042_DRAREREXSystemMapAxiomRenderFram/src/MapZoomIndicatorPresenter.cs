/*
 * Places an on-screen zoom control on the video monitor's root pane and keeps it in step with the
 * map scene. The constructor creates the hidden control, pins it 5 px from the view's left edge
 * with a top spring, and hooks scene, view and controller events. Initialize must run afterwards
 * to build the zoom steps and set the starting value. User zoom requests are snapped to the
 * nearest step and sent to the scene. Scene, view and controller events update the control's
 * value, visibility and vertical position. Dispose detaches the scene, view and controller
 * handlers.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using System;
using System.Linq;
using System.Collections.Generic;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    public class MapZoomIndicatorPresenter : IDisposable
    {
        #region Consts

        /// <summary>
        /// The default zoom is 9 for a GeoMap and 0 for any other map; see setDefaultZoomValue.
        /// </summary>
        private const int DEFAULT_MAP_ZOOM_VALUE = 0;
        private const int DEFAULT_GEO_MAP_ZOOM_VALUE = 9;

        private const int PADDING_FROM_LEFT_BORDER_VIDEO_MONITOR_VIEW = 5;
        private const int PADDING_FROM_TOP_BORDER_VIDEO_MONITOR_VIEW = 20;

        #endregion Consts

        #region Fields

        private readonly IMapScene _mapScene;
        private readonly IVideoMonitorView _videoMonitorView;
        private readonly IUIControlsFactory _controlsFactory;
        private readonly IMapViewController _mapViewController;
        /// <summary>
        /// Holds the control's top offset from the view's top edge; updateDigitalZoomConstraint
        /// changes its preferred value rather than replacing the constraint.
        /// </summary>
        private ConstantSpring _verticalSpring;

        private IEnumerable<float> _zoomSteps;
        private IDigitalOnScreenZoom _digitalZoom;
        private int _defaultMapZoom;

        #endregion Fields

        #region Properties

        public bool IsInitialized { get; private set; }

        public bool IsEnabled
        {
            get { return _digitalZoom.IsEnabled; }
            set { _digitalZoom.IsEnabled = value; }
        }

        /// <summary>
        /// When false, user zoom change requests are ignored, while default-zoom requests still go
        /// through.
        /// </summary>
        public bool IsActive { get; set; }

        #endregion

        #region Constructors

        public MapZoomIndicatorPresenter(IMapScene mapScene, IVideoMonitorView videoMonitorView, IUIControlsFactory controlsFactory, IMapViewController mapViewController)
        {
            IsInitialized = false;

            IsActive = true;
            
            _mapScene = Guard.ArgumentNotNull(mapScene, "mapScene");
            _videoMonitorView = Guard.ArgumentNotNull(videoMonitorView, "videoMonitorView");
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
            _mapViewController = Guard.ArgumentNotNull(mapViewController, "mapViewController");

            // The control must exist before the subscriptions and the layout constraint below,
            // which all reference _digitalZoom.
            createDigitalZoom();

            subscribeToDigitalZoom();

            createDigitalZoomConstraint();

            subscribeToMapScene();

            subscribeToVideoMonitorView();

            subscribeToMapViewController();
        }

        #endregion Constructors

        #region Methods

        public void Initialize()
        {
            initializeDigitalZoom();

            IsInitialized = true;
        }

        public void Dispose()
        {
            unsubscribeFromMapScene();

            unsubscribeFromVideoMonitorView();

            unsubscribeFromMapViewController();
        }

        #region DigitalZoom

        private void createDigitalZoom()
        {
            var rootGraphicPane = _videoMonitorView.GetRootPane();

            _digitalZoom = _controlsFactory.CreateDigitalOnScreenZoomControl();

            _digitalZoom.Layer = _controlsFactory.LayerFactory.GetTopLayer();

            // Starts hidden regardless of scene state; later updates without an explicit value
            // decide through shouldDigitalZoomBeShown.
            updateDigitalZoomVisibility(false);

            rootGraphicPane.Controls.Add(_digitalZoom);

            rootGraphicPane.Controls.BringToFront(_digitalZoom);
        }

        private void initializeDigitalZoom()
        {
            setDefaultZoomValue();

            _zoomSteps = createZoomSteps();

            _digitalZoom.InitZoomSteps(_zoomSteps);

            // A GeoMap starts at the scene's current zoom, and other maps start at the default 0.
            setDigitalZoomValue(_mapViewController.SpecifiedMap is BusinessLayer.Model.Map.GeoMap ? _mapScene.MapZoom : _defaultMapZoom);
        }

        private IEnumerable<float> createZoomSteps()
        {
            var zoomSteps = new List<float>();

            // Steps run from MinMapZoom to MaxMapZoom inclusive in MapZoomDelta increments, so 0
            // to 4 by 1 gives 0,1,2,3,4. Equal bounds leave the list empty, and then every request
            // snaps to 0.
            if (_mapScene.MinMapZoom != _mapScene.MaxMapZoom)
            {
                for (var zoomStep = _mapScene.MinMapZoom; zoomStep <= _mapScene.MaxMapZoom; zoomStep += _mapScene.MapZoomDelta)
                {
                    zoomSteps.Add(zoomStep);
                }
            }

            return zoomSteps;
        }

        private void subscribeToDigitalZoom()
        {
            _digitalZoom.DefaultZoomRequested += digitalZoom_DefaultZoomRequested;

            _digitalZoom.ZoomChangeRequested += digitalZoom_ZoomChangeRequested;
        }

        #region Event handlers

        /// <summary>
        /// The default is recomputed here because the specified map may have changed since
        /// Initialize.
        /// </summary>
        private void digitalZoom_DefaultZoomRequested(object sender, EventArgs eventArgs)
        {
            setDefaultZoomValue();

            _mapScene.ZoomMap(_defaultMapZoom);

            _digitalZoom.CurrentZoomValue = _defaultMapZoom;
        }

        private void digitalZoom_ZoomChangeRequested(object sender, DataEventArgs<float> dataEventArgs)
        {
            if (!IsActive)
                return;

            _mapScene.SetInclineWithChangeBar = true;

            // The requested float is truncated toward zero before snapping, so 3.7 becomes 3.
            var currentZoomValue = (int)dataEventArgs.Data;

            var zoomValue = getNearestZoomValue(currentZoomValue);

            _mapScene.ZoomMap(zoomValue);

            _digitalZoom.CurrentZoomValue = zoomValue;
        }

        /// <summary>
        /// With steps 0,2,4 and delta 2, a request of 3 puts 2 and 4 at distance 1, and since
        /// OrderBy is stable, 2 wins. This relies on Initialize having run, because _zoomSteps is
        /// assigned only there.
        /// </summary>
        private int getNearestZoomValue(int inputZoomValue)
        {
            var zoomValueDelta = _mapScene.MapZoomDelta;
            // Takes the step nearest the request among those closer than one delta; with no match,
            // FirstOrDefault gives 0.
            return (int)_zoomSteps.OrderBy(zoomStep => Math.Abs(zoomStep - inputZoomValue)).FirstOrDefault(zoomStep => Math.Abs(zoomStep - inputZoomValue) < zoomValueDelta);
        }

        #endregion Event handlers

        #endregion DigitalZoom

        #region ZoomIndicatorConstraint

        private void createDigitalZoomConstraint()
        {
            var rootGraphicPane = _videoMonitorView.GetRootPane();

            // The top spring starts at 0 until the first constraint update sets it.
            _verticalSpring = (ConstantSpring)Spring.Constant(0);
            var layout = (SpringLayout)rootGraphicPane.Layout;

            layout.SetConstraint(Edge.Left, _digitalZoom, PADDING_FROM_LEFT_BORDER_VIDEO_MONITOR_VIEW, Edge.Left, _videoMonitorView);
            layout.SetConstraint(Edge.Top, _digitalZoom, _verticalSpring, Edge.Top, _videoMonitorView);
        }

        /// <summary>
        /// Copies the current map type's default onto the control; it runs after every value
        /// update.
        /// </summary>
        private void checkDefaultZoomValue()
        {
            _digitalZoom.DefaultZoomValue = _defaultMapZoom;
        }

        #endregion ZoomIndicatorConstraint

        #region Helper methods

        private void setDefaultZoomValue()
        {
            _defaultMapZoom = _mapViewController.SpecifiedMap is BusinessLayer.Model.Map.GeoMap ? DEFAULT_GEO_MAP_ZOOM_VALUE : DEFAULT_MAP_ZOOM_VALUE;
        }

        private void updateDigitalZoomVisibility(bool? specifiedValue = null)
        {
            // An explicit value overrides the computed rule, as at creation and in
            // updateDigitalZoomConstraint.
            _digitalZoom.IsVisible = specifiedValue ?? shouldDigitalZoomBeShown();
        }

        private bool shouldDigitalZoomBeShown()
        {
            // The control is shown only when immersion and search are off, the view mode is not
            // Error, zoom and drag are allowed, and the bookmark list is hidden.
            return !_videoMonitorView.IsImmersionOn &&
                   !_videoMonitorView.IsSearchingOn &&
                   _mapScene.MapViewMode != MapViewMode.Error &&
                   _mapScene.CanZoomDragMap &&
                   !_videoMonitorView.BookmarkListVisible.Value;
        }

        #region Event handlers
        private void subscribeToMapScene()
        {
            _mapScene.ZoomValueChanged += mapScene_ZoomValueChanged;
            _mapScene.ChangeBarPositionChanged += mapScene_ChangeBarPositionChanged;
            _mapScene.MapViewModeChanged += mapScene_MapViewModeChanged;
        }

        private void unsubscribeFromMapScene()
        {
            if (_mapScene == null)
                return;

            _mapScene.ZoomValueChanged -= mapScene_ZoomValueChanged;
            _mapScene.ChangeBarPositionChanged -= mapScene_ChangeBarPositionChanged;
            _mapScene.MapViewModeChanged -= mapScene_MapViewModeChanged;
        }

        private void mapScene_ZoomValueChanged(object sender, EventArgs eventArgs)
        {
            // Zoom changes made on the scene side flow back to the control, along with a default
            // and visibility refresh.
            setDigitalZoomValue(_mapScene.GetCurrentZoom());
        }

        private void setDigitalZoomValue(double newValue)
        {
            _digitalZoom.CurrentZoomValue = (float)newValue;
            checkDefaultZoomValue();
            updateDigitalZoomVisibility();
        }

        private void mapScene_MapViewModeChanged(object sender, EventArgs eventArgs)
        {
            updateDigitalZoomVisibility();
            updateDigitalZoomConstraint();
        }

        private void mapScene_ChangeBarPositionChanged(object sender, EventArgs eventArgs)
        {
            updateDigitalZoomConstraint();
        }
        #endregion Event handlers

        #endregion Helper methods

        #region VideoMonitorView

        #region Event handlers

        private void subscribeToVideoMonitorView()
        {
            _videoMonitorView.SizeChanged += videoMonitorView_SizeChanged;
            _videoMonitorView.MonitoringModeChanged += videoMonitorView_MonitoringModeChanged;
        }

        private void unsubscribeFromVideoMonitorView()
        {
            if (_videoMonitorView == null)
                return;

            _videoMonitorView.SizeChanged -= videoMonitorView_SizeChanged;
            _videoMonitorView.MonitoringModeChanged -= videoMonitorView_MonitoringModeChanged;
        }

        private void videoMonitorView_SizeChanged(object sender, EventArgs eventArgs)
        {
            updateDigitalZoomConstraint();
        }

        private void videoMonitorView_MonitoringModeChanged(object sender, EventArgs eventArgs)
        {
            updateDigitalZoomVisibility();
        }

        #endregion Event handlers

        #region Helper methods

        private void updateDigitalZoomConstraint()
        {
            // Error mode leaves the spring untouched, and full-screen maps pin the control 20 px
            // below the top.
            if (_mapScene.MapViewMode == MapViewMode.Error)
                return;
            
            if (_mapScene.MapViewMode == MapViewMode.FullScreenMap)
            {
                _verticalSpring.SetPreferredValue(PADDING_FROM_TOP_BORDER_VIDEO_MONITOR_VIEW);
                return;
            }

            // A positive MapTopViewportPosition is taken as a fraction of the view height. The
            // control is centred in the part below it, or bottom-aligned if that part is shorter
            // than the control. With height 600, position 0.5 and control height 100, the offset
            // is 300 and the top is (300−100)/2+300 = 400. Position 0.9 gives 540, leaving 60, so
            // the top is 600−100 = 500. A zero or negative fraction leaves the spring as it was.
            if (_mapScene.MapTopViewportPosition > 0)
            {
                var scaledMapOffset = (int)(_videoMonitorView.Height * _mapScene.MapTopViewportPosition);

                var topOffset = (_videoMonitorView.Height - scaledMapOffset) > _digitalZoom.Height
                                    ? (_videoMonitorView.Height - scaledMapOffset - _digitalZoom.Height) / 2 + scaledMapOffset
                                    : _videoMonitorView.Height - _digitalZoom.Height;

                // This overrides shouldDigitalZoomBeShown: the control shows whenever the offset
                // is positive and the bookmark list is hidden.
                updateDigitalZoomVisibility(topOffset > 0 && !_videoMonitorView.BookmarkListVisible.Value);

                _verticalSpring.SetPreferredValue(topOffset);
            }
        }
        #endregion Helper methods

        #endregion VideoMonitorView

        #region MapViewController

        #region Event handlers

        private void subscribeToMapViewController()
        {
            _mapViewController.MapChanged += mapViewController_MapChanged;
        }

        private void unsubscribeFromMapViewController()
        {
            _mapViewController.MapChanged -= mapViewController_MapChanged;
        }

        private void mapViewController_MapChanged(object sender, EventArgs eventArgs)
        {
            updateDigitalZoomVisibility();
        }
        #endregion Event handlers

        #endregion MapViewController

        #endregion Methods
    }
}
