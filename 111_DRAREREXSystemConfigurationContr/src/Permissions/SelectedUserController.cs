/*
 * Controls the permissions dialog while a user is selected. The user properties grid is redrawn on
 * each descriptor update, on Update, and when the selection reports a change of its Ldap property.
 * Command availability is computed once in the constructor: adding users is allowed, and removal
 * is refused for the signed-in user or when the selection is the only remaining user and holds the
 * unrestricted role.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Configuration.Controllers.Permissions.ConfigurableObjects;
using System;
using System.Linq;
using System.Reactive.Linq;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using static Norvivio.Bl.Security.EUserRightsSetupAccess;
using static DRAREREX.Framework.UI.Utility.PropertyName;
using static DRAREREX.Framework.Utility.ObservableExtensions;

namespace DRAREREX.System.Configuration.Controllers.Permissions
{
	public class SelectedUserController : SelectedSecurityObjectController
	{
		public SelectedUserController(IRootConfigurableObject rootConfigurableObject, IPermissionsConfigurationDialog view, IConfigurableObject selectedObject)
			: base(rootConfigurableObject, view, selectedObject)
		{
			// Only Ldap property changes pass the filter; other property changes leave the grid as
			// it is.
			Cleanup.Add(
				((IDisplayableObject)SelectedObject)
					.ObjectPropertyChanged
					.Where(e => e.PropertyName == Ldap)
					.ObserveOnMain()
					.Subscribe(_ =>
					{
						View.UpdateUserPropertiesGrid(SelectedObject.Descriptor);
					})
				);
			updateCommandsAvailability();
			View.ShowControlsIfUserSelected();
		}

		protected override void OnDescriptorUpdated(IBaseObjectDescriptor descriptor)
		{
			View.UpdateUserPropertiesGrid(descriptor);
		}

		public override void Update()
		{
			View.UpdateUserPropertiesGrid(SelectedObject.Descriptor);
		}

		private void updateCommandsAvailability()
		{
			var userType = SelectedObject.BusinessObject as IUserTypeDescriptor;
			if (!SecurityPermissionChecker.CheckUserRightsSetupAccess(ChangeUserRights))
			{
				View.UpdateCommandsAvailability(default);
				return;
			}

			// Without access the method has already returned, so the user descriptor is only read
			// here.
			var isActiveUser = userType.SecurityManager.CurrentUser.Sid.Equals(userType.Sid);

			// The first user group collection is taken as the administrators group; its
			// unrestricted role gives adminSid, or Guid.Empty when the group or role is absent.
			var administratorsGroup = RootConfigurableObject.GetItemCollectionBy(DisplayableObjectType.UserGroup).FirstOrDefault();
			var adminSid = administratorsGroup?.Children.OfType<RoleConfigurableObject>().FirstOrDefault(r => r.BusinessObject.Role.IsUnrestricted)?.BusinessObject.Sid ?? Guid.Empty;

			// Counts every user not pending removal, not only administrators; 0 when there is no
			// user collection.
			var lastUsersCount = RootConfigurableObject.GetItemCollectionBy(DisplayableObjectType.User).FirstOrDefault()?.Children.Count(ch => ch.CurrentState != ConfigurableObjectState.Removing) ?? 0;

			// Example: adminSid is found, the user holds that role and the count is 1, so removal
			// is refused; with 2 users present removal is allowed even if the other user is not an
			// administrator.
			var isLastAdminUser = adminSid != Guid.Empty && userType.Roles.Any(rId => rId == adminSid) && lastUsersCount == 1;

			View.UpdateCommandsAvailability(
				new CommandAvailabilityParameterObject
				{
					IsRoleRemoveAllowed = false,
					IsUserRemoveAllowed = !isActiveUser && !isLastAdminUser,
					IsAddUserAllowed = true
				});
		}
	}
}
