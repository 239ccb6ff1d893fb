/*
 * Controller for the LDAP auto-synchronization settings entry. On creation it shows that entry's
 * controls with the synchronization descriptor and passes the default command availability. It
 * overrides neither OnDescriptorUpdated nor Update, so later descriptor updates change nothing
 * here.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
using static Norvivio.Bl.Security.EUserRightsSetupAccess;

namespace DRAREREX.System.Configuration.Controllers.Permissions
{
	public class SelectetLdapAutoSynchronizationController : SelectedSecurityObjectController
	{
		public SelectetLdapAutoSynchronizationController(IRootConfigurableObject rootConfigurableObject, IPermissionsConfigurationDialog view, IConfigurableObject selectedObject)
			: base(rootConfigurableObject, view, selectedObject)
		{
			// as gives null when the business object is not an ILdapSynchronizationTypeDescriptor.
			View.ShowControlsIfLdapAutoSynchronizationSettingsSelected(SelectedObject.BusinessObject as ILdapSynchronizationTypeDescriptor);
			updateCommandsAvailability();
		}

		private void updateCommandsAvailability()
		{
			// No rights check applies here; the default value is sent whatever the user's access.
			View.UpdateCommandsAvailability(default);
		}
	}
}
