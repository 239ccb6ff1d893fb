/*
 * Decides whether a video channel's view offers digital zoom, point-move or area-zoom commands,
 * and pushes the digital zoom answer to the view's zoom controller. UpdateDigitalZoomAvailability
 * runs again whenever the view's selection, the frame's panomorph state or the telemetry service's
 * capability check changes. SetCameraAdapter attaches the adapter's telemetry service and a
 * self-removing mouse wheel handler. Dispose detaches these along with the constructor's handlers.
 */
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
  /// <summary>
  /// provide actions about control of access digital zoom
  /// </summary>
  public class VideoZoomController : IVideoZoomController
  {
    private ITelemetryCapabilityCachingService _telemetryCapabilityService;
    private ICameraAdapter _cameraAdapter;
    /// <summary>
    /// Throws ArgumentNullException for a null channel. The view and its elements view are read
    /// once here and kept, so Dispose removes the handlers from the same objects they were added
    /// to.
    /// </summary>
    public VideoZoomController(IVideoChannel channel)
    {
      if (channel == null)
        throw new global::System.ArgumentNullException("channel");
      _channel = channel;
      _view = channel.View;
      _elements = channel.View.Elements.View;

      _view.VideoFrame.IsPanomorphChanged += videoFrame_IsPanomorphChanged;
      _view.SelectedChanged += view_SelectedChanged;
    }

    /// <summary>
    /// Sets camera adapter
    /// </summary>
    /// <param name="cameraAdapter">camera adapter</param>
    public void SetCameraAdapter(ICameraAdapter cameraAdapter)
    {
      // Passing the adapter that is already set does nothing, so repeated calls never subscribe
      // the same handlers twice.
      if (_cameraAdapter == cameraAdapter)
        return;

      if (_cameraAdapter != null)
      {
        if (_telemetryCapabilityService != null)
          _telemetryCapabilityService.SupportedCapabilitiesChecked -= telemetryCapability_SupportedCapabilitiesChecked;

        _elements.MouseWheel -= elements_MouseWheel;

        _telemetryCapabilityService = null;
      }

      _cameraAdapter = cameraAdapter;

      if (_cameraAdapter != null)
      {
        _telemetryCapabilityService = _cameraAdapter.TelemetryCapability;
        if (_telemetryCapabilityService != null)
          _telemetryCapabilityService.SupportedCapabilitiesChecked += telemetryCapability_SupportedCapabilitiesChecked;

        // The wheel handler is added again for each newly attached adapter, so capabilities can be
        // requested once per adapter.
        _elements.MouseWheel += elements_MouseWheel;

        UpdateDigitalZoomAvailability();
      }
    }

    /// <summary>
    /// Release unused resources
    /// </summary>
    public void Dispose()
    {
      // Passing null detaches the adapter's telemetry and wheel handlers before the constructor's
      // own handlers are removed.
      SetCameraAdapter(null);
      _view.VideoFrame.IsPanomorphChanged -= videoFrame_IsPanomorphChanged;
      _view.SelectedChanged -= view_SelectedChanged;
    }

    /// <summary>
    /// Check access to command
    /// </summary>
    public bool IsPointMoveCommandAvailable()
    {
      // While the digital zoom control is shown, point-move and area-zoom are both refused, and
      // IsDigitalZoomAvailable reports true.
      if (isDigitalZoomControlVisibile)
        return false;
      
      return isTelemetryCommandAvailable() && _telemetryCapabilityService.IsPointMoveCommandAvailable();
    }

    /// <summary>
    /// Refresh digital zoom availability
    /// </summary>
    public void UpdateDigitalZoomAvailability()
    {
      _view.ZoomController.SetZoomCommandsAvailability(IsDigitalZoomAvailable());
    }

    /// <summary>
    /// Check access to command
    /// </summary>
    public bool IsAreaZoomCommandAvailable()
    {
      if (isDigitalZoomControlVisibile)
        return false;
      
      return isTelemetryCommandAvailable() && _telemetryCapabilityService.IsAreaZoomCommandAvailable();
    }

    /// <summary>
    /// Check access to digital zoom command
    /// </summary>
    /// <returns>if control has access to digital zoom or not</returns>
    public bool IsDigitalZoomAvailable()
    {
      if (isDigitalZoomControlVisibile)
        return true;

      // Without an adapter, without telemetry, or outside monitoring, digital zoom is offered.
      // Having no adapter is treated the same as having no telemetry.
      if (_cameraAdapter == null || !_cameraAdapter.IsTelemetrySupported ||
          !_channel.IsMonitoringState())
        return true;

      TelemetryParamMode mode;

      // From here on, digital zoom is offered only when capabilities are loaded and the camera
      // reports no DigitalZoom mode. While capabilities are missing or still loading, the result
      // is false. For example, a monitored telemetry camera whose loaded capabilities include
      // DigitalZoom gets false.
      return (_telemetryCapabilityService != null) &&
             _telemetryCapabilityService.IsCapabilitiesLoaded &&
             _telemetryCapabilityService.TryGetCapabilityMode(TelemetryCapability.DigitalZoom, out mode) == false;
    }

    private bool isDigitalZoomControlVisibile
    {
      get
      {
        return _view.IsSelected &&
               _view.ZoomController.DigitalZoomControl != null &&
               _view.ZoomController.DigitalZoomControl.IsVisible;
      }
    }

    private void view_SelectedChanged(object sender, global::System.EventArgs e)
    {
      UpdateDigitalZoomAvailability();
    }

    private void videoFrame_IsPanomorphChanged(object sender, global::System.EventArgs e)
    {
      UpdateDigitalZoomAvailability();
    }

    private void telemetryCapability_SupportedCapabilitiesChecked(object sender, global::System.EventArgs e)
    {
      UpdateDigitalZoomAvailability();
    }

    /// <summary>
    /// Requires live, unfrozen monitoring video from a camera that supports telemetry. The command
    /// checks call this before they query the telemetry service.
    /// </summary>
    private bool isTelemetryCommandAvailable()
    {
      return !_channel.IsVideoFrozen && 
              _channel.IsMonitoringState() && 
              _cameraAdapter.IsTelemetrySupported;
    }

    private void elements_MouseWheel(object sender, ChainedMouseEventArgs e)
    {
      // The handler removes itself first, so only the first wheel event after an adapter is
      // attached can start loading capabilities.
      _elements.MouseWheel -= elements_MouseWheel;
      // Nothing is requested when there is no telemetry service or its capabilities are already
      // loaded or loading. Otherwise loading starts and availability is refreshed at once.
      if (_telemetryCapabilityService == null ||
          _telemetryCapabilityService.IsCapabilitiesLoaded ||
          _telemetryCapabilityService.IsCapabilitiesLoading)
        return;

      _telemetryCapabilityService.FillActiveTelemetry();
      UpdateDigitalZoomAvailability();
    }

    private readonly IVideoChannelView _view;
    private readonly IVideoChannelElementsView _elements;
    private readonly IVideoChannel _channel;
  }
}
