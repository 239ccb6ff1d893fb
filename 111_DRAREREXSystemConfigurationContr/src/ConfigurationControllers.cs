/*
 * Builds the configuration-panel controllers, one factory method per dialog kind, each pairing the
 * dialog and UI factories passed in by the caller with the dependencies captured once in the
 * constructor. The business layer provider goes to every controller except the journals one, the
 * video monitor model to most, and the shared progress tracker only to the detector, archive and
 * device controllers. The tab device controller is composed from a device controller and a folder
 * controller built by this same factory around one dialog. Every call constructs new controller
 * instances; nothing is cached between calls.
 */
namespace DRAREREX.System.Configuration.Controllers
{
   using global::System;
   using global::System.Linq;
   using global::System.Reactive.Disposables;
   using global::System.Threading.Tasks;
   using DRAREREX.BusinessLayer.Configuration;
   using DRAREREX.BusinessLayer.Contracts;
   using DRAREREX.BusinessLayer.Contracts.Configuration;
   using DRAREREX.System.Configuration.Controllers.Archives;
   using DRAREREX.System.Configuration.Controllers.Detectors;
   using DRAREREX.System.Configuration.Controllers.Devices;
   using DRAREREX.System.Configuration.Controllers.General;
   using DRAREREX.System.Configuration.Controllers.Permissions;
   using DRAREREX.System.Configuration.Controllers.SystemJournal;
   using DRAREREX.System.Configuration.Contracts;
   using DRAREREX.System.Configuration.Contracts.SystemJournal;
   using DRAREREX.System.Video.Contracts.Model;
   using DRAREREX.System.Video.Factories.Contracts;
   using DRAREREX.Framework.BaseUtils;
   using DRAREREX.Framework.BaseUtils.Logging;
   using DRAREREX.Framework.Contracts;
   using DRAREREX.Framework.Utility;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
   using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
   using DRAREREX.Framework.UI.Component;
   using DRAREREX.Framework.UI.Contracts.Factories;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;

   /// <summary>
   /// Holds the three long-lived dependencies that are handed to controllers, so callers only
   /// supply the per-dialog parts.
   /// </summary>
   public class ConfigurationControllerFactory : IConfigurationControllerFactory
   {
      private readonly IBusinessLayerProvider _businessLayerProvider;
      private readonly IProgressTracker _progressTracker;
      private readonly IVideoMonitorModelProxy _videoMonitorModel;

      /// <summary>
      /// Each dependency is passed through ArgumentNotNull and its result is stored, so
      /// construction is where a missing dependency is reported rather than in a later Create call.
      /// </summary>
      public ConfigurationControllerFactory(IBusinessLayerProvider businessLayerProvider, IVideoMonitorModelProxy videoMonitorModel, IProgressTracker progressTracker)
      {
         _businessLayerProvider = businessLayerProvider.ArgumentNotNull(nameof(businessLayerProvider));
         _videoMonitorModel = videoMonitorModel.ArgumentNotNull(nameof(videoMonitorModel));
         _progressTracker = progressTracker.ArgumentNotNull(nameof(progressTracker));
      }

      /// <summary>
      /// The journals controller works only from its view and the journals service given here and
      /// receives none of the stored dependencies.
      /// </summary>
      public IConfigurationController CreateSystemJournalController(ISystemJournalView view, IJournalsService journalsService)
      {
         return new JournalsController(view, journalsService);
      }

      public IConfigurationController CreateGeneralConfigurationController(IGeneralConfigurationDialog generalConfigurationDialog, IVideoControlsFactory videoControlsFactory, IUIControlsFactory controlsFactory)
      {
         return new GeneralConfigurationController(_businessLayerProvider, generalConfigurationDialog, videoControlsFactory, controlsFactory, _videoMonitorModel);
      }

      public IConfigurationController CreatePermissionsConfigurationController(IPermissionsConfigurationDialog permissionsConfigurationDialog)
      {
         return new PermissionsConfigurationController(_businessLayerProvider, permissionsConfigurationDialog);
      }

      /// <summary>
      /// The dialog goes through an as-cast to the concrete DetectorsConfigurationDialog, so if the
      /// caller passes another implementation of the interface, the controller receives null in its
      /// place.
      /// </summary>
      public IConfigurationController CreateDetectorsConfigurationController(IDetectorsConfigurationDialog detectorsConfigurationDialog, IVideoControlsFactory videoControlsFactory, IUIControlsFactory controlsFactory)
      {
         return new DetectorConfigurationController(
            _businessLayerProvider,
            detectorsConfigurationDialog as DetectorsConfigurationDialog,
            videoControlsFactory,
            controlsFactory,
            _videoMonitorModel, _progressTracker);
      }

      public IConfigurationController CreateArchiveConfigurationController(IArchiveConfigurationDialog archiveConfigurationDialog)
      {
         return new ArchiveConfigurationController(_businessLayerProvider, archiveConfigurationDialog, _videoMonitorModel, _progressTracker);
      }

      public IDeviceConfigurationController CreateDeviceConfigurationController(IDeviceConfigurationDialog deviceConfigurationDialog, IVideoControlsFactory videoControlsFactory)
      {
         return new DeviceConfigurationController(_businessLayerProvider, deviceConfigurationDialog, videoControlsFactory, _videoMonitorModel, _progressTracker);
      }

      /// <summary>
      /// The folder controller is a GroupConfigurationController and receives no progress tracker,
      /// unlike the device controller built from the same arguments.
      /// </summary>
      public IConfigurationController CreateFolderConfigurationController(IDeviceConfigurationDialog deviceConfigurationDialog, IVideoControlsFactory videoControlsFactory)
      {
         return new GroupConfigurationController(_businessLayerProvider, deviceConfigurationDialog, _videoMonitorModel, videoControlsFactory);
      }

      /// <summary>
      /// Calls the two factory methods above, so the tab controller wraps a fresh device controller
      /// and a fresh folder controller that share this one dialog and video controls factory.
      /// </summary>
      public IDeviceConfigurationController CreateTabDeviceConfigurationController(IDeviceConfigurationDialog deviceConfigurationDialog, IVideoControlsFactory videoControlsFactory)
      {
         return new DeviceTabConfigurationController(
            CreateDeviceConfigurationController(deviceConfigurationDialog, videoControlsFactory),
            CreateFolderConfigurationController(deviceConfigurationDialog, videoControlsFactory),
            _businessLayerProvider,
            deviceConfigurationDialog);
      }
   }
}
