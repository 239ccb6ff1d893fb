/*
 * Puts a device-view controller and a folder-view controller behind one device configuration tab,
 * forwarding events, progress and lifecycle calls to them. Only one of them, _currentController,
 * is active at a time. A switch request from the dialog suspends it, carries the selected unit
 * over to the other controller, then binds and resumes that one. Apply and cancel act on both
 * inner controllers, and their editing statuses are merged into the tab's status. While the active
 * controller has pending edits, the dialog's device/folder switcher stays disabled until those
 * edits are applied or cancelled.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
	public class DeviceTabConfigurationController : BaseConfigurationController<IDeviceConfigurationDialog>, IDeviceConfigurationController
	{
		private readonly IDeviceConfigurationController _deviceConfigurationController;
		private readonly IConfigurationController _folderConfigurationController;
		private readonly IDeviceConfigurationDialog _deviceConfigurationDialog;

		/// <summary>
		/// Handlers attach only to the device controller's event; archive requests from the folder
		/// controller are not forwarded.
		/// </summary>
		public event EventHandler OpenArchiveDialogRequest
		{
			add { _deviceConfigurationController.OpenArchiveDialogRequest += value; }
			remove { _deviceConfigurationController.OpenArchiveDialogRequest -= value; }
		}

		/// <summary>
		/// A handler added here listens to both inner controllers, so a host selection in either
		/// view reaches it; remove detaches it from both to match.
		/// </summary>
		public event DataEventHandler<IUnitTypeDescriptor> HostObjectSelected
		{
			add
			{
				_deviceConfigurationController.HostObjectSelected += value;
				_folderConfigurationController.HostObjectSelected += value;
			}
			remove
			{
				_deviceConfigurationController.HostObjectSelected -= value;
				_folderConfigurationController.HostObjectSelected -= value;
			}
		}

		public DeviceTabConfigurationController(IDeviceConfigurationController deviceConfigurationController,
			IConfigurationController folderConfigurationController,
			IBusinessLayerProvider businessLayerProvider,
			IDeviceConfigurationDialog view
			) : base(businessLayerProvider, view)
		{
			_deviceConfigurationDialog = view;
			_deviceConfigurationController = deviceConfigurationController;
			_folderConfigurationController = folderConfigurationController;
			// Progress from both controllers, active or not, is reported through DoProgress.
			Cleanup.Add(_deviceConfigurationController.InProgress.Subscribe( DoProgress ) );
			Cleanup.Add(_folderConfigurationController.InProgress.Subscribe( DoProgress ) );
			// The tab starts in device view.
			_currentController = _deviceConfigurationController;
			_deviceConfigurationDialog.SwitchToDeviceViewRequested += view_SwitchToDeviceViewRequested;
			_deviceConfigurationDialog.SwitchToFolderViewRequested += view_SwitchToFolderViewRequested;
		}

		/// <summary>
		/// Loading counts as initialized only once both inner controllers have loaded; assignments
		/// to this property are ignored.
		/// </summary>
		public override bool IsLoadInitialized
		{
			set { }
			get { return _deviceConfigurationController.IsLoadInitialized && _folderConfigurationController.IsLoadInitialized; }
		}

		/// <summary>
		/// The dialog handlers are detached before the inner controllers are disposed, so a late
		/// switch request cannot reach a disposed controller. The tab disposes both controllers it
		/// was given.
		/// </summary>
		public override void Dispose()
		{
			_deviceConfigurationDialog.SwitchToDeviceViewRequested -= view_SwitchToDeviceViewRequested;
			_deviceConfigurationDialog.SwitchToFolderViewRequested -= view_SwitchToFolderViewRequested;

			_deviceConfigurationController.Dispose();
			_folderConfigurationController.Dispose();
			base.Dispose();
		}

		private void view_SwitchToDeviceViewRequested(object sender, EventArgs e)
		{
			switchControllerTo(_deviceConfigurationController);
		}

		private void view_SwitchToFolderViewRequested(object sender, EventArgs e)
		{
			switchControllerTo(_folderConfigurationController);
		}

		private void switchControllerTo(IConfigurationController controller)
		{
			// The outgoing controller is unhooked first, so its status changes stop updating the
			// switcher while it is suspended.
			_currentController.EditingStatusChanged -= controller_EditingStatusChanged;

			_currentController.Suspend();
			_currentController = controller;

			// The selection is read from the view of the newly chosen controller. If that view
			// lacks displayable objects, has no selection, or the descriptor is not a unit, the
			// result is null and nothing is reselected.
			IUnitTypeDescriptor hostObject = (_currentController.View as IConfigurationDialogWithDisplayableObjects)?.SelectedObject?.Descriptor as IUnitTypeDescriptor;
			if (hostObject != null)
			{
                if (_currentController is IDeviceConfigurationController)
                {
                    _currentController.SelectObjectByUid(hostObject.Uid, null);
                }
                else
                {
                    // The folder view needs a display type. VideoChannel and DeviceIpint units are
                    // looked up as VideoChannel, TextEventSource units as TextEventSource, and
                    // every other type as DeviceIpint.
                    _currentController.SelectObjectByUid(hostObject.Uid, hostObject.Type.In(UnitType.VideoChannel, UnitType.DeviceIpint) ? DisplayableObjectType.VideoChannel : hostObject.Type == UnitType.TextEventSource ? DisplayableObjectType.TextEventSource : DisplayableObjectType.DeviceIpint);    
                }
				 
			}

			View.MultiSelect = true;
			_currentController.Bind();
			_currentController.Resume();
			_currentController.EditingStatusChanged += controller_EditingStatusChanged;
		}

		/// <summary>
		/// Only controllers with pending edits are cancelled. After that nothing is unsaved, so the
		/// switcher is re-enabled directly.
		/// </summary>
		protected override void OnCancelClicked()
		{
			if (_deviceConfigurationController != null && _deviceConfigurationController.EditingStatus != EditingStatus.Unchanged)
				_deviceConfigurationController.Cancel();
			if (_folderConfigurationController != null && _folderConfigurationController.EditingStatus != EditingStatus.Unchanged)
				_folderConfigurationController.Cancel();
			_deviceConfigurationDialog.SetDeviceFolderSwitcherEnabled(true);
			UpdateEditingStatus();
		}

		/// <summary>
		/// Device changes are applied before folder changes, and each apply is awaited so the two
		/// do not overlap. Only the Changed status triggers an apply.
		/// </summary>
		protected async override Task ExecuteApplyChanges(CancelEventArgs eventArgs)
		{
			if (_deviceConfigurationController != null && _deviceConfigurationController.EditingStatus == EditingStatus.Changed)
			{
				await _deviceConfigurationController.Apply();
			}
			if (_folderConfigurationController != null && _folderConfigurationController.EditingStatus == EditingStatus.Changed)
			{
				await _folderConfigurationController.Apply();
			}
		}

		protected async override Task ApplyChanges(CancelEventArgs args)
		{

		}

		public override void AfterApply(AsyncCompletedEventArgs args)
		{
			_deviceConfigurationController.AfterApply(args);
			_folderConfigurationController.AfterApply(args);
			updateDeviceFolderSwitcherAvailability();
			base.AfterApply(args);
		}

		/// <summary>
		/// The two statuses are combined with a bitwise OR, so the tab reports every status bit set
		/// by either controller.
		/// </summary>
		protected override EditingStatus HasChanges()
		{
			return _deviceConfigurationController.EditingStatus | _folderConfigurationController.EditingStatus;
		}

		/// <summary>
		/// Only the active controller is started here. The other controller is first bound and
		/// resumed when the view switches.
		/// </summary>
		public override void Start()
		{
			if (IsStarted)
				return;
			base.Start();
			_currentController.Start();
			_currentController.EditingStatusChanged += controller_EditingStatusChanged;
		}

		public override void Stop()
		{
			// Stop clears the suspended flag and reaches both inner controllers, whichever one is
			// active.
			IsSuspended = false;
			_deviceConfigurationController.Stop();
			_folderConfigurationController.Stop();
			base.Stop();
		}

		private IConfigurationController _currentController;

		/// <summary>
		/// Resume and Suspend act only on the active controller.
		/// </summary>
		public override void Resume()
		{
			_currentController.Resume();
		}

		public override void Suspend()
		{
			_currentController.Suspend();
		}

		private void controller_EditingStatusChanged(object sender, EventArgs e)
		{
			updateDeviceFolderSwitcherAvailability();
			UpdateEditingStatus();
		}

		private void updateDeviceFolderSwitcherAvailability()
		{
			// Switching views is allowed only while the active controller reports Unchanged.
			_deviceConfigurationDialog.SetDeviceFolderSwitcherEnabled(_currentController.EditingStatus == EditingStatus.Unchanged);
		}
	}
}
