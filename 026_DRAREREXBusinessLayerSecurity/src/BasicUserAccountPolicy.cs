/*
 * Implements the account policy with no restrictions: every user name and both password overloads
 * pass with a null error, and the requirements text is empty. A new account name is the default
 * prefix resource with no suffix added.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.LocalizableResources;
using System;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// Basic implementation of <see cref="IUserAccountPolicy"/>
	/// </summary>
	public class BasicUserAccountPolicy : IUserAccountPolicy
	{
		public string GetNewUserAccountName() => StringResources.UserProvider_DefaultUserNamePrefix;

		public bool ValidateUserName(string userName, out string error)
		{
			error = null;
			return true;
		}

		public bool ValidatePassword(Guid userSid, string password, out string error)
		{
			error = null;
			return true;
		}

		public bool ValidatePassword(string password, out string error)
		{
			error = null;
			return true;
		}

		public string GetAllRequirements(bool usernameMustBeChanged = false, bool passwordMustBeChanged = false)
			=> string.Empty;
	}
}
