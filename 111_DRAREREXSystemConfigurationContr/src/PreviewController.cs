/*
 * Drives a single camera preview: it binds one camera adapter and stream access point, asks the
 * controls factory for a video frame tied to a viewport of the video monitor model, and hands that
 * frame to the view. Start must be called before viewport updates reach the frame and time box;
 * Stop unsubscribes and tears the preview down. A watched activation flag for the stream decides
 * whether the frame is shown as broken or rebuilt, and which recording status the time box shows.
 * PTZ and telemetry controllers are created lazily around a hidden telemetry panel and serve test,
 * zoom and tracking calls while the view's PTZ switch is on.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TimeBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Telemetry;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Configuration.Controllers
{
  public partial class PreviewController
  {
    /// <summary>
    /// Raised at the start of every removeSource, before the viewport is released and the frame
    /// disposed, so listeners can still reach the old frame.
    /// </summary>
    public event EventHandler SourceCameraRemoving;

    /// <summary>
    /// Raised at the end of every setVideoFrame, even when the factory returned no frame.
    /// </summary>
    public event EventHandler SourceCameraSet;

    private static readonly ILogger Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<PreviewController>();

    private readonly IDevicePreview _view;

    /// <summary>
    /// Null means no camera is bound; removeCameraPreviewIfExist resets it, and setCameraAdapter
    /// sets it only when the management-configuration access check passes.
    /// </summary>
    private ICameraAdapter _cameraAdapterForPreview;

    /// <summary>
    /// Holds the stream activation watch; assigning a new Disposable or null disposes the previous
    /// subscription, so only one watch is alive at a time.
    /// </summary>
    private readonly global::System.Reactive.Disposables.SerialDisposable _videoStreamActivateSubscription = new global::System.Reactive.Disposables.SerialDisposable();

    private readonly IVideoMonitorModelProxy _videoMonitorModel;

    private readonly IVideoControlsFactory _videoControlsFactory;

    private readonly IVideoControllersFactory _videoControllersFactory;

    private string _videoStreamAccessPoint;

    /// <summary>
    /// Last value reported by the activation watch; it drives the broken-connection flag and the
    /// recording status.
    /// </summary>
    private bool _isVideoStreamActivated;

    /// <summary>
    /// -1 means no viewport is allocated; setVideoFrame receives the real id from the factory and
    /// removeSource releases it.
    /// </summary>
    private int _cameraPreviewViewportId = -1;

    private CameraStreamResolution _streamResolution;

    private readonly bool _isPtzEnabled;

    private IVideoFramePTZController _ptzController;

    private ITelemetryController _telemetryController;

    private ITelemetryPanel _fakeTelemetryPanel;

    public ICameraAdapter CameraAdapter => _cameraAdapterForPreview;

    public IVideoFrame VideoFrame { get; private set; }

    public int CameraPreviewViewportId => _cameraPreviewViewportId;

    public PreviewController(IVideoMonitorModelProxy videoMonitorModel, IDevicePreview view, IVideoControlsFactory videoControlsFactory, bool isPtzEnabled = true)
    {
      _videoMonitorModel = videoMonitorModel.ArgumentNotNull("videoMonitorModel");
      _view = view.ArgumentNotNull("view");
      _videoControlsFactory = videoControlsFactory.ArgumentNotNull("videoControlsFactory");
      // The controllers factory comes from the service locator rather than a constructor argument,
      // and a null result fails here.
      _videoControllersFactory = ServiceLocator.GetInstance<IVideoControllersFactory>().ArgumentNotNull("VideoControllersFactory");
      _isPtzEnabled = isPtzEnabled;
    }

    public void Start()
    {
      // Without this subscription the frame never processes content updates and the time box never
      // advances.
      _videoMonitorModel.Model.ViewportUpdated += videoMonitorModel_ViewportUpdated;
    }

    public void Stop()
    {
      IVideoMonitorModel obj = _videoMonitorModel.Model;
      if (obj != null)
      {
        obj.ViewportUpdated -= videoMonitorModel_ViewportUpdated;
      }
      // Stop also drops the camera, so a later SetCamera rebuilds everything.
      removeCameraPreviewIfExist();
    }

    public void SetCamera(ICameraAdapter camera, CameraStreamResolution streamResolution)
    {
      SetCamera(camera, camera.DefaultVideoChannel.ChannelAccessPoint, streamResolution);
    }

    public void SetCamera(ICameraAdapter camera, string videoStreamAccessPoint, CameraStreamResolution streamResolution = CameraStreamResolution.Main)
    {
      // The whole preview is replaced when no camera is held or the camera, access point or
      // resolution differs; e.g. the same camera switched from Main to another resolution still
      // goes through removal.
      if (_cameraAdapterForPreview == null || _cameraAdapterForPreview != camera || _videoStreamAccessPoint != videoStreamAccessPoint || _streamResolution != streamResolution)
      {
        removeCameraPreviewIfExist();
        setCameraAdapter(camera, videoStreamAccessPoint);
        if (_cameraAdapterForPreview != null)
        {
          _cameraAdapterForPreview.ArchiveRecordingStatusChanged += cameraAdapter_ArchiveRecordingStatusChanged;
        }
      }
      // After removal VideoFrame is null, so a replaced camera always gets a new frame here; if
      // the permission check rejected it, the adapter stays null and nothing is built.
      if (_cameraAdapterForPreview != null && (VideoFrame == null || _streamResolution != streamResolution))
      {
        _streamResolution = streamResolution;
        setVideoFrame(videoStreamAccessPoint, streamResolution);
        _view.SetPreviewSource(VideoFrame);
      }
      if (_cameraAdapterForPreview != null)
      {
        // Visibility and enabled state are both set to the same value: true only when PTZ is
        // allowed for this controller and the camera supports telemetry.
        _view.VideoFramePtzControlsSwitcher.IsVisible = (_view.VideoFramePtzControlsSwitcher.IsEnabled = _isPtzEnabled && _cameraAdapterForPreview.IsTelemetrySupported);
        if (_view.VideoFramePtzControlsSwitcher.IsEnabled)
        {
          startPtzController();
        }
      }
    }

    public async Task TestTelemetryAsync()
    {
      // With the PTZ switch already on, the test runs directly; otherwise the switch is turned on
      // for the test, given 500 ms, and turned back off in the finally block even if the call
      // throws.
      if (_view.VideoFramePtzControlsSwitcher.IsToggleOn)
      {
        await callTelemetryControllerAsync(() => _telemetryController.TestAsync()).ConfigureAwait(continueOnCapturedContext: false);
        return;
      }
      _view.VideoFramePtzControlsSwitcher.IsToggleOn = true;
      try
      {
        await Task.Delay(500);
        await callTelemetryControllerAsync(() => _telemetryController.TestAsync());
      }
      finally
      {
        _view.VideoFramePtzControlsSwitcher.IsToggleOn = false;
      }
    }

    public Task ZoomToPointAsync(AbsolutePositionInformation position)
    {
      return callTelemetryControllerAsync(() => _telemetryController.ZoomToPointAsync(position));
    }

    public Task TrackPoint(string vmdaName, PointF position)
    {
      return callTelemetryControllerAsync(() => _telemetryController.TrackPointAsync(vmdaName, position));
    }

    /// <summary>
    /// Does nothing unless the PTZ switch is on. A controller created only for this call is stopped
    /// again afterwards, and exceptions from the action are logged and swallowed, so callers never
    /// see a failure.
    /// </summary>
    private async Task callTelemetryControllerAsync(Func<Task> actionAsync)
    {
      if (_view.VideoFramePtzControlsSwitcher.IsToggleOn)
      {
        bool startedForThisCall = false;
        if (_telemetryController == null)
        {
          startedForThisCall = true;
          startPtzController();
        }
        if (_telemetryController != null)
        {
          try
          {
            await actionAsync();
          }
          catch (Exception)
          {
            PreviewController.Log.Error("CallTelemetryController failed.");
          }
        }
        if (startedForThisCall)
        {
          stopPtzController();
        }
      }
    }

    public void RemoveCamera()
    {
      removeCameraPreviewIfExist();
    }

    private void resetVideoFrame()
    {
      // Releases the old viewport and frame, then builds a new frame from the stored access point
      // and resolution, reattaching PTZ when the camera supports telemetry.
      removeSource();
      setVideoFrame(_videoStreamAccessPoint, _streamResolution);
      if (!_cameraAdapterForPreview.IsNullOrEmpty())
      {
        updateVideoFrameState();
        _view.SetPreviewSource(VideoFrame);
        if (_isPtzEnabled && _cameraAdapterForPreview.IsTelemetrySupported)
        {
          startPtzController();
        }
      }
    }

    private void setVideoFrame(string accessPoint, CameraStreamResolution streamResolution)
    {
      // The factory writes the allocated viewport id back through the out argument; removeSource
      // uses it to release the viewport.
      VideoFrame = _videoControlsFactory.PreparePreviewForCamera(_cameraAdapterForPreview, _videoMonitorModel, _view.PreviewSize, new VideoStreamParams
      {
        AccessPoint = accessPoint,
        Resolution = streamResolution,
        ViewPortSize = new Size(32767, 0)
      }, false, out _cameraPreviewViewportId);
      if (VideoFrame != null && _cameraAdapterForPreview.Camera != null)
      {
        VideoFrame.IsVideoRenderingStatisticsEnabled = true;
        VideoFrame.IsDetectorVisualsRenderingDisabled = true;
        // A granted privacy-mask-view permission maps to Hide; otherwise Default is used.
        VideoFrame.AllowShowPrivacyVideo = (SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.PrivacyMaskView) ? PrivacyVideoShowing.Hide : PrivacyVideoShowing.Default);
        // The hidden telemetry panel outlives frames, so an existing one is moved into each new
        // frame.
        if (_fakeTelemetryPanel != null)
        {
          VideoFrame.Controls.Add(_fakeTelemetryPanel);
        }
      }
      onSourceCameraSet();
    }

    private void setCameraAdapter(ICameraAdapter camera, string videoStreamAccessPoint)
    {
      if (SecurityPermissionChecker.CheckCameraAccess(camera, ECameraAccess.MgmtConfiguration))
      {
        _cameraAdapterForPreview = camera;
        _videoStreamAccessPoint = videoStreamAccessPoint;
        // Clearing first disposes any watch for a previous stream before a new one is created.
        _videoStreamActivateSubscription.Disposable = null;
        if (_cameraAdapterForPreview != null && videoStreamAccessPoint != null)
        {
          _videoStreamActivateSubscription.Disposable = _cameraAdapterForPreview.Root.ObjectActivatedService.Watch(videoStreamAccessPoint).ObserveOnMain().Subscribe(onVideoStreamActivatedChanged);
        }
      }
    }

    private void stopPtzController()
    {
      if (_ptzController != null)
      {
        // Handlers are detached before stopping so no session events reach the switcher during
        // teardown.
        _ptzController.SessionLost -= ptzController_SessionLost;
        _ptzController.SessionRestored -= ptzController_SessionRestored;
        _ptzController.Stop();
        _ptzController.Dispose();
        _ptzController = null;
      }
      if (_telemetryController != null)
      {
        _telemetryController.Dispose();
        _telemetryController = null;
      }
    }

    private void removeCameraPreviewIfExist()
    {
      // PTZ is stopped before the frame goes away because it was started with that frame.
      stopPtzController();
      removeSource();
      if (_cameraAdapterForPreview?.Camera != null)
      {
        _cameraAdapterForPreview.ArchiveRecordingStatusChanged -= cameraAdapter_ArchiveRecordingStatusChanged;
      }
      _cameraAdapterForPreview = null;
      // An empty access point, never null, so SetCamera compares against it as a changed value.
      _videoStreamAccessPoint = "";
      _videoStreamActivateSubscription.Disposable = null;
      _isVideoStreamActivated = false;
    }

    private void removeSource()
    {
      onSourceCameraRemoving();
      // The viewport is released only once; the id is reset so a second call skips it.
      if (_cameraPreviewViewportId != -1)
      {
        _videoMonitorModel.Model?.RemoveSource(_cameraPreviewViewportId, true);
        _cameraPreviewViewportId = -1;
      }
      if (VideoFrame != null)
      {
        // The panel is detached before disposal; the field still holds it so setVideoFrame can add
        // it to the next frame.
        VideoFrame.Controls.Remove(_fakeTelemetryPanel);
        VideoFrame.Dispose();
        VideoFrame = null;
      }
      // MinValue clears the time shown for the removed stream.
      _view.TimeBox.SetTime(DateTime.MinValue, false);
      _view.RemovePreviewSource();
    }

    private void cameraAdapter_ArchiveRecordingStatusChanged(object sender, EventArgs e)
    {
      updateArchiveRecordingStatus();
    }

    private void updateArchiveRecordingStatus()
    {
      if (_cameraAdapterForPreview == null)
      {
        return;
      }
      // Without archive access the status is NotAvailable; with access but the stream or archive
      // not activated, NotSet; otherwise Record while recording is active, else ArchiveOnly.
      RecordingStatus recordingStatus = (_cameraAdapterForPreview.HasAccessToArchiveBindings ? ((_isVideoStreamActivated && _cameraAdapterForPreview.HasActivatedArchive) ? (_cameraAdapterForPreview.IsRecordingActive ? RecordingStatus.Record : RecordingStatus.ArchiveOnly) : RecordingStatus.NotSet) : RecordingStatus.NotAvailable);
      // Assigning only on change avoids redundant updates to the time box.
      if (_view.TimeBox.RecordingStatus != recordingStatus)
      {
        _view.TimeBox.RecordingStatus = recordingStatus;
      }
    }

    private void onVideoStreamActivatedChanged(bool isVideoStreamActivated)
    {
      _isVideoStreamActivated = isVideoStreamActivated;
      updateVideoFrameState();
    }

    private void updateVideoFrameState()
    {
      if (VideoFrame != null && _cameraAdapterForPreview != null)
      {
        // A frame marked broken whose stream has come back is rebuilt entirely rather than just
        // cleared; otherwise the broken flag mirrors the activation flag, e.g. activation false
        // sets it true.
        if (VideoFrame.IsConnectionBroken && _isVideoStreamActivated)
        {
          resetVideoFrame();
        }
        else
        {
          VideoFrame.IsConnectionBroken = !_isVideoStreamActivated;
        }
      }
      // Runs even without a frame, since activation also affects the recording status.
      updateArchiveRecordingStatus();
    }

    private void ptzController_SessionLost(object sender, EventArgs e)
    {
      _view.VideoFramePtzControlsSwitcher.IsEnabled = false;
    }

    private void ptzController_SessionRestored(object sender, EventArgs e)
    {
      _view.VideoFramePtzControlsSwitcher.IsEnabled = true;
    }

    private void videoMonitorModel_ViewportUpdated(object sender, DataEventArgs<global::System.Collections.Generic.IEnumerable<int>> e)
    {
      // Only updates naming this preview's viewport are handled; others in the same batch are
      // ignored.
      if (VideoFrame != null && e.Data.Contains(_cameraPreviewViewportId))
      {
        VideoFrame.ProcessContentUpdate();
        // The time box shows the last rendered frame time converted to local time.
        _view.TimeBox.SetTime(VideoFrame.VideoData.LastRenderedFrameTime.ToLocalTime(), false);
      }
    }

    private void onSourceCameraRemoving()
    {
      CallHelper.Call(this.SourceCameraRemoving, this);
    }

    private void onSourceCameraSet()
    {
      CallHelper.Call(this.SourceCameraSet, this);
    }

    private void startPtzController()
    {
      // Panel, telemetry proxy and PTZ controller are created together once and reused until
      // stopPtzController disposes them.
      if (_ptzController == null)
      {
        _fakeTelemetryPanel = _videoControlsFactory.CreateFakeTelemetryPanel();
        // If no frame exists yet, setVideoFrame adds the panel when the frame is built.
        VideoFrame?.Controls.Add(_fakeTelemetryPanel);
        _telemetryController = (ITelemetryController)_videoControllersFactory.CreateTelemetryServiceProxy(_fakeTelemetryPanel);
        _ptzController = _videoControllersFactory.CreateVideoFramePTZController(_telemetryController);
        _ptzController.SessionLost += ptzController_SessionLost;
        _ptzController.SessionRestored += ptzController_SessionRestored;
      }
      // Objects are still created for cameras without telemetry, but the PTZ controller is started
      // only when it is supported.
      if (_cameraAdapterForPreview?.IsTelemetrySupported ?? false)
      {
        _ptzController.Start(_cameraAdapterForPreview, VideoFrame, _view.VideoFramePtzPosition, _view.VideoFramePtzControlsSwitcher);
      }
    }
  }
}
