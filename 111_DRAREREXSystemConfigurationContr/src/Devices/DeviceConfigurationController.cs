namespace DRAREREX.System.Configuration.Controllers.Devices
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Reactive.Disposables;
	using global::System.Threading.Tasks;
	using DynamicData;
	using Norvivio.Bl.Security;
	using DRAREREX.BusinessLayer.Contracts;
	using DRAREREX.BusinessLayer.Utility;
	using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
	using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
	using DRAREREX.Framework.UI.Utility;
	using DRAREREX.Framework.Utility;
	using DRAREREX.System.Configuration.Contracts;
	using DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController;
	using DRAREREX.System.Video.Contracts.Model;
	using DRAREREX.System.Video.Factories.Contracts;

	/// <summary>
	/// Controller for the devices screen (the devices tab's device view, ConfigurationControllerFactory): one
	/// device tree per domain root, drag-and-drop between its nodes, the editor of the selected object and a
	/// camera preview. The discovered-devices panel's request for the archives tab is passed on.
	/// </summary>
	public class DeviceConfigurationController : BaseConfigurationController<IDeviceConfigurationDialog>, IDeviceConfigurationController
	{
		private readonly IDictionary<string, DomainDeviceTreeBuilder> _builders = new Dictionary<string, DomainDeviceTreeBuilder>();
		private readonly SelectedObjectControllerManager _selectedObjectControllerManager;
		private readonly PreviewController _previewController;
		private readonly IProgressTracker _progressTracker;
		private DragDropPresenter _dragDropPresenter;

		public event EventHandler OpenArchiveDialogRequest;

		public DeviceConfigurationController(
			IBusinessLayerProvider businessLayerProvider,
			IDeviceConfigurationDialog view,
			IVideoControlsFactory videoControlsFactory,
			IVideoMonitorModelProxy videoMonitorModel,
			IProgressTracker progressTracker)
			: base(businessLayerProvider, view, false, new SearchDevicesPanelController(view.TreeViewWithSearch, view.SearchPanel))
		{
			_progressTracker = progressTracker;
			_previewController = new PreviewController(videoMonitorModel, view.DevicePreview, videoControlsFactory, true);

			var controllerFactory = new SelectedObjectControllerFactory(
				RootConfigurableObject,
				View,
				_previewController,
				videoMonitorModel,
				BusinessLayerProvider,
				videoControlsFactory);

			_selectedObjectControllerManager = new SelectedObjectControllerManager(controllerFactory, RootConfigurableObject);
		}

		public override async void Start()
		{
			if (IsStarted)
			{
				return;
			}

			ConnectRootConfigurableObject();

			if (!IsLoadInitialized)
			{
				await loadConfigurationAsync();
				_dragDropPresenter = new DragDropPresenter(View, () => _builders.Values.Cast<IDraggableStrategy>().ToList());
			}

			base.Start();
			subscribeToViewEvents();
			startControllers();
		}

		public override void Stop()
		{
			if (IsStarted)
			{
				_selectedObjectControllerManager.Dispose();
				stopControllers();
				unsubscribeFromViewEvents();
			}

			base.Stop();
		}

		public override void Resume()
		{
			if (!IsStarted)
			{
				Start();
				return;
			}

			base.Resume();
			startControllers();
			_selectedObjectControllerManager.Reset();
			subscribeToViewEvents();

			if (View.SelectedObject != null)
			{
				_selectedObjectControllerManager.Select(View.SelectedObject);
			}
		}

		public override void Bind()
		{
			if (!IsStarted) return;
			View.Bind(RootConfigurableObject.Connect());
		}

		public override void Suspend()
		{
			if (!IsStarted) return;

			base.Suspend();
			stopControllers();
			unsubscribeFromViewEvents();
		}

		protected override void OnDisplayableObjectSelected(IDisplayableObject selectedElement)
		{
			base.OnDisplayableObjectSelected(selectedElement);

			if (selectedElement != null)
			{
				_selectedObjectControllerManager.Select(selectedElement);
			}
		}

		protected override void CancelChanges()
		{
			base.CancelChanges();
			_selectedObjectControllerManager.SelectedObjectController?.Update();
		}

		private async Task loadConfigurationAsync()
		{
			// One device tree per domain root where the user may set up devices, as the detectors screen builds its trees.
			await Task.Run(() =>
			{
				Cleanup.Add(
					BusinessLayerProvider.RootCollection.Roots
						.Connect(root => SecurityPermissionChecker.CheckFeatureAccess(EFeatureAccess.FeatureAccessDevicesSetup, root.SecurityManager))
						.SubscribeMany(buildDomainDeviceTree)
						.Subscribe());
			});

			IsLoadInitialized = true;
		}

		private IDisposable buildDomainDeviceTree(IRootContainer root)
		{
			var treeBuilder = new DomainDeviceTreeBuilder(root, RootConfigurableObject);
			_builders[root.DomainName] = treeBuilder;

			return new CompositeDisposable(
				treeBuilder.InProgress.Subscribe(DoProgress),
				Disposable.Create(() => _builders.Remove(root.DomainName)),
				treeBuilder);
		}

		private void startControllers()
		{
			_dragDropPresenter?.Start();
			_previewController.Start();
		}

		private void stopControllers()
		{
			_selectedObjectControllerManager.Reset();
			_dragDropPresenter?.Stop();
			_previewController.Stop();
		}

		private void subscribeToViewEvents()
		{
			View.DisplayableObjectsCollectionDeleted += view_DisplayableObjectsCollectionDeleted;
			View.DiscoveredIpDevisesManager.OpenArchiveDialogRequested += discoveredIpDevisesManager_OpenArchiveDialogRequested;
		}

		private void unsubscribeFromViewEvents()
		{
			View.DisplayableObjectsCollectionDeleted -= view_DisplayableObjectsCollectionDeleted;
			View.DiscoveredIpDevisesManager.OpenArchiveDialogRequested -= discoveredIpDevisesManager_OpenArchiveDialogRequested;
		}

		private void view_DisplayableObjectsCollectionDeleted(object sender, DataEventArgs<IEnumerable<IDisplayableObject>> e)
		{
			// Deleted nodes stay in the tree marked for removal until the changes are applied or cancelled.
			e.Data.ForEach(item => item.CurrentState = ConfigurableObjectState.Removing);
			UpdateEditingStatus();
		}

		private void discoveredIpDevisesManager_OpenArchiveDialogRequested(object sender, EventArgs e)
		{
			OpenArchiveDialogRequest?.Invoke(this, e);
		}
	}
}
