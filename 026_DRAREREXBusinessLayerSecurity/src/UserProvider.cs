using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// The users of the security configuration, by Sid and by name (written for the callers in
	/// ServerSecurityConfigurationProvider, beside RoleProvider and LdapProvider).
	/// </summary>
	public class UserProvider : SecurityObjectContainer<IUser>, IUserProvider
	{
		internal UserProvider()
		{
		}

		public override bool ValidateName(string name, out string error)
		{
			if (string.Empty == name)
			{
				error = StringResources.UserProvider_UserNameIsEmpty;
				return false;
			}

			if (Exists(name))
			{
				error = StringResources.UserProvider_UserAlreadyExistsFormat(name);
				return false;
			}

			error = "";
			return true;
		}
	}
}
