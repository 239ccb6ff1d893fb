/*
 * Controls the permissions dialog while a role is selected. The constructor sets command
 * availability, shows the role controls and subscribes to ShowModeChanged, so switching mode
 * refreshes only the matching entities grid. Each descriptor update caches the role descriptor and
 * its macro, device, archive and group sub-descriptors, replaces throttled subscriptions to their
 * Updated streams, and redraws all five grids. Update and the mode handler read those cached
 * fields, so they depend on OnDescriptorUpdated having run.
 */
namespace DRAREREX.System.Configuration.Controllers.Permissions
{
	using global::System;
	using global::System.Linq;
	using global::System.Reactive.Disposables;
	using global::System.Reactive.Linq;

	using DRAREREX.BusinessLayer.Contracts.Security;
	using DRAREREX.BusinessLayer.Utility;
	using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
	using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
	using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
	using DRAREREX.Framework.Utility;
	using DRAREREX.System.Configuration.Controllers.Permissions.ConfigurableObjects;

	using static Norvivio.Bl.Security.EUserRightsSetupAccess;
	using static global::System.TimeSpan;

	public class SelectedRoleController : SelectedSecurityObjectController
	{
		#region Private constants ...........................................................................................

		/// <summary>
		/// Quiet period in milliseconds: an Updated stream must stay silent for 3000 ms before its
		/// grid is redrawn, so a burst of edits yields one redraw.
		/// </summary>
		private const int GRID_UPDATE_DELAY = 3000;

		#endregion

		#region Private fields

		/// <summary>
		/// Holds the five Updated subscriptions for the current descriptors; replaced on each
		/// descriptor update and disposed in Dispose apart from Cleanup.
		/// </summary>
		private IDisposable _descriptorSubscription;

		private IRoleTypeDescriptor _roleTypeDescriptor;
		private IBaseObjectDescriptor _macroDescriptor;
		private IDeviceEntitiesTypeDescriptor _entityDescriptor;
		private IBaseObjectDescriptor _archiveEntitiesDescriptor;
		private IBaseObjectDescriptor _groupEntitiesDescriptor;

		#endregion

		#region Public and internal methods

		/// <inheritdoc />
		public SelectedRoleController(IRootConfigurableObject rootConfigurableObject, IPermissionsConfigurationDialog view, IConfigurableObject selectedObject)
			: base(rootConfigurableObject, view, selectedObject)
		{
			View.UpdateCommandsAvailability(getCommandsAvailability());
			View.ShowControlsIfRoleSelected();

			var subscription = Observable
				.FromEventPattern(ev => View.ShowModeChanged += ev, ev => View.ShowModeChanged -= ev)
				.Subscribe(evp => updateGroupOrDeviceEntitiesGrid());

			Cleanup.Add(subscription);
		}

		#endregion

		#region Overrides

		protected override void OnDescriptorUpdated(IBaseObjectDescriptor descriptor)
		{
			// Direct cast: a descriptor that is not an IRoleTypeDescriptor throws
			// InvalidCastException here.
			var roleTypeDescriptor = (IRoleTypeDescriptor)descriptor;
			_entityDescriptor = roleTypeDescriptor.EntityPermissionDescriptor;
			_groupEntitiesDescriptor = _entityDescriptor.GroupEntitiesTypeDescriptor;
			_archiveEntitiesDescriptor = _entityDescriptor.ArchiveEntitiesTypeDescriptor;
			_roleTypeDescriptor = roleTypeDescriptor;
			_macroDescriptor = roleTypeDescriptor.MacroPermissionsDescriptor;

			var updatingThrottlingPeriod = FromMilliseconds(GRID_UPDATE_DELAY);

			// The previous set is disposed first so grids are not redrawn from descriptors of an
			// earlier update.
			_descriptorSubscription?.Dispose();
			// Throttle emits on its scheduler, so ObserveOnMain moves each notification to the
			// main thread before the view is touched. The role handler uses the captured local;
			// the others read the fields when they fire.
			_descriptorSubscription = new CompositeDisposable
			{
				_roleTypeDescriptor.Updated.Throttle(updatingThrottlingPeriod).ObserveOnMain().Subscribe(_ => View.UpdateRoleFeaturesGrid(roleTypeDescriptor)),
				_macroDescriptor.Updated.Throttle(updatingThrottlingPeriod).ObserveOnMain().Subscribe(_ => View.UpdateMacrosGrid(_macroDescriptor)),
				_entityDescriptor.Updated.Throttle(updatingThrottlingPeriod).ObserveOnMain().Subscribe(_ => View.UpdateDeviceEntitiesGrid(_entityDescriptor)),
				_archiveEntitiesDescriptor.Updated.Throttle(updatingThrottlingPeriod).ObserveOnMain().Subscribe(_ => View.UpdateArchiveEntitiesGrid(_archiveEntitiesDescriptor)),
				_groupEntitiesDescriptor.Updated.Throttle(updatingThrottlingPeriod).ObserveOnMain().Subscribe(_ => View.UpdateGroupEntitiesGrid(_groupEntitiesDescriptor)),
			};

			// Redraw at once; the throttled streams only cover later changes.
			updatePropertyGrids();
		}

		public override void Dispose()
		{
			_descriptorSubscription?.Dispose();
			base.Dispose();
		}

		public override void Update()
		{
			updatePropertyGrids(); 
		}

		#endregion

		#region Non-public members ..........................................................................................

		private void updatePropertyGrids()
		{
			View.UpdateRoleFeaturesGrid(_roleTypeDescriptor);
			View.UpdateDeviceEntitiesGrid(_entityDescriptor);
			View.UpdateGroupEntitiesGrid(_groupEntitiesDescriptor);
			View.UpdateArchiveEntitiesGrid(_archiveEntitiesDescriptor);
			View.UpdateMacrosGrid(_macroDescriptor);
		}

		private void updateGroupOrDeviceEntitiesGrid()
		{
			// Any other show mode leaves both grids untouched.
			if (View.ShowMode == ConfigurationDialogShowMode.Devices)
			{
				View.UpdateDeviceEntitiesGrid(_entityDescriptor);
			}
			else if (View.ShowMode == ConfigurationDialogShowMode.Groups)
			{
				View.UpdateGroupEntitiesGrid(_groupEntitiesDescriptor);
			}
		}

		private CommandAvailabilityParameterObject getCommandsAvailability()
		{
			var role = SelectedObject.As<RoleConfigurableObject>().BusinessObject;
			if (!SecurityPermissionChecker.CheckUserRightsSetupAccess(ChangeUserRights))
				return default;

			// Example: a restricted role that the current user does not hold gets the remove
			// button; the unrestricted role, or any role the current user is in, does not.
			var allowRoleDelete = !role.Role.IsUnrestricted;
			var isCurrentUserRole = role.SecurityManager.CurrentUser.Roles
				.Any(r => r.Sid == role.Sid);

			var showUserRemoveButton = allowRoleDelete && !isCurrentUserRole;

			// Users can be added but not removed while a role is selected.
			return new CommandAvailabilityParameterObject
			{
				IsAddUserAllowed = true,
				IsRoleRemoveAllowed = showUserRemoveButton,
				IsUserRemoveAllowed = false
			};
		}

		#endregion
	}
}
