using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Factories.Contracts;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers
{
  /// <summary>
  /// The older form (the older detectors tab's DetectorsConfigurationController): made over the video monitor model
  /// itself and the dialog's preview, it previews a camera of the business layer on the stream a detector engine
  /// analyses (the recorded stream is the camera's main one, the displayed stream its sub stream).
  /// </summary>
  public partial class PreviewController
  {
    private readonly IBusinessLayerProvider _businessLayerProvider;

    public PreviewController(IBusinessLayerProvider businessLayerProvider, IVideoMonitorModel videoMonitorModel, IDialogWithPreview view, IVideoControlsFactory videoControlsFactory)
      : this(new VideoMonitorModelHolder(videoMonitorModel), view.DevicePreview, videoControlsFactory)
    {
      _businessLayerProvider = businessLayerProvider;
    }

    /// <summary>The previewed camera; null while none is shown.</summary>
    public ICamera Camera => _cameraAdapterForPreview?.Camera;

    public void SetCamera(ICamera camera, VideoStreamType videoStreamType)
    {
      SetCamera(_businessLayerProvider.GetCameraAdapter(camera.Name),
        videoStreamType == VideoStreamType.RecordStream ? CameraStreamResolution.Main : CameraStreamResolution.Sub);
    }

    /// <summary>The model, as the current form takes it, with the application's frame timer.</summary>
    private sealed class VideoMonitorModelHolder : IVideoMonitorModelProxy
    {
      public VideoMonitorModelHolder(IVideoMonitorModel model)
      {
        Model = model;
        FrameTimer = ServiceLocator.GetInstanceOrDefault<IFrameTimer>();
      }

      public IFrameTimer FrameTimer { get; }

      public IVideoMonitorModel Model { get; }

      public void Dispose()
      {
      }
    }
  }
}
