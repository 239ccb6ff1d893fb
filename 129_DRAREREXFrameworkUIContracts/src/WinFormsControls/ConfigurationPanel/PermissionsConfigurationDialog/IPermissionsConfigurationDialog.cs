using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog
{
	/// <summary>
	/// The users and roles dialog; each ShowControlsIf method sets the layout for one kind of
	/// selected object, and each Update...Grid method fills one of its property grids.
	/// </summary>
	public interface IPermissionsConfigurationDialog :
		IConfigurationDialogWithDisplayableObjects,
		IDisplayableObjectAction,
		IDialogWithSearch,
		IDragDropControl
	{
		/// <summary>
		/// Whether a role's device permissions are shown by device or by group.
		/// </summary>
		ConfigurationDialogShowMode ShowMode { get; }

		event EventHandler ShowModeChanged;

		/// <summary>
		/// Carries the role's object and the directory whose users are to be synchronized into it.
		/// </summary>
		event EventHandler<KeyValueDataEventArgs<IDisplayableObject, ILdap>> SyncLdapForRoleRequested;

		void UpdateCommandsAvailability(CommandAvailabilityParameterObject commandAvailability);

		void SetApplyButtonText(String text);

		void ShowControlsIfRoleSelected();

		void ShowControlsIfUserSelected();

		void ShowControlsIfUnassignedUserGroupSelected();

		/// <summary>
		/// availableRoles pairs each role id with its name.
		/// </summary>
		void ShowControlsIfLdapSelected(ILdapTypeDescriptor ldap, IReadOnlyList<Pair<Guid, string>> availableRoles);

		void ShowControlsIfLdapAutoSynchronizationSettingsSelected(ILdapSynchronizationTypeDescriptor synchronization);

		void UpdateUserPropertiesGrid(IBaseObjectDescriptor descriptor);

		void UpdateRoleFeaturesGrid(IRoleTypeDescriptor descriptor);

		void UpdateMacrosGrid(IBaseObjectDescriptor descriptor);

		void UpdateDeviceEntitiesGrid(IDeviceEntitiesTypeDescriptor descriptor);

		void UpdateGroupEntitiesGrid(IBaseObjectDescriptor descriptor);

		void UpdateArchiveEntitiesGrid(IBaseObjectDescriptor descriptor);
	}
}
