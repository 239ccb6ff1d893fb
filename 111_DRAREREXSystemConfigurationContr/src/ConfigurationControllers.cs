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
   using DRAREREX.Framework.UI.Component.ConfigurationPanel;
   using DRAREREX.Framework.UI.Contracts.Factories;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;

   /// <summary>
   /// Builds the configuration panel controllers, passing each one the business layer provider,
   /// video monitor model and progress tracker it was given.
   /// </summary>
   public class ConfigurationControllerFactory : IConfigurationControllerFactory
   {
      private readonly IBusinessLayerProvider _businessLayerProvider;
      private readonly IProgressTracker _progressTracker;
      private readonly IVideoMonitorModelProxy _videoMonitorModel;

      public ConfigurationControllerFactory(IBusinessLayerProvider businessLayerProvider, IVideoMonitorModelProxy videoMonitorModel, IProgressTracker progressTracker)
      {
         // All three dependencies are checked here, so the create methods can pass them on without
         // checking again.
         _businessLayerProvider = businessLayerProvider.ArgumentNotNull(nameof(businessLayerProvider));
         _videoMonitorModel = videoMonitorModel.ArgumentNotNull(nameof(videoMonitorModel));
         _progressTracker = progressTracker.ArgumentNotNull(nameof(progressTracker));
      }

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

      public IConfigurationController CreateDetectorsConfigurationController(IDetectorsConfigurationDialog detectorsConfigurationDialog, IVideoControlsFactory videoControlsFactory, IUIControlsFactory controlsFactory)
      {
         // The dialog is cast to the concrete DetectorsConfigurationDialog with "as", so any other
         // IDetectorsConfigurationDialog implementation reaches the controller as null.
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

      public IConfigurationController CreateFolderConfigurationController(IDeviceConfigurationDialog deviceConfigurationDialog, IVideoControlsFactory videoControlsFactory)
      {
         return new GroupConfigurationController(_businessLayerProvider, deviceConfigurationDialog, _videoMonitorModel, videoControlsFactory);
      }

      /// <summary>
      /// The tab controller wraps a device controller and a group controller that share one dialog
      /// and one video controls factory.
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

   /// <summary>
   /// Base for controllers bound to one configuration dialog view; it tracks whether the controller
   /// is started and exposes its own progress state.
   /// </summary>
   public abstract class BaseController<T> : IController
      where T : class, IConfigurationDialog
   {
      protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

      /// <summary>
      /// Each controller has its own tracker, so InProgress reflects only this controller's work
      /// and not the shared tracker given to the factory.
      /// </summary>
      private readonly ProgressTracker _progressTracker = new();

      protected BaseController(T view)
      {
         View = view.ArgumentNotNull(nameof(view));
         IsStarted = false;
      }

      protected T View { get; private set; }

      public bool IsStarted { get; private set; }

      public IObservable<bool> InProgress => _progressTracker;

      public void DoProgress(bool start)
      {
         if (start)
         {
            _progressTracker.Start();
         }
         else
         {
            _progressTracker.Stop();
         }
      }

      public virtual void Suspend()
      {
      }

      public virtual void Resume()
      {
      }

      public virtual void Bind()
      {
      }

      /// <summary>
      /// Starting twice is logged and ignored, while stopping twice throws, so callers must pair
      /// each Stop with an earlier Start.
      /// </summary>
      public virtual void Start()
      {
         if (IsStarted)
         {
            Log.Error("Attempt to start controller that is already started.");
            return;
         }
         IsStarted = true;
      }

      /// <summary>
      /// Throws InvalidOperationException when the controller is not started; the flag is cleared
      /// only after that check.
      /// </summary>
      public virtual void Stop()
      {
         if (!IsStarted)
         {
            Framework.BaseUtils.Guard.ThrowException<InvalidOperationException>("Attempt to stop controller that is already stopped.");
         }
         IsStarted = false;
      }
   }

   /// <summary>
   /// Opens one save transaction per business layer root, so settings that span several server
   /// domains are saved together.
   /// </summary>
   public sealed class MultiDomainConfigurationTransaction : IDisposable
   {
      private SaveConfigurationTransaction[] _domainTransactions;
      private IDisposable _cleanup;

      public MultiDomainConfigurationTransaction(IBusinessLayerProvider businessLayerProvider, bool addFirst = false)
      {
         // ToArray creates every domain transaction at once, in root order; with no roots, Commit
         // has nothing to wait on.
         _domainTransactions = businessLayerProvider.RootCollection.Roots
            .Select(root => new SaveConfigurationTransaction(root, addFirst))
            .ToArray();
         // The cleanup is wrapped in Disposable.Create, and _cleanup is cleared in Dispose, so the
         // domain transactions are disposed at most once.
         _cleanup = Disposable.Create(() => {
            _domainTransactions?.ForEach(tr => tr.Dispose());
            _domainTransactions = null;
         });
      }

      public void Dispose()
      {
         _cleanup?.Dispose();
         _cleanup = null;
      }

      /// <summary>
      /// Commits all domains at the same time and completes when every commit finishes; the task
      /// fails if any one of them fails.
      /// </summary>
      public Task Commit()
      {
         // After Dispose the array is null, so this returns an already completed task and commits
         // nothing.
         return _domainTransactions?.Select(tr => tr.Commit()) is { } commitTasks
            ? Task.WhenAll(commitTasks)
            : Task.CompletedTask;
      }
   }
}
