/*
 * Drives the device group configuration dialog. On first start it builds a group tree off the UI
 * thread, then wires a drag-drop presenter, a preview controller and a selected-object manager to
 * the view. The tree builder is the shared state behind drag-drop, paste, delete, new-group,
 * cancel and apply. Loading must finish before createDraggablePresenter and startControllers run,
 * because both depend on the builder and the presenter. Suspend and Resume detach and reattach the
 * same handlers without reloading, and Resume falls back to Start when the controller has not been
 * started.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Reactive.Disposables;
	using global::System.Threading.Tasks;
	using global::System.Windows.Forms;
	using DRAREREX.BusinessLayer.Contracts;
	using DRAREREX.BusinessLayer.Contracts.Configuration;
	using DRAREREX.Framework.BaseUtils;
	using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
	using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
	using DRAREREX.Framework.UI.LocalizableResources;
	using DRAREREX.Framework.UI.Utility;
	using DRAREREX.Framework.Utility;
	using DRAREREX.System.Configuration.Contracts;
	using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
	using DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController;
	using DRAREREX.System.Video.Contracts.Model;
	using DRAREREX.System.Video.Factories.Contracts;
	using DisplayableObjectType =
		DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType;

	public class GroupConfigurationController : BaseConfigurationController 
		<IDeviceConfigurationDialog>
	{
		private readonly SelectedObjectControllerManager _selectedObjectControllerManager;
		private readonly PreviewController _previewController;
		private DragDropPresenter _dragDropPresenter;
		private IpDeviceToGroupDraggableStrategy _draggableStrategy;
		private GroupTreeBuilder _treeBuilder;
		/// <summary>
		/// Set while the first load is being awaited, so a second Start call during the await
		/// returns instead of loading twice.
		/// </summary>
		private bool _isLoading;

		public GroupConfigurationController(
			IBusinessLayerProvider businessLayerProvider,
			IDeviceConfigurationDialog view,
			IVideoMonitorModelProxy videoMonitorModel,
			IVideoControlsFactory videoControlsFactory)
			: base(
			businessLayerProvider,
			view, false, new SearchDevicesPanelController(view.TreeViewWithSearch, view.SearchPanel))
		{
			_previewController = new PreviewController(
				videoMonitorModel,
				view.DevicePreview,
				videoControlsFactory,
				true);

			var controllerFactory = new SelectedObjectControllerFactory(
				this.RootConfigurableObject,
				View,
				_previewController,
				videoMonitorModel,
				BusinessLayerProvider,
				videoControlsFactory);

			_selectedObjectControllerManager = new SelectedObjectControllerManager(
				controllerFactory,
				this.RootConfigurableObject);
		}

		public override async void Start()
		{
			if (IsStarted || _isLoading)
			{
				return;
			}

			ConnectRootConfigurableObject();

			if (!IsLoadInitialized)
			{
				_isLoading = true;
				try
				{
					await this.loadConfigurationAsync();
				}
				finally
				{
					_isLoading = false;
				}
				// Created only once, after the builder exists, because the strategy wraps the
				// builder; later starts reuse the same presenter.
				createDraggablePresenter();
			}

			base.Start();
			subscribeToViewEvents();

			startControllers();

			View.MultiSelect = true;
			// Restores the persisted unallocated-devices filter on each start.
			View.ShowUnallocatedDevicesOnly =
				getDeviceTreeSettings().ShowUnallocatedDevicesFolder;
		}

		private async Task loadConfigurationAsync()
		{
			// Builds the tree on a thread-pool thread. IsLoadInitialized is set only after the
			// await completes, so a failed build leaves it false and a later Start loads again.
			await Task.Run(() =>
			{
				_treeBuilder = new GroupTreeBuilder(
					this.RootConfigurableObject,
					BusinessLayerProvider,
					getDeviceTreeSettings().ShowUnallocatedDevicesFolder);

				var progressDisposable = _treeBuilder.InProgress.Subscribe(DoProgress);
				// Hands the builder and its progress subscription to the base class's Cleanup
				// collection, so Stop does not dispose them here.
				this.Cleanup.Add(_treeBuilder);
				this.Cleanup.Add(progressDisposable);
			});

			this.IsLoadInitialized = true;
		}

		private static DeviceTreeSettingsSection getDeviceTreeSettings()
		{
			return Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>()
				.DeviceTreeSettings;
		}

		public override void Stop()
		{
			// Only a started controller has handlers and controllers to release; base.Stop runs
			// either way.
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

			// The selection manager was just reset, so the view's current selection is replayed to
			// rebuild its controller.
			if (View.SelectedObject != null)
			{
				processDeviceSelection(View.SelectedObject);
			}
		}

		public override void Bind()
		{
			if (!IsStarted) return;
			// Binds the view to a fresh connection of the root object; the call is ignored until
			// Start has run.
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
				processDeviceSelection(selectedElement);
			}
		}

		protected override void CancelChanges()
		{
			// Reverts the builder's pending tree changes, recomputes the editing status, and
			// refreshes the selected object's controller so it shows the reverted values.
			_treeBuilder.CancelChanges();
			UpdateEditingStatus();
			_selectedObjectControllerManager.SelectedObjectController?.Update();
		}

		protected override EditingStatus HasChanges()
		{
			// Combines flags with bitwise OR over every item. For example, one Unchanged child and
			// one Modified child give Modified. Group membership changes are folded in separately
			// from each item's own status.
			var editingStatus = EditingStatus.Unchanged;

			foreach (var child in
				((IConfigurableObject) RootConfigurableObject).GetAllItemCollection())
			{
				editingStatus |= child.EditingStatus;
				if (child is IGroupMembershipChanges groupMembershipChanges)
				{
					editingStatus |= 
						EditingStatus.GetModifiedStatus(
							groupMembershipChanges.HasMembershipChanges);
				}
			}

			return editingStatus;
		}

		protected override async Task ApplyChangesForRootObject(
			IApplyChangesProgressTracker progressTracker)
		{
			// Commits builder changes only after the base apply succeeds; if it throws,
			// CommitChanges is skipped and the transaction is disposed without a commit.
			using (_treeBuilder.BeginTransaction())
			{
				await base.ApplyChangesForRootObject(progressTracker);
				_treeBuilder.CommitChanges();
			}
		}

		private void startControllers()
		{
			_dragDropPresenter.Start();
			_previewController.Start();
		}

		private void stopControllers()
		{
			_selectedObjectControllerManager.Reset();
			_dragDropPresenter.Stop();
			_previewController.Stop();
		}

		private void createDraggablePresenter()
		{
			_draggableStrategy = new IpDeviceToGroupDraggableStrategy(_treeBuilder);
			var strategies = new List<IDraggableStrategy>
			{
				_draggableStrategy,
			};

			// The lambda returns the same one-element list every time, so the presenter consults
			// only this strategy.
			_dragDropPresenter = new DragDropPresenter(View, () => strategies);
		}

		private void subscribeToViewEvents()
		{
			// The preview controller's event is hooked even when there is no view.
			if (View != null)
			{
				View.DisplayableObjectsCollectionDeleted += view_DisplayableObjectsCollectionDeleted;
				View.NewDisplayableObjectRequested += view_NewDisplayableObjectRequested;
				View.PasteGroupRequested += view_PasteGroupRequested;
				View.ShowUnallocatedDevicesOnlyChanged += view_ShowUnallocatedDevicesOnlyChanged;
			}
			
			_previewController.SourceCameraSet += previewController_SourceCameraSet;
		}

		private void unsubscribeFromViewEvents()
		{
			if (View != null)
			{
				View.DisplayableObjectsCollectionDeleted -= view_DisplayableObjectsCollectionDeleted;
				View.NewDisplayableObjectRequested -= view_NewDisplayableObjectRequested;
				View.PasteGroupRequested -= view_PasteGroupRequested;
				View.ShowUnallocatedDevicesOnlyChanged -= view_ShowUnallocatedDevicesOnlyChanged;
			}
			
			_previewController.SourceCameraSet -= previewController_SourceCameraSet;
		}

		private void view_PasteGroupRequested(object sender, DataEventArgs<PasteCameraGroupEventArgs> e)
		{
			// Nothing is pasted when there are no buffered items. Otherwise pasting goes through
			// the same strategy as a drop, and the target is selected afterwards.
			if (e.Data.BufferedItems == null)
			{
				return;
			}

			_draggableStrategy.ItemsDropped(
				e.Data.BufferedItems, e.Data.SelectedItem);
			e.Data.SelectedItem.IsSelected = true;
		}

		private void view_DisplayableObjectsCollectionDeleted(
			object sender, DataEventArgs<IEnumerable<IDisplayableObject>> e)
		{
			_treeBuilder.RemoveObjects(e.Data);
		}

		private void view_ShowUnallocatedDevicesOnlyChanged(object sender, EventArgs e)
		{
			var configurationStorage = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>();
			// Persists the choice before refiltering the tree, so it also applies on the next
			// Start.
			configurationStorage.DeviceTreeSettings.ShowUnallocatedDevicesFolder =
				View.ShowUnallocatedDevicesOnly;
			configurationStorage.Save();

			_treeBuilder.SetShowUnallocatedOnly(View.ShowUnallocatedDevicesOnly);
		}

		private void processDeviceSelection(IDisplayableObject selectedDisplayableObject)
		{
			_selectedObjectControllerManager.Select(selectedDisplayableObject);
		}

		private void view_NewDisplayableObjectRequested(object sender,
			NewDisplayableObjectRequestedEventArgs e)
		{
			Log.Debug(string.Format("Request for creating displayable object with type '{0}'", e.Type));

			if (e.Type == DisplayableObjectType.Group && e.Parent != null)
			{
				// Uses the parent if it is a group, otherwise its nearest group ancestor; if
				// neither exists, no group is created.
				var _group = 
					(e.Parent as GroupConfigurableObject) ??
				           e.Parent.As<IConfigurableObject>().GetParentOfType(
					           DisplayableObjectType.Group, false) as GroupConfigurableObject;
				if (_group != null)
				{
					_treeBuilder.CreateNewGroup(_group);
				}
			}
		}

		private void previewController_SourceCameraSet(object sender, EventArgs e)
		{
			// The preview may have no video frame after a camera is set, so overlay text is
			// enabled only when a frame exists.
			if (_previewController.VideoFrame != null)
			{
				_previewController.VideoFrame.IsOverlayTextEnabled = true;
			}
		}
	}
}
