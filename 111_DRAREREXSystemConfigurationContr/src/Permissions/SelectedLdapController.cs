/*
 * Drives the permissions dialog while an LDAP entry is selected. The constructor sets command
 * availability from the current user's rights setup access and shows the LDAP controls. Each
 * descriptor update or Update call shows them again with a role list rebuilt from the root object,
 * so pending role additions and removals are reflected.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Permissions.ConfigurableObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using static Norvivio.Bl.Security.EUserRightsSetupAccess;

namespace DRAREREX.System.Configuration.Controllers.Permissions
{
	public class SelectedLdapController : SelectedSecurityObjectController
	{
		public SelectedLdapController(IRootConfigurableObject rootConfigurableObject, IPermissionsConfigurationDialog view, IConfigurableObject selectedObject)
			: base(rootConfigurableObject, view, selectedObject)
		{
			updateCommandsAvailability();
			// Passes the business object here, while Update passes Descriptor; both are cast with
			// as, so a non-LDAP value reaches the view as null.
			View.ShowControlsIfLdapSelected(SelectedObject.BusinessObject as ILdapTypeDescriptor, getAvailableRoles());
		}

		protected override void OnDescriptorUpdated(IBaseObjectDescriptor descriptor)
		{
			View.ShowControlsIfLdapSelected(descriptor as ILdapTypeDescriptor, getAvailableRoles());
		}

		public override void Update()
		{
			View.ShowControlsIfLdapSelected(SelectedObject.Descriptor as ILdapTypeDescriptor, getAvailableRoles());
		}

		private IReadOnlyList<Pair<Guid, string>> getAvailableRoles()
		{
			// Precondition: every child of a user group must be a RoleConfigurableObject, or Cast
			// throws. Roles marked Removing are dropped, so a role pending deletion is not
			// offered. Each entry pairs the role Sid with its name.
			return RootConfigurableObject.Children
				.Where(x => x.Type == DisplayableObjectType.UserGroup)
				.SelectMany(x => x.Children)
				.Cast<RoleConfigurableObject>()
				.Where(x => x.CurrentState != ConfigurableObjectState.Removing)
				.Select(x => new Pair<Guid, string>(x.BusinessObject.Role.Sid, x.BusinessObject.Role.Name))
				.ToList();
		}

		private void updateCommandsAvailability()
		{
			// Both LDAP flags are set only with ChangeUserRights access; otherwise
			// default(CommandAvailabilityParameterObject) is passed and neither flag is set to
			// true.
			var commandsAvailability = SecurityPermissionChecker.CheckUserRightsSetupAccess(ChangeUserRights)
				? new CommandAvailabilityParameterObject { IsAddLdapAllowed = true, IsLdapRemoveAllowed = true }
				: default(CommandAvailabilityParameterObject);
			View.UpdateCommandsAvailability(commandsAvailability);
		}
	}
}
