/*
 * Builds the controller for whatever object is selected in the device configuration dialog. The
 * constructor stores six shared dependencies once. Each Create method then returns a new
 * controller that gets the selected displayable object and only the dependencies it needs. Nothing
 * is cached here, so every call yields a fresh instance whose lifetime belongs to the caller.
 * SelectedObjectControllerManager chooses which method to call from the object's type. Sensor
 * groups, speaker templates and notifier templates have no dedicated controller and fall through
 * to the grid-based default.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.System.Configuration.Contracts.Devices;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
	public class SelectedObjectControllerFactory
	{
		/// <summary>
		/// Root of the configuration tree; every controller built here receives it as its first
		/// argument.
		/// </summary>
		private readonly IRootConfigurableObject _rootConfigurableObject;
		/// <summary>
		/// Dialog view shared by every controller built here; several of them also receive its
		/// GridControl as a separate argument.
		/// </summary>
		private readonly IDeviceConfigurationDialog _view;
		/// <summary>
		/// Handed only to the sensor, telemetry, relay, I/O channel, microphone and camera
		/// controllers.
		/// </summary>
		private readonly PreviewController _previewController;
		private readonly IVideoMonitorModelProxy _videoMonitorModel;
		private readonly IBusinessLayerProvider _businessLayerProvider;
		/// <summary>
		/// Telemetry and text event source controllers receive this whole factory, while the camera
		/// controller gets only its ControlsFactory property.
		/// </summary>
		private readonly IVideoControlsFactory _videoControlsFactory;

		/// <summary>
		/// Internal, so only code in this assembly can build the factory. Each argument passes
		/// through ArgumentNotNull, and the result of that call is what gets stored.
		/// </summary>
		internal SelectedObjectControllerFactory(
			IRootConfigurableObject rootConfigurableObject, 
			IDeviceConfigurationDialog view,
			PreviewController previewController,
			IVideoMonitorModelProxy videoMonitorModel,
			IBusinessLayerProvider businessLayerProvider,
			IVideoControlsFactory videoControlsFactory
			)
		{

			_rootConfigurableObject = rootConfigurableObject.ArgumentNotNull(nameof(rootConfigurableObject));
			_view = view.ArgumentNotNull(nameof(view));
			_previewController = previewController.ArgumentNotNull(nameof(previewController));
			_videoMonitorModel = videoMonitorModel.ArgumentNotNull(nameof(videoMonitorModel));
			_businessLayerProvider = businessLayerProvider.ArgumentNotNull(nameof(businessLayerProvider));
			_videoControlsFactory = videoControlsFactory.ArgumentNotNull(nameof(videoControlsFactory));
		}

		internal ISelectedObjectController CreateSensor(IDisplayableObject selectedDisplayableObject)
		{
			return new SensorController(_rootConfigurableObject, _view, selectedDisplayableObject, _previewController, _videoMonitorModel);
		}

		/// <summary>
		/// Sensor groups, like speaker and notifier templates below, reuse the grid-based default
		/// controller instead of a type of their own.
		/// </summary>
		internal ISelectedObjectController CreateSensorsGroup(IDisplayableObject selectedDisplayableObject)
		{
			return CreateDefaultController(selectedDisplayableObject);
		}

		internal ISelectedObjectController CreateTelemetry(IDisplayableObject selectedDisplayableObject)
		{
			return new SelectedTelemetryController(_rootConfigurableObject, _view, selectedDisplayableObject, _previewController, _videoControlsFactory, _businessLayerProvider, _videoMonitorModel);
		}

		internal ISelectedObjectController CreateRelay(IDisplayableObject selectedDisplayableObject)
		{
			return new RelayController(_rootConfigurableObject, _view, selectedDisplayableObject, _previewController, _videoMonitorModel);
		}

		internal ISelectedObjectController CreateIoDeviceChannel(IDisplayableObject selectedDisplayableObject)
		{
			return new IoDeviceChannelController(_rootConfigurableObject, _view, selectedDisplayableObject, _previewController, _videoMonitorModel);
		}

		internal ISelectedObjectController CreateUnattachedHost(IDisplayableObject selectedDisplayableObject)
		{
			return new UnattachedHostController(_rootConfigurableObject, _view, selectedDisplayableObject);
		}

		internal ISelectedObjectController CreateMicrophone(IDisplayableObject selectedDisplayableObject)
		{
			return new MicrophoneController(_rootConfigurableObject, _view, selectedDisplayableObject, _previewController, _videoMonitorModel);
		}
		internal ISelectedObjectController CreateSpeakerTemplate(IDisplayableObject selectedDisplayableObject)
		{
			return CreateDefaultController(selectedDisplayableObject);
		}

		internal ISelectedObjectController CreateNotifier(IDisplayableObject selectedDisplayableObject)
		{
			return new NotifierController(_rootConfigurableObject, _view, selectedDisplayableObject, _businessLayerProvider);
		}

		internal ISelectedObjectController CreateNotifierTemplate(IDisplayableObject selectedDisplayableObject)
		{
			return CreateDefaultController(selectedDisplayableObject);
		}

		/// <summary>
		/// Returns the concrete SearchObjectController type rather than the interface, so the
		/// manager can keep it in its typed cache and later call Resume and Suspend on it.
		/// </summary>
		internal SearchObjectController CreateSearchObject(IDisplayableObject selectedDisplayableObject)
		{
			return new SearchObjectController(_rootConfigurableObject, _view, selectedDisplayableObject, _businessLayerProvider);
		}

		internal ISelectedObjectController CreateHost(IDisplayableObject selectedDisplayableObject)
		{
			return new HostController(_rootConfigurableObject, _view, selectedDisplayableObject, _businessLayerProvider);
		}

		internal ISelectedObjectController CreateTextEventSource(IDisplayableObject selectedDisplayableObject)
		{
			return new TextEventSourceController(_rootConfigurableObject, _view, selectedDisplayableObject, _businessLayerProvider, _videoMonitorModel, _videoControlsFactory);
		}

		internal ISelectedObjectController CreateEmbeddedStorage(IDisplayableObject selectedDisplayableObject)
		{
			return new EmbeddedStorageController(_rootConfigurableObject, _view, selectedDisplayableObject);
		}

		internal ISelectedObjectController CreateDomain(IDisplayableObject selectedDisplayableObject)
		{
			return new DomainController(_rootConfigurableObject, _view, selectedDisplayableObject, _businessLayerProvider);
		}

		/// <summary>
		/// GridControl is read from the view on each call, so a controller built later sees
		/// whatever grid the view holds at that moment.
		/// </summary>
		internal ISelectedObjectController CreateIpServer(IDisplayableObject selectedDisplayableObject)
		{
			return new IpServerController(_rootConfigurableObject, _view, selectedDisplayableObject, _view.GridControl);
		}

		internal ISelectedObjectController CreateAcfa(IDisplayableObject selectedDisplayableObject)
		{
			return new AcfaController(_rootConfigurableObject, _view, selectedDisplayableObject, _view.GridControl);
		}

		internal ISelectedObjectController CreateAcfaDevice(IDisplayableObject selectedDisplayableObject)
		{
			return new AcfaDeviceController(_rootConfigurableObject, _view, selectedDisplayableObject, _view.GridControl);
		}

		internal ISelectedObjectController CreateCamera(IDisplayableObject selectedDisplayableObject)
		{
			// Unlike telemetry and text event sources, the camera receives the ControlsFactory
			// property of the video controls factory, not the factory itself.
			return new CameraController(_rootConfigurableObject, _view, selectedDisplayableObject, _previewController, _videoControlsFactory.ControlsFactory, _videoMonitorModel);
		}

		internal ISelectedObjectController CreatePlugin(IDisplayableObject selectedDisplayableObject)
		{
			return new PluginController(_rootConfigurableObject, _view, selectedDisplayableObject, _view.GridControl);
		}

		/// <summary>
		/// Fallback that builds a GridSupportedController over the dialog's GridControl. The
		/// manager also uses it for triggers, I/O devices and any type it does not recognize.
		/// </summary>
		internal ISelectedObjectController CreateDefaultController(IDisplayableObject selectedDisplayableObject)
		{
			return new GridSupportedController(_rootConfigurableObject, _view, selectedDisplayableObject, _view.GridControl);
		}

		/// <summary>
		/// readOnly is passed through unchanged; the manager sets it to true for the three
		/// related-object group types and false for a plain Group.
		/// </summary>
		internal ISelectedObjectController CreateGroupController(IDisplayableObject selectedDisplayableObject, bool readOnly)
		{
			return new GroupController(_rootConfigurableObject, _view, selectedDisplayableObject, readOnly);
		}

	}
}
