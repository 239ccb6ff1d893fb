/*
 * Flags for which role, user and LDAP commands are allowed. The AllDisabled preset sets all five
 * to false, the same values a default instance of this struct has.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog
{
	public struct CommandAvailabilityParameterObject
	{
		public static readonly CommandAvailabilityParameterObject AllDisabled = new CommandAvailabilityParameterObject
		{
			IsRoleRemoveAllowed = false,
			IsAddUserAllowed = false,
			IsUserRemoveAllowed = false,
			IsAddLdapAllowed = false,
			IsLdapRemoveAllowed = false,
		};


		public bool IsRoleRemoveAllowed{get;set;}
		public bool IsAddUserAllowed	{get;set;}	
		public bool IsUserRemoveAllowed	{get;set;}	
		public bool IsAddLdapAllowed { get;set;}
		public bool IsLdapRemoveAllowed { get;set;}
	}
}
